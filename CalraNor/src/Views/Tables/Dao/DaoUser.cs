/*
 * Maps the user table tb_sys_users for the shared DAO base through a lazily created single
 * instance. It declares the table's columns, keyword and date columns, a seed admin row, and user
 * maintenance. Adding and updating both guard user_id against duplicates: they count matching rows
 * through the inherited GetCountByCondition before writing, and report problems in a prompt dialog
 * instead of throwing. Inserts go straight to dbHelper.AddData, while updates fall through to the
 * base UpdateDataById.
 */
using System;
using System.Collections.Generic;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Views.Common;
using CalraNor.Views.Items;

namespace CalraNor.Views.Tables.Dao
{
    class DaoUser : DaoBaseClass, IDaoBaseClass
    {
        //表名称
        public const String DATABASE_TABLE_NAME = "tb_sys_users";

        //列名称
        public const String COLUMN_USER_ID = "user_id";
        public const String COLUMN_USER_NAME = "user_name";
        public const String COLUMN_USER_PASSWORD = "user_password";
        public const String COLUMN_USER_GROUP = "user_group";
        public const String COLUMN_CREATE_TIME = "create_time";
        public const String COLUMN_LAST_LOGIN_TIME = "last_login_time";
        public const String COLUMN_DISCRIPTION = "discription";
        public const String COLUMN_USER_PHONE = "user_phone";
        public const String COLUMN_USER_SEX = "user_sex";
        public const String COLUMN_USER_POSITION = "user_position";
        public const String COLUMN_STATUS = "user_status";

