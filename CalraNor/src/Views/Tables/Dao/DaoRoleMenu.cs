/*
 * Maps the role-to-menu link table tb_sys_role_menu through a lazily created single instance. The
 * instance gives the shared DAO base the table name, builds the table from a column list, seeds it
 * and deletes links by role. Seeding reads every row of tb_sys_menu, so the menu table must
 * already hold its rows. Each menu then gets one link to role 1 through a batch insert. Deletion
 * takes the role id from a parameter map and runs a plain DELETE through dbHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace CalraNor.Views.Tables.Dao
{
    class DaoRoleMenu : DaoBaseClass, IDaoBaseClass
    {
        public const String DATABASE_TABLE_NAME = "tb_sys_role_menu";
        public const String COLUMN_ROLE_ID = "role_id";
        public const String COLUMN_MENU_ID = "menu_id";
        public const String COLUMN_CREATE_TIME = "create_time";
        public const String COLUMN_CREATOR = "creator";

        /// <summary>
        /// Created on the first read of Instance and reused after that; nothing here resets it.
        /// </summary>
        private static DaoRoleMenu instance;
        public static DaoRoleMenu Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoRoleMenu();
                }
                return instance;
            }

        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        public override string[] GetKeywordsColumn()
        {
            return null;
        }

        public override string[] GetOrderColumn()
        {
            return null;
        }

        //创建表
        public int CreateTable()
        {
            // Each entry is name, SQL type, length and constraint, and datetime leaves the length
            // empty. The id column name comes from the base class as COLUMN_ID.
            List<String[]> columns = new List<String[]>();
            columns.Add(new String[] { COLUMN_ID, "int", "11", "NOT NULL" });
            columns.Add(new String[] { COLUMN_ROLE_ID, "bigint", "20", "NOT NULL" });
            columns.Add(new String[] { COLUMN_MENU_ID, "bigint", "20", "NOT NULL" });
            columns.Add(new String[] { COLUMN_CREATE_TIME, "datetime", "", "NOT NULL" });
            columns.Add(new String[] { COLUMN_CREATOR, "varchar", "100", "NOT NULL" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, columns, null);
        }

        /// <summary>
        /// Builds one insert row that grants role 1 the given menu, stamped with the current local
        /// time in its default string form and creator "auto".
        /// </summary>
        private Dictionary<String, ParamBean> AddDefaultData(String menuId)
        {
            Dictionary<String, ParamBean> datas = new Dictionary<string, ParamBean>();
            datas.Add(COLUMN_ROLE_ID, new ParamBean(1));
            datas.Add(COLUMN_MENU_ID, new ParamBean(menuId));
            datas.Add(COLUMN_CREATE_TIME, new ParamBean((System.DateTime.Now.ToString())));
            datas.Add(COLUMN_CREATOR, new ParamBean("auto"));
            return datas;
        }
        //创建默认数据
        public void CreateDefaultData()
        {
            // A null or empty menu table skips seeding, so no links are written.
            DataTable dt = dbHelper.GetAllData("tb_sys_menu", null);
            if (dt!=null&&dt.Rows.Count>0)
            {
                List<Dictionary<String, ParamBean>> ls_datas = new List<Dictionary<String, ParamBean>>();
                foreach (DataRow row in dt.Rows)
                {
                    // Each menu row's COLUMN_ID value becomes the menu id. Menus with ids 3 and 8
                    // queue two rows: role 1 to menu 3 and role 1 to menu 8.
                    ls_datas.Add(AddDefaultData(row[COLUMN_ID].ToString()));
                }
                BatchAddData(ls_datas, 500, 1000);
            }
        }
        /// <summary>
        /// 根据角色ID删除权限菜单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int deleteSysRoleMenuByRoleId(Dictionary<String, ParamBean> param)
        {
            long roleId;
            // The dictionary indexer throws if the roleId key is absent. A null entry, or a value
            // that does not parse as long, returns 0 and deletes nothing. Because the id is parsed
            // into a long first, only a number is joined into the SQL, e.g. 12 gives WHERE role_id
            // = 12.
            if (param["roleId"] != null && long.TryParse(Convert.ToString(param["roleId"].Value), out roleId))
            {
                String sql = "DELETE FROM tb_sys_role_menu WHERE role_id = " + roleId;
                return dbHelper.UpdateBySql(sql);
            }
            else
                return 0;
        }
    }
}
