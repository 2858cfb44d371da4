/*
 * Reports throughput over time from tt_norrarel_packet_on. Each query sorts records into time
 * buckets m_strInternal minutes wide, or into whole days when the width is "1440", and counts the
 * records per bucket. The width is shared state set through setInternal and read by every query
 * method, so it must be set before GetDataByPage or GetCountByCondition runs. GetDataByPage passes
 * the grouped SELECT to dbHelper.GetDataPage for filtering and paging, then rewrites each tpkey
 * into yyyy-MM-dd HH:mm:ss form. GetCountByCondition returns the number of buckets for the same
 * filter.
 */
using CalraNor.Common.Database.Bean;
using System;
using System.Collections;
using System.Collections.Generic;
using CalraNor.Common.Database.Dao;
using CalraNor.Heper.Database.Bean;
using System.Data;


namespace TorviTro.Views.TableControls.ReportRorm.Dao
{
    public class DaoThruputGeneral : DaoBaseClass, IDaoBaseClass
    {

        public const string DATABASE_TABLE_NAME = "tt_norrarel_packet_on";

        public const string COLUMN_RECORD_DATE = "recordDate";

        public const string COLUMN_DROPPED_TOTAL = "total";

        public const string COLUMN_TPKEY_DATE = "tpkey";

        private bool isRefresh = false;

        private Hashtable m_htFailTotalInfo = new Hashtable();

        private int m_rowCount = 0;

        /// <summary>
        /// Group-by column for GetDataPage; the query methods set it to tpkey before they call it.
        /// </summary>
        private string m_strGroup = null;

        /// <summary>
        /// Bucket width in minutes, kept as text and placed straight into the SQL. It is "3" by
        /// default, and "1440" switches to grouping by day.
        /// </summary>
        private string m_strInternal = "3";

        /// <summary>
        /// Reset to empty by each GetDataByPage call and returned as is by GetStatisticsData.
        /// </summary>
        private string m_strTotalStatic = "";

        /// <summary>
        /// Created on the first read of Instance and reused by every later read.
        /// </summary>
        private static DaoThruputGeneral instance;

        public static DaoThruputGeneral Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoThruputGeneral();
                }

