/*
 * Names tt_zenlalin_scanned_info and eight column strings for the shared DAO base. Instance builds
 * one object on first read and returns it after that.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_zenlalin_scanned_info. It holds two time columns: recvSlotsDate and recordDate.
    /// </summary>
    internal class DaoZenlalinScannedInfo : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_zenlalin_scanned_info";
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_PLAT_ID = "platId";
        /// <summary>
        /// slotsFlag and slots are distinct columns, each with its own constant.
        /// </summary>
        public const string COLUMN_SLOTS_FLAG = "slotsFlag";
        public const string COLUMN_SLOTS = "slots";
        public const string COLUMN_RECV_SLOTS_DATE = "recvSlotsDate";
        public const string COLUMN_LOGIC_SLOT = "logicSlot";
        public const string COLUMN_BUSSINESS_TYPE = "bussinessType";
        public const string COLUMN_RECORD_DATE = "recordDate";

        /// <summary>
        /// Null until Instance is first read.
        /// </summary>
        private static DaoZenlalinScannedInfo instance = null;
        public static DaoZenlalinScannedInfo Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoZenlalinScannedInfo();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Of the two time columns, only recordDate is returned, so recvSlotsDate is not in the
        /// date column list.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// Returns null, so no keyword search columns are declared.
        /// </summary>
        public override string[] GetKeywordsColumn()
        {
            return null;
        }

        /// <summary>
        /// No ordering columns are declared either.
        /// </summary>
        public override string[] GetOrderColumn()
        {
            return null;
        }
    }
}
