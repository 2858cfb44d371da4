/*
 * Hosts the shared MainControl. The constructor creates it, and Window_Loaded configures it
 * (MySQL, SQL display, error catching, no layout mode, menu, shortcut bar and toolbar shown) and
 * then reads each manager's Instance. Init then turns on debug for the "LinkManage" network panel.
 */
using System.Windows;
using TorviTro.Views.TableControls;
using CalraNor;
using CalraNor.Common.Model;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Panels.Controls;
using NorraNor.Views.Common;

namespace TorviTro
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private MenuManage menuManage = null;
        private ServerManage serverManage = null;
        private ControlManage controlManage = null;
        private MainHomeManage mainHome = null;
        private MainControl main = null;
        private ShortcutManage shortcut = null;

        public MainWindow()
        {
            InitializeComponent();
            main = new MainControl();
            
        }
        public MenuManage GetMenuManage()
        {
            return menuManage;
        }


        /// <summary>
        /// 装载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            main.SetMainWindows(this);
            main.SetDatabase(DatabaseType.Mysql);
            main.SetShowSql(true);
            main.SetCatchError(true);
            main.SetLayoutMode(LayoutMode.NONE);
            main.SetMenuShow(true);
            main.SetShortcutShow(true);
            main.SetToolsBarShow(true);
            menuManage = MenuManage.Instance;
            serverManage = ServerManage.Instance;
            controlManage = ControlManage.Instance;
            // Any manager not created earlier is created here. For MainHomeManage, that also
            // registers its socket message handler.
            mainHome = MainHomeManage.Instance;
            shortcut = ShortcutManage.Instance;
            Init();
        }

        public void Init()
        {
            // as yields null when the control is missing or of another type, and debug is then
            // left as it was.
            PanelNetwork net = main.GetWindowManage().GetControlByName("LinkManage") as PanelNetwork;
            if (net != null)
            {
                net.SetDebug(true);
            }

        }
    }
}