                return instance;
            }
        }

        public override string[] GetKeywordsColumn()
        {
            return null;
        }

        public override string[] GetOrderColumn()
        {
            return null;
        }

        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps,
                string keyword, string[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
        {
            string selectSql = "";
            // In minute buckets, the minute is floored to a multiple of the width and appended
            // after the hour. With width 3, a record at 10:07:42 gives floor(7/3)*3 = 6 and the
            // tpkey "yyyy-MM-dd 10:6:00". The minute is not zero-padded until
            // getFormatTimePageData reparses it.
            if (m_strInternal != "1440")
            {
                selectSql = "concat(date_format(recordDate,'%Y-%m-%d %H:'),floor(date_format(recordDate,'%i')/" + m_strInternal + ")*" + m_strInternal +
                             ",':00') as tpkey,count(barcode) as total";
            }
            else
            {
                // In day buckets the key is the date alone, for example "yyyy-MM-dd".
                // getFormatTimePageData later adds " 00:00:00".
                selectSql = "DATE_FORMAT(recordDate, '%Y-%m-%d') as tpkey, COUNT( * ) as total ";
            }
            m_strGroup = COLUMN_TPKEY_DATE;
            int totalCount = this.getSatticCount(1, 1, 1, maps, keyword, null);

            m_strTotalStatic = "";
            // GetDataPage applies the filters from maps, the paging and the grouping. Passing
            // tpkey as the group makes the count per bucket.
            DbPageData data = dbHelper.GetDataPage(DATABASE_TABLE_NAME, pageSize, currentPage, count, selectSql, maps,
                this.GetKeywordsColumn(), keyword, null, false, null, m_strGroup, null, ignoreKeys);
            return this.getFormatTimePageData(data);
        }

        /// <summary>
        /// Rewrites every tpkey in place as a zero-padded yyyy-MM-dd HH:mm:ss string, so
        /// "yyyy-MM-dd 10:6:00" becomes "yyyy-MM-dd 10:06:00". Null, missing or empty data is
        /// returned unchanged.
        /// </summary>
        private DbPageData getFormatTimePageData(DbPageData pageData)
        {
            DbPageData newPageData = pageData;
            if (pageData == null || pageData.QueryDataTable == null || pageData.QueryDataTable.Rows.Count == 0)
            {
                return pageData;
            }
            // If a key fails to parse, the exception is swallowed. Rows already rewritten keep the
            // new form, the rest keep the raw key, and the data is still returned.
            try
            {
                DataTable dataTable = pageData.QueryDataTable;
                foreach (DataRow oneRow in dataTable.Rows)
                {
                    // A tpkey that is not a string becomes null through as, and
                    // Convert.ToDateTime(null) gives DateTime.MinValue.
                    string strTime = oneRow[COLUMN_TPKEY_DATE] as string;
                    strTime = Convert.ToDateTime(strTime).ToString("yyyy-MM-dd HH:mm:ss");
                    oneRow[COLUMN_TPKEY_DATE] = strTime;
                }

                newPageData.QueryDataTable = dataTable;
            }
            catch (Exception ex)
            {
            }

            return newPageData;
        }

        /// <summary>
        /// Runs the same grouped query through GetDataPage with a page size of 1 and returns the
        /// total of the first bucket. A null page, a null table or any exception gives 0.
        /// </summary>
        private int getSatticCount(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps,
                string keyword, string[] ignoreKeys)
        {
            int totalCount = 0;
            try
            {
                string selectSql = "";
                if (m_strInternal != "1440")
                {
                    selectSql = "concat(date_format(recordDate,'%Y-%m-%d %H:'),floor(date_format(recordDate,'%i')/" + m_strInternal +
                                 ")*" + m_strInternal + ",':00') as tpkey,count(barcode) as total";
                }
                else
                {
                    selectSql = "DATE_FORMAT(recordDate, '%Y-%m-%d') as tpkey, COUNT( * ) as total ";
                }
                m_strGroup = COLUMN_TPKEY_DATE;

                DbPageData pageData = dbHelper.GetDataPage(DATABASE_TABLE_NAME, 1, 1, count, selectSql, maps,
                    this.GetKeywordsColumn(), keyword, null, false, null, m_strGroup, null, ignoreKeys);
                if (pageData == null)
                {
                    return totalCount;
                }
                DataTable table = pageData.QueryDataTable;
                if (table == null)
                {
                    return totalCount;
                }

                // Reads the first row only. An empty table throws here, and the catch turns that
                // into 0.
                totalCount = (int)Convert.ToInt32(table.Rows[0][COLUMN_DROPPED_TOTAL]);


            }
            catch (Exception ex)
            {

            }
            return totalCount;
        }

        public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keyword, string condition, string[] ignoreKeys)
        {
            string selectSql = "";
            if (m_strInternal != "1440")
            {
                selectSql = "concat(date_format(recordDate,'%Y-%m-%d %H:'),floor(date_format(recordDate,'%i')/" + m_strInternal + ")*" +
                            m_strInternal + ",':00') as tpkey,count(barcode) as total";
            }
            else
            {
                selectSql = "DATE_FORMAT(recordDate, '%Y-%m-%d') as tpkey, COUNT(* ) as total  ";
            }
            
            string group = COLUMN_TPKEY_DATE;
            
            // Page size 0 and page 1 are passed to GetDataPage, and the result is the number of
            // rows in the returned table, one per bucket. If GetDataPage returned null, reading
            // QueryDataTable would throw NullReferenceException.
            DbPageData data = dbHelper.GetDataPage(DATABASE_TABLE_NAME, 0, 1, 1, selectSql, maps, this.GetKeywordsColumn(), keyword, null, false, null, group, null, ignoreKeys);
            DataTable table = data.QueryDataTable;
            int count = 0;
            if (table == null)
            {
                return count;
            }
            count = table.Rows.Count;
            return count;

        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        public string[] GetDateColumn()
        {
            return new[] { COLUMN_RECORD_DATE };
        }

        /// <summary>
        /// Sets the bucket width for every later query. The value is placed into the SQL as given,
        /// so it must be a positive whole number of minutes such as "3", or "1440" for days.
        /// </summary>
        public void setInternal(string strInternal)
        {
            m_strInternal = strInternal;
        }

        public string GetStatisticsData(Dictionary<string, ParamBean> maps, string keywords)
        {
            // Both arguments are ignored; the result is whatever m_strTotalStatic holds, which is
            // empty after GetDataByPage.
            return m_strTotalStatic;
        }

        public string[] GetChartXColumn()
        {
            // The X column is the bucket key tpkey, and GetChartYColumn pairs it with the
            // per-bucket count alias total.
            return new[] { COLUMN_TPKEY_DATE };
        }

        public string[] GetChartYColumn()
        {
            return new[] { COLUMN_DROPPED_TOTAL };
        }
    }
}
