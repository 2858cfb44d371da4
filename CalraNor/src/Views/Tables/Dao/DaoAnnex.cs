/*
 * Defines the annex table, where each row ties a stored file (path, name, size and type) to an
 * object id, with an annex type, a category, a creation time and a creator. The class holds the
 * column-name constants, a shared instance created on first use, and the schema that CreateTable
 * hands to dbHelper. Unlike DaoAction, DaoConst and DaoLink, it passes null where those pass a
 * trailing column array. It adds no query methods beyond what DaoBaseClass provides.
 */
using System;
using System.Collections.Generic;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace CalraNor.Views.Tables.Dao
{
    class DaoAnnex : DaoBaseClass, IDaoBaseClass
    {
        ///DATABASE_TABLE_NAME
        public const String DATABASE_TABLE_NAME = "tb_sys_annex";

        ///COLUMN_ANNEX_TYPE
        public const String COLUMN_ANNEX_TYPE = "annex_type";

        ///COLUMN_OBJ_ID
        public const String COLUMN_OBJ_ID = "obj_id";

        ///COLUMN_ANNEX_CATEGORY
        public const String COLUMN_ANNEX_CATEGORY = "annex_category";

        ///COLUMN_FILE_PATH
        public const String COLUMN_FILE_PATH = "file_path";

        ///COLUMN_FILE_NAME
        public const String COLUMN_FILE_NAME = "file_name";

        ///COLUMN_FILE_SIZE
        public const String COLUMN_FILE_SIZE = "file_size";

        ///COLUMN_FILE_TYPE
        public const String COLUMN_FILE_TYPE = "file_type";

        ///COLUMN_CREATE_TIME
        public const String COLUMN_CREATE_TIME = "create_time";

        ///COLUMN_CREATOR
        public const String COLUMN_CREATOR = "creator";

        /// <summary>
        /// Backing field for Instance; it is filled on the first read and then reused.
        /// </summary>
        private static DaoAnnex instance = null;

        /// <summary>
        /// Get instance method
        /// </summary>
        public static DaoAnnex Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoAnnex();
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
            // Entries are {column, SQL type, length, constraint}. Every column is NOT NULL, so an
            // insert must supply all of them.
            List<string[]> tableSchemaList = new List<string[]>();
            tableSchemaList.Add(new string[] { COLUMN_ID, "int", "11", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_ANNEX_TYPE, "bigint", "20", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_OBJ_ID, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_ANNEX_CATEGORY, "bigint", "20", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_FILE_PATH, "varchar", "200", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_FILE_NAME, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_FILE_SIZE, "bigint", "20", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_FILE_TYPE, "varchar", "200", "NOT NULL" });
            // The datetime entry takes an empty length string, because the type carries no size.
            tableSchemaList.Add(new string[] { COLUMN_CREATE_TIME, "datetime", "", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_CREATOR, "varchar", "100", "NOT NULL" });
            // Null is passed where the other DAOs here give a column array, so no extra column is
            // named for this table.
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, tableSchemaList, null);
        }
    }
}
