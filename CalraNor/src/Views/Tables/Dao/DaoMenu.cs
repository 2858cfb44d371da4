/*
 * Maps the tb_sys_menu table. It lists the columns to create and builds raw SQL that reads menus
 * through the tb_sys_role_menu link table. Both queries match a link's menu_id against the menu
 * row's id column, not against its menu_id column. Each role id is turned into a numeric literal
 * by ToSqlNumber before it goes into the SQL text. Queries run through the inherited dbHelper, and
 * one object is created lazily and shared through Instance.
 */
using CalraNor.Views.Common;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Heper.Database.Bean;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CalraNor.Views.Tables.Dao
{
    /// <summary>
    /// 菜单数据表
    /// </summary>
    class DaoMenu : DaoBaseClass, IDaoBaseClass
    {

        #region 全局变量
        // 数据表
        public const string DATABASE_TABLE_NAME = "tb_sys_menu";

        /// <summary>
        /// These names are used by CreateTable, but the SQL in this class spells the same columns
        /// out literally, so renaming a column means editing both places.
        /// </summary>
        public const string COLUMN_MENU_ID = "menu_id";
        public const string COLUMN_MENU_NAME = "menu_name";
        public const string COLUMN_PARENT_MENU_ID = "parent_menu_id";
        public const string COLUMN_URL = "url";
        public const string COLUMN_TARGET = "target";
        public const string COLUMN_SHOW_ORDER = "show_order";
        public const string COLUMN_LEFT_MENU_FLAG = "left_menu_flag";

        public const string COLUMN_ICON = "icon";
        public const string COLUMN_DESCRIPTION = "description";
        #endregion

        #region 单例模式
        /// <summary>
        /// Created on the first read of Instance and returned on every later read.
        /// </summary>
        private static DaoMenu instance = null;
        public static DaoMenu Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMenu();
                }
                return instance;
            }
        }

        #endregion

        #region 接口方法

        /// <summary>
        /// 获取数据表名
        /// </summary>
        /// <returns></returns>
        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }
        /// <summary>
        /// 关键字查询字段
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            return null;
        }
        /// <summary>
        /// 排序字段
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            return null;
        }

        /// <summary>
        /// 申请数据表
        /// </summary>
        /// <returns></returns>
        public int CreateTable()
        {
            // Each entry is name, type, length and constraint, in that order. menu_id is also
            // passed in the array argument, which several other tables here leave null.
            List<string[]> cloumns = new List<string[]>();
            cloumns.Add(new string[] { COLUMN_MENU_ID, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_MENU_NAME, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_PARENT_MENU_ID, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_URL, ConstManage.CONST_DATA_TYPE_VARCHAR, "200", "DEFAULT ''" });
            cloumns.Add(new string[] { COLUMN_TARGET, ConstManage.CONST_DATA_TYPE_VARCHAR, "30", "DEFAULT ''" });
            cloumns.Add(new string[] { COLUMN_SHOW_ORDER, ConstManage.CONST_DATA_TYPE_INT, "11", "DEFAULT 1" });
            cloumns.Add(new string[] { COLUMN_LEFT_MENU_FLAG, ConstManage.CONST_DATA_TYPE_INT, "11", "DEFAULT 1" });
            cloumns.Add(new string[] { COLUMN_ICON, ConstManage.CONST_DATA_TYPE_VARCHAR, "200", "DEFAULT ''" });
            cloumns.Add(new string[] { COLUMN_DESCRIPTION, ConstManage.CONST_DATA_TYPE_VARCHAR, "500", "DEFAULT ''" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, cloumns, new string[] { COLUMN_MENU_ID });
        }

        #endregion

        #region 业务函数

        /// <summary>
        /// 查询角色菜单信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataTable listSysRoleMenu(Dictionary<string, object> param)
        {
            string sql = "SELECT T1.id, T1.menu_id, T1.menu_name, T1.parent_menu_id, T1.url, T1.target, T1.show_order, T1.left_menu_flag, T1.icon, T1.description" +
                         " FROM tb_sys_menu T1" +
                         " WHERE EXISTS (SELECT 1 FROM tb_sys_role_menu T2 WHERE T1.id = T2.menu_id";
            // The roleIdList key must be present, because the Dictionary indexer throws on a
            // missing key. A null value adds no role filter, so any menu linked to at least one
            // role is returned.
            if (param["roleIdList"] != null)
            {
                List<string> list = (List<string>)param["roleIdList"];
                sql += " AND (";
                foreach (string item in list)
                {
                    // Each id becomes "T2.role_id = n OR ". An id that doesn't parse becomes
                    // "T2.role_id = NULL OR ", and that comparison matches no row.
                    sql += "T2.role_id = " + ToSqlNumber(item) + " OR ";
                }
                if (list.Count() > 0)
                {
                    // Cuts off the trailing "OR ". For ["2","5"] the group becomes " AND
                    // (T2.role_id = 2 OR T2.role_id = 5 )".
                    sql = sql.Substring(0, sql.Length - 3);
                }
                else
                {
                    // An empty list gives " AND (1 = 0 )", so no menu matches instead of the group
                    // being left empty.
                    sql += "1 = 0 ";
                }
                sql += ")";
            }
            // Closes the EXISTS subquery, which the first string opens whether or not a role
            // filter was added.
            sql += ")";

            return dbHelper.QueryBySql(sql);
        }

        /// <summary>
        /// 根据角色id查询菜单信息、并显示当前角色id具有的菜单信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataTable listSysMenuRoleInfo(Dictionary<string, object> param)
        {
            if (param["roleId"] != null)
            {
                // The role test sits in the ON clause, so every menu survives the LEFT JOIN.
                // role_count is 0 for menus the role lacks and otherwise counts that role's link
                // rows.
                string sql = "SELECT T1.id, T1.menu_id, T1.menu_name, T1.parent_menu_id, T1.show_order, COUNT(T2.role_id) AS role_count" +
                             " FROM tb_sys_menu T1" +
                             " LEFT JOIN tb_sys_role_menu T2" +
                             " ON T1.id = T2.menu_id AND T2.role_id = " + ToSqlNumber(param["roleId"]) +
                             " GROUP BY T1.id,T1.menu_id,T1.menu_name,T1.parent_menu_id,T1.show_order";
                return dbHelper.QueryBySql(sql);
            }
            // Returns null, with no query run, when the roleId value is null, so callers must
            // check for null.
            return null;
        }

        /// <summary>
        /// 将值转换为SQL数字
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlNumber(object value)
        {
            long number;
            // Returns the parsed value or the literal NULL. For example, "12" gives "12", " 7 "
            // gives "7" (surrounding spaces are allowed), and "abc", null or a number too large
            // for long gives "NULL".
            return value != null && long.TryParse(value.ToString(), out number) ? number.ToString() : "NULL";
        }
        #endregion
    }
}
