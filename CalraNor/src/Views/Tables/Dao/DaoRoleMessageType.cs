/*
 * Maps the role-to-message-type link table tb_sys_role_message for the shared DAO base through a
 * lazily created single instance. It can create the table from a column list and delete every link
 * of one role with SQL built from an id parsed as long.
 */
using System;
using System.Collections.Generic;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace CalraNor.Views.Tables.Dao
{
    class DaoRoleMessageType : DaoBaseClass, IDaoBaseClass
    {
        public const String DATABASE_TABLE_NAME = "tb_sys_role_message";
        public const String COLUMN_ROLE_ID = "role_id";
        public const String COLUMN_TYPE_ID = "type_id";
        public const String COLUMN_CREATOR = "creator";
        public const String COLUMN_CREATE_TIME = "create_time"; 
        

        /// <summary>
        /// Created on the first read of Instance and reused after that; nothing here resets it.
        /// </summary>
        private static DaoRoleMessageType instance;
       
        /// <summary>
        /// 建立实例
        /// </summary>
        public static DaoRoleMessageType Instance
        {
            get
            {
                if (instance == null)
                    instance = new DaoRoleMessageType();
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
            List<String[]> columns = new List<String[]>();
            // Unlike the role-menu and role-user tables, this list declares no COLUMN_ID column.
            // Both ids are int(11), and create_time may be null.
            columns.Add(new String[] { COLUMN_ROLE_ID, "int", "11", "NOT NULL" });
            columns.Add(new String[] { COLUMN_TYPE_ID, "int", "11", "NOT NULL" });
            columns.Add(new String[] { COLUMN_CREATOR, "varchar", "50",  "NOT NULL" });
            columns.Add(new String[] { COLUMN_CREATE_TIME, "datetime", "", "DEFAULT NULL" });

            return dbHelper.CreateTable(DATABASE_TABLE_NAME, columns, null);
        }
     
        /// <summary>
        /// 根据角色ID删除权限功能
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int deleteSysRoleMenuByRoleId(Dictionary<String, ParamBean> param)
        {
            long roleId;
            // Despite the method name, this removes rows from tb_sys_role_message.
            // Value.ToString() is called directly, so the entry's Value must be non-null. A
            // missing key throws from the indexer, and a value that fails to parse as long returns
            // 0.
            if (param["roleId"] != null && long.TryParse(param["roleId"].Value.ToString(), out roleId))
            {
                String sql = "DELETE FROM tb_sys_role_message WHERE role_id = " + roleId;
                return dbHelper.UpdateBySql(sql);
            }
            else
                return 0;
        }

    }
}
