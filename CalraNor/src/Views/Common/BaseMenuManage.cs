/*
 * Builds the application's top menu, filtered by the session user's permissions, and keeps every
 * entry in a map keyed by "Menu" plus its name. On a first run it also queues each entry as a
 * database row. Init runs in a fixed order: the built-in start menu with the subclass's business
 * menus, the subclass root menus, then the system and about menus. After that it applies the saved
 * display settings, which place "√" marks on the setting items, and finally writes the queued menu
 * rows to the database. The class also opens registered controls through the right-hand task list,
 * either as windows or as panels. It lets the user drag task list items under an adorner that
 * follows the pointer.
 */
using CalraNor.Views.Common.ITool;
using CalraNor.Views.Items;
using CalraNor.Views.Panels;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CalraNor.Common.Utils;
using CalraNor.Common.Database.Bean;
using System.Collections.Generic;
using CalraNor.Common;
using CalraNor.Views.Tables.Dao;
using CalraNor.Views.Tables.Bean;

namespace CalraNor.Views.Common
{
    /// <summary>
    /// 菜单管理抽象类
    /// </summary>
    public abstract class BaseMenuManage : IAction
    {
        /// <summary>
        /// 刷新权限
        /// </summary>
        public const string MENU_REFRESH_PERMISION_MENU = "ReFreshPermission";
        /// <summary>
        /// 新窗口
        /// </summary>
        public const string MENU_OPEN_WINDOW_MENU = "OpenWindow";
        /// <summary>
        /// 面板
        /// </summary>
        public const string MENU_OPEN_PANEL_MENU = "OpenPanel";

        /// <summary>
        /// 传统按钮 
        /// </summary>
        public const string MENU_BUTTON_TXT_MENU = "ButtonTxt";

        /// <summary>
        /// 图像按钮 
        /// </summary>
        public const string MENU_BUTTON_IMAGE_MENU = "ButtonImage";


        /// <summary>
        /// Key of the "顺序排列" setting item. Together with MENU_RANK_CENTER_MENU it forms the pair
        /// that BtnChangeOpenPosition switches between.
        /// </summary>
        public const string MENU_RANK_ORDER_MENU = "OrderRank";

        public const string MENU_RANK_CENTER_MENU = "CenterRank";

        /// <summary>
        /// 退出 
        /// </summary>
        public const string MENU_CLOSE_MENU = "Close";
        /// <summary>
        /// 退出 
        /// </summary>
        public const string MENU_USER_LOGOUT_MENU = "Logout";

        /// <summary>
        /// 操作员信息 
        /// </summary>
        public const string MENU_USER_INFO_MENU = "UserInfo";


        /// <summary>
        /// 系统管理
        /// </summary>
        public static string MENU_USER_MANAGE = "UserManage";

        /// <summary>
        /// 消息管理
        /// </summary>
        public static string MENU_MESSAGE_MANAGE = "MessageManage";

        /// <summary>
        /// 修改密码
        /// </summary>
        public const string MENU_USER_PASSWORD = "UserPassword";

        /// <summary>
        /// 用户消息
        /// </summary>
        public const string MENU_MESSAGE_USER = "MessageUser";

        /// <summary>
        /// 菜单键前缀
        /// </summary>
        public const string MENU = "Menu";

        /// <summary>
        /// 关于我们
        /// </summary>
        public static string MENU_ABOUT = "About";


        /// <summary>
        /// 构造器
        /// </summary>
        public BaseMenuManage()
        {
            // The main window must already be set on RenbeviaParams, because the menu bar and the
            // left and right lists are all taken from it.
            main = RenbeviaParams.Instance.AppMainWindow;
            menu = main.MenuTop;
            items = new Dictionary<string, MenuItem>();
            menuMap = new List<Dictionary<string, ParamBean>>();
            // Registers this manager with the top menu panel.
            menu.SetMenuManage(this);
            // Wraps DoOtherThreadTask in a delegate so it can be handed to Dispatcher.Invoke.
            delDoOtherThreadTask = new DelDoOtherThreadTask(DoOtherThreadTask);
        }

