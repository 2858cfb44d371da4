/*
 * A top toolbar that switches which of the main window's two side panels (PanelNaviga and
 * PanelList) are visible, highlights the chosen layout image, and moves tool content between
 * separate windows and docked panels. The main field is filled only in the Loaded handler, and
 * every other handler dereferences it, so they all rely on Loaded having run first.
 * SetDefaultLayout and the image clicks share one path, DoChangePanelLayout, which sets
 * visibility, reorders opened windows and then recolours the toolbar.
 */
using CalraNor.Common.Log;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Items;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalraNor.Views.Panels
{
    /// <summary>
    /// PanelToolsTop.xaml 的交互逻辑
    /// </summary>
    public partial class PanelToolsTop : UserControl
    {
        /// <summary>
        /// Null until Tools_Loaded runs; the layout and show handlers below use it without a null
        /// check.
        /// </summary>
        public MainControl main;

        public PanelToolsTop()
        {
            InitializeComponent();
        }

        private void Tools_Loaded(object sender, RoutedEventArgs e)
        {
            main = RenbeviaParams.Instance.AppMainWindow;
        }

        public void SetDefaultLayout()
        {
            // Maps the stored layout to its toolbar image so that startup reuses the click path,
            // including the highlight.
            switch (RenbeviaParams.Instance.Layout)
            {
                case LayoutMode.LEFT:
                    DoChangePanelLayout(ImgShowLeft);
                    break;
                case LayoutMode.RIGHT:
                    DoChangePanelLayout(ImgShowRight);
                    break;
                case LayoutMode.LEFT_AND_RIGHT:
                    DoChangePanelLayout(ImgShowAll);
                    break;
                case LayoutMode.NONE:
                    DoChangePanelLayout(ImgShowNone);
                    break;
                // Any other layout value changes nothing, leaving the panels as they are.
                default:
                    break;
            }
        }

        private void BtnShowOrHidden_Click(object sender, RoutedEventArgs e)
        {
            // Only an Image sender can select a layout; any other sender is ignored.
            Image image = sender as Image;
            if (image == null)
            {
                return;
            }
            else
            {
                DoChangePanelLayout(image);
            }
        }

        private void DoChangePanelLayout(Image image)
        {
            // Matching is by reference against the four named images, so an image that is not one
            // of them returns at the final else before any reordering or recolouring.
            if (image == ImgShowLeft)
            {
                //主界面左右模式的切换
                main.PanelNaviga.Visibility = Visibility.Visible;
                main.PanelList.Visibility = Visibility.Collapsed;
            }
            else if (image == ImgShowRight)
            {
                main.PanelNaviga.Visibility = Visibility.Collapsed;
                main.PanelList.Visibility = Visibility.Visible;
            }
            else if (image == ImgShowAll)
            {
                main.PanelNaviga.Visibility = Visibility.Visible;
                main.PanelList.Visibility = Visibility.Visible;
            }
            else if (image == ImgShowNone)
            {
                main.PanelNaviga.Visibility = Visibility.Collapsed;
                main.PanelList.Visibility = Visibility.Collapsed;
            }
            else
            {
                return;
            }
            //设置打开顺序
            main.SetOpenOrder();
            //设置toolbar中图片背景色
            try
            {
                // Clearing all four borders before setting the chosen one leaves exactly one
                // highlighted. If this throws, the visibility change has already been applied and
                // the error is only logged.
                ImgShowLeft.Parent.SetValue(Border.BackgroundProperty, null);
                ImgShowRight.Parent.SetValue(Border.BackgroundProperty, null);
                ImgShowAll.Parent.SetValue(Border.BackgroundProperty, null);
                ImgShowNone.Parent.SetValue(Border.BackgroundProperty, null);
                image.Parent.SetValue(Border.BackgroundProperty, Brushes.LightGreen);
            }
            catch (Exception ex)
            {
                Logger.LogError("MainWindow.LoadNewPanelControlByNewWindow", "Catch an exception : " + ex.Message);
            }
        }

        private void ImgShowWindow_Click(object sender, MouseButtonEventArgs e)
        {
            //把panel界面切换成窗口
            foreach (TaskListItem taskListItem in main.ListRight.ListTask.Items)
            {
                // Looks up an existing window registered under the item's name. The as-cast gives
                // null if the name is not found or is not a WindowControl.
                WindowControl windowControl = main.FindName(taskListItem.ItemName.Name) as WindowControl;
                main.ShowByWindow(taskListItem.GetControl(), taskListItem.ItemName.Name, taskListItem.ItemName.Content.ToString(), windowControl, true);
            }

            //设置功能菜单窗口打开位置
            if (WindowManage.Instance.IsOpenCenter)
            {
                // After all items are shown as windows, they are placed either centred or in
                // order, depending on the WindowManage setting.
                main.SetOpenCenter();
            }
            else
            {
                main.SetOpenOrder();
            }
        }

        private void ImgShowPanel_Click(object sender, MouseButtonEventArgs e)
        {
            // The foreach casts every owned window to WindowControl, so an owned window of any
            // other type would throw.
            foreach (WindowControl windowControl in main.mainWindow.OwnedWindows)
            {
                // Takes the first child of the title bar's content panel as the hosted control.
                // This is null if that child is not a UserControl.
                UserControl control = windowControl.TitleBar.PanelContent.Children[0] as UserControl;
                main.ShowByPanel(control, windowControl.Name, windowControl.TitleBar.WindowName.Text, windowControl, true);
            }
        }

        private void ImgSetting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
