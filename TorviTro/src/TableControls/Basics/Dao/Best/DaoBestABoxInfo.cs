/*
 * Gives the shared DAO base its table through GetDataBaseName and recordDate as the date column.
 * Keyword and order columns are null. One instance is made on first access to Instance and reused.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Best
{
    internal class DaoBestABoxInfo : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_best_boxdata_without_plana"; // 数据库名

        public const string COLUMN_PROVINCE_CODE = "provinceCode";
        public const string COLUMN_BARCODE = "billcode";//"单号"
        public const string COLUMN_CITY_CODE = "cityCode";//"城市编码"
        public const string COLUMN_COUNYT_CODE = "countyCode";
        public const string COLUMN_SCANNED_TIME = "recordDate";



        private static DaoBestABoxInfo instance;

        public static DaoBestABoxInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoBestABoxInfo();
                }
                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Builds a new array on each call, so a caller changing it affects no other caller.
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
