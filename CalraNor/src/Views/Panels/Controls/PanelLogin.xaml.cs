/*
 * Signs a user in and out and switches the main window between its login and working layouts. A
 * click runs the whole chain on the calling thread: seed the menu table if it is empty, read the
 * credentials, count matching users, check the account status, stamp the login time, load roles,
 * menus and action codes, store the session globally, write a login log, then build the working
 * layout. Any step that needs the UI goes through DoOtherThreadTask, which marshals to the
 * Dispatcher when called off the UI thread. LogOutAction reverses the layout and clears the
 * session.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using CalraNor.Views.Dialog;
using CalraNor.Views.Tables.Bean;
using CalraNor.Views.Tables.Dao;
using CalraNor.Views.Tables.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CalraNor.Views.Panels.Controls
{
    /// <summary>
    /// Login.xaml 的交互逻辑
    /// </summary>
    public partial class PanelLogin : UserControl
    {
        public const string PANEL_NAME = "Login";

        private MainControl main;

        /// <summary>
        /// Both fields are stored here but never assigned.
        /// </summary>
        private LoadingDialog dialog;

        public PanelLogin()
        {
            InitializeComponent();
            // The delegate wraps DoOtherThreadTask so that Dispatcher.Invoke can call it again on
            // the UI thread.
            this.delLoginAction = new DelLoginAction(DoOtherThreadTask);
            // A null image makes SetLoginBackground load the default picture.
            this.SetLoginBackground(null);
        }

        private void Login_Loaded(object sender, RoutedEventArgs e)
        {
            // main is only set once the control has loaded, so the login and logout methods need
            // Loaded to have fired first.
            this.main = RenbeviaParams.Instance.AppMainWindow;
        }

        private void SetDialogMessage(string message, int progress)
        {
        }

        private void LoginActionHandler()
        {
            this.SetDialogMessage("正在检查菜单项", 0);
            // When the menu table check passes and the table holds no rows, the menu manager is
            // run with true to build the menu data before the login goes ahead.
            if (DaoMenu.Instance.IsTableExit())
            {
                this.SetDialogMessage("未发现菜单项， 正在构建， 请稍后。。。", 1);
                DataTable menus = DaoMenu.Instance.GetAllData(null, null, null, null, null, false);
                if (null == menus || menus.Rows.Count <= 0)
                {
                    this.SetDialogMessage("初始化菜单数据。。。", 2);
                    this.main.MenuTop.menuManager.Init(true, this);
                    this.SetDialogMessage("初始化成功。。。", 3);
                }
            }

            this.SetDialogMessage("正在登陆。。。", 4);
            this.DoLoginHandle();
        }

        public void DoWork(object sender, System.ComponentModel.DoWorkEventArgs target)
        {
        }

        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            this.LoginActionHandler();
        }

        private void DoLoginHandle()
        {
            try
            {
                // One ParamBean serves both reads: each ThreadUtil call leaves the control's value
                // in param.Value, and that value is copied out before the next call replaces it.
                ParamBean param = new ParamBean("");
                ThreadUtil.Instance.DoOtherThreadTask(this, this.TxtBoxWorkerNumberContent, "getValue", param);
                string workerNumber = param.Value.ToString();
                ThreadUtil.Instance.DoOtherThreadTask(this, this.PasswordBoxContent, "getValue", param);
                // The password box value arrives as a SecureString and is turned into a plain
                // string because the query compares it as a column value.
                string password = Util.GetPasswordString((System.Security.SecureString)param.Value);
                if (workerNumber.Equals("") || password.Equals(""))
                {
                    this.DoOtherThreadTask("SetMessage", "用户名和密码不能为空！");
                    return;
                }

                Dictionary<string, ParamBean> conditionMap = new Dictionary<string, ParamBean>();
                conditionMap.Add("user_id", new ParamBean(workerNumber));
                conditionMap.Add("user_password", new ParamBean(password));

                // Counts users whose id and password both match. A negative count is reported as a
                // connection failure and zero as a wrong id or password, so only a positive count
                // goes on.
                int result = DaoUser.Instance.GetCountByCondition(conditionMap, null, null, null);
                if (result < 0)
                {
                    this.DoOtherThreadTask("SetMessage", "网络连接失败！");
                    return;
                }
                else if (result == 0)
                {
                    this.DoOtherThreadTask("SetMessage", "工号或密码错误！");
                    return;
                }

                // Only the first matching row is used from here on.
                DataTable user = DaoUser.Instance.GetDataByPage(0, 1, 1, conditionMap, null, null, null, null, false).QueryDataTable;
                if (user.Rows[0]["user_status"].ToString().Equals(ConstManage.CONST_VALUE_USER_STATUS_INVALID))
                {
                    this.DoOtherThreadTask("SetMessage", "工号未激活！");
                    return;
                }

                this.SetDialogMessage("登陆成功， 加载用户信息。。。", 5);
                // The condition map is cleared and reused, so the update below sets
                // last_login_time and nothing else.
                conditionMap.Clear();
                conditionMap.Add("last_login_time", new ParamBean(DateTime.Now.ToString(), 2));
                DaoUser.Instance.UpdateDataById(conditionMap, user.Rows[0]["id"].ToString());
                SessionUser sessionUser = new SessionUser();
                sessionUser.SetUserInfo(user);

                // Grants are loaded before the session is stored globally, so a user with no role
                // is never left signed in.
                if (!LoadGrants(sessionUser))
                {
                    this.DoOtherThreadTask("SetMessage", "用户尚未分配角色，无法登录！");
                    return;
                }

                RenbeviaParams.Instance.sessionUser = sessionUser;

                Dictionary<string, ParamBean> logParam = new Dictionary<string, ParamBean>();
                logParam.Add("user_id", new ParamBean(user.Rows[0]["id"]));
                logParam.Add("username", new ParamBean(user.Rows[0]["user_id"]));
                logParam.Add("login_ip", new ParamBean(NetWorkUtil.GetAddressIP()));
                logParam.Add("browser_info", new ParamBean(""));
                logParam.Add("login_time", new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 2));
                DaoLoginLog.Instance.AddNewDataInfo(logParam);

                // The layout change touches UI elements, so it goes through the marshalling
                // helper.
                this.DoOtherThreadTask("LoginAction", null);
            }
            catch(Exception e)
            {
                // Any failure in the chain is logged under the panel name, and the user sees one
                // generic message.
                Logger.LogError(PANEL_NAME, e.Message);
                this.DoOtherThreadTask("SetMessage", "登陆出错！");
            }
        }

        /// <summary>
        /// 读取用户的角色、菜单和操作权限（登陆与刷新权限共用）；用户没有角色时返回 false
        /// </summary>
        public static bool LoadGrants(SessionUser sessionUser)
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            // Queries key on the user's row id ("id"), not on the login id ("user_id").
            map.Add("userId", sessionUser.UserInfo["id"]);
            List<Dictionary<string, object>> roleList = Util.TableToMap(DaoRole.Instance.listSysRoleByUserId(map));
            // With no roles, false comes back before any SessionUser property is set.
            if (roleList == null || roleList.Count == 0)
            {
                return false;
            }

            sessionUser.RoleList = roleList;

            // Role ids are gathered into a list that the menu query and the action-code query both
            // use.
            List<string> roleIdList = new List<string>();
            foreach (Dictionary<string, object> row in roleList)
            {
                roleIdList.Add(row["id"].ToString());
            }

            map = new Dictionary<string, object>();
            map.Add("roleIdList", roleIdList);
            List<Dictionary<string, object>> menuList = ServiceMenu.Instance.listSysRoleMenu(map);
            if (menuList != null && menuList.Count > 0)
            {
                List<string> authIds = new List<string>();
                foreach (Dictionary <string, object> menu in menuList)
                {
                    if (!"".Equals(menu["url"]))
                    {
                        authIds.Add(menu["url"].ToString());
                    }
                }

                // MenuList is only set when at least one menu comes back; otherwise it keeps
                // whatever value it had.
                sessionUser.MenuList = menuList;
            }

            // map still holds roleIdList, so action codes are fetched for the same roles as the
            // menus.
            List<Dictionary<string, object>> actionCodeList = Util.TableToMap(DaoAction.Instance.listSysRoleActionCode(map));
            sessionUser.ActionCodeList = actionCodeList;
            return true;
        }

        /// <summary>
        /// Runs on the UI thread. It rebuilds the menus with false, shows the working panels, puts
        /// the user id on the user menu and clears the container, which removes the login panel.
        /// </summary>
        public void LoginAction()
        {
            this.main.MenuTop.menuManager.Init(false, this);
            this.main.PanelMenu.Visibility = Visibility.Visible;
            this.main.PanelTools.Visibility = Visibility.Visible;
            this.main.PanelMesssage.Visibility = Visibility.Visible;
            this.main.PanelShortcuts.Visibility = Visibility.Visible;
            this.main.BdContentTitleBorder.Visibility = Visibility.Visible;
            this.main.ToolsTop.SetDefaultLayout();
            this.main.MenuTop.MenuUser.Header = RenbeviaParams.Instance.sessionUser.UserInfo["user_id"];
            this.main.PanelContainer.Children.Clear();

            this.main.MenuTop.InitUserMessage();
            (WindowManage.Instance.GetControlByName("UserInfo") as PanelUserInfo).Init();
            UserControl control = this.main.GetWindowManage().GetControlByName(RenbeviaParams.Instance.HomePage);
            // When the configured home page is not registered, the method stops here: the panels
            // are shown but the container stays empty.
            if (null == control)
            {
                return;
            }

            this.main.LoadNewPanelControlByPanel(control, RenbeviaParams.Instance.HomePage, "主页", true, true);
        }

        public void LogOutAction()
        {
            this.Loading.Visibility = Visibility.Collapsed;
            this.TbLoginMessage.Text = "";
            this.PasswordBoxContent.Password = "";
            // Clearing the global session comes first, so code that reads it no longer finds a
            // user.
            RenbeviaParams.Instance.sessionUser = null;

            this.main.PanelMenu.Visibility = Visibility.Collapsed;
            this.main.PanelShortcuts.Visibility = Visibility.Collapsed;
            this.main.PanelTools.Visibility = Visibility.Collapsed;
            this.main.PanelList.Visibility = Visibility.Collapsed;
            this.main.PanelNaviga.Visibility = Visibility.Collapsed;
            this.main.PanelMesssage.Visibility = Visibility.Collapsed;
            this.main.BdContentTitleBorder.Visibility = Visibility.Collapsed;
            this.main.MenuTop.MenuUser.Header = "登陆";

            this.main.ListRight.CloseAllItem();
            this.main.PanelContainer.Children.Clear();
            // The login panel is fetched again by its registered name and becomes the only child
            // of the container.
            this.main.PanelContainer.Children.Add(WindowManage.Instance.GetControlByName(PANEL_NAME));

            WindowManage.Instance.ShutDown();
            this.main.MenuTop.menuManager.ShutDown();
        }

        private void DoOtherThreadTask(string key, object value)
        {
            // On the UI thread the action runs at once. From any other thread, Dispatcher.Invoke
            // blocks until the same method has run on the UI thread. Keys other than "SetMessage"
            // and "LoginAction" do nothing.
            if (this.CheckAccess())
            {
                if (key.Equals("SetMessage"))
                {
                    this.SetMessage(value.ToString(), true);
                }
                else if (key.Equals("LoginAction"))
                {
                    this.LoginAction();
                }
            }
            else
            {
                this.Dispatcher.Invoke(this.delLoginAction, key, value);
            }
        }

        public void SetMessage(string message, bool load)
        {
            if (Util.IsNull(message))
            {
                return;
            }

            // load set to true also hides the Loading indicator, so an error message replaces the
            // spinner.
            if (load)
            {
                this.Loading.Visibility = Visibility.Collapsed;
            }

            this.TbLoginMessage.Text = message;
        }

        public void SetLoginBackground(BitmapImage image)
        {
            if (null == image)
            {
                // The default picture is resolved against the application's base directory, not
                // the current working directory.
                image = new BitmapImage(new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "./Resources/InitImage.jpg"))));
            }

            ImageBrush background = new ImageBrush(image);
            this.LoginBackground.Background = background;
        }

        private delegate void DelLoginAction(string key, object value);
        private DelLoginAction delLoginAction = null;
    }
}
