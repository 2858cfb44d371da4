/*
 * Maps the tt_jt_plan_departure table of planned end slots. It gives the column constants and one
 * shared instance, and names lastUpdateDate as its time column, with no keyword or sort columns.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 计划终止口
    /// </summary>
    class DaoMinovioPlanDeparture : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 计划终止口对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_plan_departure";

        //计划终止口对象信息
        public const string COLUMN_CODE_1 = "Code1";
        public const string COLUMN_CODE_2 = "Code2";
        public const string COLUMN_SLOT_ID = "slotId";
        public const string COLUMN_NEXT_STA_NAME = "nextstaname";
        public const string COLUMN_NEXT_STA_CODE = "nextstacode";
        /// <summary>
        /// The constant says create time, but the column is lastUpdateDate, so date filtering uses
        /// the last update, not creation.
        /// </summary>
        public const string COLUMN_CREATE_TIME = "lastUpdateDate";
        #endregion


        private static DaoMinovioPlanDeparture instance;

        /// <summary>
        /// Built once on first read, then returned as is.
        /// </summary>
        public static DaoMinovioPlanDeparture Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioPlanDeparture();
                }
                return instance;
            }
        }

        /// <summary>
        /// 获取数据库名称
        /// </summary>
        /// <returns></returns>
        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// 获取时间列名称
        /// </summary>
        /// <returns></returns>
        public string[] GetDateColumn()
        {
            // lastUpdateDate through COLUMN_CREATE_TIME; the array is new on each call.
            return new string[] { COLUMN_CREATE_TIME };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null means this table offers no keyword columns.
            return null;
        }

        /// <summary>
        /// 获取排序列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            // Null: no sort columns are named here.
            return null;
        }
    }
}
