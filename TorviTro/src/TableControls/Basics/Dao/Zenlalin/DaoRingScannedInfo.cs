/*
 * Gives the shared DAO base the tt_norrarel_scanned_info table name and its column strings, with
 * one object created on the first read of Instance and reused after.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_norrarel_scanned_info, the table listed by TableRingScannedInfo.
    /// </summary>
    internal class DaoRingScannedInfo : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_norrarel_scanned_info";
        public const string COLUMN_ORGCODE = "orgCode";
        public const string COLUMN_BARCODE = "barcode";
        /// <summary>
        /// logicSlot is the key TableRingScannedInfo shows under the heading 大头笔.
        /// </summary>
        public const string COLUMN_LOGICSLOT = "logicSlot";
        /// <summary>
        /// Two constant names differ from their values: COLUMN_WORKER_NO holds employeeNum and
        /// COLUMN_SCANNED_TIME holds recordDate, the keys TableRingScannedInfo uses.
        /// </summary>
        public const string COLUMN_WORKER_NO = "employeeNum";
        public const string COLUMN_WEIGHT = "weight";
        public const string COLUMN_SCANNED_TIME = "recordDate";

        private static DaoRingScannedInfo instance = null;
        public static DaoRingScannedInfo Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoRingScannedInfo();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Returns recordDate, the value behind COLUMN_SCANNED_TIME, as the single date column.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_SCANNED_TIME };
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
