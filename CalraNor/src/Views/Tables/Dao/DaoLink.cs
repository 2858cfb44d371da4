/*
 * Defines the link table, whose rows describe socket endpoints by ip, port, key, server or client
 * type, validity and an always-connect flag. Besides the schema and a shared instance created on
 * first use, the class ties table writes to JsonSocketFactory. Adding a valid client row first
 * creates a socket client under its link_key. Deleting a row by id first removes the client whose
 * key that row holds. In both cases the socket step runs before the base insert or delete.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.JsonClient;
using CalraNor.Views.Common;
using System;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.Views.Tables.Dao
{
    class DaoLink : DaoBaseClass, IDaoBaseClass
    {
        ///DATABASE_TABLE_NAME
        public const String DATABASE_TABLE_NAME = "tb_sys_link";

        ///COLUMN_LINK_IP
        public const String COLUMN_LINK_IP = "link_ip";

        ///COLUMN_LINK_PORT
        public const String COLUMN_LINK_PORT = "link_port";

        ///COLUMN_LINK_KEY
        public const String COLUMN_LINK_KEY = "link_key";

        ///COLUMN_IS_SERVER
        public const String COLUMN_IS_SERVER = "is_server";

        ///COLUMN_IS_VALID
        public const String COLUMN_IS_VALID = "is_valid";

        ///COLUMN_CONN_ALWAYS
        public const String COLUMN_CONN_ALWAYS = "conn_always";

        ///COLUMN_DESCRIPTION
        public const String COLUMN_DESCRIPTION = "description";

        /// <summary>
        /// Backing field for Instance; it is set on the first read.
        /// </summary>
        private static DaoLink instance = null;

        /// <summary>
        /// Get instance method
        /// </summary>
        public static DaoLink Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoLink();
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
            // Entries are {column, SQL type, length, constraint}. link_port is stored as varchar
            // and is parsed to int only when a client is created.
            List<string[]> tableSchemaList = new List<string[]>();
            tableSchemaList.Add(new string[] { COLUMN_ID, "int", "11", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_LINK_IP, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_LINK_PORT, "varchar", "100", "NOT NULL" });
            tableSchemaList.Add(new string[] { COLUMN_LINK_KEY, "varchar", "100", "NOT NULL" });
            // These defaults are appended without quotes, unlike the is_valid default in DaoConst.
            tableSchemaList.Add(new string[] { COLUMN_IS_SERVER, "varchar", "11", "DEFAULT " + ConstManage.CONST_VALUE_LINK_TYPE_CLIENT });
            tableSchemaList.Add(new string[] { COLUMN_CONN_ALWAYS, "varchar", "11", "DEFAULT " + ConstManage.CONST_VALUE_CONN_ALWAYS_NO });
            tableSchemaList.Add(new string[] { COLUMN_IS_VALID, "varchar", "11", "DEFAULT " + ConstManage.CONST_VALUE_STATUS_VALID });
            tableSchemaList.Add(new string[] { COLUMN_DESCRIPTION, "varchar", "500", "DEFAULT ''" });
            // link_key is passed in the trailing column array, and it is also the key under which
            // JsonSocketFactory clients are created and removed.
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, tableSchemaList, new String[] { COLUMN_LINK_KEY });
        }

        public int AddNewDataInfo(Dictionary<String, ParamBean> maps)
        {
            // Any exception in this block returns 0 and the row is not inserted. That includes a
            // missing map key, a port that is not an integer, or a failure inside CreateClient.
            try
            {
                //添加成功创建客户端
                if (maps[COLUMN_IS_VALID].Value.Equals(ConstManage.CONST_VALUE_STATUS_VALID) && maps[COLUMN_IS_SERVER].Value.Equals(ConstManage.CONST_VALUE_LINK_TYPE_CLIENT))
                {
                    // Only rows marked valid and of client type get a client; server rows and
                    // invalid rows are inserted without one.
                    JsonSocketFactory.Instance.CreateClient(maps[COLUMN_LINK_KEY].Value.ToString(), maps[COLUMN_LINK_IP].Value.ToString(), int.Parse(maps[COLUMN_LINK_PORT].Value.ToString()), maps[COLUMN_CONN_ALWAYS].Value.ToString());
                }
            }
            catch (Exception)
            {
                return 0;
            }

            // Reached only when the client step did not throw; the method returns the base
            // insert's result.
            return base.AddNewDataInfo(maps);
        }

        public int DeleteDataInfoById(String value)
        {
            Dictionary<String, ParamBean> map = new Dictionary<string, ParamBean>();
            map.Add(COLUMN_ID, new ParamBean(value));

            // The row is read before it is deleted, because the link_key needed to find the client
            // is gone once the row is removed.
            DataTable dt = dbHelper.GetAllData(DATABASE_TABLE_NAME, "*", map, null, false, null, null, null, null);
            // If no row matches the id, no client is removed, but the base delete still runs.
            if (dt != null && dt.Rows.Count > 0)
            {
                String key = dt.Rows[0][COLUMN_LINK_KEY].ToString();

                JsonSocketFactory.Instance.RemoveClient(key);
            }

            return base.DeleteDataInfoById(value);
        }
    }
}
