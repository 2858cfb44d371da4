/*
 * Describes the OrdersHistory table to the shared DAO base class. Its columns are those of Orders
 * without skuStatus and lockMode, and each constant gives the exact name used in queries.
 * recordDate is its one date column, and no keyword or order columns are named.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Dao.Basic
{
    /// <summary>
    /// 【订单历史表】 TableOrdersHistory 的数据
    /// </summary>
    class DaoOrdersHistory : DaoBaseClass, IDaoBaseClass
    {
        #region 表名和列名
        private const string TableName = "OrdersHistory";
        public const string ColumnWaveId = "waveID";
        public const string ColumnTaskId = "taskID";
        public const string ColumnLpn = "lpn";
        public const string ColumnSkuId = "skuID";
        public const string ColumnSkuBarcode = "skuBarcode";
        public const string ColumnSkuQty = "skuQty";
        public const string ColumnLpnQty = "lpnQty";
        public const string ColumnLpnWeight = "lpnWeight";
        public const string ColumnWayDirection = "wayDirection";
        public const string ColumnRecordDate = "recordDate";
        #endregion

        #region 单例
        /// <summary>
        /// Created lazily on first access, without a lock.
        /// </summary>
        private static DaoOrdersHistory _instance;
        public static DaoOrdersHistory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DaoOrdersHistory();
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
            // Only recordDate is returned, as a new array on each call.
            return new string[] { ColumnRecordDate };
        }

        public override string[] GetKeywordsColumn()
        {
            // Null rather than an empty array.
            return null;
        }

        public override string[] GetOrderColumn()
        {
            return null;
        }
    }
}
