/*
 * Defines the tb_sys_operate_his table, which records who performed an action, when, in which
 * module, on which object and with what result. Only the names and CreateTable are given. It has
 * no keyword or order columns and no method here writes rows. One instance is created on first use
 * of Instance and reused.
 */
using CalraNor.Views.Common;
using CalraNor.Common.Database.Dao;
using System.Collections.Generic;

namespace CalraNor.Views.Tables.Dao
{
    /// <summary>
    /// 操作历史表
    /// </summary>
    class DaoOperateHis : DaoBaseClass, IDaoBaseClass
    {
        #region 全局变量
        // 数据表
        public const string DATABASE_TABLE_NAME = "tb_sys_operate_his";

        //  字段
        // 主键ID
        public const string COLUMN_OPERATE_ID = "operate_id";
        //操作人账号
        public const string COLUMN_OPERATE_USERNAME = "operate_username";
        //操作人姓名
        public const string COLUMN_OPERATE_PNAME = "operate_pname";
        //操作时间
        public const string COLUMN_OPERATE_TIME = "operate_time";
        //操作模块
        public const string COLUMN_SYSTEM_MODULE = "system_module";
        //操作对象Id
        public const string COLUMN_OBJECT_ID = "object_id";
        //具体操作
        public const string COLUMN_OPERATE_ACTION = "operate_action";
        // 操作结果
        public const string COLUMN_OPERATE_RESULT = "operate_result";
        #endregion

        #region 单例模式
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static DaoOperateHis instance = null;
        public static DaoOperateHis Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoOperateHis();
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
            List<string[]> cloumns = new List<string[]>();
            // The id column is listed explicitly as INT NOT NULL, and the array argument is null.
            cloumns.Add(new string[] { COLUMN_ID, ConstManage.CONST_DATA_TYPE_INT, "11", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_OPERATE_ID, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_OPERATE_USERNAME, ConstManage.CONST_DATA_TYPE_VARCHAR, "100", "NOT NULL" });
            cloumns.Add(new string[] { COLUMN_OPERATE_PNAME, ConstManage.CONST_DATA_TYPE_VARCHAR, "200", "DEFAULT ''" });
            // operate_time is NOT NULL with no default, so every insert must supply it.
            cloumns.Add(new string[] { COLUMN_OPERATE_TIME, ConstManage.CONST_DATA_TYPE_DATETIME, "", "NOT NULL" });
            // system_module and object_id are BIGINT with default 0, and operate_result below is
            // INT with default 0.
            cloumns.Add(new string[] { COLUMN_SYSTEM_MODULE, ConstManage.CONST_DATA_TYPE_BIGINT, "20", "DEFAULT 0" });
            cloumns.Add(new string[] { COLUMN_OBJECT_ID, ConstManage.CONST_DATA_TYPE_BIGINT, "20", "DEFAULT 0" });
            cloumns.Add(new string[] { COLUMN_OPERATE_ACTION, ConstManage.CONST_DATA_TYPE_VARCHAR, "500", "DEFAULT ''" });
            cloumns.Add(new string[] { COLUMN_OPERATE_RESULT, ConstManage.CONST_DATA_TYPE_INT, "11", "DEFAULT 0" });
            return this.dbHelper.CreateTable(DATABASE_TABLE_NAME, cloumns, null);
        }

        #endregion
    }
}
