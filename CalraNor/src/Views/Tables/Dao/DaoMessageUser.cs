/*
 * Maps tb_sys_message_user, one row per message delivered to a user, holding its status and time,
 * and reads it only for the logged-in user. GetDataByPage and GetCountByCondition both overwrite
 * any user_id condition in the caller's dictionary with the session user's id. With no session
 * they return null and 0. The paged read joins each delivery row to its message, and the message
 * to its type, then sorts on the delivery row's create_time.
 */
using CalraNor.Views.Common;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Heper.Database.Bean;
using System.Collections.Generic;

namespace CalraNor.Views.Tables.Dao
{
    /// <summary>
    /// 用户消息
    /// </summary>
    class DaoMessageUser : DaoBaseClass, IDaoBaseClass
    {
        #region 全局变量
        // 数据表
        public const string DATABASE_TABLE_NAME = "tb_sys_message_user";

        // 字段
        //消息id
        public const string COLUMN_MES_ID = "mes_id";
        // 用户id
        public const string COLUMN_USER_ID = "user_id";
        //消息状态
        public const string COLUMN_MES_STATUS = "mes_status";
        //时间
        public const string COLUMN_CREATE_TIME = "create_time";
        #endregion

        #region 构造方法

        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static DaoMessageUser instance = null;
        public static DaoMessageUser Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMessageUser();
                }
                return instance;
            }
        }

        #endregion

        #region 接口方法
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
            // The "master." prefix must match the alias this table gets in GetDataByPage, the
            // query where this sort is applied.
            return new string[] { "master." + COLUMN_CREATE_TIME};
        }

        /// <summary>
        /// mes_id and user_id are INT NOT NULL, mes_status is VARCHAR(11), and the array argument
        /// is null.
        /// </summary>
        public int CreateTable()
        {
            List<string[]> cloumns = new List<string[]>();
            cloumns.Add(new string[] { COLUMN_MES_ID, ConstManage.CONST_DATA_TYPE_INT, "11", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_USER_ID, ConstManage.CONST_DATA_TYPE_INT, "11", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_MES_STATUS, ConstManage.CONST_DATA_TYPE_VARCHAR, "11", "NOT NULL" });

            cloumns.Add(new string[] { COLUMN_CREATE_TIME, ConstManage.CONST_DATA_TYPE_DATETIME, "", "DEFAULT NULL" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, cloumns, null);
        }

        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps, string keywords, string[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
        {
            // Lets callers pass null. A dictionary that is passed in is changed in place rather
            // than copied.
            if (maps == null)
            {
                maps = new Dictionary<string, ParamBean>();
            }

            // Runs before the session check, so the caller's user_id entry is dropped even when
            // the method then returns null.
            if (maps.ContainsKey(COLUMN_USER_ID))
            {
                maps.Remove(COLUMN_USER_ID);
            }

            if (RenbeviaParams.Instance.sessionUser == null)
            {
                return null;
            }
            // The filter value is the session user's UserInfo entry under the inherited COLUMN_ID
            // key.
            maps.Add(COLUMN_USER_ID, new ParamBean(RenbeviaParams.Instance.sessionUser.UserInfo[COLUMN_ID]));
            TableBean table = new TableBean();
            // The alias "master" is what GetOrderColumn relies on. This part contributes status,
            // time and its own id.
            TableInfo master = table.addDatabase(DATABASE_TABLE_NAME, "master",
                    table.getField(COLUMN_MES_STATUS), table.getField(COLUMN_CREATE_TIME), table.getField(COLUMN_ID));

            TableInfo deputy = table.addDatabase(DaoMessage.DATABASE_TABLE_NAME, "deputy",
                    table.getField(DaoMessage.COLUMN_MES_TITLE),table.getField(DaoMessage.COLUMN_MES_TYPE),
                    table.getField(DaoMessage.COLUMN_URL), table.getField(DaoMessage.COLUMN_MES_CONTENT), 
                    table.getField(DaoMessage.COLUMN_CREATOR), table.getField(DaoMessage.COLUMN_CREATE_TIME), 
                    table.getField(DaoMessage.COLUMN_MES_NUMBER));

            TableInfo type = table.addDatabase(DaoMessageType.DATABASE_TABLE_NAME, "type", table.getField(DaoMessageType.COLUMN_TYPE_NAME));
            // Links master.mes_id to deputy.id, then deputy.mes_type to type.id, so each row also
            // carries the message fields and the type name.
            table.addRelation(master, COLUMN_MES_ID, deputy, DaoMessage.COLUMN_ID);
            table.addRelation(deputy, DaoMessage.COLUMN_MES_TYPE, type, DaoMessageType.COLUMN_ID);

            // The keyword column list passed is null, and rows are ordered by master.create_time.
            return dbHelper.GetDataPage(table,
                     pageSize,
                     currentPage,
                     count,
                     null,
                     maps,
                     GetKeywordsColumn(),
                     keywords,
                     null,
                     true,
                     GetOrderColumn(),
                     null,
                     null,
                     ignoreKeys);
        }

        public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition, string[] ignoreKeys)
        {
            if (maps == null)
            {
                maps = new Dictionary<string, ParamBean>();
            }
            if (RenbeviaParams.Instance.sessionUser == null) return 0;
            // Any user_id already in maps is replaced. Only the logged-in user's rows are counted,
            // and 0 is returned with no session.
            maps[COLUMN_USER_ID] = new ParamBean(RenbeviaParams.Instance.GetLoginUserId());
            // Counts rows of this table alone, with no join, passing GetKeywordsColumn(), which is
            // null here.
            return dbHelper.GetCount(GetDataBaseName(), maps, GetKeywordsColumn(), keywords, null, null, null, ignoreKeys);
        }



        #endregion
    }
}
