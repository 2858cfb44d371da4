/*
 * Runs the admin-screen data jobs on the tables that the shared CalraNorViews collection fixture
 * rebuilt and seeded. One test checks the first-start rows (admin user, role 1, constants). The
 * other tests call a replace-style setter for a role or user twice, then read the result back
 * through the list or tree services. The helpers build the condition and grant dictionaries that
 * the DAOs and services take.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalraNor.Common.Database.Bean;
using CalraNor.Views.Common;
using CalraNor.Views.Tables.Dao;
using CalraNor.Views.Tables.Service;
using Xunit;

namespace TorviTro.Tests
{
    /// <summary>
    /// The data jobs behind the admin screens (users, roles and their menu, action and message grants),
    /// run on the tables the fixture's first start seeded. Role and user ids from 9000 up stay clear of
    /// the rows other tests add.
    /// </summary>
    [Collection("CalraNorViews")]
    public class CalraNorViewsTests
    {
        /// <summary>
        /// Builds the "roleIdList" map that listSysRoleMenu and listSysRoleActionCode read.
        /// </summary>
        private static Dictionary<string, object> RoleIds(params string[] ids)
        {
            return new Dictionary<string, object> { { "roleIdList", ids.ToList() } };
        }

        /// <summary>
        /// One grant row: key names the granted column (menu_id, action_code, user_id or type_id),
        /// and the creator is the seeded admin's user_id "10001".
        /// </summary>
        private static Dictionary<string, ParamBean> Grant(string roleId, string key, object value)
        {
            return new Dictionary<string, ParamBean>
            {
                { "role_id", new ParamBean(roleId) },
                { key, new ParamBean(value) },
                { "create_time", new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ParamType.TYPE_OTHERS) },
                { "creator", new ParamBean("10001") },
            };
        }

        /// <summary>
        /// Menu grants store the menu's row id, not its "Menu..." key; this throws if no menu has
        /// that key.
        /// </summary>
        private static string MenuRowId(string menuId)
        {
            return DaoMenu.Instance.GetAllData(new Dictionary<string, ParamBean> { { "menu_id", new ParamBean(menuId) } }).Rows[0]["id"].ToString();
        }

        [Fact]
        public void FirstRunSeedsTheAdminInRoleOneAndTheConstants()
        {
            // "10001" is the admin that the first start creates.
            DataTable admin = DaoUser.Instance.GetAllData(new Dictionary<string, ParamBean> { { "user_id", new ParamBean("10001") } });
            Assert.Equal("111111", admin.Rows[0]["user_password"].ToString());
            Assert.Equal(ConstManage.CONST_VALUE_USER_STATUS_VALID, admin.Rows[0]["user_status"].ToString());

            // Role 1 (its menu and action grants: the tree tests below; the login chain: CalraNorShellTests).
            DataTable roles = DaoRoleUser.Instance.GetAllData(new Dictionary<string, ParamBean> { { "user_id", new ParamBean(admin.Rows[0]["id"]) } });
            // The admin holds exactly one role, and it must be role 1.
            Assert.Equal("1", Assert.Single(roles.Rows.Cast<DataRow>())["role_id"].ToString());

            // Constants: the modules of the menus plus the fixed value lists (user status valid/invalid...).
            Assert.Equal(2, DaoConst.Instance.GetAllData(new Dictionary<string, ParamBean> { { "type_code", new ParamBean("1001") } }).Rows.Count);
            Assert.Equal(2, DaoConst.Instance.GetAllData(new Dictionary<string, ParamBean> { { "type_code", new ParamBean(ConstManage.CONST_USER_STATUS) } }).Rows.Count);
        }

        [Fact]
        public void MenuGrantsAreReplacedAndAMenuWithoutItsParentIsNotShown()
        {
            // Role 1 gets a tree with one top node whose only child is UserManage; the parent
            // carries no "checked" key, and each of its leaves is checked.
            Dictionary<string, object> tree = ServiceMenu.Instance.listSysMenuRoleTreeInfo(new Dictionary<string, object> { { "roleId", "1" } }).Single();
            Dictionary<string, object> userManage = ((List<Dictionary<string, object>>)tree["children"]).Single();
            Assert.False(userManage.ContainsKey("checked"));
            Assert.All((List<Dictionary<string, object>>)userManage["children"], leaf => Assert.True((bool)leaf["checked"]));

            // Granting MenuUsers without its parent MenuUserManage gives an empty menu list,
            // because a child whose parent is not granted is not shown.
            ServiceMenu.Instance.setSysRoleMenu("9002", new List<Dictionary<string, ParamBean>> { Grant("9002", "menu_id", MenuRowId("MenuUsers")) });
            Assert.Empty(ServiceMenu.Instance.listSysRoleMenu(RoleIds("9002")));

            // This second call replaces the first grant set; the result lists the parent and then
            // the child.
            ServiceMenu.Instance.setSysRoleMenu("9002", new List<Dictionary<string, ParamBean>>
            {
                Grant("9002", "menu_id", MenuRowId("MenuUserManage")), Grant("9002", "menu_id", MenuRowId("MenuUsers"))
            });
            Assert.Equal(new[] { "MenuUserManage", "MenuUsers" }, ServiceMenu.Instance.listSysRoleMenu(RoleIds("9002")).Select(m => m["menu_id"].ToString()));
        }

        [Fact]
        public void ActionGrantsAreGroupedByModuleAndReplaced()
        {
            // Role 1's action tree groups actions under module nodes; the Roles module is picked
            // by its text.
            Dictionary<string, object> tree = ServiceAction.Instance.listSysActionRoleTreeInfo(new Dictionary<string, object> { { "roleId", "1" } }).Single();
            Dictionary<string, object> roles = ((List<Dictionary<string, object>>)tree["children"]).Single(g => g["text"].ToString() == "角色信息");
            List<Dictionary<string, object>> leaves = (List<Dictionary<string, object>>)roles["children"];
            // Sorted before comparing, because the assertion does not depend on the order of the
            // leaves.
            Assert.Equal(new[] { "RolesA101", "RolesA301" }, leaves.Select(l => l["id"].ToString()).OrderBy(c => c));
            Assert.All(leaves, leaf => Assert.True((bool)leaf["checked"]));

            ServiceAction.Instance.setSysRoleAction("9003", new List<Dictionary<string, ParamBean>> { Grant("9003", "action_code", "RolesA301") });
            // The second call replaces the first, so RolesA301 is gone and only UsersA401 is left.
            ServiceAction.Instance.setSysRoleAction("9003", new List<Dictionary<string, ParamBean>> { Grant("9003", "action_code", "UsersA401") });
            Assert.Equal(new[] { "UsersA401" }, DaoAction.Instance.listSysRoleActionCode(RoleIds("9003")).Rows.Cast<DataRow>().Select(r => r["action_code"].ToString()));
        }

        [Fact]
        public void UserRolesAreReplacedAndCountedPerRole()
        {
            // listSysUserRole takes the user under the key "userId".
            Dictionary<string, ParamBean> user = new Dictionary<string, ParamBean> { { "userId", new ParamBean("9077") } };
            // Assigns user 9077 to role 1.
            ServiceUser.Instance.setSysRoleUser("9077", new List<Dictionary<string, ParamBean>> { Grant("1", "user_id", "9077") });
            DataRow role = DaoRole.Instance.listSysUserRole(user).Rows.Cast<DataRow>().Single(r => r["role_id"].ToString() == "1");
            // The query returns user_count as a long, so it is unboxed as long.
            Assert.Equal(1L, (long)role["user_count"]);

            // A null list removes all of the user's roles, and role 1's count drops back to 0.
            ServiceUser.Instance.setSysRoleUser("9077", null);
            role = DaoRole.Instance.listSysUserRole(user).Rows.Cast<DataRow>().Single(r => r["role_id"].ToString() == "1");
            Assert.Equal(0L, (long)role["user_count"]);
        }

        [Fact]
        public void MessageTypeGrantsAreReplacedThroughTheRoleTree()
        {
            Dictionary<string, ParamBean> role = new Dictionary<string, ParamBean> { { "roleId", new ParamBean("9004") } };
            // Grants message type "1"; the tree shows that type under the text asserted below.
            ServiceMessage.Instance.setSysRoleMessage("9004", new List<Dictionary<string, ParamBean>> { Grant("9004", "type_id", "1") });
            Dictionary<string, object> type = ((List<Dictionary<string, object>>)ServiceMessage.Instance.listSysMessageRoleTreeInfo(role).Single()["children"]).Single();
            Assert.Equal("系统消息", type["text"].ToString());
            Assert.True((bool)type["checked"]);

            // After the grants are cleared, the type node has no "checked" key at all rather than
            // a false value.
            ServiceMessage.Instance.setSysRoleMessage("9004", null);
            type = ((List<Dictionary<string, object>>)ServiceMessage.Instance.listSysMessageRoleTreeInfo(role).Single()["children"]).Single();
            Assert.False(type.ContainsKey("checked"));
        }
    }
}
