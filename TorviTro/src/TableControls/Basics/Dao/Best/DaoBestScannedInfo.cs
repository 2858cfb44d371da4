/*
 * Tells the shared DAO base its table name and recordDate as its date column, and returns null for
 * keyword and order columns. Callers reach it through the lazily created Instance.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Best
{
    internal class DaoBestScannedInfo : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_best_scanned_info"; // 数据库名
        public const string COLUMN_PLAT_ID = "platId";//"月台"
        public const string COLUMN_BARCODE = "barcode";//"条码"
        public const string COLUMN_WEIGHT = "weight";//"重量"
        public const string COLUMN_WORKER_NO = "workerNo";//"工号"
        public const string COLUMN_SORT_INFO_MODE = "sortInfoMode";//"总称分拣方式"
        public const string COLUMN_SCANNED_TIME = "recordDate";

        private static DaoBestScannedInfo instance;

        /// <summary>
        /// The first read creates the object; later reads reuse it.
        /// </summary>
        public static DaoBestScannedInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoBestScannedInfo();
                }
                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// COLUMN_SCANNED_TIME holds "recordDate", which is returned in a new one-element array on
        /// each call.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_SCANNED_TIME };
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
