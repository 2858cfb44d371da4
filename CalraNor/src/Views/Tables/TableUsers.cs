/*
 * Shows the employee table and lets a user pick the roles assigned to one employee. Init defines
 * the columns, two of them drop-down lists with an empty "all" entry, and adds a role button to
 * each row. The button's handler checks permission A401, loads the employee and every role flagged
 * by user_count, and opens a SetRoleDialog. Confirming passes the employee's id back to
 * UserSetRole, which builds one link row per selected role and hands them to ServiceUser.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using CalraNor.Views.Common.Beans;
using CalraNor.Views.Common.Types;
using CalraNor.Views.Dialog;
using CalraNor.Views.Eargs;
using CalraNor.Views.Items;
using CalraNor.Views.Panels.Controls;
using CalraNor.Views.Panels.Controls.ControlTool;
using CalraNor.Views.Tables.Bean;
using CalraNor.Views.Tables.Dao;
using CalraNor.Views.Tables.Service;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CalraNor.Views.Tables
{
    class TableUsers : BaseTable, ITable, IAction
    {
        public const string PANEL_NAME = "Users";
        private PanelControl control;
        private Dictionary<string, TableParams> fields;

        /// <summary>
        /// Holds the dialog opened last, so BtnConfirm_Click and UserSetRole read from the most
        /// recently opened dialog.
        /// </summary>
        private SetRoleDialog roles;

        /// <summary>
        /// Lazily created on first access; construction runs Init and registers this table with
        /// ActionManage under PANEL_NAME.
        /// </summary>
        private static TableUsers instance;
        public static TableUsers Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TableUsers();
                }
                return instance;
            }
        }

        /// <summary>
        /// Adds the one permission code this panel checks; Dictionary.Add throws if A401 is already
        /// a key in param.
        /// </summary>
        public void InitActions(Dictionary<string, string> param)
        {
            param.Add(UserPerm.A401.ToString(), "设置角色"); 
        }

        public TableUsers()
        {
            Init();

            ActionManage.Instance.AddAction(PANEL_NAME, this);
        }

        /// <summary>
        /// The empty-string key is the "all" option, listed ahead of the two sex constants; the
        /// status list below uses the same layout.
        /// </summary>
        private Dictionary<string, ComboxItemBean> GetSexList()
        {
            Dictionary<string, ComboxItemBean> lists = new Dictionary<string, ComboxItemBean>();
            lists.Add("", new ComboxItemBean("", "全部"));
            lists.Add(ConstManage.CONST_VALUE_SEX_MAN, new ComboxItemBean(ConstManage.CONST_VALUE_SEX_MAN, "男"));
            lists.Add(ConstManage.CONST_VALUE_SEX_WOMAN, new ComboxItemBean(ConstManage.CONST_VALUE_SEX_WOMAN, "女"));
            return lists;
        }

        private Dictionary<string, ComboxItemBean> GetStatusList()
        {
            Dictionary<string, ComboxItemBean> lists = new Dictionary<string, ComboxItemBean>();
            lists.Add("", new ComboxItemBean("", "全部"));
            lists.Add(ConstManage.CONST_VALUE_USER_STATUS_VALID, new ComboxItemBean(ConstManage.CONST_VALUE_USER_STATUS_VALID, "有效"));
            lists.Add(ConstManage.CONST_VALUE_USER_STATUS_INVALID, new ComboxItemBean(ConstManage.CONST_VALUE_USER_STATUS_INVALID, "无效"));
            return lists;
        }

        public override void Init()
        {
            fields = new Dictionary<string, TableParams>();
            fields.Add("id", new TableParams("id", "ID", true, true, false, true, 1, ColumnType.TYPE_TEXT_BOX, null));
            fields.Add("user_id", new TableParams("user_id", "工号", true, true, true, true, 1, ColumnType.TYPE_TEXT_BOX, null));
            fields.Add("user_name", new TableParams("user_name", "姓名", false, true, true, true, 1, ColumnType.TYPE_TEXT_BOX, null));
            fields.Add("user_phone", new TableParams("user_phone", "电话", false, true, true, true, 1, ColumnType.TYPE_TEXT_BOX, null));
            fields.Add("user_sex", new TableParams("user_sex", "性别", false, true, true, true, 1, ColumnType.TYPE_LIST, GetSexList()));
            fields.Add("user_position", new TableParams("user_position", "职位", false, true, true, true, 1, ColumnType.TYPE_TEXT_BOX, null));
            fields.Add("user_status", new TableParams("user_status", "状态", false, true, true, true,1, ColumnType.TYPE_LIST, GetStatusList()));
            fields.Add("last_login_time", new TableParams("last_login_time", "最后登录时间", true, true, false, true, 2, ColumnType.TYPE_TIME, null));
            fields.Add("create_time", new TableParams("create_time", "创建时间", true, false, false, true, 2, ColumnType.TYPE_TIME, null));

            // The key BtnOpenSetRole is the same name later passed to ResiterImageClickEvent to
            // attach the button's click handler.
            Dictionary<string, ActionBean> aButtons = GetUpdateAndDeleteButton();
            aButtons.Add("BtnOpenSetRole", new ActionBean("user_suit.png", "设置角色"));
            fields.Add("Actions", new TableParams("Actions", "操作", aButtons, true, 1, ColumnType.TYPE_ACTIONS));

            control = new PanelControl();
            control.Init("员工信息", this, DaoUser.Instance, fields, 25, 1, 2, true, false);
            control.manage.ResiterImageClickEvent("BtnOpenSetRole", OpenSetRole_Click);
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

        private void OpenSetRole_Click(Object sender, RoutedEventArgs e)
        {
            if (!ActionManage.Instance.CheckPermission(PANEL_NAME, UserPerm.A401.ToString()))
            {
                DialogTools.ShowNoPermissionDialog();
                return;
            }

            // The row's id column, not the user_id column, identifies the employee for both the
            // user query and the role query.
            System.Data.DataRowView rowv = control.manage.GetDataRowView(sender, control);
            string Id = rowv.Row["id"].ToString();

            Dictionary<string, ParamBean> param = new Dictionary<string, ParamBean>();
            param.Add("id", new ParamBean(Id));
            // The first returned row supplies the dialog's user_id and id labels.
            System.Data.DataTable userDt = DaoUser.Instance.GetAllData(param, null, null, null, null, false);

            param = new Dictionary<string, ParamBean>();
            param.Add("userId", new ParamBean(Id));
            // Each returned role row carries role_id, role_name and user_count; a role is
            // preselected when user_count, read as a long, is above zero, so a count of 0 leaves
            // it unticked.
            System.Data.DataTable roleInfo = DaoRole.Instance.listSysUserRole(param);

            List<ComboItem> rs = new List<ComboItem>();
            if (roleInfo != null && roleInfo.Rows.Count > 0)
            {
                foreach (System.Data.DataRow row in roleInfo.Rows)
                {
                    ComboItem item = new ComboItem();
                    item.id = row["role_id"].ToString();
                    item.roleName = row["role_name"].ToString();
                    long ucount = (long)row["user_count"];
                    if (ucount > 0)
                    {
                        item.selected = true;
                    }
                    else
                    {
                        item.selected = false;
                    }
                    rs.Add(item);
                }
            }

            roles = new SetRoleDialog();
            roles.LblWorkingNumber.Content = userDt.Rows[0]["user_id"];
            // The id stored here is what BtnConfirm_Click reads back, so the save uses the row's
            // id column.
            roles.LblUserId.Content = userDt.Rows[0]["id"];
            roles.SetData(rs);
            // A new dialog is built each time and the confirm handler is attached only to it; the
            // dialog is shown at 300 by 200.
            roles.BtnConfirm.Click += BtnConfirm_Click;

            DialogTools.ShowCustomDialog(roles, 300, 200);
        }

        private void BtnConfirm_Click(Object sender, RoutedEventArgs e)
        {
            UserSetRole(roles.LblUserId.Content.ToString());
        }

        /// <summary>
        /// Public, but it reads the selected ids from the roles dialog, so OpenSetRole_Click must
        /// have opened one first.
        /// </summary>
        public void UserSetRole(string userId)
        {
            string[] roleIds = roles.GetSelectIds();

            List<Dictionary<string, ParamBean>> userRoles = new List<Dictionary<string, ParamBean>>();
            // A null or empty selection leaves userRoles empty, and the empty list is still passed
            // on to setSysRoleUser.
            if (roleIds != null && roleIds.Length > 0)
            {
                foreach (string roleId in roleIds)
                {
                    Dictionary<string, ParamBean> ur = new Dictionary<string, ParamBean>();
                    ur.Add("role_id", new ParamBean(roleId));
                    ur.Add("user_id", new ParamBean(userId));
                    // Each link row records the role, the employee id, the time as a yyyy-MM-dd
                    // HH:mm:ss string tagged TYPE_OTHERS, and the logged-in user's user_id as
                    // creator.
                    ur.Add("create_time", new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ParamType.TYPE_OTHERS));
                    ur.Add("creator", new ParamBean(RenbeviaParams.Instance.sessionUser.UserInfo["user_id"]));
                    userRoles.Add(ur);
                }
            }

            // A failure shows an error in the panel and logs the message; either way the dialog is
            // then closed if the main window exists.
            try
            {
                ServiceUser.Instance.setSysRoleUser(userId, userRoles);
                control.SetMessage("设置用户角色成功！", MessageLevel.LEVEL_NORMAL);
            }
            catch(Exception ex)
            {
                control.SetMessage("设置用户角色发生异常！", MessageLevel.LEVEL_ERROR);
                Logger.LogError("UserSetRole", "设置用户角色异常" + ex.Message);
            }

            if (RenbeviaParams.Instance.AppMainWindow != null)
            {
                RenbeviaParams.Instance.AppMainWindow.CloseDialogByStack();
            }
        }
    }
}
