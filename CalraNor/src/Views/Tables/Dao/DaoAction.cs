/*
 * Defines the action table: its column-name constants, a shared instance created on first use, the
 * schema passed to dbHelper.CreateTable, and three raw SQL queries that relate actions to the
 * role-action link table. The two role-filtered queries build the same EXISTS clause. That clause
 * appends one "T2.role_id = n" test for each role id that parses as a long, and joins the tests
 * with OR. The per-role query instead left-joins every action and counts its link rows for one
 * role. All three return the DataTable from dbHelper.QueryBySql.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using System;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.Views.Tables.Dao
{
    class DaoAction : DaoBaseClass, IDaoBaseClass
    {
        ///DATABASE_TABLE_NAME
        public const String DATABASE_TABLE_NAME = "tb_sys_action";

        ///COLUMN_ACTION_CODE
        public const String COLUMN_ACTION_CODE = "action_code";

        ///COLUMN_ACTION_NAME
        public const String COLUMN_ACTION_NAME = "action_name";

        ///COLUMN_ACTION_URL
        public const String COLUMN_ACTION_URL = "action_url";

        ///COLUMN_SYSTEM_MODULE
        public const String COLUMN_SYSTEM_MODULE = "system_module";

        ///COLUMN_DESCRIPTION
        public const String COLUMN_DESCRIPTION = "description";

        /// <summary>
        /// Backing field for Instance; it stays null until the first read.
        /// </summary>
        private static DaoAction instance = null;

        /// <summary>
        /// Get instance method
        /// </summary>
        public static DaoAction Instance
        {
            get
            {
                // Created on first access; every later read returns this same object.
                if (instance == null)
                {
                    instance = new DaoAction();
                }

                return instance;
            }
        }

        /// <summary>
        /// TABLE_NAME
        /// </summary>
        /// <returns></returns>
        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Null here means this table declares no keyword columns of its own.
        /// </summary>
        public override String[] GetKeywordsColumn()
        {
            return null;
        }


        /// <summary>
        /// 获取默认的排序字段
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            // No default order columns are defined for this table.
            return null;
        }

        /// <summary>
        /// 创建数据库表
        /// </summary>
        /// <returns>1表示成功；0表示失败</returns>
        public int CreateTable()
        {
            // Each entry is {column name, SQL type, length, constraint}, and the id column name
            // comes from DaoBaseClass through COLUMN_ID.
            List<string[]> tableSchemaList = new List<string[]>();
            tableSchemaList.Add(new string[] { COLUMN_ID, "int", "11", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_ACTION_CODE, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_ACTION_NAME, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_ACTION_URL, "varchar", "200", "DEFAULT ''" });
            tableSchemaList.Add(new string[] { COLUMN_SYSTEM_MODULE, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_DESCRIPTION, "varchar", "500", "DEFAULT ''" });
            // action_code is the one column passed in the trailing array after the schema.
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, tableSchemaList, new String[] { COLUMN_ACTION_CODE });
        }

        /*
         * 根据角色信息查询操作权限信息
         */
        public DataTable listSysRoleActionCode(Dictionary<String, Object> param)
        {
            // The subquery is left open so the role filter can be appended inside it; the last ")"
            // below closes it.
            String sql = "SELECT T1.action_code " +
                    "FROM tb_sys_action T1 WHERE EXISTS " +
                    "(SELECT 1 FROM tb_sys_role_action T2 WHERE T1.action_code = T2.action_code";
            // The "roleIdList" key must exist or the indexer throws, and a non-null value must be
            // a List<String>. A null value skips the role filter, so actions linked to any role
            // are returned.
            if (param["roleIdList"] != null)
            {
                List<String> roleIdList = (List<String>)param["roleIdList"];

                sql += " AND (";

                foreach (String roleId in roleIdList)
                {
                    long roleIdValue;
                    // Only ids that parse as long are written into the SQL; the others are
                    // skipped. Example: ["3","x","7"] gives "T2.role_id = 3 OR T2.role_id = 7 ".
                    if (long.TryParse(roleId, out roleIdValue))
                    {
                        sql += "T2.role_id = " + roleIdValue + " OR ";
                    }
                }

                // A trailing " OR " means at least one id was added; cutting three characters
                // drops "OR" and leaves the space. With no usable ids, "1 = 0" makes the group
                // false, so no rows come back.
                if (sql.EndsWith(" OR "))
                {
                    sql = sql.Substring(0, sql.Length - 3);
                }
                else
                {
                    sql += "1 = 0";
                }

                // Closes the OR group opened above.
                sql += ")";
            }

            // Closes the EXISTS subquery, whether or not a role filter was added.
            sql += ")";

            return dbHelper.QueryBySql(sql);
        }


        /*
         * 根据角色信息查询菜单集合
         */
        public DataTable listSysRoleAction(Dictionary<String, Object> param)
        {
            // Builds the filter the same way as listSysRoleActionCode, but selects every action
            // column instead of only action_code.
            String sql = "SELECT T1.id,T1.action_code,T1.action_name,T1.action_url,T1.system_module,T1.description " +
                    "FROM tb_sys_action T1 WHERE EXISTS " +
                    "(SELECT 1 FROM tb_sys_role_action T2 WHERE T1.action_code = T2.action_code";
            if (param["roleIdList"] != null)
            {
                List<String> roleIdList = (List<String>)param["roleIdList"];

                sql += " AND (";

                foreach (String roleId in roleIdList)
                {
                    long roleIdValue;
                    if (long.TryParse(roleId, out roleIdValue))
                    {
                        sql += "T2.role_id = " + roleIdValue + " OR ";
                    }
                }

                if (sql.EndsWith(" OR "))
                {
                    sql = sql.Substring(0, sql.Length - 3);
                }
                else
                {
                    sql += "1 = 0";
                }

                sql += ")";
            }

            sql += ")";

            return dbHelper.QueryBySql(sql);
        }

        /*
         * 查询角色的操作权限信息
         */
        public DataTable listSysActionRoleInfo(Dictionary<String, Object> param)
        {
            long roleId;
            // A null or non-numeric roleId returns null instead of a table, so callers must check
            // for it.
            if (param["roleId"] != null && long.TryParse(param["roleId"].ToString(), out roleId))
            {
                // Because the role condition sits in the ON clause of a LEFT JOIN, every action
                // stays in the result. role_count is above 0 for actions linked to the role and 0
                // otherwise. Example: with roleId 5, an action that has no link row for role 5
                // still appears, with role_count 0.
                String sql = "SELECT T1.id, T1.action_code, T1.action_name, T1.system_module, COUNT(T2.role_id) AS role_count " +
                    "FROM tb_sys_action T1 LEFT JOIN tb_sys_role_action T2 ON T1.action_code = T2.action_code " +
                    "AND T2.role_id = " + roleId + " " +
                    "GROUP BY T1.id,T1.action_code,T1.action_name,T1.system_module";
                return dbHelper.QueryBySql(sql);
            }

            return null;
        }
    }
}
