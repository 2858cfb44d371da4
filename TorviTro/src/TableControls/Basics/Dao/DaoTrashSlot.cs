/*
 * Declares the tt_trash_slots table name and its slotId, typeId, typeName and descContent column
 * strings for the shared DAO base, with one lazily created object handed out by Instance.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao
{
    internal class DaoTrashSlot : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_trash_slots";
        public const string COLUMN_SLOT_ID = "slotId";
        public const string COLUMN_TYPE_ID = "typeId";
        public const string COLUMN_TYPE_NAME = "typeName";
        public const string COLUMN_DESC = "descContent";

        private static DaoTrashSlot instance = null;
        public static DaoTrashSlot Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoTrashSlot();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Unlike the other methods here, this is not an override, and it returns null, so no date
        /// column is named for this table.
        /// </summary>
        public string[] GetDateColumn()
        {
            return null;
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
