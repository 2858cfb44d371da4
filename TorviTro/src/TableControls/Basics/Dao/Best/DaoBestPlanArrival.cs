/*
 * Supplies the shared DAO base with DATABASE_TABLE_NAME as its table and createTime as its date
 * column. Keyword and order columns are null.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Best
{
   internal class DaoBestPlanArrival : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_best_plan_arrival"; // 数据库名

        public const string COLUMN_PROVINCE_CODE = "provinceCode";//"省"
        public const string COLUMN_CITY_CODE = "cityCode";//"市"
        public const string COLUMN_COUNTY_CODE = "countyCode";//"区"
        public const string COLUMN_SLOT_ID = "slotId";//"格口"
        public const string COLUMN_CREATE_TIME = "createTime";

        private static DaoBestPlanArrival instance;

        /// <summary>
        /// The null check runs on every access; after the first, the same object comes back.
        /// </summary>
        public static DaoBestPlanArrival Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoBestPlanArrival();
                }
                return instance;
            }
        }

        public override  string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Returns a fresh one-element array on each call.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_CREATE_TIME };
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