        /// <summary>
        /// If called from a thread that does not own the menu, re-invokes itself synchronously on
        /// the menu's Dispatcher with the same key and value. On the owning thread, CheckAccess is
        /// true and nothing further runs.
        /// </summary>
        private void DoOtherThreadTask(string key, Object value)
        {
            if (!menu.CheckAccess())
            {
                menu.Dispatcher.Invoke(delDoOtherThreadTask, key, value);
            }
        }


        /// <summary>
        /// Callers pass the bare name and the "Menu" prefix is added here; for example "Close"
        /// looks up "MenuClose". Returns null when the key was never created. An entry the user has
        /// no permission for still returns its temporary item.
        /// </summary>
        public MenuItem GetMenuItem(string key)
        {
            if (items.ContainsKey(MENU + key))
            {
                return items[MENU + key];
            }
            return null;
        }


        /// <summary>
        /// Same prefixed lookup as GetMenuItem, returning a bool. It guards the checkmark updates
        /// so a missing item is never dereferenced.
        /// </summary>
        public bool IsMenuItemExit(string key)
        {
            if (items.ContainsKey(MENU + key))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// isFirst is set before any item is built, because CreateItem reads it to decide whether
        /// to queue a database row. InitSetting must follow item creation so it can find the
        /// setting items. InitMenuDatabase comes last so menuMap holds every item created above.
        /// </summary>
        public void Init(bool isInitDatabase, UserControl content)
        {
            this.content = content;
            this.isFirst = isInitDatabase;
            InitDefaultRootMenu();
            InitRootMenu();
            InitDefaultRootMenuAfter();
            InitSetting();
            InitMenuDatabase();
        }

        /// <summary>
        /// Clears both the visual menu and the key map. The queued rows in menuMap are left as they
        /// are.
        /// </summary>
        public void ShutDown()
        {
            menu.ClearItems();
            items.Clear();
        }


        /// <summary>
        /// Collapses the menu item if one exists. The left list is always asked to hide the same
        /// key, even when no menu item was found.
        /// </summary>
        public void SetMenuHidden(string key)
        {
            MenuItem item = GetMenuItem(key);
            if (item != null)
            {
                item.Visibility = Visibility.Collapsed;
            }
            main.ListLeft.HiddenItem(key);
        }

        /// <summary>
        /// Builds the "开始" root: log, permission refresh, a settings submenu with three option
        /// pairs, and exit. InitBusinessRootMenu is then called so the subclass can add its own
        /// menus.
        /// </summary>
        private void InitDefaultRootMenu()
        {
            //文件
            MenuItem root = CreateItem("Begin", "开始", null, null, false, false);
            // The separator is added to mainLog's parent menu, and only if mainLog's Name is one
            // of the user's permitted ids.
            MenuItem mainLog = CreateItem("MainLog", "系统日志", "MainLog.png", root, true, true);
            CreateSeparator(mainLog);
            CreateItem(BaseMenuManage.MENU_REFRESH_PERMISION_MENU, "刷新权限", "ServerInfo.png", root, true);


            //设置
            MenuItem setting = CreateItem("Setting", "设置", "setting.ico", root, false);

            // Each group header is not clickable and holds two clickable options. Which option
            // shows "√" is decided later by InitSetting.
            MenuItem openType = CreateItem("OpenType", "内容打开方式", "show_type.ico", setting, false);
            CreateItem(MENU_OPEN_WINDOW_MENU, "新窗口", "show_window.ico", openType, true);
            CreateItem(MENU_OPEN_PANEL_MENU, "面   板", "show_panel.ico", openType, true);

            MenuItem buttonStyle = CreateItem("ButtonStyle", "按钮样式", "mouse.ico", setting, false);
            CreateItem(MENU_BUTTON_TXT_MENU, "传统按钮", "txt_type.ico", buttonStyle, true);
            CreateItem(MENU_BUTTON_IMAGE_MENU, "图像按钮", "image_type.ico", buttonStyle, true);

            MenuItem openPosition = CreateItem("RankStyle", "窗口排列方式", "Window_Rank.ico", setting, false);
            CreateItem(MENU_RANK_ORDER_MENU, "顺序排列", "Windows_Top_Left.ico", openPosition, true);
            CreateItem(MENU_RANK_CENTER_MENU, "中间重叠", "Window_Center.ico", openPosition, true);
            // The separator goes into setting's parent, the root, just ahead of the exit item
            // created next.
            CreateSeparator(setting);
            CreateItem(BaseMenuManage.MENU_CLOSE_MENU, "退出", "close_item.ico", root, true);

            InitBusinessRootMenu();
        }



        /// <summary>
        /// Adds the top-level "系统管理" and "关于我们" menus. The table-backed entries register their
        /// controls with WindowManage under the table's panel name, so LoadNewPanelControl can find
        /// them by that name.
        /// </summary>
        private void InitDefaultRootMenuAfter()
        {
            //文件
            MenuItem userManage = CreateItem(MENU_USER_MANAGE, "系统管理", null, null, false, false, true);
            CreateItem(TableUsers.Instance, "操作员管理", "", userManage, true, true, true);
            MenuItem r = CreateItem(TableRoles.Instance, "角色管理", "", userManage, true, true, true);
            CreateSeparator(r);
            MenuItem message = CreateItem(MENU_MESSAGE_MANAGE, "消息", "", userManage, false);
            CreateItem(TableMessage.Instance, "消息管理", "", message, true, true);
            CreateItem(TableMessageType.Instance, "类型管理", "", message, true, true);


            //关于我们
            MenuItem about = CreateItem(MENU_ABOUT, "关于我们", null, null, false, false, true);
            // An empty icon path becomes ServerInfo.png in CreateItem.
            CreateItem("AboutMe", "关于我们", "", about, true, true, true);
            CreateItem("Service", "售后服务", "", about, true, true, true);

        }


        private void InitOtherActions()
        {
            //消息处理
            TableMessageUser mu = TableMessageUser.Instance;
        }

        /// <summary>
        /// Runs only on a first run. The queued menu rows are batch inserted and the module and
        /// action data is synced, then the database is initialised. Clearing isFirst at the end
        /// stops any later CreateItem call from queuing more rows.
        /// </summary>
        private void InitMenuDatabase()
        {
            if (isFirst)
            {
                //数据库操作
                DaoMenu.Instance.BatchAddData(menuMap, 500, 1000);
                //其他操作-初始化
                InitOtherActions();
                //刷新本地权限信息到缓存中和临时文件中，以便快速调用
                ActionManage.Instance.SyncModule();
                ActionManage.Instance.SyncAction();

                //首次初始化数据库
                DataBaseManage.Instance.Init();
                isFirst = false;
            }

        }


        /// <summary>
        /// A name with no registered control returns silently. With onlyPanel set, the task list is
        /// bypassed and the control is always shown as a panel. A control already in the right list
        /// is shown again. Otherwise it gets a new draggable task item, is registered for styling,
        /// and opens according to isOpenByWindow.
        /// </summary>
        public void LoadNewPanelControl(string controlName, string controlContent, bool isNormal,bool onlyPanel)
        {
            UserControl _control = WindowManage.Instance.GetControlByName(controlName);
            if (_control == null)
            {
                return;
            }

            if (onlyPanel)
            {
                main.LoadNewPanelControlByPanel(_control, controlName, controlContent, isNormal, onlyPanel);
                return;
            }


            if (main.ListRight.IsItemExit(controlName))
            {
                LoadExistPanelControl(_control, controlName, controlContent, isNormal);
            }
            else
            {
                TaskListItem item = new TaskListItem();

                item.SetItemContent(controlName, controlContent, _control);
                //处理拖动事件
                item.PreviewMouseMove += new MouseEventHandler(Item_PreviewMouseMove);

                //添加对应子项
                main.ListRight.AddItem(controlName, item);

                //将加载的子窗体加入样式管理器中
                main.GetStyleManage().AddPanelToStyleManageMap(controlName, _control);

                // In the text style, a newly registered tool control's buttons are switched to
                // "button". The image style makes no call at this point.
                if (_control is IToolObject)
                {
                    if (currentButtonStyle.Equals(BaseMenuManage.MENU_BUTTON_TXT_MENU))
                    {
                        main.GetStyleManage().DoButtonChange(_control, "button", "button");
                    }
                }
                // The show type recorded in the list tells it whether this control was opened as a
                // window or as a panel.
                if (isOpenByWindow)
                {
                    main.ListRight.SetItemShowType(controlName, "window");
                    main.LoadNewPanelControlByNewWindow(_control, controlName, controlContent, isNormal, onlyPanel);
                }
                else
                {
                    main.ListRight.SetItemShowType(controlName, "panel");
                    main.LoadNewPanelControlByPanel(_control, controlName, controlContent, isNormal, onlyPanel);
                }
            }
        }

        /// <summary>
        /// A drag starts on any mouse move while the left button is held. The main window's content
        /// becomes the drop scope, and an adorner showing the item is added to its adorner layer.
        /// </summary>
        private void Item_PreviewMouseMove(System.Object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    TaskListItem control = sender as TaskListItem;

                    _dragScope = Application.Current.MainWindow.Content as FrameworkElement;
                    _dragScope.AllowDrop = true;
                    // The handler is kept in a local so that this same delegate instance can be
                    // removed once the drag ends.
                    DragEventHandler dragScope_PreviewDragOver = new DragEventHandler(DragScope_PreviewDragOver);
                    _dragScope.PreviewDragOver += dragScope_PreviewDragOver;
                    _adorner = new MoveListItemTool(_dragScope, control, 0.5);
                    _layer = AdornerLayer.GetAdornerLayer(_dragScope);
                    _layer.Add(_adorner);

                    DataObject data = new DataObject(typeof(TaskListItem), control);
                    // DoDragDrop blocks until the drop or cancel, so the cleanup lines below run
                    // only after the drag has finished.
                    DragDrop.DoDragDrop(control, data, DragDropEffects.Move);


                    AdornerLayer.GetAdornerLayer(_dragScope).Remove(_adorner);
                    _adorner = null;

                    _dragScope.PreviewDragOver -= dragScope_PreviewDragOver;
                }
                catch (Exception)
                {
                }

            }

        }

