/*
 * Lets a signed-in user change their password. The constructor registers the panel as an action
 * module with ActionManage, and InitActions declares the single "A202" permission that the button
 * handler checks first. The old password is compared with the copy held in the global session
 * user. The new password must differ and match the confirmation before it is written by row id. On
 * success the panel forces a logout through the login panel, which drops the session holding the
 * old password.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Views.Common;
using CalraNor.Views.Items;
using CalraNor.Views.Tables.Bean;
using CalraNor.Views.Tables.Dao;
using System.Collections.Generic;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalraNor.Common.Utils;

namespace CalraNor.Views.Panels.Controls
{
    /// <summary>
    /// PanelUserPassword.xaml 的交互逻辑
    /// </summary>
    public partial class PanelUserPassword : UserControl, ControlTool.IAction
    {
        public const string PANEL_NAME = "UserPassword";

        private SessionUser user;

        private Dictionary<string, ParamBean> maps;

        public PanelUserPassword()
        {
            InitializeComponent();
            ActionManage.Instance.CreatModule(PANEL_NAME, "修改密码");
            ActionManage.Instance.AddAction(PANEL_NAME, this);
        }

        public void InitActions(Dictionary<string, string> param)
        {
            param.Add("A202", "修改登录密码");
        }

        private void BtnUpdatePassword_Click(object sender, RoutedEventArgs e)
        {
            if (!ActionManage.Instance.CheckPermission(PANEL_NAME, "A202"))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            // The update map is built fresh on each click, so values from an earlier attempt are
            // never carried over.
            this.maps = new Dictionary<string, ParamBean>();
            this.user = RenbeviaParams.Instance.sessionUser;
            string oldPassword = Util.GetPasswordString(TbOldPassword.SecurePassword);
            // The check runs against the password cached in the session at login, not against the
            // database.
            if (!user.UserInfo["user_password"].Equals(oldPassword))
            {
                SetMessage(TbPasswordMessange, "原密码错误！", Brushes.Red);
                return;
            }

            string newPassword = Util.GetPasswordString(TbNewPassword.SecurePassword);
            if (oldPassword.Equals(newPassword))
            {
                SetMessage(TbPasswordMessange, "新密码与原密码相同！", Brushes.Red);
                return;
            }

            string againPassword = Util.GetPasswordString(TbAgainPassword.SecurePassword);
            if (!newPassword.Equals(againPassword))
            {
                SetMessage(TbPasswordMessange, "确认密码失败！", Brushes.Red);
                return;
            }

            this.maps.Add("user_password", new ParamBean(newPassword));
            // A positive count of affected rows is treated as success; zero or a negative count
            // shows the failure message.
            int result = DaoUser.Instance.UpdateDataById(this.maps, user.UserInfo["id"].ToString());
            if (result > 0)
            {
                SetMessage(TbPasswordMessange, "修改密码成功！", Brushes.Blue);
                DialogTools.ShowPromptDialog("修改成功， 请重新登录 ");
                TbOldPassword.Clear();
                TbNewPassword.Clear();
                TbAgainPassword.Clear();

                // "Login" matches PanelLogin.PANEL_NAME, under which the login panel is
                // registered. Logging out clears the session, so the session copy of the old
                // password is never updated.
                PanelLogin panel = (WindowManage.Instance.GetControlByName("Login") as PanelLogin);
                panel.LogOutAction();
            }
            else
            {
                SetMessage(TbPasswordMessange, "修改密码失败！", Brushes.Red);
            }
        }

        private void SetMessage(TextBlock tb, string message, Brush color)
        {
            if (null == tb)
            {
                return;
            }

            tb.Text = message;
            tb.Foreground = color;
        }
    }
}
