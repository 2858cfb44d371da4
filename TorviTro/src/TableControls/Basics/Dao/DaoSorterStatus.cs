/*
 * Gives the shared DAO base the name of the tt_sorter_status table and its two column names,
 * currentMode and sortMode. Instance builds one object on first read and returns that same object
 * afterwards.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao
{
    internal class DaoSorterStatus : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_sorter_status";
        public const string COLUMN_CURRENT_MODE = "currentMode";
        public const string COLUMN_SORT_MODE = "sortMode";

        private static DaoSorterStatus instance = null;
        public static DaoSorterStatus Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoSorterStatus();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// No keyword search columns are declared for this table, and null is returned rather than
        /// an empty array.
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
