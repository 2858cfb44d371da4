/*
 * Maps a record type onto the shared DAO base: table DATABASE_TABLE_NAME, date column createTime,
 * and null keyword and order columns.
 */
using CalraNor.Common.Database.Dao;

namespace TorviTro.Views.TableControls.Basics.Dao.Best
{
    internal class DaoBestPlanDeparture : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_best_plan_departure"; // 数据库名

        public const string COLUMN_DEST_CODE = "destCode";//"道口"
        public const string COLUMN_SLOT_ID = "slotId";//"格口"
        public const string COLUMN_CREATE_TIME = "createTime";

        private static DaoBestPlanDeparture instance;

        /// <summary>
        /// Created on the first read of Instance; every later read returns that object.
        /// </summary>
        public static DaoBestPlanDeparture Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoBestPlanDeparture();
                }
                return instance;
            }
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// Builds a new one-element array holding createTime on each call.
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
