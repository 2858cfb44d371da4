/*
 * Describes the PacketOn table to the shared DAO base class. The constants name its six data
 * columns, GetDateColumn names recordDate, and no keyword or order columns are given.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Dao.Basic
{
    /// <summary>
    /// 【上件记录表】 TablePacketOn 的数据
    /// </summary>
    class DaoPacketOn : DaoBaseClass, IDaoBaseClass
    {
        #region 表名和列名
        private const string TableName = "PacketOn";
        public const string ColumnSkuBarcode = "skuBarcode";
        public const string ColumnPlatId = "platId";
        public const string ColumnCarId = "carId";
        public const string ColumnWorkerNo = "workerNo";
        public const string ColumnPlatMode = "platMode";
        public const string ColumnRecordDate = "recordDate";
        #endregion

        #region 单例
        /// <summary>
        /// Created on first access, without a lock.
        /// </summary>
        private static DaoPacketOn _instance;
        public static DaoPacketOn Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DaoPacketOn();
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
            // A new array each call, holding only recordDate.
            return new string[] { ColumnRecordDate };
        }

        public override string[] GetKeywordsColumn()
        {
            return null;
        }

        public override string[] GetOrderColumn()
        {
            return null;
        }
    }
}
