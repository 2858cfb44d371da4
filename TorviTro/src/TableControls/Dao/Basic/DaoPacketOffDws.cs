/*
 * Describes the PacketOffDws table to the shared DAO base class. GetDataBaseName supplies the
 * table name, and the constants give the exact column names for queries and rows. recordTime is
 * its one date column, unlike the recordDate of the other order tables, and no keyword or order
 * columns are named.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Dao.Basic
{
    /// <summary>
    /// 【DWS记录表】 TablePacketOffDws 的数据
    /// </summary>
    class DaoPacketOffDws : DaoBaseClass, IDaoBaseClass
    {
        #region 表名和列名
        private const string TableName = "PacketOffDws";
        public const string ColumnBarcode = "barcode";
        public const string ColumnBarcodeList = "barcodeList";
        public const string ColumnDwsResult = "dwsResult";
        public const string ColumnPackageWeight = "packageWeight";
        public const string ColumnCheckWeight = "checkWeight";
        public const string ColumnDiffAllowed = "diffAllowed";
        public const string ColumnPackageLength = "packageLength";
        public const string ColumnPackageWidth = "packageWidth";
        public const string ColumnPackageHeight = "packageHeight";
        public const string ColumnPackageVolume = "packageVolume";
        public const string ColumnScannedMode = "scannedMode";
        public const string ColumnSorterId = "sorterId";
        public const string ColumnServerSlots = "serverSlots";
        public const string ColumnDroppedSlot = "droppedSlot";
        /// <summary>
        /// The two error code columns end in upper case ("errorCodeSVR", "errorCodePLC"), although
        /// the constant names do not.
        /// </summary>
        public const string ColumnErrorCodeSvr = "errorCodeSVR";
        public const string ColumnErrorCodePlc = "errorCodePLC";
        public const string ColumnRecordTime = "recordTime";
        #endregion

        #region 单例
        /// <summary>
        /// Created on first access without a lock.
        /// </summary>
        private static DaoPacketOffDws _instance;
        public static DaoPacketOffDws Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DaoPacketOffDws();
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
            // recordTime, not recordDate, is the date column here, returned as a new array each
            // call.
            return new string[] { ColumnRecordTime };
        }

        public override string[] GetKeywordsColumn()
        {
            // Null rather than an empty array, as GetOrderColumn below.
            return null;
        }

        public override string[] GetOrderColumn()
        {
            return null;
        }
    }
}
