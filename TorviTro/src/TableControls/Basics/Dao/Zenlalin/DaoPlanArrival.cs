/*
 * Names tt_norrarel_plan_arrival and its code, slot and route columns for the shared DAO base.
 * Instance creates one object on first read and keeps returning it.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Zenlalin
{
    /// <summary>
    /// Maps tt_norrarel_plan_arrival, the table edited through TablePlanArrival.
    /// </summary>
    internal class DaoPlanArrival : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_norrarel_plan_arrival";
        /// <summary>
        /// The three codes are shown in TablePlanArrival under the headings 1段码, 2段码 and 3段码, and
        /// these value strings are the keys that panel uses.
        /// </summary>
        public const string COLUMN_PROVINCE_CODE = "provinceCode";
        public const string COLUMN_CITY_CODE = "cityCode";
        public const string COLUMN_COUNTY_CODE = "countyCode";
        public const string COLUMN_SLOT_ID = "slotId";
        public const string COLUMN_ORGCODE = "orgCode";
        public const string COLUMN_ROUTE_CODE = "routeCode";
        public const string COLUMN_CREATE_TIME = "createTime";

        private static DaoPlanArrival instance = null;
        public static DaoPlanArrival Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoPlanArrival();
                }

                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// createTime, not recordDate, is the date column of this table, matching the DateTimeOnly
        /// column in TablePlanArrival.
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
