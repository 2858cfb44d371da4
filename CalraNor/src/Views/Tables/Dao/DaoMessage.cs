/*
 * Maps the tb_sys_message table and keeps its per-user delivery rows in tb_sys_message_user in
 * step with it. Deleting one message, or clearing the whole table, first removes the matching
 * DaoMessageUser rows and then does the same on this table through the base class. Both of these
 * methods hide the base versions with new rather than overriding them, so the cascade runs only
 * when the call goes through a DaoMessage-typed reference. Instance creates one object on first
 * use and reuses it.
 */
using CalraNor.Views.Common;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using System.Collections.Generic;

namespace CalraNor.Views.Tables.Dao
{
    /// <summary>
    /// 消息表
    /// </summary>
    class DaoMessage : DaoBaseClass, IDaoBaseClass
    {
        #region 全局变量
        // 数据表
        public const string DATABASE_TABLE_NAME = "tb_sys_message";

        // 字段
        // 消息编码
        public const string COLUMN_MES_NUMBER = "mes_number";
        // 消息标题
        public const string COLUMN_MES_TITLE = "mes_title";
        // 消息内容
        public const string COLUMN_MES_CONTENT = "mes_content";
        // 消息类型
        public const string COLUMN_MES_TYPE = "mes_type";
        // 消息链接
        public const string COLUMN_URL = "mes_url";
        // 发布人
        public const string COLUMN_CREATOR = "creator";
        // 创建时间
        public const string COLUMN_CREATE_TIME = "create_time";
        // 修改时间
        public const string COLUMN_MODIFY_TIME = "modify_time";
        #endregion

        #region 单例模式
        /// <summary>
        /// Created lazily on the first read of Instance, then reused.
        /// </summary>
        private static DaoMessage instance = null;
        public static DaoMessage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMessage();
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
            // mes_number is passed in the array argument. mes_content is TEXT with an empty length
            // and no constraint.
            List<string[]> cloumns = new List<string[]>();
            cloumns.Add(new string[] { COLUMN_MES_NUMBER, ConstManage.CONST_DATA_TYPE_VARCHAR, "50", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_MES_TITLE, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_MES_CONTENT, ConstManage.CONST_DATA_TYPE_TEXT, "", "" });
            cloumns.Add(new string[] { COLUMN_MES_TYPE, ConstManage.CONST_DATA_TYPE_VARCHAR, "10", "DEFAULT ''" });
            cloumns.Add(new string[] { COLUMN_URL, ConstManage.CONST_DATA_TYPE_VARCHAR, "50", "DEFAULT ''" });
            cloumns.Add(new string[] { COLUMN_CREATOR, ConstManage.CONST_DATA_TYPE_VARCHAR, "50", "DEFAULT 1" });
            cloumns.Add(new string[] { COLUMN_CREATE_TIME, ConstManage.CONST_DATA_TYPE_DATETIME, "", "DEFAULT NULL" });
            cloumns.Add(new string[] { COLUMN_MODIFY_TIME, ConstManage.CONST_DATA_TYPE_DATETIME, "", "DEFAULT NULL" });
            return dbHelper.CreateTable(DATABASE_TABLE_NAME, cloumns, new string[] { COLUMN_MES_NUMBER });
        }

        /// <summary>
        /// 根据id删除信息
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public new int DeleteDataInfoById(string value)
        {
            // The key mes_id equals DaoMessageUser.COLUMN_MES_ID, so the condition selects every
            // delivery row of this message.
            Dictionary<string, ParamBean> param = new Dictionary<string, ParamBean>();
            param.Add("mes_id", new ParamBean(value));
            // Runs before the message itself is deleted. Its result is discarded, and the count
            // returned is the base delete's alone.
            DaoMessageUser.Instance.DeleteDataInfoByCondition(param, null, null, null, null);
            return base.DeleteDataInfoById(value);
        }

        /// <summary>
        /// 清空表
        /// </summary>
        /// <returns></returns>
        public new bool TruncationData()
        {
            // The child table is emptied first, and only the result of base TruncationData is
            // returned.
            DaoMessageUser.Instance.TruncationData();
            return base.TruncationData();
        }

        #endregion
    }
}
