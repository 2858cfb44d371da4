/*
 * Names tt_zenlalin_packet_off and its fifteen column strings for the shared DAO base, and keeps
 * one object created on the first read of Instance.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_zenlalin_packet_off. Besides recordDate, the table has droppedTimeStamp.
    /// </summary>
    internal class DaoZenlalinPacketOff : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_zenlalin_packet_off";
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_CAR_ID = "carId";
        public const string COLUMN_PLAT_ID = "platId";
        public const string COLUMN_PLAT_MODE = "platMode";
        public const string COLUMN_OBR_NUMBER = "obrNumber";
        public const string COLUMN_DESTINATION_CODE = "destinationCode";
        public const string COLUMN_SLOT_SOURCE = "slotSource";
        public const string COLUMN_PLC_ID = "plcId";
        public const string COLUMN_LOGIC_SLOT = "logicSlot";
        public const string COLUMN_DROPPED_SLOT = "droppedSlot";
        public const string COLUMN_DROPPED_TIME_STAMP = "droppedTimeStamp";
        public const string COLUMN_DROPPED_ERROR_CODE = "droppedErrorCode";
        public const string COLUMN_BIND_UUID = "bindUUID";
        /// <summary>
        /// The constant is spelled INTERCEPT_PLAG while its value is interceptFlag, and SQL and
        /// field keys need the value.
        /// </summary>
        public const string COLUMN_INTERCEPT_PLAG = "interceptFlag";
        public const string COLUMN_RECORD_DATE = "recordDate";

        /// <summary>
        /// Null until the first read of Instance; an implicit public constructor also exists, so
        /// other code can still create separate objects.
        /// </summary>
        private static DaoZenlalinPacketOff instance = null;
        public static DaoZenlalinPacketOff Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoZenlalinPacketOff();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Only recordDate is returned, so droppedTimeStamp is not listed as a date column.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// No keyword search columns are declared, and the base receives null.
        /// </summary>
        public override string[] GetKeywordsColumn()
        {
            return null;
        }

        /// <summary>
        /// No ordering columns are declared.
        /// </summary>
        public override string[] GetOrderColumn()
        {
            return null;
        }
    }
}
