/*
 * Declares the tt_zenlalin_packet_on table name and five column strings for the shared DAO base,
 * with a single lazily built object behind Instance.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_zenlalin_packet_on. Its columns are named by the constants below.
    /// </summary>
    internal class DaoZenlalinPacketOn : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_zenlalin_packet_on";
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_PLAT_ID = "platId";
        public const string COLUMN_PLAT_MODE = "platMode";
        public const string COLUMN_CAR_ID = "carId";
        /// <summary>
        /// recordDate is the value GetDateColumn returns as this table's only date column.
        /// </summary>
        public const string COLUMN_RECORD_DATE = "recordDate";

        /// <summary>
        /// Created on the first read of Instance and reused from then on.
        /// </summary>
        private static DaoZenlalinPacketOn instance = null;
        public static DaoZenlalinPacketOn Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoZenlalinPacketOn();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// Returns null, not an empty array, for the keyword columns.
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
