/*
 * Holds the real-time message filter typed by the user. Each edit splits the two text boxes into
 * arrays, and GetFilter tests a message's car id and status against them.
 */
using System;
using System.Windows.Controls;

namespace CalraNor.Views.Panels.Controls.DefaultControl
{
    /// <summary>
    /// DefaultServerInfoControl.xaml 的交互逻辑: 实时消息的过滤条件 (托盘号, 托盘状态)
    /// </summary>
    public partial class DefaultServerInfoControl : UserControl
    {
        // 过滤值在界面线程更新, 消息线程只读取这两个数组
        private volatile string[] carIds = new string[0];
        private volatile string[] carStatus = new string[0];

        public DefaultServerInfoControl()
        {
            InitializeComponent();
        }

        private void Filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A change in either box rebuilds both arrays. Each assignment replaces the whole
            // array reference, and the reader works from its own copy.
            carIds = Split(TbCarIds.Text);
            carStatus = Split(TbCarStatus.Text);
        }

        private static string[] Split(string text)
        {
            // Separators are ASCII comma, full-width comma and space, and empty pieces are
            // dropped. For example, "1, 2，3" gives ["1","2","3"].
            return (text ?? "").Split(new char[] { ',', '，', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 消息是否显示: 条件为空时不过滤; carStatus 为 null 时不按状态过滤
        /// </summary>
        public bool GetFilter(string carId, string carStatus)
        {
            // Local copies keep each check on one array even if the text changes meanwhile.
            // Matching is exact string equality.
            string[] ids = this.carIds;
            string[] status = this.carStatus;
            if (ids.Length > 0 && Array.IndexOf(ids, carId) < 0)
            {
                return false;
            }
            if (carStatus != null && status.Length > 0 && Array.IndexOf(status, carStatus) < 0)
            {
                return false;
            }
            return true;
        }
    }
}
