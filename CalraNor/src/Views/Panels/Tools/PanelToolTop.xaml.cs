/*
 * Top toolbar that routes query, add, refresh and clear clicks to a DataTableManage. Register
 * stores the manager and chooses which buttons show. Register has to run before any click, because
 * every handler dereferences the stored manager. The add button does not call a manager action; it
 * passes true to ShowAddPanel on the manager's control.
 */
using System.Windows;
using System.Windows.Controls;
using CalraNor.Views.Common;

namespace CalraNor.Views.Panels.Tools
{
    /// <summary>
    /// PanelToolTop.xaml 的交互逻辑
    /// </summary>
    public partial class PanelToolTop : UserControl
    {
        private DataTableManage manage;
        public const int QUERY_REFRESH_CLEAR = 0;
        public const int QUERY_ADD_REFRESH = 1;
        public const string BUTTON_STYLE = "button";
        public const string IMAGE_STYLE = "image";

        public PanelToolTop()
        {
            InitializeComponent();
        }

        public void Register(DataTableManage manage, int mode)
        {
            this.manage = manage;

            SetViewTools(mode);
        }

        private void BtnQueryItem_Click(object sender, RoutedEventArgs e)
        {
            manage.DoQueryItem();
        }

        private void BtnAddNewItem_Click(object sender, RoutedEventArgs e)
        {
            manage.GetControl().ShowAddPanel(true);
        }

        private void BtnRefreshItems_Click(object sender, RoutedEventArgs e)
        {
            manage.RefreshAll();
        }

        private void BtnClearItems_Click(object sender, RoutedEventArgs e)
        {
            manage.DoClearItems();
        }

        private void SetViewTools(int mode)
        {
            // The query button is hidden before the switch, so it stays hidden for every mode
            // value.
            BtnQueryItem.Visibility = Visibility.Hidden;

            // QUERY_REFRESH_CLEAR hides add and QUERY_ADD_REFRESH hides clear. Any other value
            // leaves both add and clear visible.
            switch (mode)
            {
                case PanelToolTop.QUERY_REFRESH_CLEAR:
                    BtnAddNewItem.Visibility = Visibility.Hidden;
                    break;
                case PanelToolTop.QUERY_ADD_REFRESH:
                    BtnClearItems.Visibility = Visibility.Hidden;
                    break;
            }
        }

        public void ChangeButtonStyle(string mode)
        {
            switch (mode)
            {
                case PanelToolTop.BUTTON_STYLE:
                    break;
                case PanelToolTop.IMAGE_STYLE:
                    break;
            }
        }
    }
}