        /// <summary>
        /// Looks up the element named controlName in the main control; the result is null if it is
        /// not a WindowControl. The current isOpenByWindow chooses how to show it, not the show
        /// type recorded when the control was first opened.
        /// </summary>
        private void LoadExistPanelControl(UserControl _control, string controlName, string controlContent, bool isNormal)
        {
            WindowControl control = main.FindName(controlName) as WindowControl;
            if (isOpenByWindow)
            {
                main.ShowByWindow(_control, controlName, controlContent, control, isNormal);
            }
            else
            {
                main.ShowByPanel(_control, controlName, controlContent, control, isNormal);
            }
        }


        /// <summary>
        /// Moves the adorner to the pointer position relative to the drop scope. The Y value is
        /// also stored in the static list_item_position_top, which is shared across instances. For
        /// example, a pointer at (120, 340) gives LeftOffset 120 and list_item_position_top 340.
        /// </summary>
        private void DragScope_PreviewDragOver(System.Object sender, DragEventArgs args)
        {
            if (_adorner != null)
            {
                _adorner.LeftOffset = args.GetPosition(_dragScope).X;
                list_item_position_top = _adorner.TopOffset = args.GetPosition(_dragScope).Y;
            }
        }

        /// <summary>
        /// Applies the three loaded settings with isWriteConfig false. Startup therefore only sets
        /// the "√" marks and WindowManage and never rewrites the config. Any button style other
        /// than the image key falls back to the text style.
        /// </summary>
        private void InitSetting()
        {
            //显示新窗口
            if (isOpenByWindow)
            {
                BtnChangeOpenType(MENU_OPEN_WINDOW_MENU, false);
            }
            else
            {
                BtnChangeOpenType(MENU_OPEN_PANEL_MENU, false);
            }

            if (currentButtonStyle.Equals(MENU_BUTTON_IMAGE_MENU))
            {
                BtnChangeButtonStyle(MENU_BUTTON_IMAGE_MENU, false);
            }
            else
            {
                BtnChangeButtonStyle(MENU_BUTTON_TXT_MENU, false);
            }

            if (isOpenCenter)
            {
                BtnChangeOpenPosition(MENU_RANK_CENTER_MENU, false);
            }
            else
            {
                BtnChangeOpenPosition(MENU_RANK_ORDER_MENU, false);
            }
        }


