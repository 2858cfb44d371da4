/*
 * Builds the top menu and the matching left navigation on request of a BaseMenuManage, and routes
 * every click back to it. CreateMenuItem adds items under MenuRoot or a parent, stores the
 * auto-create flag in Tag, and can mirror the item into PanelListLeft through AddExpander. Menu
 * clicks and navigation clicks both end in DoItemClick. DoItemClick creates registered table
 * panels on first use, handles the built-in display and session items itself, and passes
 * everything else to DoMenuItemClick. RefreshPermission reloads the session user from the database
 * and rebuilds the menu with the new grants.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Log;
using CalraNor.Views.Common;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables;
using CalraNor.Views.Tables.Bean;
using CalraNor.Views.Tables.Dao;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace CalraNor.Views.Panels
{
    /// <summary>
    /// 菜单栏：菜单项与左侧导航由 BaseMenuManage 创建，点击交回 menuManager
    /// </summary>
    public partial class PanelMenuTop : UserControl
    {
        /// <summary>
        /// 菜单管理器（业务层单例构造时注册）
        /// </summary>
        public BaseMenuManage menuManager;

        /// <summary>
        /// 按类型注册的表格菜单：首次点击时创建表格并加入 WindowManage
        /// </summary>
        private Dictionary<string, Type> tableTypes = new Dictionary<string, Type>();

        public PanelMenuTop()
        {
            InitializeComponent();
        }

        public void SetMenuManage(BaseMenuManage manage)
        {
            this.menuManager = manage;
        }

        /// <summary>
        /// 创建菜单项，Name 为菜单键（"Menu"+名称），子项按父项 Name 关联
        /// </summary>
        public MenuItem CreateMenuItem(string key, string header, string icon, MenuItem parent, bool isClick, bool isAutoCreateClick, bool isAddExpander)
        {
            // The item's Name is its menu key. AddExpander later finds a child's left group by the
            // parent's Name, so parent keys and group keys must match.
            MenuItem item = CreateTmpItem(key, header);
            if (icon != null)
            {
                try
                {
                    Image image = new Image();
                    // If the URI or the image fails to load, the error is logged and the item is
                    // still added, just without an icon.
                    image.Source = new BitmapImage(new Uri(icon, UriKind.RelativeOrAbsolute));
                    item.Icon = image;
                }
                catch (Exception e)
                {
                    Logger.LogError("PanelMenuTop.CreateMenuItem", key + " icon error: " + e.Message);
                }
            }

            if (parent == null)
            {
                MenuRoot.Items.Add(item);
            }
            else
            {
                parent.Items.Add(item);
            }

            if (isClick)
            {
                // Tag carries the auto-create flag to MenuItem_Click, which casts it back to bool.
                // Only clickable items get the flag and the handler.
                item.Tag = isAutoCreateClick;
                item.Click += MenuItem_Click;
            }

            if (isAddExpander)
            {
                // Mirrors the item in the left navigation: a root item becomes a group, and a
                // child becomes a row in its parent's group.
                AddExpander(key, header, parent, isClick, isAutoCreateClick);
            }
            return item;
        }

        /// <summary>
        /// 无权限的占位项：不显示，只保留键与标题
        /// </summary>
        public MenuItem CreateTmpItem(string key, string header)
        {
            // Created detached; the caller decides whether to add it anywhere.
            MenuItem item = new MenuItem();
            item.Name = key;
            item.Header = header;
            return item;
        }

        public void CreateSeparator(MenuItem parent)
        {
            if (parent == null)
            {
                // With no parent, nothing is added.
                return;
            }
            parent.Items.Add(new Separator());
        }

        public void AddTableType(string name, Type type)
        {
            // A later registration for the same name replaces the earlier type.
            tableTypes[name] = type;
        }

        /// <summary>
        /// 清空菜单与左侧导航（退出或刷新权限时）
        /// </summary>
        public void ClearItems()
        {
            MenuRoot.Items.Clear();
            // Resets to the bare label; InitUserMessage adds the count again.
            MenuUserMessage.Header = "消息";
            MainControl main = RenbeviaParams.Instance.AppMainWindow;
            if (main != null)
            {
                // The left navigation is cleared together with the menu, so the two stay in step.
                main.ListLeft.ItemList.Children.Clear();
                main.ListLeft.Clear();
            }
        }

        /// <summary>
        /// 显示当前用户未读消息数
        /// </summary>
        public void InitUserMessage()
        {
            if (!this.CheckAccess())
            {
                // Re-runs itself on the UI thread and waits, so background code may call it.
                this.Dispatcher.Invoke(new Action(InitUserMessage));
                return;
            }
            if (RenbeviaParams.Instance.sessionUser == null)
            {
                return;
            }
            Dictionary<string, ParamBean> maps = new Dictionary<string, ParamBean>();
            // Counts message rows whose mes_status equals the unread constant.
            maps.Add("mes_status", new ParamBean(ConstManage.CONST_VALUE_MESSAGE_STATUS_NOREAD));
            int count = DaoMessageUser.Instance.GetCountByCondition(maps, null, null, null);
            // A negative count from the query is shown as zero; for example, -1 gives 消息(0).
            MenuUserMessage.Header = "消息(" + (count < 0 ? 0 : count) + ")";
        }

        /// <summary>
        /// 根菜单建一个左侧分组，子菜单在父分组下建一行
        /// </summary>
        private void AddExpander(string key, string header, MenuItem parent, bool isClick, bool isAutoCreateClick)
        {
            // Reaches the main window's left list directly. A root item creates a group keyed by
            // its menu key.
            PanelListLeft listLeft = RenbeviaParams.Instance.AppMainWindow.ListLeft;
            if (parent == null)
            {
                listLeft.CreateItem(key, header, false);
                return;
            }

            // The parent's Name is the key its group was created with. If no group exists, the
            // child gets no navigation row.
            ExpanderItem expander = listLeft.GetExpander(parent.Name);
            if (expander == null)
            {
                return;
            }
            TextBlock text = expander.CreateItem(key, header);
            if (isClick)
            {
                text.MouseLeftButtonUp += delegate (object sender, MouseButtonEventArgs e)
                {
                    // Strips the BaseMenuManage.MENU prefix, so key MENU + "Users" reaches
                    // DoItemClick as "Users". Keys must start with that prefix for the Substring
                    // to work.
                    DoItemClick(key.Substring(BaseMenuManage.MENU.Length), header, isAutoCreateClick);
                };
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            // Click 会冒泡到父菜单项，只处理一次
            e.Handled = true;
            // Uses the same prefix stripping as the navigation rows. Tag must hold the bool set in
            // CreateMenuItem.
            DoItemClick(item.Name.Substring(BaseMenuManage.MENU.Length), item.Header.ToString(), (bool)item.Tag);
        }

        /// <summary>
        /// 面板菜单交给 LoadNewPanelControl，内置设置项交给 BaseMenuManage，其余交给业务层
        /// </summary>
        private void DoItemClick(string name, string header, bool isAutoCreateClick)
        {
            // Clicks that arrive before SetMenuManage are ignored.
            if (menuManager == null)
            {
                return;
            }

            if (isAutoCreateClick)
            {
                // A table is created only once per name; later clicks find it in WindowManage and
                // just open it. Activator.CreateInstance needs the registered type to have a
                // public parameterless constructor.
                if (tableTypes.ContainsKey(name) && !WindowManage.Instance.IsControlExist(name))
                {
                    ITable table = Activator.CreateInstance(tableTypes[name]) as ITable;
                    WindowManage.Instance.AddControl(name, table.GetUserControl());
                }
                menuManager.LoadNewPanelControl(name, header, true, false);
                return;
            }

            // Built-in names are matched after the prefix is stripped. Each paired case passes the
            // chosen option name, so the manager knows which of the two was picked.
            switch (name)
            {
                case BaseMenuManage.MENU_OPEN_WINDOW_MENU:
                case BaseMenuManage.MENU_OPEN_PANEL_MENU:
                    menuManager.BtnChangeOpenType(name, true);
                    break;
                case BaseMenuManage.MENU_BUTTON_TXT_MENU:
                case BaseMenuManage.MENU_BUTTON_IMAGE_MENU:
                    menuManager.BtnChangeButtonStyle(name, true);
                    break;
                case BaseMenuManage.MENU_RANK_ORDER_MENU:
                case BaseMenuManage.MENU_RANK_CENTER_MENU:
                    menuManager.BtnChangeOpenPosition(name, true);
                    break;
                case BaseMenuManage.MENU_REFRESH_PERMISION_MENU:
                    RefreshPermission();
                    break;
                case BaseMenuManage.MENU_CLOSE_MENU:
                    // Closes the hosting window through the main control.
                    RenbeviaParams.Instance.AppMainWindow.mainWindow.Close();
                    break;
                default:
                    menuManager.DoMenuItemClick(name, header);
                    break;
            }
        }

        /// <summary>
        /// 重新读取当前用户的角色、菜单和操作权限，并重建菜单
        /// </summary>
        private void RefreshPermission()
        {
            // Without a logged-in user there is nothing to refresh.
            SessionUser oldUser = RenbeviaParams.Instance.sessionUser;
            if (oldUser == null)
            {
                return;
            }

            // SessionUser 缓存权限列表，所以重建一个
            Dictionary<string, ParamBean> conditionMap = new Dictionary<string, ParamBean>();
            // Only the id is carried over from the old session; everything else is reread from the
            // user table.
            conditionMap.Add("id", new ParamBean(oldUser.UserInfo["id"]));
            SessionUser sessionUser = new SessionUser();
            sessionUser.SetUserInfo(DaoUser.Instance.GetDataByPage(0, 1, 1, conditionMap, null, null, null, null, false).QueryDataTable);
            // 没有角色时权限为空
            PanelLogin.LoadGrants(sessionUser);
            // The new session is in place before the menu is shut down, so the rebuild that
            // follows runs against the reloaded user.
            RenbeviaParams.Instance.sessionUser = sessionUser;

            menuManager.ShutDown();
            menuManager.Init(false, WindowManage.Instance.GetControlByName(PanelLogin.PANEL_NAME));
            // Refreshes the unread count in the header after the rebuild.
            InitUserMessage();
        }

        private void OpenUserPanel(string name, string header)
        {
            // User panels open only while a manager is set and someone is logged in.
            if (menuManager == null || RenbeviaParams.Instance.sessionUser == null)
            {
                return;
            }
            menuManager.LoadNewPanelControl(name, header, true, false);
        }

        private void MenuUserInfo_Click(object sender, RoutedEventArgs e)
        {
            OpenUserPanel(BaseMenuManage.MENU_USER_INFO_MENU, "操作员信息");
        }

        private void MenuUserPassword_Click(object sender, RoutedEventArgs e)
        {
            OpenUserPanel(BaseMenuManage.MENU_USER_PASSWORD, "修改密码");
        }

        private void MenuUserMessage_Click(object sender, RoutedEventArgs e)
        {
            if (RenbeviaParams.Instance.sessionUser == null)
            {
                return;
            }
            // 收件箱表格由首次初始化构建，这里登记到 WindowManage 后打开
            WindowManage.Instance.AddControl(BaseMenuManage.MENU_MESSAGE_USER, TableMessageUser.Instance.GetUserControl());
            OpenUserPanel(BaseMenuManage.MENU_MESSAGE_USER, "我的消息");
        }

        private void MenuLogout_Click(object sender, RoutedEventArgs e)
        {
            // Logout is delegated to the login panel, found by its registered name. Nothing
            // happens if the panel is missing or no one is logged in.
            PanelLogin login = WindowManage.Instance.GetControlByName(PanelLogin.PANEL_NAME) as PanelLogin;
            if (login == null || RenbeviaParams.Instance.sessionUser == null)
            {
                return;
            }
            login.LogOutAction();
        }
    }
}
