/*
 * Shows and edits the signed-in user's own profile. The constructor registers a "UserInfo" module
 * and this control with ActionManage. Init then loads the row matching the session user's user_id
 * into the text boxes and keeps the DataTable and parameter map. The update button checks
 * permission A201 and rebuilds that map from the non-empty boxes plus the description. It then
 * updates the row by its id and reports the outcome in a message TextBlock.
 */
using System.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;

using CalraNor.Common.Database.Bean;
using CalraNor.Views.Tables;
using CalraNor.Heper.Database.Bean;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Views.Tables.Dao;
using CalraNor.Views.Common;
using CalraNor.Views.Items;
using CalraNor.Views.Common.ITool;

namespace CalraNor.Views.Panels.Controls
{
    public partial class PanelUserInfo : UserControl, ControlTool.IAction
    {
        /// <summary>
        /// Module key used both for the ActionManage registration and for the A201 permission
        /// check.
        /// </summary>
        public const string PANEL_NAME = "UserInfo";
        private DataTable table;
        /// <summary>
        /// Holds the user_id filter for the load in Init; the update clears and reuses it for the
        /// column values to write.
        /// </summary>
        private Dictionary<string, ParamBean> maps;

        public PanelUserInfo()
        {
            InitializeComponent();

            ActionManage.Instance.CreatModule(PANEL_NAME, "个人信息");

            ActionManage.Instance.AddAction(PANEL_NAME, this);
        }

        public void InitActions(Dictionary<string, string> param)
        {
            param.Add("A201", "修改个人信息");
        }

        public void Init()
        {
            maps = new Dictionary<string, ParamBean>();
            maps.Add("user_id", new ParamBean(RenbeviaParams.Instance.sessionUser.UserInfo["user_id"]));

            DbPageData data = DaoUser.Instance.GetDataByPage(0, 1, 1, maps);
            // An empty result and a missing DataTable show the same message and leave table unset,
            // which the update handler then checks.
            if (data.RowCount < 1)
            {
                SetMessage(TbUserInfoMessange, "未获取到用户信息", Brushes.Red);
                return;
            }

            table = data.QueryDataTable;

            if (table == null)
            {
                SetMessage(TbUserInfoMessange, "未获取到用户信息", Brushes.Red);
                return;
            }

            // Only the first row is read, since the query filters by a single user_id.
            DataRow r = table.Rows[0];

            TbUserId.Text = r["user_id"].ToString();
            TbUserName.Text = r["user_name"].ToString();
            TbPhone.Text = r["user_phone"].ToString();
            TbSex.Text = r["user_sex"].ToString();
            TbPosition.Text = r["user_position"].ToString();
            // AppendText adds to existing content, so the blocks are cleared first. Without this,
            // repeated Init calls would stack descriptions.
            TbDescription.Document.Blocks.Clear();
            TbDescription.AppendText(r["discription"].ToString());
        }

        private void BtnUpdateUserInfo_Click(object sender, RoutedEventArgs e)
        {
            // Permission is checked before anything is read from the form.
            if (!ActionManage.Instance.CheckPermission(PANEL_NAME, "A201"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            // maps is set as soon as Init runs, but table only when Init found a row, so an update
            // needs a successful load.
            if (table == null || maps == null)
            {
                SetMessage(TbUserInfoMessange, "未获取到用户信息", Brushes.Red);
                return;
            }

            // Drops the user_id filter so the map holds only the columns to update.
            maps.Clear();

            // An empty box adds nothing to the map, so no value is sent for that column.
            AddMapsItem("user_name", TbUserName);
            AddMapsItem("user_phone", TbPhone);
            AddMapsItem("user_sex", TbSex);
            AddMapsItem("user_position", TbPosition);

            TextRange r = new TextRange(TbDescription.Document.ContentStart, TbDescription.Document.ContentEnd);
            // The description is always sent, even when empty, with every CRLF pair removed, e.g.
            // "a\r\nb" becomes "ab".
            maps.Add("discription", new ParamBean(r.Text.Replace("\r\n", "")));

            // Success is judged only by the affected row count being greater than zero.
            int result = DaoUser.Instance.UpdateDataById(maps, table.Rows[0]["id"].ToString());
            if (result > 0)
            {
                SetMessage(TbUserInfoMessange, "修改成功！", Brushes.Blue);
            }
            else
            {
                SetMessage(TbUserInfoMessange, "修改失败", Brushes.Red);
            }
        }


        private void SetMessage(TextBlock tb, string message, Brush color)
        {
            if(tb == null)
            {
                return;
            }

            tb.Text = message;

            tb.Foreground = color;
        }


        /** 向参数集合中添加指定项 */
        private void AddMapsItem(string columnName,  TextBox txtBox)
        {
            string val = CheckAndGetTxtBoxValue(txtBox);
            // Dictionary.Add would throw on a repeated column. That cannot happen here, because
            // maps is cleared first and each column is added once.
            if(!val.Equals(""))
            {
                maps.Add(columnName, new ParamBean(val));
            }
        }

        /** 获取列的值,如果文本框没有内容，则返回空字符串 */
        public string CheckAndGetTxtBoxValue(TextBox textBox)
        {
            string content = "";

            // A null box, null text and empty text all give an empty string. Whitespace-only text
            // is returned as is and is therefore sent.
            if (textBox == null || textBox.Text == null || textBox.Text.Equals(""))
            {
                return content;
            }

            try
            {
                content = textBox.Text;
            }
            catch (System.Exception ex)
            {
                Logger.LogError("CheckAndGetColumnValue", "【ServerView】： Catch an exception : " + ex.Message);

                content = "";
            }

            return content;
        }

    }
}
