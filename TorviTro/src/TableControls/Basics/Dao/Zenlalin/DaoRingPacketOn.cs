/*
 * Declares the tt_norrarel_packet_on table name and its six column strings for the shared DAO
 * base, and lazily builds one shared object through Instance.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_norrarel_packet_on, the table listed by TablePacketOn.
    /// </summary>
    internal class DaoRingPacketOn : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_norrarel_packet_on";
        /// <summary>
        /// TablePacketOn uses barcode, carId, platId and recordDate as its field keys; platMode and
        /// workerNo are not shown there.
        /// </summary>
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_PLAT_ID = "platId";
        public const string COLUMN_CAR_ID = "carId";
        public const string COLUMN_PLAT_MODE = "platMode";
        public const string COLUMN_WORKER_NO = "workerNo";
        public const string COLUMN_RECORD_DATE = "recordDate";

        private static DaoRingPacketOn instance = null;
        public static DaoRingPacketOn Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoRingPacketOn();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// recordDate is the only date column, and a new one-element array is returned on every
        /// call.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// No keyword search columns are declared, so the method returns null.
        /// </summary>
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
