/*
 * Gives access to the return-position plan table through one lazily created instance. It tells
 * DaoBase the table name and reports recordDate as the table's only date column. The slot,
 * logicSlot and recordDate names are exposed as constants for callers.
 */
using CalraNor.Views.Tables.Dao.Base;

namespace TorviTro.Views.TableControls.Dao.Basic
{
    /// <summary>
    /// 方便相关界面操作数据库
    /// 【归还位配置表】
    /// </summary>
    class DaoReturnPlan : DaoBase
    {
        #region 表名和列名
        private const string TableName = "ReturnPlan";
        public const string ColumnSlot = "slot";
        public const string ColumnLocation = "logicSlot";
        public const string ColumnRecordDate = "recordDate";
        #endregion

        /// <summary>
        /// Builds a new one-element array on each call, so a caller that changes the returned array
        /// does not alter what later calls get.
        /// </summary>
        public override string[] GetDateColumn()
        {
            return new string[] { ColumnRecordDate };
        }

        #region 单例
        private static DaoReturnPlan _instance;

        /// <summary>
        /// Creates the instance on first read and returns that same object on every read after.
        /// </summary>
        public static DaoReturnPlan Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DaoReturnPlan();
                }
                return _instance;
            }
        }


        #endregion

        public override string GetTableName()
        {
            return TableName;
        }

    }
}
