/*
 * Shows the role table and lets a user edit which menus, actions and message types each role
 * holds. Init describes the columns and adds three image buttons to each row. Each button's Open
 * handler checks the panel permission, records the row's role id in currentRoleId, loads a
 * checkbox tree from the matching service, and opens a TreeDialog whose commit button calls the
 * matching Set handler. The Set handlers turn the checked ids into link rows stamped with the time
 * and the session user. They pass these to the matching service, report the result and close the
 * dialog.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Dialog;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables.Dao;
using CalraNor.Views.Tables.Service;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CalraNor.Views.Tables
{
    class TableRoles : BaseTable, ITable, IAction
    {
        public const string PANEL_NAME = "Roles";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;

        /// <summary>
        /// Lazily created on first access; the constructor also registers this table with
        /// ActionManage under PANEL_NAME.
        /// </summary>
        private static TableRoles instance;
        public static TableRoles Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableRoles();
                }
                return instance;
            }
        }

        /// <summary>
        /// Adds the three permission codes this panel checks, with their labels; Dictionary.Add
        /// throws if a code is already present in param.
        /// </summary>
        public void InitActions(Dictionary<string, string> param)
        {
            param.Add(RolePerm.A301.ToString(), "设置菜单权限"); 
            param.Add(RolePerm.A302.ToString(), "设置功能权限"); 
            param.Add(RolePerm.A303.ToString(), "设置消息权限"); 
        }

        public TableRoles()
        {
            Init();

            ActionManage.Instance.AddAction(PANEL_NAME, this);
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "ID", true, true, false, true, 1, ColumnType.TYPE_TEXT_BOX, null));
            fields.Add("role_name", new TableParams("role_name", "角色名称", false, true, true, true, 2, ColumnType.TYPE_TEXT_BOX, null));
            fields.Add("role_memo", new TableParams("role_memo", "角色描述", false, true, true, true, 2, ColumnType.TYPE_TEXT_BOX, null));
            fields.Add("create_time", new TableParams("create_time", "创建时间", true, false, false, true, 1, ColumnType.TYPE_TIME, null));

            // The action column starts from the base class's update and delete buttons; the same
            // three keys added here are used below to attach each button's click handler.
            Dictionary<string, ActionBean> aButtons = GetUpdateAndDeleteButton();
            aButtons.Add("BtnOpenSetMenu", new ActionBean("script.png", "设置菜单"));
            aButtons.Add("BtnOpenSetAction", new ActionBean("key.png", "设置功能"));
            aButtons.Add("BtnOpenSetMessage", new ActionBean("comments.png", "消息权限"));
            fields.Add("Actions", new TableParams("Actions", "操作", aButtons, true, 1, ColumnType.TYPE_ACTIONS));

            control = new PanelControl();
            control.Init("角色信息", this, DaoRole.Instance, fields, 25, 1, 2, true, false);
            control.manage.ResiterImageClickEvent("BtnOpenSetMenu", OpenSetMenu_Click);
            control.manage.ResiterImageClickEvent("BtnOpenSetAction", OpenSetAction_Click);
            control.manage.ResiterImageClickEvent("BtnOpenSetMessage", OpenSetMessage_Click);
        }

        public override UserControl GetUserControl()
        {
            return control;
        }

        public override string GetPanelName()
        {
            return PANEL_NAME;
        }

        public override void DoRefresh()
        {
        }

        /// <summary>
        /// Shared between each Open handler and its Set handler: the Open handler stores the role
        /// id and the dialog, and the Set handler reads them back on commit, so a Set handler acts
        /// on the most recently opened role.
        /// </summary>
        private string currentRoleId;
        private TreeDialog menus;
        private TreeDialog actions;
        private TreeDialog messages;

        private void OpenSetMenu_Click(Object sender, RoutedEventArgs e)
        {
            // The check runs before any row is read, so a user without A301 sees the no-permission
            // dialog and nothing is loaded.
            if (!ActionManage.Instance.CheckPermission(PANEL_NAME, RolePerm.A301.ToString()))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            // Only an Image sender is handled; the row view comes from the manage helper rather
            // than from the image's DataContext as in the other two handlers.
            if (sender is Image)
            {
                System.Data.DataRowView rowv = control.manage.GetDataRowView(sender, control);
                string Id = rowv.Row["id"].ToString();

                currentRoleId = Id;

                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("roleId",Id);
                List<Dictionary<string, object>> list = ServiceMenu.Instance.listSysMenuRoleTreeInfo(param);

                menus = new TreeDialog();
                // The menu tree uses menu_id as its id key, so the ids checked later are menu_id
                // values rather than table ids.
                menus.SetData("menu_id", "text", "children", "checked", list);
                // A new dialog is built for every click, so the commit handler is attached to that
                // dialog only.
                menus.BtnCommit.Click += SetMenu_Click;

                DialogTools.ShowCustomDialog(menus, 400, 500);
            }
        }

        private void OpenSetAction_Click(Object sender, RoutedEventArgs e)
        {
            if (!ActionManage.Instance.CheckPermission(PANEL_NAME, RolePerm.A302.ToString()))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            Image img = sender as Image;
            System.Data.DataRowView rowv = img.DataContext as System.Data.DataRowView;

            string Id = rowv.Row["id"].ToString();

            currentRoleId = Id;

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("roleId", Id);
            // In the action tree the leaf ids are action codes, while group and root nodes carry
            // the id "0".
            List<Dictionary<string, object>> list = ServiceAction.Instance.listSysActionRoleTreeInfo(param);

            actions = new TreeDialog();
            actions.SetData("id", "text", "children", "checked", list);
            actions.BtnCommit.Click += SetAction_Click;

            DialogTools.ShowCustomDialog(actions, 400, 500);
        }
        private void OpenSetMessage_Click(Object sender, RoutedEventArgs e)
        {
            if (!ActionManage.Instance.CheckPermission(PANEL_NAME, RolePerm.A303.ToString()))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            Image img = sender as Image;
            System.Data.DataRowView rowv = img.DataContext as System.Data.DataRowView;

            string Id = rowv.Row["id"].ToString();

            currentRoleId = Id;

            Dictionary<string, ParamBean> param = new Dictionary<string, ParamBean>();
            // Unlike the menu and action services, the message service takes its role id wrapped
            // in a ParamBean.
            param.Add("roleId", new ParamBean(Id));
            List<Dictionary<string, object>> list = ServiceMessage.Instance.listSysMessageRoleTreeInfo(param);
            messages = new TreeDialog();
            messages.SetData("id", "text", "children", "checked", list);
            messages.BtnCommit.Click += SetMessage_Click;

            DialogTools.ShowCustomDialog(messages, 400, 500);
        }

        private void SetMenu_Click(Object sender, RoutedEventArgs e)
        {
            List<Dictionary<string, ParamBean>> roleMenus = new List<Dictionary<string, ParamBean>>();
            // Each checked menu_id is looked up in the menu table and turned into that row's id;
            // ids with no matching row, or whose id Util.IsNull rejects, are skipped, and only the
            // first matching row is used.
            string[] all_ids = menus.GetAllCheckIds();
            foreach (string menuId in all_ids)
            {
                Dictionary<string, ParamBean> subParam = new Dictionary<string, ParamBean>();
                subParam.Add("menu_id", new ParamBean(menuId));
                System.Data.DataTable dataTable = DaoMenu.Instance.GetAllData(subParam, null, null, null, null, false);

                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    string id = dataTable.Rows[0]["id"].ToString();
                    if (!Util.IsNull(id))
                    {
                        Dictionary<string, ParamBean> rm = new Dictionary<string, ParamBean>();
                        rm.Add("role_id", new ParamBean(currentRoleId));
                        rm.Add("menu_id", new ParamBean(id));
                        // The creation time is sent as a yyyy-MM-dd HH:mm:ss string tagged
                        // TYPE_OTHERS, and creator is the logged-in user's user_id.
                        rm.Add("create_time", new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ParamType.TYPE_OTHERS));
                        rm.Add("creator", new ParamBean(RenbeviaParams.Instance.sessionUser.UserInfo["user_id"]));
                        roleMenus.Add(rm);
                    }
                }
            }

            try
            {
                // A failure is reported in the panel and logged with the exception message; it
                // does not stop the dialog from closing below.
                ServiceMenu.Instance.setSysRoleMenu(currentRoleId, roleMenus);
                control.SetMessage("设置角色菜单权限成功！", MessageLevel.LEVEL_NORMAL);
            }
            catch(Exception ex)
            {
                control.SetMessage("设置角色菜单权限发生异常！", MessageLevel.LEVEL_ERROR);
                CalraNor.Common.Log.Logger.LogError("SetMenu", "角色菜单权限异常" + ex.Message);
            }

            // Runs whether or not saving succeeded, closing the dialog on top of the main window's
            // stack when a main window exists.
            if (RenbeviaParams.Instance.AppMainWindow != null)
            {
                RenbeviaParams.Instance.AppMainWindow.CloseDialogByStack();
            }
        }

        private void SetAction_Click(Object sender, RoutedEventArgs e)
        {
            List<Dictionary<string, ParamBean>> roleActions = new List<Dictionary<string, ParamBean>>();
            // Unlike menus, checked ids are stored as action codes directly with no lookup; only
            // ids that Util.IsNull rejects are dropped.
            string[] all_ids = actions.GetAllCheckIds();
            foreach (string actionId in all_ids)
            {
                if (!Util.IsNull(actionId))
                {
                    Dictionary<string, ParamBean> rm = new Dictionary<string, ParamBean>();
                    rm.Add("role_id", new ParamBean(currentRoleId));
                    rm.Add("action_code", new ParamBean(actionId));
                    rm.Add("create_time", new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ParamType.TYPE_OTHERS));
                    rm.Add("creator", new ParamBean(RenbeviaParams.Instance.sessionUser.UserInfo["user_id"]));
                    roleActions.Add(rm);
                }
            }

             try
            {
                // setSysRoleAction deletes the role's existing actions before inserting these, so
                // an empty selection clears them.
                ServiceAction.Instance.setSysRoleAction(currentRoleId, roleActions);
                control.SetMessage("设置角色功能权限成功！", MessageLevel.LEVEL_NORMAL);
            }
             catch (Exception ex)
             {
                 control.SetMessage("设置角色功能权限发生异常！", MessageLevel.LEVEL_ERROR);
                 CalraNor.Common.Log.Logger.LogError("SetAction", "角色功能权限异常" + ex.Message);
             }

            if (RenbeviaParams.Instance.AppMainWindow != null)
            {
                RenbeviaParams.Instance.AppMainWindow.CloseDialogByStack();
            }
        }

        private void SetMessage_Click(Object sender, RoutedEventArgs e)
        {
            List<Dictionary<string, ParamBean>> roleMessages = new List<Dictionary<string, ParamBean>>();
            string[] all_ids = messages.GetAllCheckIds();
            // Checked ids are stored as the type_id of each message link row, without any lookup.
            foreach (string kindId in all_ids)
            {
                if (!Util.IsNull(kindId))
                {
                    Dictionary<string, ParamBean> rm = new Dictionary<string, ParamBean>();
                    rm.Add("role_id", new ParamBean(currentRoleId));
                    rm.Add("type_id", new ParamBean(kindId));
                    rm.Add("create_time", new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ParamType.TYPE_OTHERS));
                    rm.Add("creator", new ParamBean(RenbeviaParams.Instance.sessionUser.UserInfo["user_id"]));
                    roleMessages.Add(rm);
                }
            }

            try
            {
                // Same save pattern as the menu and action handlers: errors become a panel message
                // and a log entry, then the dialog closes.
                ServiceMessage.Instance.setSysRoleMessage(currentRoleId, roleMessages);
                control.SetMessage("设置角色消息权限成功！", MessageLevel.LEVEL_NORMAL);
            }
            catch (Exception ex)
            {
                control.SetMessage("设置角色消息权限发生异常！", MessageLevel.LEVEL_ERROR);
                CalraNor.Common.Log.Logger.LogError("SetMessage", "角色消息权限异常" + ex.Message);
            }


            if (RenbeviaParams.Instance.AppMainWindow != null)
            {
                RenbeviaParams.Instance.AppMainWindow.CloseDialogByStack();
            }
        }
    }
}
