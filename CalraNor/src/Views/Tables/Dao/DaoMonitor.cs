/*
 * Maps tb_monitor_info and adds records made of a source, an id and a content text through
 * AddNewMonitorInfo. The method returns the result of dbHelper.AddData. The class has no
 * CreateTable, and GetDateColumn names recordDate as its date column. Unlike the other DAOs here
 * it is public, and it shares one lazily created instance.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using System.Collections.Generic;

namespace CalraNor.Views.Tables.Dao
{
    /// <summary>
    /// 监控信息表
    /// </summary>
    public class DaoMonitor : DaoBaseClass, IDaoBaseClass
    {
        #region 全局变量
        // 数据表
        public const string DATABASE_TABLE_NAME = "tb_monitor_info";

        // 字段
        // 来源
        public const string COLUMN_MONITOR_SOURCE = "monitorSource";
        // ID
        public const string COLUMN_MONITOR_ID = "monitorID";
        // 内容
        public const string COLUMN_CONTENT = "content";
        // 时间
        public const string COLUMN_RECORD_DATE = "recordDate";
        #endregion

        #region 单例模式
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static DaoMonitor instance = null;
        public static DaoMonitor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMonitor();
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
        /// Not an override, and it returns only recordDate.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_RECORD_DATE };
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

        #endregion

        #region 业务逻辑

        /// <summary>
        /// Maps errorSource to monitorSource, errorId to monitorID and errorContent to content.
        /// recordDate isn't set here, so its value is left to the table or dbHelper.
        /// </summary>
        public int AddNewMonitorInfo(string errorSource, string errorId, string errorContent)
        {
            Dictionary<string, ParamBean> param = new Dictionary<string, ParamBean>();
            param.Add(COLUMN_MONITOR_SOURCE, new ParamBean(errorSource));
            param.Add(COLUMN_MONITOR_ID, new ParamBean(errorId));
            param.Add(COLUMN_CONTENT, new ParamBean(errorContent));
            return dbHelper.AddData(DATABASE_TABLE_NAME, param, false);
        }


        #endregion
    }
}