        /// <summary>
        /// Created on the first read of Instance and reused after that; nothing here resets it.
        /// </summary>
        private static DaoUser instance;
        /// <summary>
        /// 建立实例
        /// </summary>
        public static DaoUser Instance
        {
            get
            {
                if (instance == null)
                    instance = new DaoUser();
                return instance;
            }

        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// 获取进行时间查询的列
        /// </summary>
        /// <returns></returns>
        public String[] GetDateColumn()
        {
            return new String[] { COLUMN_CREATE_TIME, COLUMN_LAST_LOGIN_TIME };
        }
      
        public override string[] GetKeywordsColumn()
        {
            // Unlike the role link tables, which return null here, users expose three keyword
            // columns.
            return new String[] {COLUMN_USER_ID, COLUMN_USER_NAME, COLUMN_USER_PHONE};
        }
        public override string[] GetOrderColumn()
        {
            return null;
        }

        //创建表
        public int CreateTable()
        {
            List<String[]> columns = new List<String[]>();  
            // user_id is a varchar(10) separate from the int COLUMN_ID. Only the id, user_id,
            // user_name and user_password are NOT NULL; user_group defaults to 0 and the rest to
            // NULL.
            columns.Add(new String[] { COLUMN_ID, "int", "11", "NOT NULL" });
            columns.Add(new String[] { COLUMN_USER_ID, "varchar", "10", "NOT NULL" });
            columns.Add(new String[] { COLUMN_USER_NAME, "varchar", "20", "NOT NULL" });
            columns.Add(new String[] { COLUMN_USER_PASSWORD, "varchar", "50", "NOT NULL" });
            columns.Add(new String[] { COLUMN_USER_GROUP, "int", "11", "DEFAULT 0" });
            columns.Add(new String[] { COLUMN_CREATE_TIME, "datetime", "", "DEFAULT NULL" });
            columns.Add(new String[] { COLUMN_LAST_LOGIN_TIME, "datetime", "", "DEFAULT NULL" });
            columns.Add(new String[] { COLUMN_DISCRIPTION, "varchar", "100", "DEFAULT NULL" });
            columns.Add(new String[] { COLUMN_USER_PHONE, "varchar", "11", "DEFAULT NULL" });
            columns.Add(new String[] { COLUMN_USER_SEX, "varchar", "11", "DEFAULT NULL" });
            columns.Add(new String[] { COLUMN_USER_POSITION, "varchar", "20", "DEFAULT NULL" });
            columns.Add(new String[] { COLUMN_STATUS, "varchar", "11", "DEFAULT NULL" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, columns, null);
        }

        //创建默认数据
        public void CreateDefaultData()
        {
            Dictionary<String,ParamBean> datas = new Dictionary<string,ParamBean>();

            // The seed admin row takes COLUMN_ID 1 and user_id 10001, with password 111111 and the
            // valid status constant. Both timestamps hold the same current time.
            datas.Add(COLUMN_ID, new ParamBean(1));
            datas.Add(COLUMN_USER_ID, new ParamBean("10001"));
            datas.Add(COLUMN_USER_NAME, new ParamBean("admin"));
            datas.Add(COLUMN_USER_PASSWORD, new ParamBean("111111"));
            datas.Add(COLUMN_DISCRIPTION, new ParamBean("管理员"));
            datas.Add(COLUMN_STATUS, new ParamBean(ConstManage.CONST_VALUE_USER_STATUS_VALID));
            String now_time = System.DateTime.Now.ToString();
            datas.Add(COLUMN_CREATE_TIME, new ParamBean(now_time, 2));
            datas.Add(COLUMN_LAST_LOGIN_TIME, new ParamBean(now_time, 2));

            dbHelper.AddData(DATABASE_TABLE_NAME, datas, true);
        }
        #region 用户维护

        /**
        * 添加一条数据
        * @param maps
        * @return
        */
        public int AddNewDataInfo(Dictionary<String, ParamBean> maps)
        {

            // A null map, or one without user_id, shows a prompt and returns 0 before any query. A
            // duplicate also returns 0, so the return value alone does not say which case
            // happened.
            if (maps == null || !maps.ContainsKey(COLUMN_USER_ID))
            {
                DialogTools.ShowPromptDialog("工号不能为空");
                return 0;
            }

            Dictionary<String, ParamBean> paramMap = new Dictionary<String, ParamBean>();
            paramMap.Add(COLUMN_USER_ID, maps[COLUMN_USER_ID]);
            // Counts rows that already have this user_id. Any match blocks the insert, e.g. adding
            // 10001 while the seed admin exists.
            int count = GetCountByCondition(paramMap, null, null, null);
            if (count > 0)
            {
                DialogTools.ShowPromptDialog("工号已经存在");
                return 0;
            }
            String now_time = System.DateTime.Now.ToString();
            // These keys are added to the caller's own dictionary. Dictionary.Add throws
            // ArgumentException if the caller already supplied create_time, last_login_time or
            // user_password. Every new user starts with password 111111, and both times equal to
            // now.
            maps.Add(COLUMN_CREATE_TIME, new ParamBean(now_time, 2));
            maps.Add(COLUMN_LAST_LOGIN_TIME, new ParamBean(now_time, 2));
            maps.Add(COLUMN_USER_PASSWORD, new ParamBean("111111"));
            return dbHelper.AddData(DATABASE_TABLE_NAME, maps, false);
        }


        /**
        * 修改一条数据
        * @param maps
        * @return
        */
        public int UpdateDataById(Dictionary<String, ParamBean> maps, String value)
        {

            // The duplicate check runs only when the map carries user_id; otherwise the map and
            // value pass to the base update with no check here.
            if (maps.ContainsKey(COLUMN_USER_ID))
            {
                long id;
                // value is the row id; a non-numeric id returns 0 before any query.
                if (!long.TryParse(value, out id))
                {
                    return 0;
                }
                Dictionary<String, ParamBean> paramMap = new Dictionary<String, ParamBean>();
                paramMap.Add(COLUMN_USER_ID, maps[COLUMN_USER_ID]);
                // Excludes the row being edited, so saving a user with its own unchanged user_id
                // passes. Updating id 5 to user_id 10002 fails only if some other row, say id 7,
                // already holds 10002.
                String condition = "id!=" + id;
                int count = GetCountByCondition(paramMap, null, condition, null);
                if (count > 0)
                {
                    DialogTools.ShowPromptDialog("工号已经存在");
                    return 0;
                }
            }
            return base.UpdateDataById(maps, value);
        }

        #endregion

    }
}
