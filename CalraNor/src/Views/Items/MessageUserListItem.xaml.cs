/*
 * Displays one message from a DataRow as a list entry: its type name, its creation time passed
 * through Util.DateToWeek, and its title. The type text is shown bold and black when mes_status
 * equals the unread constant. InitData stores the row before Load reads it, and GetItemData hands
 * the same row back.
 */
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalraNor.Views.Items
{
    /// <summary>
    /// CalraNor.Views.Items.MessageUserListItem
    /// </summary>
    public partial class MessageUserListItem : UserControl
    {

        private DataRow row;

        public MessageUserListItem()
        {
            InitializeComponent();
        }

        public void InitData(DataRow row)
        {
            // Stored before Load, so GetItemData still returns a row that failed to display.
            this.row = row;
            Load();
        }

        /// <summary>
        /// 获取当前选中行数据
        /// </summary>
        public DataRow GetItemData()
        {
            return row;
        }


        private void Load()
        {
            try
            {
                // The date is parsed first, so a bad or empty create_time stops Load before any
                // text is set; DBNull gives an empty string, which Convert.ToDateTime rejects.
                DateTime time = Convert.ToDateTime(row["create_time"].ToString());
                TbItemType.Text = row["type_name"].ToString();
                TbItemTime.Text = Util.DateToWeek(time);
                TbItemTitle.Text = row["mes_title"].ToString();
                string status = row["mes_status"].ToString();
                // Only the unread case changes the styling; other statuses keep the XAML defaults.
                if (status.Equals(ConstManage.CONST_VALUE_MESSAGE_STATUS_NOREAD))
                {
                    TbItemType.FontWeight = FontWeights.Bold;
                    TbItemType.Foreground = Brushes.Black;
                }
            }
            catch (Exception e)
            {
                // A missing column or an unparseable date ends up here, and any text set before
                // the failure stays on screen.
                DialogTools.ShowPromptDialog("数据加载失败， 请尝试刷新之后重试");
                Logger.LogError("【LoadMessageListItem】", e.Message);
            }
        }
    }
}
