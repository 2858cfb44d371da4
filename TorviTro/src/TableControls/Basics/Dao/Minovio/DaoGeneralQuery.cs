/*
 * Summarises tt_jt_package_result by serverErrorReason: GetDataByPage selects each reason with its
 * row count, and GetCountByCondition counts the grouped rows, both through the inherited dbHelper.
 * With a null filter map, both restrict to the current day. When the map carries a recordDate
 * range, only the count path checks that the range is at most 24 hours; that check shows a message
 * and yields 0 before any query runs.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Heper.Database.Bean;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    internal class DaoGeneralQuery : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_jt_package_result";
        /// <summary>
        /// The two Chinese constants are the aliases given in GetDataByPage's select list, so they
        /// name result columns, not table columns.
        /// </summary>
        public const string COLUMN_REASON = "落格原因";
        public const string COLUMN_RECORD_DATE = "recordDate";
        public const string COLUMN_TOTAL = "总计";

        private static DaoGeneralQuery instance = null;
        public static DaoGeneralQuery Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new DaoGeneralQuery();
                }

                return instance;
            }
        }

        public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition, String[] ignoreKeys)
        {
            // Grouped as GetDataByPage groups, so the count is the number of reason rows.
            string group = " serverErrorReason ";
            string having = null;
            string dateCondition = null;
            

            if (null == maps)
            {//设置默认时间
                // The default window runs from 00:00:00 to 23:59:59 of today's local date,
                // formatted yyyy-MM-dd, and goes straight into the SQL text as dateCondition.
                string beginDate = System.DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";
                string endDate = System.DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
                dateCondition = " recordDate>='" + beginDate + "' and recordDate<='" + endDate + "'";
            }
            else
            {
                //验证时间
                if (maps.ContainsKey(DaoGeneralQuery.COLUMN_RECORD_DATE))
                {
                    var tempParam = maps[DaoGeneralQuery.COLUMN_RECORD_DATE];

                    // The recordDate entry must carry a DateBean whose BeginDate and EndDate parse
                    // as dates; Convert.ToDateTime throws on text it cannot parse.
                    DateBean value = tempParam.Value as DateBean;
                    string beginDate = value.BeginDate;
                    string endDate = value.EndDate;
                    DateTime timeBegin = Convert.ToDateTime(beginDate);
                    DateTime timeEnd = Convert.ToDateTime(endDate);

                    TimeSpan span = timeEnd.Subtract(timeBegin);
                    double minutes = span.TotalMinutes;
                    // Exactly 24 hours gives 1440 minutes and passes, while 24 hours and one
                    // minute gives 1441 and is refused. An end before the begin gives negative
                    // minutes and is not refused here.
                    if (minutes > (24 * 60))
                    {//超过24小时不查询
                        MessageBox.Show("开始-结束时间不得超过24小时");
                        // The modal message box waits for the user, and then the caller receives a
                        // count of 0.
                        return 0;
                    }
                }
            }

            return dbHelper.GetCount(DATABASE_TABLE_NAME, maps, GetKeywordsColumn(), null, dateCondition, group, having, ignoreKeys);
        }

        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps, String keyword, String[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
        {
            string dateCondition = null;
            // With a non-null map, no date condition is built here.
            if (null == maps)
            {//设置默认时间
                string beginDate = System.DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00";
                string endDate = System.DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59";
                dateCondition = " recordDate>='" + beginDate + "' and recordDate<='" + endDate + "'";
            }

            string fields = "serverErrorReason as 落格原因,count(1) as 总计";
            string groupStr = " serverErrorReason ";
            var result = dbHelper.GetDataPage(DaoGeneralQuery.DATABASE_TABLE_NAME, pageSize, currentPage, count, fields, maps, GetKeywordsColumn(), keyword, dateCondition, false, null, groupStr, null, ignoreKeys);
            return result;
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        public string[] GetDateColumn()
        {
            return new string[] { COLUMN_RECORD_DATE };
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
