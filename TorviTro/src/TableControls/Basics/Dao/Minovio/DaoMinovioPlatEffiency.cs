/*
 * Builds a per-platform, per-hour count of records from tt_jt_packet_on. GetCountByCondition and
 * GetDataByPage group by the same platId WITH ROLLUP. When no filter map is given, both fall back
 * to a range of today. Only the count call checks that a recordDate range spans at most 24 hours;
 * it shows a message box and returns 0 when it doesn't. The SQL fragments use MySQL-style HOUR,
 * IFNULL and WITH ROLLUP.
 */
using CalraNor.Common.Database.Bean;
using System;
using System.Collections.Generic;
using System.Windows;
using CalraNor.Common.Database.Dao;
using System.Windows.Controls;
using CalraNor.Heper.Database.Bean;

namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// 月台装车效率
    /// </summary>
    class DaoMinovioPlatEffiency : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 月台装车效率对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_packet_on";

        //月台装车效率对象信息
        public const string COLUMN_PLAT_ID = "platId";
        /// <summary>
        /// This class reads tt_jt_packet_on, the same table as DaoMinovioPacketOn, but only to build
        /// per-platform hourly counts from it.
        /// </summary>
        public const string COLUMN_RECORD_DATE = "recordDate";
        /// <summary>
        /// COLUMN_0_HOUR to COLUMN_23_HOUR and COLUMN_TOTAL must stay identical to the AS aliases
        /// in GetDataByPage's findColumns, or they no longer name the result columns.
        /// </summary>
        public const string COLUMN_0_HOUR = "0点";
        public const string COLUMN_1_HOUR = "1点";
        public const string COLUMN_2_HOUR = "2点";
        public const string COLUMN_3_HOUR = "3点";
        public const string COLUMN_4_HOUR = "4点";
        public const string COLUMN_5_HOUR = "5点";
        public const string COLUMN_6_HOUR = "6点";
        public const string COLUMN_7_HOUR = "7点";
        public const string COLUMN_8_HOUR = "8点";
        public const string COLUMN_9_HOUR = "9点";
        public const string COLUMN_10_HOUR = "10点";
        public const string COLUMN_11_HOUR = "11点";
        public const string COLUMN_12_HOUR = "12点";
        public const string COLUMN_13_HOUR = "13点";
        public const string COLUMN_14_HOUR = "14点";
        public const string COLUMN_15_HOUR = "15点";
        public const string COLUMN_16_HOUR = "16点";
        public const string COLUMN_17_HOUR = "17点";
        public const string COLUMN_18_HOUR = "18点";
        public const string COLUMN_19_HOUR = "19点";
        public const string COLUMN_20_HOUR = "20点";
        public const string COLUMN_21_HOUR = "21点";
        public const string COLUMN_22_HOUR = "22点";
        public const string COLUMN_23_HOUR = "23点";
        /// <summary>
        /// 总计 is the alias for count(recordDate), so it counts all rows of the platform with a
        /// non-null recordDate.
        /// </summary>
        public const string COLUMN_TOTAL = "总计";
        #endregion

        private static DaoMinovioPlatEffiency instance;

        /// <summary>
        /// Lazily created on the first read and shared afterwards.
        /// </summary>
        public static DaoMinovioPlatEffiency Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioPlatEffiency();
                }
                return instance;
            }
        }


        /// <summary>
        /// 统计总数
        /// </summary>
        /// <param name="maps"></param>
        /// <returns></returns>
        public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition, string[] ignoreKeys)
        {
            // This is the same group that GetDataByPage forces, so both calls group the rows
            // alike. having stays null.
            string group = "platId WITH ROLLUP";
            string having = null;
            string allColumns = null;
            // With no filter map, the range is today only, written as a raw condition such as
            // recordDate>='<today> 00:00:00' and recordDate<='<today> 23:59:59' from DateTime.Now.
            if (maps == null)
            {
                var beginTime = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";
                var endTime = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
                allColumns = " recordDate>='" + beginTime + "' and recordDate<='" + endTime + "'";
            }
            else
            {
                // A map without a recordDate entry gets no range from this method and no 24-hour
                // check.
                if (maps.ContainsKey(COLUMN_RECORD_DATE))
                {
                    var param = maps[COLUMN_RECORD_DATE];
                    // The recordDate entry's value is used as a DateBean. Its BeginDate and
                    // EndDate must be text or values that Convert.ToDateTime accepts.
                    var timeBean = param.Value as DateBean;
                    var startTime = timeBean.BeginDate;
                    var endTime = timeBean.EndDate;
                    DateTime d1 = Convert.ToDateTime(startTime);
                    DateTime d2 = Convert.ToDateTime(endTime);
                    TimeSpan span = d2.Subtract(d1);
                    var minutes = span.TotalMinutes;
                    // Over 1440 minutes is refused. For example, 08:00 to 08:00 the next day is
                    // exactly 1440 and passes, while 08:00 to 08:01 the next day is 1441 and
                    // fails. Because the columns are hour-of-day, a longer range would add the
                    // same hour from different days into one column. An end before the start gives
                    // a negative span, which passes.
                    if (minutes > 1440)
                    {
                        // The message box is shown from this data class itself, and the caller
                        // gets a count of 0 instead of an exception.
                        MessageBox.Show("开始-结束时间不得超过24小时");
                        return 0;
                    }
                }
            }
            // null goes where a keyword would go, so the keywords argument is not passed on. The
            // table constant is used directly rather than GetDataBaseName.
            return dbHelper.GetCount(DATABASE_TABLE_NAME, maps, GetKeywordsColumn(), null, allColumns, group, having, ignoreKeys);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="count"></param>
        /// <param name="maps"></param>
        /// <param name="keyword"></param>
        /// <param name="ignoreKeys"></param>
        /// <param name="isOrderDesc"></param>
        /// <returns></returns>

        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps, string keyword, string[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
        {
            // Stays null when maps is given, so any date range then comes only from the map. No
            // 24-hour check is made in this method.
            string allColumns = null;
         
            if (maps == null)
            {
                var beginTime = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";
                var endTime = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
                allColumns = " recordDate>='" + beginTime + "' and recordDate<='" + endTime + "'";
            };
          
            // Each row adds 1 to the column of its hour. For example, platform P1 with records at
            // 08:15, 08:40 and 14:05 gets 8点=2, 14点=1, 总计=3, and every other hour is 0. The rollup
            // row holds the sums of every column.
            var  findColumns = "IFNULL(platId,'合计') AS platId,sum((CASE HOUR (recordDate) WHEN '0'  THEN 1 ELSE 0  END)) AS 0点,"
            + "sum((CASE HOUR (recordDate) WHEN '1'  THEN 1 ELSE 0  END)) AS 1点,"
            + "sum((CASE HOUR(recordDate) WHEN '2'  THEN 1 ELSE 0  END)) AS 2点,"
            + "sum((CASE HOUR(recordDate) WHEN '3'  THEN 1 ELSE 0  END)) AS 3点,"
            + "sum((CASE HOUR(recordDate) WHEN '4'  THEN 1 ELSE 0  END)) AS 4点,"
            + "sum((CASE HOUR(recordDate) WHEN '5'  THEN 1 ELSE 0  END)) AS 5点,"
            + "sum((CASE HOUR(recordDate) WHEN '6'  THEN 1 ELSE 0  END)) AS 6点,"
            + "sum((CASE HOUR(recordDate) WHEN '7'  THEN 1 ELSE 0  END)) AS 7点,"
            + "sum((CASE HOUR(recordDate) WHEN '8'  THEN 1 ELSE 0  END)) AS 8点,"
            + "sum((CASE HOUR(recordDate) WHEN '9'  THEN 1 ELSE 0  END)) AS 9点,"
            + "sum((CASE HOUR(recordDate) WHEN '10'  THEN 1 ELSE 0  END)) AS 10点,"
            + "sum((CASE HOUR(recordDate) WHEN '11'  THEN 1 ELSE 0  END)) AS 11点,"
            + "sum((CASE HOUR(recordDate) WHEN '12'  THEN 1 ELSE 0  END)) AS 12点,"
            + "sum((CASE HOUR(recordDate) WHEN '13'  THEN 1 ELSE 0  END)) AS 13点,"
            + "sum((CASE HOUR(recordDate) WHEN '14'  THEN 1 ELSE 0  END)) AS 14点,"
            + "sum((CASE HOUR(recordDate) WHEN '15'  THEN 1 ELSE 0  END)) AS 15点,"
            + "sum((CASE HOUR(recordDate) WHEN '16'  THEN 1 ELSE 0  END)) AS 16点,"
            + "sum((CASE HOUR(recordDate) WHEN '17'  THEN 1 ELSE 0  END)) AS 17点,"
            + "sum((CASE HOUR(recordDate) WHEN '18'  THEN 1 ELSE 0  END)) AS 18点,"
            + "sum((CASE HOUR(recordDate) WHEN '19'  THEN 1 ELSE 0  END)) AS 19点,"
            + "sum((CASE HOUR(recordDate) WHEN '20'  THEN 1 ELSE 0  END)) AS 20点,"
            + "sum((CASE HOUR(recordDate) WHEN '21'  THEN 1 ELSE 0  END)) AS 21点,"
            + "sum((CASE HOUR(recordDate) WHEN '22'  THEN 1 ELSE 0  END)) AS 22点,"
            + "sum((CASE HOUR(recordDate) WHEN '23'  THEN 1 ELSE 0  END)) AS 23点," 
            + "count(recordDate) AS 总计";
            // Any group passed in is replaced. Platforms are grouped by platId (as the count is),
            // and ROLLUP appends the total row; only a platId group gives it a null platId, so
            // IFNULL can label it 合计.
            group = "platId WITH ROLLUP";
            // Fixed arguments replace having and isOrderDesc: null and false go in their places.
            // The table constant names the source.
            var list = dbHelper.GetDataPage(DATABASE_TABLE_NAME, pageSize, currentPage, count, findColumns, maps, GetKeywordsColumn(), keyword, allColumns, false, null, group,null,ignoreKeys);

            return list;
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
            // recordDate is the time column; the array is new on each call.
            return new string[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
            // Null: no keyword columns. GetOrderColumn also returns null.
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
