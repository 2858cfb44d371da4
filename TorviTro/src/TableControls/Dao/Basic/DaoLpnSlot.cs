/*
 * Describes the LpnSlot table to the shared DAO base class. GetDataBaseName supplies the table
 * name, and the public constants give the exact column names for building queries and reading
 * rows. GetDateColumn lists the three columns that hold times, and no keyword or order columns are
 * named.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Dao.Basic
{
    /// <summary>
    /// 【订单格口表】 TableLpnSlot 的数据
    /// </summary>
    class DaoLpnSlot : DaoBaseClass, IDaoBaseClass
    {
        #region 表名和列名
        private const string TableName = "LpnSlot";
        public const string ColumnLpn = "lpn";
        public const string ColumnSlot = "slot";
        public const string ColumnStatus = "status";
        public const string ColumnMode = "mode";
        public const string ColumnLpnQty = "lpnQty";
        public const string ColumnActQty = "actQty";
        public const string ColumnWayBill = "wayBill";
        public const string ColumnDwsSlot = "dwsSlot";
        public const string ColumnDeliverName = "deliverName";
        public const string ColumnLpnWeight = "lpnWeight";
        public const string ColumnDiffAllowed = "diffAllowed";
        public const string ColumnLpnCheckTime = "lpnCheckTime";
        public const string ColumnBeginTime = "beginTime";
        public const string ColumnRecordDate = "recordDate";
        #endregion

        #region 单例
        /// <summary>
        /// Created on first access without a lock.
        /// </summary>
        private static DaoLpnSlot _instance;
        public static DaoLpnSlot Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DaoLpnSlot();
                }
                return _instance;
            }
        }
        #endregion

        public override string GetDataBaseName()
        {
            return TableName;
        }

        public string[] GetDateColumn()
        {
            // The three time columns, in order: lpnCheckTime, beginTime and recordDate. Every call
            // returns a new array, so a caller may change it freely.
            return new string[] { ColumnLpnCheckTime, ColumnBeginTime, ColumnRecordDate };
        }

        public override string[] GetKeywordsColumn()
        {
            // Returns null rather than an empty array, so code reading this must allow for null.
            return null;
        }

        public override string[] GetOrderColumn()
        {
            return null;
        }
    }
}
