/*
 * Supplies the tt_norrarel_slot_bind table name and four column strings to the shared DAO base.
 * Instance makes one object on first read and returns it from then on.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_norrarel_slot_bind. The constant names differ from the column names they hold, which
    /// are slot, billcode and employee. SQL needs the values.
    /// </summary>
    internal class DaoRingSlotPack : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_norrarel_slot_bind";
        public const string COLUMN_SLOT_ID = "slot";
        public const string COLUMN_PACK_CODE = "billcode";
        public const string COLUMN_PACKAGE_NUM = "employee";
        /// <summary>
        /// recordDate is the one constant whose name and value agree, and it is the column
        /// GetDateColumn returns.
        /// </summary>
        public const string COLUMN_RECORD_DATE = "recordDate";

        private static DaoRingSlotPack instance = null;
        public static DaoRingSlotPack Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoRingSlotPack();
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
        /// Returns null, so no keyword search columns are declared, as with every DAO shown here.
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
