/*
 * Represents one open window or panel as an entry in main.ListRight, keyed by the name given to
 * SetItemContent. A single click brings the matching window to the front or reloads the panel,
 * while double-click and the open button call OpenContent. Closing either shuts the named window
 * or clears the panel area, removes the entry and activates the first remaining one. All actions
 * go through the main control captured at construction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CalraNor.Common.Log;
using CalraNor.Views.Panels;

namespace CalraNor.Views.Items
{
    /// <summary>
    /// TaskListItem.xaml 的交互逻辑
    /// </summary>
    public partial class TaskListItem : UserControl
    {
        /// <summary>
        /// ShowType is compared against these; any other value makes CloseItem and
        /// DoTaskListItemClick do nothing.
        /// </summary>
        public const string SHOW_TYPE_WINDOW = "window";
        public const string SHOW_TYPE_PANEL = "panel";
        private UserControl control;
        public MainControl main;

        public TaskListItem()
        {
            InitializeComponent();
            // Read once here, so the main window must be registered in RenbeviaParams before any
            // item is created.
            main = RenbeviaParams.Instance.AppMainWindow;
        }

        private void TaskListItem_Loaded(object sender, RoutedEventArgs e)
        {
            this.MouseLeftButtonUp += Item_MouseLeftButtonUp;
            this.MouseDoubleClick += Item_MouseDoubleClick;
        }

        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenContent();

        }


        public UserControl GetControl()
        {
            return control;
        }

        public string ShowType { get; set; }

        public void SetItemContent(string name, string value, UserControl _control)
        {
            // The name is stored as the label's Name and is the key used both for FindName and for
            // ListRight lookups.
            ItemName.Name = name;
            ItemName.Content = value;
            control = _control;
            //加载图片
            SetItemImage(name);
        }


        /// <summary>
        /// Looks for Resources/&lt;name&gt;.png under the application base directory; if loading it
        /// throws, the default item image is used and the error is logged.
        /// </summary>
        private void SetItemImage(String fileName){
           try
            {
                //加载对应的图片，如果没有，则使用默认图片
                ItemImage.Source =
                new BitmapImage(new Uri(System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/" + fileName + ".png"))));
            }catch(Exception ex){
                ItemImage.Source =
                new BitmapImage(new Uri(System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/defult_item.png"))));
                CalraNor.Common.Log.Logger.LogError("MainWindow.LoadNewPanelControlByNewWindow", "Catch an exception : " + ex.Message);
            }
        }

        public void CloseItem()
        {
            //不同类型的关闭，操作不一样。
            if (ShowType == SHOW_TYPE_WINDOW)
            {
                DoWindowCloseByName();
            }
            else if(ShowType == SHOW_TYPE_PANEL) {
                DoPanelCloseByName();
            }
           
        }

        private void ItemDelete_Click(object sender, RoutedEventArgs e)
        {
            CloseItem();
        }

        private void Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DoTaskListItemClick();
        }

        public void DoTaskListItemClick()
        {
            UserControl control = GetControl();
            string name = ItemName.Name;
            // Only acts while this entry is still in ListRight.
            if (main.ListRight.IsItemExit(name))
            {

                if (ShowType == SHOW_TYPE_WINDOW)
                {
                    // The window is found by the element name shared with this entry; the cast
                    // gives null if no such WindowControl is registered.
                    WindowControl window = main.FindName(ItemName.Name.ToString()) as WindowControl;
                    main.SetWindowTop(window);///弹出对话框中显示
                }
                else if (ShowType == SHOW_TYPE_PANEL)
                {
                    // Reloads this item's control into the panel area, then hides any popup
                    // window.
                    main.LoadNewPanelControlByPanel(control, ItemName.Name.ToString(), ItemName.Content.ToString(), true, false);
                    main.SetWindowHidden();//关闭弹出窗口中的窗体
                }
            }
        }

        ////窗口关闭
        private void DoWindowCloseByName()
        {
            WindowControl window = main.FindName(ItemName.Name) as WindowControl;
            if (window != null)
            {
                window.DoClose();
            }
        }

        private void DoPanelCloseByName()
        {
            if (main.PanelContainer != null && main.PanelContainer.Children != null)
            {
                // Empties the panel area before the entry is removed, so the closed panel does not
                // stay visible.
                main.PanelContainer.Children.Clear();
            }
            main.ListRight.RemoveItemByName(ItemName.Name);
            if (main.ListRight.GetItemCount() > 0)
            {
                // After removal, index 0 is the first remaining entry; selecting and clicking it
                // loads its content in place of the closed one.
                var taskListItem = main.ListRight.GetItemById(0) as TaskListItem;
                main.ListRight.SetSelectIndex(taskListItem);
                taskListItem.DoTaskListItemClick();
            }
        }

        private void OpenContent()
        {

            WindowControl window = main.FindName(ItemName.Name) as WindowControl;
            // ShowType must be set, since Equals is called on it; a window-type item goes to
            // ShowByPanel and every other type to ShowByWindow, with window possibly null.
            if (ShowType.Equals(SHOW_TYPE_WINDOW))
            {
                main.ShowByPanel(control, ItemName.Name, ItemName.Content.ToString(), window, true);
            }
            else
            {
                main.ShowByWindow(control, ItemName.Name, ItemName.Content.ToString(), window, true);
            }
        }

        private void ItemOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenContent();
        }
    }

}