        /// <summary>
        /// Marks the chosen option with "√" and clears the other one. An unknown key leaves
        /// isOpenByWindow unchanged, but the value is still copied to WindowManage. The config gets
        /// the string "true" or "false" only when isWriteConfig is set.
        /// </summary>
        public void BtnChangeOpenType(string openType, bool isWriteConfig)
        {
            if (openType.Equals(MENU_OPEN_WINDOW_MENU))
            {
                isOpenByWindow = true;
                if (IsMenuItemExit(MENU_OPEN_WINDOW_MENU)) GetMenuItem(MENU_OPEN_WINDOW_MENU).InputGestureText = "√";
                if (IsMenuItemExit(MENU_OPEN_PANEL_MENU)) GetMenuItem(MENU_OPEN_PANEL_MENU).InputGestureText = "";

                if (isWriteConfig)
                {
                    ConfigHelper.SetConfigString("IsOpenByWindow", "true");
                }
            }
            else if (openType.Equals(MENU_OPEN_PANEL_MENU))
            {
                isOpenByWindow = false;
                if (IsMenuItemExit(MENU_OPEN_WINDOW_MENU)) GetMenuItem(MENU_OPEN_WINDOW_MENU).InputGestureText = "";
                if (IsMenuItemExit(MENU_OPEN_PANEL_MENU)) GetMenuItem(MENU_OPEN_PANEL_MENU).InputGestureText = "√";
                if (isWriteConfig)
                {
                    ConfigHelper.SetConfigString("IsOpenByWindow", "false");
                }
            }
            WindowManage.Instance.IsOpenByWindow = isOpenByWindow;
        }

