/*
 * Defines the constant table, where each row is a coded value with a type code and description, a
 * display order, a memo and a validity flag. The class keeps the column-name constants and a
 * shared instance created on first use. It builds the schema for dbHelper.CreateTable, with
 * const_code in the trailing column array. Seeding default rows is handed to ConstManage.AddData.
 */
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common;
using System;
using System.Collections.Generic;

namespace CalraNor.Views.Tables.Dao
{
    class DaoConst : DaoBaseClass, IDaoBaseClass
    {
        ///DATABASE_TABLE_NAME
        public const String DATABASE_TABLE_NAME = "tb_sys_const";

        ///COLUMN_TYPE_CODE
        public const String COLUMN_TYPE_CODE = "type_code";

        ///COLUMN_TYPE_DESC
        public const String COLUMN_TYPE_DESC = "type_desc";

        ///COLUMN_CONST_CODE
        public const String COLUMN_CONST_CODE = "const_code";

        ///COLUMN_CONST_NAME
        public const String COLUMN_CONST_NAME = "const_name";

        ///COLUMN_SHOW_ORDER
        public const String COLUMN_SHOW_ORDER = "show_order";

        ///COLUMN_CONST_MEMO
        public const String COLUMN_CONST_MEMO = "const_memo";

        ///COLUMN_IS_VALID
        public const String COLUMN_IS_VALID = "is_valid";

        /// <summary>
        /// Backing field for Instance; it is set on first access.
        /// </summary>
        private static DaoConst instance = null;

        /// <summary>
        /// Get instance method
        /// </summary>
        public static DaoConst Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoConst();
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
            return null;
        }

        /// <summary>
        /// 创建数据库表
        /// </summary>
        /// <returns>1表示成功；0表示失败</returns>
        public int CreateTable()
        {
            // Entries are {column, SQL type, length, constraint}. Only is_valid has a default
            // instead of NOT NULL.
            List<string[]> tableSchemaList = new List<string[]>();
            tableSchemaList.Add(new string[] { COLUMN_ID, "int", "11", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_TYPE_CODE, "bigint", "20" , "NOT NULL"});
            tableSchemaList.Add(new string[] { COLUMN_TYPE_DESC, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_CONST_CODE, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_CONST_NAME, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_SHOW_ORDER, "int", "11", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_CONST_MEMO, "varchar", "500", "NOT NULL" });
            // The default is ConstManage.CONST_VALUE_STATUS_VALID wrapped in single quotes, so
            // rows inserted without is_valid take that value.
            tableSchemaList.Add(new string[] { COLUMN_IS_VALID, "int", "11", "default '" + ConstManage.CONST_VALUE_STATUS_VALID + "'" });
            // const_code is the one column passed in the trailing array.
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, tableSchemaList, new String[] { COLUMN_CONST_CODE });
        }

        /// <summary>
        /// Each call seeds through a new ConstManage. Which rows are written, and what happens if
        /// this runs twice, is decided by ConstManage.AddData.
        /// </summary>
        public void CreateDefaultData()
        {
            ConstManage cm = new ConstManage();
            cm.AddData();
        }
    }
}
