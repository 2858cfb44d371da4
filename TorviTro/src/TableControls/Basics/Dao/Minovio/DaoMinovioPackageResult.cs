/*
 * Reads the tt_jt_package_result table of package records. GetAllData first rewrites
 * comma-separated filter values in the caller's map into string arrays, then passes the call to
 * the base query. GetStatisticsData sums the weight column over the rows the map selects and keeps
 * that sum in weightCount, returning it as display text. The comma rewrite is done only in
 * GetAllData, so GetStatisticsData sees split values only when GetAllData has already run on the
 * same ParamBean objects.
 */
using CalraNor.Common.Database.Bean;
using System;
using System.Collections.Generic;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;

namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 集包记录数据访问
    /// </summary>
    class DaoMinovioPackageResult : DaoBaseClass, IDaoBaseClass
    {

        #region 常量
        // 集包记录对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_package_result";
        public const string COLUMN_PACKAGE_CODE = "packageCode";//集包袋条码
        public const string COLUMN_BILL_CODE = "billCode";//运输编码
        public const string COLUMN_STATUS = "status";//运输状态
        public const string COLUMN_WEIGHT = "weight";//重量
        public const string COLUMN_MINOVIO_MODE = "minovioMode";//分拣方式
        public const string COLUMN_SITE_CODE = "siteCode";//站点编码
        public const string COLUMN_CODE1 = "Code1";//一段码
        public const string COLUMN_CODE2 = "Code2";//二段码
        public const string COLUMN_CODE3 = "Code3";//三段码
        public const string COLUMN_CAR_ID = "carId";//小车编号
        public const string COLUMN_NEXT_STA_CODE = "nextStaCode";//下一站点编码
        public const string COLUMN_RECORD_DATE = "recordDate";//记录时间
        public const string COLUMN_SERVER_ERROR_REASON = "serverErrorReason";//集包失败原因
        public const string COLUMN_CONTENT = "slotsContent";//所有分拣口详细包裹条码信息
        public const string COLUMN_DROPPED_SLOT = "droppedSlot";
        public const string COLUMN_PLAT_ID = "platId";
        #endregion

        private static DaoMinovioPackageResult instance;
        /// <summary>
        /// Holds the last sum computed by GetStatisticsData. It is overwritten on each call and
        /// shared through the single instance.
        /// </summary>
        private double weightCount = 0.0;
        public static DaoMinovioPackageResult Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioPackageResult();
                }
                return instance;
            }
        }

        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <param name="maps"></param>
        /// <param name="condition"></param>
        /// <param name="group"></param>
        /// <param name="having"></param>
        /// <param name="ignoreKeys"></param>
        /// <param name="isOrderDesc"></param>
        /// <returns></returns>
        public System.Data.DataTable  GetAllData(System.Collections.Generic.Dictionary<string, ParamBean> maps, string condition, string group, string having, string[] ignoreKeys, bool isOrderDesc = false)
        {
            // This must run before the base call, which then receives the already-split values. It
            // changes the caller's ParamBean objects in place, so the change remains in the map
            // after the call.
            DoParseData(maps);
            return base.GetAllData(maps, condition, group, having, ignoreKeys, isOrderDesc);
        }
        /// <summary>
        /// Text for the statistics line of the page. A null or empty result, a NULL sum and a real
        /// total of 0 all give the 计算失败 text.
        /// </summary>
        public string GetStatisticsData(Dictionary<string,ParamBean> maps, string keywords)
        {
            // 重量合计 of the rows the page's filter selects.
            System.Data.DataTable sum = dbHelper.GetAllData(GetDataBaseName(), "SUM(" + COLUMN_WEIGHT + ")", maps, null, false, null, null, null, null);
            weightCount = (sum == null || sum.Rows.Count < 1 || sum.Rows[0][0] == DBNull.Value) ? 0.0 : Convert.ToDouble(sum.Rows[0][0]);
            if (weightCount == 0.0)
            {
                return "    重量合计  计算失败";
            }
            else
            {
                // The double is added with its default text form, so a total of 12.5 shows as "
                // 重量合计：12.5" with four leading spaces.
                return "    重量合计：" + weightCount;
            }
        }


        /// <summary>
        /// Rewrites each map value whose text contains a comma. For example "A1,B2" becomes
        /// {"A1","B2"} and Type becomes 1, and "A1," gives {"A1",""}. A null map, or values without
        /// a comma, are left alone.
        /// </summary>
        private void DoParseData(System.Collections.Generic.Dictionary<string, ParamBean> maps)
        {
            if (maps != null)
            {
                foreach (ParamBean paramBean in maps.Values)
                {
                    // On a second pass an array's ToString is its type name, which has no comma,
                    // so values that are already split stay unchanged.
                    if (paramBean.Value != null && paramBean.Value.ToString().Contains(","))
                    {
                        string str = paramBean.Value.ToString();
                        // Split keeps empty pieces and doesn't trim, so "A, B" yields "A" and "
                        // B".
                        paramBean.Value = str.Split(',');
                        paramBean.Type = 1;
                    }
                }
            }
        }

        /// <summary>
        /// 获取数据库名称
        /// </summary>
        /// <returns></returns>
        public override string GetDataBaseName()
        {
            // The table name is what this method returns.
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// 获取时间列名称
        /// </summary>
        /// <returns></returns>
        public string[] GetDateColumn()
        {
            // recordDate is the time column; the array is new for each call.
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null here and in GetOrderColumn: no keyword or sort columns are named.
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