        /// <summary>
        /// The order key sets isOpenCenter to false and the center key sets it to true. Checkmarks,
        /// config and WindowManage are handled the same way as in BtnChangeOpenType.
        /// </summary>
        public void BtnChangeOpenPosition(string openPosition, bool isWriteConfig)
        {
            if (openPosition.Equals(MENU_RANK_ORDER_MENU))
            {
                isOpenCenter = false;
                if (IsMenuItemExit(MENU_RANK_ORDER_MENU)) GetMenuItem(MENU_RANK_ORDER_MENU).InputGestureText = "√";
                if (IsMenuItemExit(MENU_RANK_CENTER_MENU)) GetMenuItem(MENU_RANK_CENTER_MENU).InputGestureText = "";
                if (isWriteConfig)
                {
                    ConfigHelper.SetConfigString("IsOpenCenter", "false");
                }
            }
            else if (openPosition.Equals(MENU_RANK_CENTER_MENU))
            {
                isOpenCenter = true;
                if (IsMenuItemExit(MENU_RANK_ORDER_MENU)) GetMenuItem(MENU_RANK_ORDER_MENU).InputGestureText = "";
                if (IsMenuItemExit(MENU_RANK_CENTER_MENU)) GetMenuItem(MENU_RANK_CENTER_MENU).InputGestureText = "√";
                if (isWriteConfig)
                {
                    ConfigHelper.SetConfigString("IsOpenCenter", "true");
                }
            }
            WindowManage.Instance.IsOpenCenter = isOpenCenter;
        }










        /// <summary>
        /// Both style names passed to the style manager are "button" for the text style and "image"
        /// for the image style. An unrecognised key keeps currentButtonStyle and passes two empty
        /// strings. The config stores the menu key itself, for example "ButtonImage".
        /// </summary>
        public void BtnChangeButtonStyle(string btnStyle, bool isWriteConfig)
        {
            string ins = "";
            string outs = "";
            if (btnStyle.Equals(MENU_BUTTON_TXT_MENU))
            {
                currentButtonStyle = MENU_BUTTON_TXT_MENU;
                if (IsMenuItemExit(MENU_BUTTON_TXT_MENU)) GetMenuItem(MENU_BUTTON_TXT_MENU).InputGestureText = "√";
                if (IsMenuItemExit(MENU_BUTTON_IMAGE_MENU)) GetMenuItem(MENU_BUTTON_IMAGE_MENU).InputGestureText = "";

                ins = "button";
                outs = "button";

                if (isWriteConfig)
                {
                    ConfigHelper.SetConfigString("WindowButtonStyle", MENU_BUTTON_TXT_MENU);
                }
            }
            else if (btnStyle.Equals(MENU_BUTTON_IMAGE_MENU))
            {
                currentButtonStyle = MENU_BUTTON_IMAGE_MENU;
                if (IsMenuItemExit(MENU_BUTTON_TXT_MENU)) GetMenuItem(MENU_BUTTON_TXT_MENU).InputGestureText = "";
                if (IsMenuItemExit(MENU_BUTTON_IMAGE_MENU)) GetMenuItem(MENU_BUTTON_IMAGE_MENU).InputGestureText = "√";
                ins = "image";
                outs = "image";

                if (isWriteConfig)
                {
                    ConfigHelper.SetConfigString("WindowButtonStyle", MENU_BUTTON_IMAGE_MENU);
                }
            }
            main.GetStyleManage().ChangeButton(ins, outs);
            WindowManage.Instance.WindowButtonStyle = currentButtonStyle;
        }












