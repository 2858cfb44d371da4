/*
 * Tells the shared DAO base its table name and bindTime as its date column; keyword and order
 * columns are null. Instance creates one object on first use.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Best
{
    internal class DaoBestSlotBind : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_best_slot_bind"; // 数据库名

        public const string COLUMN_SLOT_ID = "slotId"; // "格口"
        public const string COLUMN_BIND_PACK_CODE = "bindPackCode"; // "集包码"
        public const string COLUMN_BIND_TIME = "bindTime";//"绑定时间"

        private static DaoBestSlotBind instance;

        /// <summary>
        /// Later reads of Instance return the object made by the first.
        /// </summary>
        public static DaoBestSlotBind Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoBestSlotBind();
                }
                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Returns bindTime in a fresh array on each call.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_BIND_TIME };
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
