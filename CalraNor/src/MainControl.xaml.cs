/*
 * The WPF shell control of the application. It wraps the host window in a custom title bar and
 * shows one panel at a time in PanelContainer, or it opens panels as owned WindowControl windows.
 * Modal dialogs are tracked on a stack. The constructor registers the control in RenbeviaParams
 * and shows the "Login" control. SetMainWindows must then be called to attach the title bar and
 * the F12 handler. ShowByPanel and ShowByWindow move a control between panel mode and window mode,
 * and each move is recorded through ListRight and WindowRecord. Windows opened in order are
 * cascaded by 10-pixel offsets, which DoClose steps back. Left, Right and Return keys map to
 * paging and querying on a panel's manage object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalraNor.Common.Log;
using CalraNor.Common.Model;
using CalraNor.FrameServer;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Panels;
using CalraNor.Views.Panels.Controls;
using System.Collections;

namespace CalraNor
{
    /// <summary>
    /// MainControl.xaml 的交互逻辑
    /// </summary>
    public partial class MainControl : UserControl
    {
        /// <summary>
        /// Its signature matches DoOtherThreadTask, so the call can be handed to the Dispatcher
        /// with the same three arguments.
        /// </summary>
        private delegate void DelDoOtherThreadTask(UIElement element,string key, string value);

        private WindowManage winManage;

        private StyleManage styleManage;

        public Window mainWindow;

        private DelDoOtherThreadTask delDoOtherThreadTask;

        /// <summary>
        /// DoClose removes the item from ListRight only while this is true. ShowByPanel sets it to
        /// false around item.DoClose() so that the list entry survives the move to panel mode.
        /// </summary>
        public bool isAllClosed = true;

        /// <summary>
        /// Cascade offsets for new windows: SetWindowPosition adds 10 to each, DoClose subtracts
        /// 10, and both are reset to 0 when either goes negative.
        /// </summary>
        private int TopA = 0;
        private int LeftA = 0;

        /// <summary>
        /// Dialogs from CreateCurrentWindow, CreateCenterWindow and CreateDialog are pushed here,
        /// and CloseDialogByStack pops them, last in first out.
        /// </summary>
        public Stack<WindowControl> dialogStack;

        public MainControl()
        {
            InitializeComponent();

            RenbeviaParams.Instance.AppMainWindow = this;

            winManage = WindowManage.Instance;
            styleManage = StyleManage.Instance;

            PanelContainer.Children.Add(winManage.GetControlByName("Login"));

            dialogStack = new Stack<WindowControl>();
        }

        /// <summary>
        /// Every method that uses mainWindow depends on this call, because mainWindow stays null
        /// until then.
        /// </summary>
        public void SetMainWindows(Window window)
        {
            this.mainWindow = window;
            this.mainWindow.KeyDown += MainWindow_KeyDown;
            this.InitTitleBar();
        }

        /// <summary>
        /// 设置连接数据库
        /// </summary>
        public void SetDatabase(DatabaseType type)
        {
            ModelManage.Instance.SetDatabaseType(type);
        }

        public void SetDatabase(String key)
        {
            ModelManage.Instance.SetDatabaseType(key);
        }

        /// <summary>
        /// 设置sql在Log日志显示
        /// </summary>
        public void SetShowSql(bool flag)
        {
            ModelManage.Instance.SetShowSql(flag);
        }

        /// <summary>
        /// 设置异常信息是否存入数据库
        /// </summary>
        public void SetCatchError(bool flag)
        {
            ModelManage.Instance.SetCatchError(flag);
        }

        /// <summary>
        /// 设置布局模式：居左显示|居中显示
        /// </summary>
        public void SetLayoutMode(LayoutMode mode)
        {
            ModelManage.Instance.SetLayoutMode(mode);
        }

        /// <summary>
        /// 设置功能工具栏是否显示
        /// </summary>
        public void SetToolsBarShow(bool flag)
        {
            ModelManage.Instance.SetToolsBarShow(this, flag);
        }

        /// <summary>
        /// 设置操作按钮栏是否显示
        /// </summary>
        public void SetShortcutShow(bool flag)
        {
            ModelManage.Instance.SetShortcutShow(this, flag);
        }

        /// <summary>
        /// 设置菜单栏是否显示
        /// </summary>
        public void SetMenuShow(bool flag)
        {
            ModelManage.Instance.SetMenuShow(this, flag);
        }

        /// <summary>
        /// 设置主页
        /// </summary>
        public void SetHomePage(String name)
        {
            RenbeviaParams.Instance.HomePage = name;
        }

        /// <summary>
        /// Counts title-bar presses for the double-click detection in TitleBar_MouseDown.
        /// </summary>
        private int i = 0;

        private void InitTitleBar()
        {
            // Removes the native window chrome; the PanelTitleBar built below supplies the
            // minimize, maximize, close and drag behavior instead.
            this.mainWindow.WindowStyle = WindowStyle.None;

            PanelTitleBar titleBar = new PanelTitleBar();
            titleBar.Background = this.styleManage.GetTitleBackground();

            titleBar.MinSize.Click += MinSize_Click;
            titleBar.MaxSize.Click += MaxSize_Click;
            titleBar.Cloase.Click += Cloase_Click;

            titleBar.WindowName.MouseDown += TitleBar_MouseDown;
            titleBar.WindowName.MouseMove += TitleBar_MouseMove;

            titleBar.WindowIcon.Source = this.mainWindow.Icon;
            titleBar.WindowName.Text = this.mainWindow.Title;

            // This control becomes the child of the title bar, and the bar becomes the window's
            // whole content, so the window shows the bar wrapping this control.
            titleBar.PanelContent.Children.Add(this);

            this.mainWindow.Content = titleBar;
        }

        private void MinSize_Click(object sender, RoutedEventArgs e)
        {
            this.mainWindow.WindowState = WindowState.Minimized;
        }

        private void MaxSize_Click(object sender, RoutedEventArgs e)
        {
            if (this.mainWindow.WindowState == WindowState.Maximized)
            {
                this.mainWindow.WindowState = WindowState.Normal;
            }
            else
            {
                this.mainWindow.WindowState = WindowState.Maximized;
            }
        }

        private void Cloase_Click(object sender, RoutedEventArgs e)
        {
            this.mainWindow.Close();
        }

        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // Each press increments i and starts its own 300 ms timer, whose tick resets i to 0.
            // For example, press one sets i to 1; press two 200 ms later sets i to 2, which is
            // even, so the window toggles between Maximized and Normal and i returns to 0. A
            // second press after 300 ms finds i reset and counts as a first press.
            i++;
            DispatcherTimer timer = new DispatcherTimer(); //创建一个定时器
            timer.Interval = new TimeSpan(0, 0, 0, 0, 300); //设置300毫秒

            timer.Tick += (s, e1) => //绑定一个Tick事件，事件方法是一个Lambda
            {
                timer.IsEnabled = false; //关闭定时器
                i = 0;
            }
            ;
            timer.IsEnabled = true; //开启定时器

            if (i % 2 == 0) //判断是否点击了两次
            {
                timer.IsEnabled = false; //关闭定时器
                i = 0;
                this.mainWindow.WindowState = (this.mainWindow.WindowState == WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;
            }
        }

        private void TitleBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is called only while the left button is held.
                this.mainWindow.DragMove();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The delegate is assigned only once the control has loaded, so the cross-thread path
            // in DoOtherThreadTask depends on Loaded having fired.
            delDoOtherThreadTask = new DelDoOtherThreadTask(DoOtherThreadTask);
        }

        public WindowManage GetWindowManage()
        {
            return winManage;
        }

        public StyleManage GetStyleManage()
        {
            return styleManage;
        }

        public PanelShortcut GetShortcut()
        {
            return PanelShortcut;
        }

        /// <summary>
        /// 子线程调用主线程操作UI线程，可使用此方法
        /// </summary>
        /// <param name="element"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void DoOtherThreadTask(UIElement element, string key, string value)
        {
            // Called off the UI thread, it re-enters itself synchronously through the Dispatcher
            // with the same arguments and then returns, so the code after this check runs only on
            // the UI thread.
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(delDoOtherThreadTask, new object[] { element, key, value });
                return;
            }
            string operation = key;
        }

        public void SetWindowTop(WindowControl window)
        {
            // The foreach casts each owned window to WindowControl, so every window owned by
            // mainWindow must be of that type.
            WindowCollection windows = mainWindow.OwnedWindows;
            foreach (WindowControl w in windows)
            {
                w.Topmost = false;
            }
            if (window != null)
            {
                if (window.Visibility == Visibility.Collapsed)
                {
                    window.Visibility = Visibility.Visible;
                }
                // Setting Topmost to true and then false brings the window to the front without
                // pinning it above the others. With a null window, only the reset loop above runs.
                window.Topmost = true;
                window.Topmost = false;
            }
        }

        /// <summary>
        /// Collapses every owned window without closing it; SetWindowTop makes a collapsed window
        /// visible again.
        /// </summary>
        public void SetWindowHidden()
        {
            WindowCollection windows = mainWindow.OwnedWindows;
            foreach (WindowControl w in windows)
            {
                w.Visibility = Visibility.Collapsed;
            }
        }

        public void ShowByWindow(UserControl _control, String controlName, String controlContent, WindowControl window, bool isNormal)
        {
            // A new window is built only when none exists yet. An existing window is just brought
            // forward by SetWindowTop. In the null case the new window is already raised inside
            // LoadNewPanelControlByNewWindow.
            if (window == null)
            {
                this.ListRight.SetItemShowType(controlName, "window");
                this.PanelContainer.Children.Clear();
                this.LoadNewPanelControlByNewWindow(_control, controlName, controlContent, isNormal, false);
            }

            this.SetWindowTop(window);
        }

        public void ShowByPanel(UserControl _control, String controlName, String controlContent, WindowControl item, bool isNormal)
        {
            // The old window is closed with isAllClosed false, so DoClose keeps its ListRight
            // entry, which is then switched to "panel".
            if (item != null)
            {
                this.isAllClosed = false;
                item.DoClose();
                this.isAllClosed = true;
            }

            this.ListRight.SetItemShowType(controlName, "panel");
            this.LoadNewPanelControlByPanel(_control, controlName, controlContent, isNormal, false);
        }

        public void SetOpenOrder()
        {
            // Resets the cascade so that the windows are laid out again from the base position,
            // each one 10 pixels further right and down than the one before.
            LeftA = TopA = 0;
            foreach (WindowControl w in mainWindow.OwnedWindows)
            {
                SetWindowPosition(w);
                w.Topmost = false;
                w.Show();
            }
        }

        public void SetOpenCenter()
        {
            // Only the offsets are reset here; every owned window is switched to centering on its
            // owner and shown.
            LeftA = TopA = 0;
            foreach (WindowControl w in mainWindow.OwnedWindows)
            {
                w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                w.Show();
            }
        }

        private void SetWindowPosition(WindowControl w)
        {
            w.WindowStartupLocation = WindowStartupLocation.Manual;
            //和主界面顶部左侧列表Menu窗口紧凑靠在一起
            w.Left = PanelNaviga.ActualWidth + LeftA;
            // Example: with PanelNaviga 200 wide, PanelMenu 30, PanelShortcuts 40 and PanelTools
            // 35 high, the first window goes to Left 200 and Top 30+40+35+25 = 130, and the next
            // to 210 and 140.
            w.Top = PanelMenu.ActualHeight + PanelShortcuts.ActualHeight + PanelTools.ActualHeight + 25 + TopA;
            LeftA += 10;
            TopA += 10;
        }

        public void CreateCurrentWindow(UIElement element, PanelControl control, UIElement button,int width,int height)
        {
            WindowControl window = new WindowControl();

            window.TitleBar.PanelContent.Children.Add(element);
            window.Background = CalraNor.Views.Common.StyleManage.Instance.GetBackgroundImage();
            window.Width = width;
            window.Height = height;
            window.WindowStartupLocation = WindowStartupLocation.Manual;

            // Positions the window at the button's offset inside the control plus the origin of
            // the control's host window, and 50 pixels lower, so it opens near the button.
            Point p = button.TransformToAncestor(control).Transform(new Point(0, 0));
            window.Left = p.X + control.GetWindow(control).Left;
            window.Top = p.Y + control.GetWindow(control).Top + 50;

            // The window is pushed before ShowDialog because ShowDialog blocks until it closes;
            // code running inside the dialog can therefore close it through CloseDialogByStack.
            dialogStack.Push(window);

            window.ShowDialog();
        }

        public void CreateCenterWindow(UIElement element, int width, int height)
        {
            WindowControl window = new WindowControl();

            window.TitleBar.PanelContent.Children.Add(element);

            // A failure to load the icon is only logged; the dialog still opens with its fixed
            // title.
            try
            {
                window.TitleBar.WindowIcon.Width = 12;
                window.TitleBar.WindowIcon.Source = new BitmapImage(new Uri("pack://SiteOfOrigin:,,,/Resources/ico_menu.ico", UriKind.RelativeOrAbsolute));
            }
            catch (Exception e)
            {
                Logger.LogError("CreateCenterWindow", "Error for init icon " + e.Message);
            }
            window.TitleBar.WindowName.Text = "操作";

            window.Background = CalraNor.Views.Common.StyleManage.Instance.GetBackgroundImage();
            window.Width = width;
            window.Height = height;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            dialogStack.Push(window);

            window.ShowDialog();
        }

        /// <summary>
        /// Returns the window without showing it, so the caller decides when to show it. The window
        /// is already on dialogStack.
        /// </summary>
        public WindowControl CreateDialog(UIElement dialog, int width, int height)
        {
            WindowControl window = new WindowControl();
            window.ResizeMode = ResizeMode.NoResize;

            window.TitleBar.PanelContent.Children.Add(dialog);
            window.TitleBar.WindowName.Text = "提示";
            window.TitleBar.MinSize.Visibility = Visibility.Collapsed;
            window.TitleBar.MaxSize.Visibility = Visibility.Collapsed;

            try
            {
                window.TitleBar.WindowIcon.Source = new BitmapImage(new Uri("pack://SiteOfOrigin:,,,/Resources/ico_warning.ico", UriKind.RelativeOrAbsolute));
            }
            catch (Exception e)
            {
                Logger.LogError("CreateDialog", "Error for init icon " + e.Message);
            }
            window.Background = CalraNor.Views.Common.StyleManage.Instance.GetBackgroundImage();
            window.Width = width;
            window.Height = height;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            dialogStack.Push(window);

            return window;
        }

        /// <summary>
        /// 根据栈内弹出Dialog Parent 栈为空时，只能销毁当前Dialog
        /// </summary>
        public void CloseDialogByStack()
        {
            // With a null or empty stack nothing happens; otherwise only the most recently pushed
            // window is closed.
            if (this.dialogStack == null || this.dialogStack.Count < 1)
            {
                return;
            }

            WindowControl toClose = this.dialogStack.Pop();
            toClose.Close();
        }

        public void LoadNewPanelControlByNewWindow(UserControl _control, String controlName, String controlContent, bool isNormal, bool onlyPanel)
        {
            if (_control == null)
            {
                return;
            }

            // Detaches the control by clearing its parent's children, which also removes any
            // siblings. The parent must be a DockPanel, or the cast yields null and this throws.
            DependencyObject parent = _control.Parent;
            if (parent != null)
            {
                (parent as DockPanel).Children.Clear();
            }

            // Making mainWindow the owner puts this window into OwnedWindows, which SetWindowTop,
            // SetWindowHidden, SetOpenOrder and SetOpenCenter walk.
            WindowControl window = new WindowControl
            {
                Owner = this.mainWindow,
                mainControl = this
            };

            window.TitleBar.PanelContent.Children.Add(_control);

            window.TitleBar.WindowName.Text = controlContent;
            window.TitleBar.Background = CalraNor.Views.Common.StyleManage.Instance.GetDialogTitleBackground();

            // DoClose and DoMaxSizeClick identify the window by this name, and the same name is
            // registered below.
            window.Name = controlName;

            window.KeyUp += new KeyEventHandler(Win_KeyUp);

            if (WindowManage.Instance.IsOpenCenter)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                this.SetWindowPosition(window);
            }

            // The background and the icon share one try block. If the menu item or its Icon is not
            // an Image, the error is logged and the window still opens without an icon.
            try
            {
                Brush brush = styleManage.GetBackgroundImage();
                if (brush != null)
                {
                    window.Background = brush;
                }

                Image image = MenuTop.menuManager.GetMenuItem(controlName).Icon as Image;
                window.TitleBar.WindowIcon.Source = image.Source;
            }
            catch (Exception e)
            {
                Logger.LogError("MainWindow.LoadNewPanelControlByNewWindow", _control.Name + " Catch an exception : " + e.Message); 
            }

            window.Show();

            this.SetWindowTop(window);

            // RegisterName throws on a name that is already registered, so the previous
            // registration is removed first when the same control is opened again.
            if (this.FindName(controlName) != null)
            {
                this.UnregisterName(controlName);
            }
            this.RegisterName(controlName, window);

            WindowRecord.Instance.Action(controlName, controlContent, isNormal, onlyPanel);
        }

        public void DoMinSizeClick(WindowControl item)
        {
            if (item == null )
            {
                return;
            }
                 
            // The window is collapsed rather than minimized, so it stays in OwnedWindows and
            // SetWindowTop can show it again.
            item.Visibility = Visibility.Collapsed;
        }


        public void DoMaxSizeClick(WindowControl item)
        {
            if (item == null)
            {
                return;
            }

            // Takes the window's first hosted child and its title and docks them back into the
            // main panel through ShowByPanel, which also closes this window.
            UserControl _control = item.TitleBar.PanelContent.Children[0] as UserControl;
            String controlContent = item.TitleBar.WindowName.Text;

            this.ShowByPanel(_control, item.Name, controlContent, item, true);
        }

        private void Win_KeyUp(object sender, KeyEventArgs e)
        {
            WindowControl control = sender as WindowControl;

            // Acts only when the window content is a PanelTitleBar whose first child is a
            // PanelControl. Left, Right and Return then call DoLastPage, DoNextPage and
            // DoQueryItem, the same mapping that Control_KeyUp uses in panel mode.
            if (control.Content is PanelTitleBar)
            {
                PanelTitleBar titleBar = control.Content as PanelTitleBar;

                if (titleBar == null)
                {
                    return;
                }

                if (titleBar.PanelContent.Children.Count < 1)
                {
                    return;
                }

                PanelControl panelControl = titleBar.PanelContent.Children[0] as PanelControl;
                if (panelControl == null)
                {
                    return;
                }

                if (e.Key == Key.Left)
                {
                    panelControl.manage.DoLastPage();
                }
                else if (e.Key == Key.Right)
                {
                    panelControl.manage.DoNextPage();
                }
                else if (e.Key == Key.Return)
                {
                    panelControl.manage.DoQueryItem();
                }
            }
        }


        public void LoadNewPanelControlByPanel(UserControl _control, String controlName, String controlContent, bool isNormal, bool onlyPanel)
        {
            if (this.PanelContainer != null && this.PanelContainer.Children != null)
            {
                // Detaches the control from its current DockPanel the same way
                // LoadNewPanelControlByNewWindow does, before it replaces the container's
                // contents.
                DependencyObject parent = _control.Parent;
                if (parent != null)
                {
                    (parent as DockPanel).Children.Clear();
                }

                // Removing the handler before adding it keeps exactly one subscription when the
                // same control is loaded into the panel repeatedly.
                _control.KeyUp -= new KeyEventHandler(Control_KeyUp);
                _control.KeyUp += new KeyEventHandler(Control_KeyUp);

                this.PanelContainer.Children.Clear();
                this.PanelContainer.Children.Add(_control);
                this.DpContentTitle.Text = controlContent;

                // Both load paths record the switch through WindowRecord with the same arguments.
                WindowRecord.Instance.Action(controlName, controlContent, isNormal, onlyPanel);
            }
        }

        private void Control_KeyUp(object sender, KeyEventArgs e)
        {
            if (!(sender is PanelControl))
            {
                return;
            }

            PanelControl control = sender as PanelControl;

            if (e.Key == Key.Left)
            {
                control.manage.DoLastPage();
            }
            else if (e.Key == Key.Right)
            {
                control.manage.DoNextPage();
            }
            else if (e.Key == Key.Return)
            {
                control.manage.DoQueryItem();
            }
        }



        public void DoClose(WindowControl item)
        {
            // The ListRight entry is removed only while isAllClosed is true; ShowByPanel clears
            // the flag so that the entry survives.
            if (isAllClosed)
            {
                //修正内存bug
                ListRight.RemoveItemByName(item.Name);
            }

            if (this.FindName(item.Name)!=null)
            {
                this.UnregisterName(item.Name);
            }

            // Steps the cascade back one position. For example, LeftA and TopA of 20 become 10; at
            // 0 they would become -10, and the check below resets them to 0.
            this.LeftA -= 10;
            this.TopA -= 10;

            if (this.LeftA<0 || this.TopA<0)
            {
                this.LeftA = this.TopA = 0;
            }
        }

        /// <summary>
        /// F12按键响应
        /// </summary>
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F12)
            {
                // With a logged-in user, F12 opens the "MainLog" panel through the menu manager.
                // Without one, it toggles the container between the login control and the log
                // control.
                if (RenbeviaParams.Instance.sessionUser != null)
                {
                    MenuTop.menuManager.LoadNewPanelControl("MainLog", "系统信息",true,false);
                }
                else
                {
                    if (this.PanelContainer.Children == null || this.PanelContainer.Children.Count < 1)
                    {
                        return;
                    }

                    UserControl panelControl = this.PanelContainer.Children[0] as UserControl;

                    if (panelControl != null)
                    {
                        // panelControl still refers to the control that was shown before the swap,
                        // so only one of these two branches can apply per key press.
                        if (panelControl is PanelLogin)
                        {
                            this.AddControlToPanel("MainLog");
                        }

                        if (panelControl is PanelMainLogger)
                        {
                            this.AddControlToPanel("Login");
                        }
                    }
                }
            }
        }

        private void AddControlToPanel(String controlName)
        {
            // Reuses the instance held by WindowManage, detaches it from any DockPanel parent and
            // makes it the only child of the container. Unlike LoadNewPanelControlByPanel, it does
            // not update the title or call WindowRecord.
            UserControl _control = this.winManage.GetControlByName(controlName);

            DependencyObject parent = _control.Parent;
            if (parent != null)
            {
                (parent as DockPanel).Children.Clear();
            }

            this.PanelContainer.Children.Clear();
            this.PanelContainer.Children.Add(_control);
        }
    }
}