        /// <summary>
        /// 创建分割线
        /// </summary>
        /// <param name="item"></param>
        public void CreateSeparator(MenuItem item)
        {
            // Without a session user, no separator is made.
            SessionUser user = RenbeviaParams.Instance.sessionUser;
            if(user == null)
            {
                return;
            }

            if (item == null || !user.GetMenuIdList().Contains(item.Name))
            {
                return;
            }
            // The separator is placed in the item's parent menu, so it sits at the same level as
            // the item.
            menu.CreateSeparator(item.Parent as MenuItem);
        }


        public MenuItem CreateItem(string name, string header, string iconPath, MenuItem parent, bool isClick, bool isAutoCreateClick = false, bool isAddExpander = false)
        {
            if (Util.IsNull(name) || Util.IsNull(header))
            {
                throw new ArgumentException("有必须输入的参数");
            }
            if (iconPath != null)
            {
                if (iconPath.Equals(""))
                {
                    iconPath = "ServerInfo.png";
                }
                iconPath = "pack://SiteOfOrigin:,,,/Resources/" + iconPath;
            }

            string key = MENU + name;
            // On a first run a row is queued with the header, the key, the parent id and the icon
            // ("" when null). The parent id defaults to "root" and is replaced through ThreadUtil
            // when a parent is given.
            if (isFirst)
            {
                //这里只处理数据：当前是第一次打开
                ParamBean parentMenuId = new ParamBean("root");
                if (parent != null)
                {
                    ThreadUtil.Instance.DoOtherThreadTask(menu, parent, "getName", parentMenuId);
                }
                Dictionary<string, ParamBean> map = new Dictionary<string, ParamBean>();
                map.Add("menu_name", new ParamBean(header));
                map.Add("menu_id", new ParamBean(key));
                map.Add("parent_menu_id", new ParamBean(parentMenuId.Value));
                map.Add("icon", new ParamBean(iconPath == null ? "" : iconPath));
                menuMap.Add(map);

                //否则会出现一些数据为null的问题
                ActionManage.Instance.CreatModule(name, header);
            }

            //只显示有权限的MENU项
            MenuItem item = null;
            SessionUser user = RenbeviaParams.Instance.sessionUser;
            // A real menu item is built only when the user's menu id list contains the key.
            // Otherwise a temporary item is made, so the key still gets an entry in the map.
            if (user != null && user.GetMenuIdList().Contains(key))
            {
                item = menu.CreateMenuItem(key, header, iconPath, parent, isClick, isAutoCreateClick, isAddExpander);
            }
            else
            {
                item = menu.CreateTmpItem(key, header);
            }

            // A repeated key replaces the earlier item, so the last item created for a key wins.
            if (!items.ContainsKey(key))
            {
                items.Add(key, item);
            }
            else
            {
                items[key] = item;
            }
            return item;
        }

        /// <summary>
        /// When a type is given, it is recorded against the name on the menu panel and this manager
        /// is registered as the action handler before the item is built.
        /// </summary>
        public MenuItem CreateItem(Type type, string name, string header, string iconPath, MenuItem parent, bool isClick, bool isAutoCreateClick = false, bool isAddExpander = false)
        {
            //增加表格对应的类型
            if (type != null)
            {
                menu.AddTableType(name, type);
                ActionManage.Instance.AddAction(name, this);
            }
            return CreateItem(name, header, iconPath, parent, isClick, isAutoCreateClick, isAddExpander);
        }


