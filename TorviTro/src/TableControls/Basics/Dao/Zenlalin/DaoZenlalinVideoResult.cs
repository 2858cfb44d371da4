/*
 * Declares the tt_zenlalin_video_result table name and seven column strings for the shared DAO
 * base. Instance makes one object the first time it is read.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_zenlalin_video_result. Its columns are named by the constants below.
    /// </summary>
    internal class DaoZenlalinVideoResult : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_zenlalin_video_result";
        /// <summary>
        /// The value is barCode with a capital C, unlike the barcode used by the other tables here.
        /// </summary>
        public const string COLUMN_BARCODE = "barCode";
        public const string COLUMN_SLOTS = "slots";
        public const string COLUMN_PLAT_ID = "platId";
        public const string COLUMN_CAR_ID = "carId";
        public const string COLUMN_RESULT = "result";
        public const string COLUMN_CP_FLAG = "cpFlag";
        public const string COLUMN_RECORD_DATE = "recordDate";

        private static DaoZenlalinVideoResult instance = null;
        public static DaoZenlalinVideoResult Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoZenlalinVideoResult();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// recordDate is returned as the only date column, in a new array on each call.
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
