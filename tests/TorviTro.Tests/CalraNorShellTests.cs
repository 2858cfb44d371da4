/*
 * Tests the login chain and the menu settings against the live database. CalraNorShellFixture is
 * built once for the test class through IClassFixture. It seeds a user, a role, three menus with
 * their role grants and one action, all under keys made from one time suffix, and Dispose deletes
 * them with the login log rows the tests add. The login test replays the DAO and service calls
 * that fill a SessionUser and then writes a login log row. The settings test writes three
 * appSettings keys through ConfigHelper, reads them in a fresh AppDomain opened on the same config
 * file, and restores the old values in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using CalraNor.Common;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Utils;
using CalraNor.Views.Common;
using CalraNor.Views.Tables.Bean;
using CalraNor.Views.Tables.Dao;
using CalraNor.Views.Tables.Service;
using Xunit;
using static TorviTro.Tests.TestDatabase;

namespace TorviTro.Tests
{
    /// <summary>
    /// Seeds one user with a role, menus, a grant of each and one action, the rows the first run
    /// and the role screens write; removes them afterwards. Values are unique per run.
    /// </summary>
    public class CalraNorShellFixture : IDisposable
    {
        /// <summary>
        /// Time of day down to milliseconds, so 14:03:07.123 gives "140307123" and UserId becomes
        /// "s140307123"; every seeded key is built from this one value.
        /// </summary>
        public readonly string Suffix = DateTime.Now.ToString("HHmmssfff");
        public string UserId { get { return "s" + Suffix; } }
        public string RootMenu { get { return "MenuShell" + Suffix; } }
        public string ChildMenu { get { return "MenuShellChild" + Suffix; } }
        /// <summary>
        /// Its parent key is Module ("Shell" + Suffix), which matches no menu_id, so this is the
        /// row the login test expects to be left out of the session's menu list.
        /// </summary>
        public string OrphanMenu { get { return "MenuShellOrphan" + Suffix; } }
        public string Module { get { return "Shell" + Suffix; } }
        public const string Password = "pw";
        /// <summary>
        /// The role row's database id, read back after the insert; grants, the role-user link and
        /// Dispose's role delete all use it.
        /// </summary>
        public string RoleId;
        /// <summary>
        /// Row ids of the three menus in RootMenu, ChildMenu, OrphanMenu order; Dispose deletes the
        /// role-menu grants by them.
        /// </summary>
        private List<string> menuIds = new List<string>();

        public CalraNorShellFixture()
        {
            // Text timestamp for the create_time and modify_time columns, in the form the login
            // test also uses for login_time.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // DaoUser/DaoRole hide AddNewDataInfo with versions that need dialogs or a session.
            ((DaoBaseClass)DaoUser.Instance).AddNewDataInfo(Row("user_id", UserId, "user_name", "shell", "user_password", Password, "user_status", ConstManage.CONST_VALUE_USER_STATUS_VALID));
            ((DaoBaseClass)DaoRole.Instance).AddNewDataInfo(Row("role_name", Module, "role_memo", "shell", "create_time", now, "creator", "test", "modify_time", now, "modifier", "test"));
            // The id is generated by the database, so it is found again by the role_name, which is
            // unique to this run.
            RoleId = IdOf(DaoRole.Instance, "role_name", Module);
            // The link stores the user row's id column, not the user_id text that login matches
            // on.
            DaoRoleUser.Instance.AddNewDataInfo(Row("role_id", RoleId, "user_id", IdOf(DaoUser.Instance, "user_id", UserId), "create_time", now, "creator", "test"));

            // Menu rows as BaseMenuManage.CreateItem queues them: parent_menu_id is the parent
            // item's Name ("Menu"+name) or "root".
            List<Dictionary<string, ParamBean>> menus = new List<Dictionary<string, ParamBean>>();
            // A top-level menu names the literal "root" as its parent.
            menus.Add(Row("menu_name", "root", "menu_id", RootMenu, "parent_menu_id", "root", "icon", ""));
            menus.Add(Row("menu_name", "child", "menu_id", ChildMenu, "parent_menu_id", RootMenu, "icon", ""));
            menus.Add(Row("menu_name", "orphan", "menu_id", OrphanMenu, "parent_menu_id", "Shell" + Suffix, "icon", ""));
            // The batch does not return ids, so the loop below reads each menu's row id back by
            // its menu_id before granting it.
            DaoMenu.Instance.BatchAddData(menus, 500, 1000);
            foreach (string menu in new string[] { RootMenu, ChildMenu, OrphanMenu })
            {
                menuIds.Add(IdOf(DaoMenu.Instance, "menu_id", menu));
                // menuIds[menuIds.Count - 1] is the id just added, so each grant goes to the menu
                // read on that pass.
                DaoRoleMenu.Instance.AddNewDataInfo(Row("role_id", RoleId, "menu_id", menuIds[menuIds.Count - 1], "create_time", now, "creator", "test"));
            }

            // The action code is "A101" under module Module; the grant below names it as Module +
            // "A101", the form the login test expects from GetActionIdList.
            ActionManage.Instance.CreateAction("A101", "查询", Module);
            ActionManage.Instance.SyncAction();
            DaoRoleAction.Instance.AddNewDataInfo(Row("action_code", Module + "A101", "role_id", RoleId, "creator", "test", "create_time", now));
        }

        /// <summary>
        /// Returns the "id" of the first row where column equals value; if no row matches, Rows[0]
        /// throws.
        /// </summary>
        public static string IdOf(DaoBaseClass dao, string column, string value)
        {
            return dao.GetAllData(Row(column, value), null, null, null, null, false).Rows[0]["id"].ToString();
        }

        /// <summary>
        /// Grants and links are deleted before the menus, actions, role and user they point to,
        /// then the login log rows the login test wrote under this run's username.
        /// </summary>
        public void Dispose()
        {
            // Grants by menu and action, also those a DAO's first-run defaults gave role 1.
            DaoRoleAction.Instance.DeleteDataInfoByCondition(Row("action_code", Module + "A101"), null, null, null, null);
            foreach (string menuId in menuIds)
            {
                DaoRoleMenu.Instance.DeleteDataInfoByCondition(Row("menu_id", menuId), null, null, null, null);
            }
            DaoRoleUser.Instance.DeleteDataInfoByCondition(Row("role_id", RoleId), null, null, null, null);
            // The action row is removed by its module, which is unique to this run.
            DaoAction.Instance.DeleteDataInfoByCondition(Row("system_module", Module), null, null, null, null);
            foreach (string menu in new string[] { RootMenu, ChildMenu, OrphanMenu })
            {
                DaoMenu.Instance.DeleteDataInfoByCondition(Row("menu_id", menu), null, null, null, null);
            }
            DaoRole.Instance.DeleteDataInfoById(RoleId);
            DaoLoginLog.Instance.DeleteDataInfoByCondition(Row("username", UserId), null, null, null, null);
            DaoUser.Instance.DeleteDataInfoByCondition(Row("user_id", UserId), null, null, null, null);
        }
    }

    /// <summary>
    /// xUnit builds the fixture once and passes the same instance to the constructor of every test
    /// in this class.
    /// </summary>
    public class CalraNorShellTests : IClassFixture<CalraNorShellFixture>
    {
        private readonly CalraNorShellFixture seed;

        public CalraNorShellTests(CalraNorShellFixture seed)
        {
            this.seed = seed;
        }

        /// <summary>
        /// PanelLogin.DoLoginHandle (with LoadGrants) without its UI: the same calls in the same order.
        /// </summary>
        [Fact]
        public void LoginStepsLoadRolesMenusActionsAndWriteTheLog()
        {
            // Both columns must match; a count of exactly 1 is what lets the login go on.
            Dictionary<string, ParamBean> conditionMap = Row("user_id", seed.UserId, "user_password", CalraNorShellFixture.Password);
            Assert.Equal(1, DaoUser.Instance.GetCountByCondition(conditionMap, null, null, null));
            // Reads the matching user row into the DataTable that SetUserInfo takes.
            DataTable user = DaoUser.Instance.GetDataByPage(0, 1, 1, conditionMap, null, null, null, null, false).QueryDataTable;
            SessionUser sessionUser = new SessionUser();
            sessionUser.SetUserInfo(user);

            Dictionary<string, object> map = new Dictionary<string, object>();
            // Roles are looked up by the user row's id, the same value the fixture stored in
            // role_user.
            map.Add("userId", user.Rows[0]["id"]);
            List<Dictionary<string, object>> roleList = Util.TableToMap(DaoRole.Instance.listSysRoleByUserId(map));
            // The seeded user has only the fixture's role, so the role list must hold that one
            // row.
            Assert.Equal(seed.RoleId, Assert.Single(roleList)["id"].ToString());

            List<string> roleIdList = new List<string>();
            foreach (Dictionary<string, object> row in roleList)
            {
                roleIdList.Add(row["id"].ToString());
            }
            map = new Dictionary<string, object>();
            map.Add("roleIdList", roleIdList);
            // Both the menu and the action lookups take the same "roleIdList" map.
            sessionUser.MenuList = ServiceMenu.Instance.listSysRoleMenu(map);
            sessionUser.ActionCodeList = Util.TableToMap(DaoAction.Instance.listSysRoleActionCode(map));

            // Children hang under their parent's menu_id; a row whose parent key is no menu_id
            // never reaches the menu, which is why PanelMenuTop names items by their key.
            Assert.Equal(new List<string> { seed.RootMenu, seed.ChildMenu }, sessionUser.GetMenuIdList());
            Assert.Equal(new List<string> { seed.Module + "A101" }, sessionUser.GetActionIdList());

            Dictionary<string, ParamBean> logParam = new Dictionary<string, ParamBean>();
            logParam.Add("user_id", new ParamBean(user.Rows[0]["id"]));
            logParam.Add("username", new ParamBean(user.Rows[0]["user_id"]));
            logParam.Add("login_ip", new ParamBean(NetWorkUtil.GetAddressIP()));
            logParam.Add("browser_info", new ParamBean(""));
            // login_time is sent as text in the form the fixture uses for its timestamps.
            logParam.Add("login_time", new ParamBean(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 2));
            Assert.Equal(1, DaoLoginLog.Instance.AddNewDataInfo(logParam));
            // The username carries the run's suffix, so only the row just written is counted.
            Assert.Equal(1, DaoLoginLog.Instance.GetCountByCondition(Row("username", seed.UserId), null, null, null));
        }

        /// <summary>
        /// DoLoginHandle's refusal of a user/password that match no row.
        /// </summary>
        [Fact]
        public void LoginRefusesWrongPassword()
        {
            // The user exists but the password does not match, so no row is found and the login is
            // refused.
            Assert.Equal(0, DaoUser.Instance.GetCountByCondition(Row("user_id", seed.UserId, "user_password", "wrong"), null, null, null));
        }

        /// <summary>
        /// The menu settings as BtnChangeButtonStyle/BtnChangeOpenType/BtnChangeOpenPosition
        /// write them, read at the next start as WindowManage.ReadConfiguration reads them. Under
        /// the test host SetConfigString writes the test assembly's .config in the output folder;
        /// a new application domain on that file stands for the next start.
        /// </summary>
        [Fact]
        public void MenuSettingsWrittenAreReadAtNextStart()
        {
            // keys and written pair up by index, and before is filled in the same order so the
            // finally block can restore each key.
            string[] keys = { "WindowButtonStyle", "IsOpenByWindow", "IsOpenCenter" };
            string[] written = { BaseMenuManage.MENU_BUTTON_TXT_MENU, "false", "true" };
            // Opened before any write: it supplies the old values and the file path that the new
            // domain loads.
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            string[] before = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                // Each key must already exist in the test config's appSettings; a missing one
                // makes Settings[key] null and this line throws.
                before[i] = cfg.AppSettings.Settings[keys[i]].Value;
            }
            // Stays null until the domain is created, so the finally block unloads only a domain
            // that exists.
            AppDomain next = null;
            try
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    // Each call writes to the config file on disk.
                    ConfigHelper.SetConfigString(keys[i], written[i]);
                }
                AppDomainSetup setup = new AppDomainSetup();
                setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
                setup.ConfigurationFile = cfg.FilePath;
                // A new domain starts with no cached settings, so it reads the file as it was just
                // written.
                next = AppDomain.CreateDomain("NextStart", null, setup);
                // ReadMenuSettings runs inside the new domain; its results come back through the
                // domain's named data slots.
                next.DoCallBack(ReadMenuSettings);

                // InitSetting keeps the image style only for MENU_BUTTON_IMAGE_MENU.
                Assert.Equal(BaseMenuManage.MENU_BUTTON_TXT_MENU, next.GetData("WindowButtonStyle"));
                // GetData returns a boxed bool, which is compared as an object against false.
                Assert.Equal(false, next.GetData("IsOpenByWindow"));
                Assert.Equal(true, next.GetData("IsOpenCenter"));
            }
            finally
            {
                if (next != null)
                {
                    AppDomain.Unload(next);
                }
                // Runs even when an assertion fails, so the next run starts from the original
                // settings.
                for (int i = 0; i < keys.Length; i++)
                {
                    ConfigHelper.SetConfigString(keys[i], before[i]);
                }
            }
        }

        /// <summary>
        /// Static because DoCallBack runs it in the other domain; it stores each value under its
        /// key name for GetData to read.
        /// </summary>
        private static void ReadMenuSettings()
        {
            AppDomain.CurrentDomain.SetData("IsOpenByWindow", ConfigHelper.GetConfigBool("IsOpenByWindow"));
            AppDomain.CurrentDomain.SetData("WindowButtonStyle", ConfigHelper.GetConfigString("WindowButtonStyle"));
            AppDomain.CurrentDomain.SetData("IsOpenCenter", ConfigHelper.GetConfigBool("IsOpenCenter"));
        }
    }
}