        /// <summary>
        /// The table must be non-null, because GetPanelName is called on it whether or not the
        /// control was registered.
        /// </summary>
        public MenuItem CreateItem(ITable table, string header, string iconPath, MenuItem parent, bool isClick, bool isAutoCreateClick = false, bool isAddExpander = false)
        {
            if (table != null)
            {
                WindowManage.Instance.AddControl(table.GetPanelName(), table.GetUserControl());
            }
            //增加表格对象到菜单操作绑定的队列中
            return CreateItem(table.GetPanelName(), header, iconPath, parent, isClick, isAutoCreateClick, isAddExpander);

        }


        /// <summary>
        /// A given control is registered with WindowManage under the item name, so
        /// LoadNewPanelControl can later open it by that name.
        /// </summary>
        public MenuItem CreateItem(UserControl control, string name, string header, string iconPath, MenuItem parent, bool isClick, bool isAutoCreateClick = false, bool isAddExpander = false)
        {
            if (control != null)
            {
                WindowManage.Instance.AddControl(name, control);
            }
            return CreateItem(name, header, iconPath, parent, isClick, isAutoCreateClick, isAddExpander);
        }

        /// <summary>
        /// Expands the left-list expander with this key; does nothing if there is none.
        /// </summary>
        public void ExpanderShow(String key)
        {
            ExpanderItem item = main.ListLeft.GetExpander(key);
            if (item != null)
            {
                item.IsExpanded = true;
            }
        }

        /// <summary>
        /// Adds seven fixed action codes. Dictionary.Add throws ArgumentException if any code is
        /// already present, so the dictionary must not already contain them.
        /// </summary>
        public void InitActions(Dictionary<String, String> actions)
        {
            actions.Add("A101", "查询");
            actions.Add("A102", "添加");
            actions.Add("A103", "清空");
            actions.Add("A104", "删除");
            actions.Add("A105", "修改");
            actions.Add("A106", "导入");
            actions.Add("A107", "导出");
        }



        MainControl main;

        public PanelMenuTop menu;

        /// <summary>
        /// 拖拽作用域
        /// </summary>
        FrameworkElement _dragScope;
        /// <summary>
        /// 拖拽图层
        /// </summary>
        MoveListItemTool _adorner;
        /// <summary>
        /// 图层支撑
        /// </summary>
        AdornerLayer _layer;

        /// <summary>
        /// 操作集合
        /// </summary>
        Dictionary<string, MenuItem> items;

        /// <summary>
        /// 按钮是否以窗口方式打开
        /// </summary>
        public bool isOpenByWindow = WindowManage.Instance.IsOpenByWindow;

        /// <summary>
        /// 按钮样式
        /// </summary>
        public string currentButtonStyle = WindowManage.Instance.WindowButtonStyle;


        /// <summary>
        /// 窗口排序
        /// </summary>
        public bool isOpenCenter = WindowManage.Instance.IsOpenCenter;

        /// <summary>
        /// 是否首次打开系统
        /// </summary>
        private Boolean isFirst = true;



        /// <summary>
        /// 拖拽位置
        /// </summary>
        public static Double list_item_position_top = 0;

        /// <summary>
        /// 模块，菜单，按钮数据队列  -菜单使用
        /// </summary>
        private List<Dictionary<string, ParamBean>> menuMap;

        /// <summary>
        /// 操作委托
        /// </summary>
        private delegate void DelDoOtherThreadTask(string key, object value);
        /// <summary>
        /// 操作辅助委托
        /// </summary>
        private DelDoOtherThreadTask delDoOtherThreadTask;

        UserControl content;

        /// <summary>
        /// 初始化默认根菜单
        /// </summary>
        public abstract void InitBusinessRootMenu();

        /// <summary>
        /// 执行菜单点击操作
        /// </summary>
        /// <param name="selectItemName"></param>
        /// <param name="header"></param>
        public abstract void DoMenuItemClick(string selectItemName, string header);

        /// <summary>
        /// 初始化根菜单
        /// </summary>
        public abstract void InitRootMenu();
    }
}
