/*
 * Gives the shared DAO base the tt_zenlalin_slot_pack table name and four column strings, with one
 * object created on the first read of Instance and reused afterward.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_zenlalin_slot_pack. Its columns are named by the constants below.
    /// </summary>
    internal class DaoZenlalinSlotPack : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_zenlalin_slot_pack";
        /// <summary>
        /// These names match their values, unlike tt_norrarel_slot_bind, where DaoRingSlotPack maps
        /// the same constants to slot, billcode and employee.
        /// </summary>
        public const string COLUMN_SLOT_ID = "slotId";
        public const string COLUMN_PACK_CODE = "packCode";
        public const string COLUMN_PACKAGE_NUM = "packageNum";
        /// <summary>
        /// recordDate is the single entry GetDateColumn returns.
        /// </summary>
        public const string COLUMN_RECORD_DATE = "recordDate";

        private static DaoZenlalinSlotPack instance = null;
        public static DaoZenlalinSlotPack Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoZenlalinSlotPack();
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
        /// Returns null, so no keyword search columns are declared.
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
