/*
 * Defines the login log table, with one row per login holding the user id, username, ip, browser
 * info and time. The class provides the column-name constants, a shared instance created on first
 * use, and the schema for dbHelper.CreateTable. It passes null in place of a trailing column
 * array. Reading and writing rows rely entirely on DaoBaseClass.
 */
using CalraNor.Common.Database.Dao;
using System;
using System.Collections.Generic;

namespace CalraNor.Views.Tables.Dao
{
    class DaoLoginLog : DaoBaseClass, IDaoBaseClass
    {
        ///DATABASE_TABLE_NAME
        public const String DATABASE_TABLE_NAME = "tb_sys_login_log";

        ///COLUMN_USER_ID
        public const String COLUMN_USER_ID = "user_id";

        ///COLUMN_USERNAME
        public const String COLUMN_USERNAME = "username";

        ///COLUMN_LOGIN_IP
        public const String COLUMN_LOGIN_IP = "login_ip";

        ///COLUMN_BROWSER_INFO
        public const String COLUMN_BROWSER_INFO = "browser_info";

        ///COLUMN_LOGIN_TIME
        public const String COLUMN_LOGIN_TIME = "login_time";

        /// <summary>
        /// Backing field for Instance; it is set on first access and reused afterward.
        /// </summary>
        private static DaoLoginLog instance = null;

        /// <summary>
        /// Get instance method
        /// </summary>
        public static DaoLoginLog Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoLoginLog();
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
        /// Null here means no keyword columns are declared for this table.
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
            // Entries are {column, SQL type, length, constraint}. All columns are NOT NULL, so a
            // log row needs every field. login_time has an empty length because datetime takes
            // none.
            List<string[]> tableSchemaList = new List<string[]>();
            tableSchemaList.Add(new string[] { COLUMN_ID, "int", "11", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_USER_ID, "bigint", "20", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_USERNAME, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_LOGIN_IP, "varchar", "200", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_BROWSER_INFO, "varchar", "200", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_LOGIN_TIME, "datetime", "", "NOT NULL" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, tableSchemaList, null);
        }
    }
}
