/*
 * Holds the tt_norrarel_packet_off table name and thirteen column strings for the shared DAO base,
 * with a single object built lazily by Instance.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_norrarel_packet_off. Several constant names differ from the columns they hold, so
    /// SQL must use the values.
    /// </summary>
    internal class DaoRingPacketOff : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_norrarel_packet_off";
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_CAR_ID = "carId";
        public const string COLUMN_PLAT_ID = "platId";
        public const string COLUMN_PLC_ID = "plcId";
        /// <summary>
        /// The value is slotsContent, plural, while the constant reads SLOT_CONTENT.
        /// </summary>
        public const string COLUMN_SLOT_CONTENT = "slotsContent";
        public const string COLUMN_DROPPED_SLOT = "droppedSlot";
        public const string COLUMN_SORTING_ID = "sortingId";
        public const string COLUMN_PACK_CODE = "packCode";
        public const string COLUMN_DEST_VALUE = "destValue";
        public const string COLUMN_TURN_NUMBER = "turnNumber";
        /// <summary>
        /// COLUMN_BEST_MODE holds datoubi, and queries must use that string.
        /// </summary>
        public const string COLUMN_BEST_MODE = "datoubi";
        public const string COLUMN_RECORD_DATE = "recordDate";
        public const string COLUMN_UPLOADFLAG = "uploadFlag";
        

        /// <summary>
        /// Stays null until Instance is first read; the implicit public constructor can still
        /// create further objects.
        /// </summary>
        private static DaoRingPacketOff instance = null;
        public static DaoRingPacketOff Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoRingPacketOff();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Only recordDate is listed, and the array is created anew on each call.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// Null here means no keyword search columns are declared.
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
