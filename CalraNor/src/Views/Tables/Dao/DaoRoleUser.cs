/*
 * Maps the role-to-user link table tb_sys_role_user for the shared DAO base through a lazily
 * created single instance. Besides creating the table, it seeds one link and removes links either
 * by user or by role. Each delete builds its SQL from an id parsed as long. The two delete methods
 * take different map types: the user variant reads ParamBean.Value, and the role variant converts
 * the raw object.
 */
using System;
using System.Collections.Generic;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace CalraNor.Views.Tables.Dao
{
    class DaoRoleUser : DaoBaseClass, IDaoBaseClass
    {
        public const String DATABASE_TABLE_NAME = "tb_sys_role_user";
        public const String COLUMN_ROLE_ID = "role_id";
        public const String COLUMN_USER_ID = "user_id";
        public const String COLUMN_CREATE_TIME = "create_time";
        public const String COLUMN_CREATOR = "creator"; 

        /// <summary>
        /// Created on the first read of Instance and reused after that; nothing here resets it.
        /// </summary>
        private static DaoRoleUser instance;
        /// <summary>
        /// 建立实例
        /// </summary>
        public static DaoRoleUser Instance
        {
            get
            {
                if (instance == null)
                    instance = new DaoRoleUser();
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
        public int  CreateTable()
        {
            List<String[]> columns = new List<String[]>();
            columns.Add(new String[] {COLUMN_ID, "int", "11", "NOT NULL"});
            columns.Add(new String[] { COLUMN_ROLE_ID, "bigint", "20", "NOT NULL" });
            columns.Add(new String[] {COLUMN_USER_ID, "bigint", "20", "NOT NULL" });
            columns.Add(new String[] {COLUMN_CREATE_TIME, "datetime", "", "NOT NULL" });
            columns.Add(new String[] {COLUMN_CREATOR, "varchar", "100", "NOT NULL" });

            return dbHelper.CreateTable(DATABASE_TABLE_NAME, columns, null);
        }

        //创建默认数据
        public void CreateDefaultData()
        {
            Dictionary<String, ParamBean> data = new Dictionary<string, ParamBean>();

            // Seeds one fixed row, id 1, that links role 1 to user 1. Role 1 is the role
            // DaoRoleMenu grants every menu, and 1 is also the COLUMN_ID that DaoUser gives its
            // default admin row.
            data.Add(COLUMN_ID, new ParamBean(1));
            data.Add(COLUMN_ROLE_ID, new ParamBean(1));
            data.Add(COLUMN_USER_ID, new ParamBean(1));
            data.Add(COLUMN_CREATE_TIME, new ParamBean((System.DateTime.Now.ToString())));
            data.Add(COLUMN_CREATOR, new ParamBean("auto"));

            dbHelper.AddData(DATABASE_TABLE_NAME, data, true);
        }
        /// <summary>
        /// 根据用户ID删除用户权限
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int deleteSysRoleUserByUserId(Dictionary<String, ParamBean> param)
        {
            long userId;
            // A missing userId key throws from the indexer. A null entry or a non-numeric value
            // returns 0 without touching the table.
            if (param["userId"] != null && long.TryParse(Convert.ToString(param["userId"].Value), out userId))
            {
                String sql = "DELETE FROM tb_sys_role_user WHERE user_id = " + userId;
                return dbHelper.UpdateBySql(sql);
            }
            else
                return 0;
        }
        /// <summary>
        /// 根据角色ID删除该角色的用户
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int deleteSysRoleUserByRoleId(Dictionary<String, Object> param)
        {
            long roleId;
            // This map holds plain objects, so Convert.ToString is applied to the entry itself.
            // For example, an Int32 5 becomes "5", parses, and deletes every user link of role 5.
            if (param["roleId"] != null && long.TryParse(Convert.ToString(param["roleId"]), out roleId))
            {
                String sql = "DELETE FROM tb_sys_role_user WHERE role_id = " + roleId;
                return dbHelper.UpdateBySql(sql);
            }
            else
                return 0;
        }
    }
}
