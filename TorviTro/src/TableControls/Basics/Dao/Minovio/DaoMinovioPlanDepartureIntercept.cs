/*
 * Maps the tt_jt_plan_departure_intercept table of plan-end records. It gives column names, one
 * shared instance, and the table, date, keyword and order answers.
 */
using CalraNor.Common.Database.Bean;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;


namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 计划终止记录
    /// </summary>
    class DaoMinovioPlanDepartureIntercept : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 计划终止记录对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_plan_departure_intercept";

        //计划终止记录对象信息
        public const string COLUMN_CODE_1 = "Code1";
        public const string COLUMN_CODE_2 = "Code2";
        public const string COLUMN_CODE_3 = "Code3";
        /// <summary>
        /// Name of the site where the intercept happened; the column name uses Site while the
        /// constant says STA.
        /// </summary>
        public const string COLUMN_INTERCEPT_STA_NAME = "interceptSiteName";
        /// <summary>
        /// Named create time, but holds recordDate, which is the time column returned below.
        /// </summary>
        public const string COLUMN_CREATE_TIME = "recordDate";
        #endregion


        private static DaoMinovioPlanDepartureIntercept instance;

        /// <summary>
        /// Created on first use and reused by every later call.
        /// </summary>
        public static DaoMinovioPlanDepartureIntercept Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioPlanDepartureIntercept();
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
            // recordDate is the only date column; a new array is built for each call.
            return new string[] { COLUMN_CREATE_TIME };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null: no keyword columns, and GetOrderColumn is null too.
            return null;
        }

        /// <summary>
        /// 获取排序列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetOrderColumn()
        {
            return null;
        }
    }
}
