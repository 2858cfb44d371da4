using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using CalraNor.Common.Database;
using CalraNor.Common.Database.Bean;
using CalraNor.Views.Common;
using CalraNor.Views.Tables.Dao;
using Xunit;

namespace TorviTro.Tests
{
    /// <summary>
    /// Runs the framework's first start once for the views tests: the tb_sys_* tables are dropped and
    /// their DAO singletons forgotten, then menus, modules and actions are seeded and DataBaseManage
    /// touches every DAO, as BaseMenuManage.InitMenuDatabase does when tb_sys_menu is empty.
    /// </summary>
    public class CalraNorViewsFixture
    {
        private static readonly Type[] Daos =
        {
            typeof(DaoUser), typeof(DaoRoleUser), typeof(DaoRoleMenu), typeof(DaoRoleAction), typeof(DaoRoleMessageType),
            typeof(DaoRole), typeof(DaoMenu), typeof(DaoConst), typeof(DaoAction), typeof(DaoLoginLog), typeof(DaoOperateHis),
            typeof(DaoAnnex), typeof(DaoMessage), typeof(DaoMessageType), typeof(DaoMessageUser)
        };

        public CalraNorViewsFixture()
        {
            // The default rows carry DateTime.Now.ToString() into datetime columns: seed in the
            // program's own culture, whose date text the database reads.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
            try
            {
                FirstRun();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        private static void FirstRun()
        {
            foreach (Type dao in Daos)
            {
                string table = (string)dao.GetField("DATABASE_TABLE_NAME").GetValue(null);
                DbHelper.CurrentHelper.UpdateBySql("DROP TABLE IF EXISTS " + table);
                dao.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }

            // The rows BaseMenuManage.CreateItem queues: "Menu" + name, parent "root" or the parent's key.
            DaoMenu.Instance.BatchAddData(new List<Dictionary<string, ParamBean>>
            {
                Menu("UserManage", "用户管理", "root"),
                Menu("Users", "员工信息", "MenuUserManage"),
                Menu("Roles", "角色信息", "MenuUserManage"),
            }, 500, 1000);
            ActionManage.Instance.CreatModule("Users", "员工信息");
            ActionManage.Instance.CreatModule("Roles", "角色信息");
            ActionManage.Instance.CreateAction("A101", "查询", "Roles");
            ActionManage.Instance.CreateAction("A301", "设置菜单权限", "Roles");
            ActionManage.Instance.CreateAction("A401", "设置角色", "Users");
            ActionManage.Instance.SyncModule();
            ActionManage.Instance.SyncAction();
            DataBaseManage.Instance.Init();
        }

        private static Dictionary<string, ParamBean> Menu(string name, string header, string parent)
        {
            return new Dictionary<string, ParamBean>
            {
                { "menu_name", new ParamBean(header) },
                { "menu_id", new ParamBean("Menu" + name) },
                { "parent_menu_id", new ParamBean(parent) },
                { "icon", new ParamBean("") },
            };
        }
    }

    [CollectionDefinition("CalraNorViews")]
    public class CalraNorViewsCollection : ICollectionFixture<CalraNorViewsFixture>
    {
    }
}
