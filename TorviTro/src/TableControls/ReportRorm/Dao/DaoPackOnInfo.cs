/*
 * Builds an hourly report of records in tt_norrarel_packet_on. Both query methods take a begin and
 * end time from the recordDate entry of the filter map, or fall back to the current day. They
 * exclude platId '0' and can also match a single platId. GetDataByPage counts rows for each hour
 * of recordDate per platId and adds a total row with GROUP BY ... WITH ROLLUP. It returns every
 * row at once in a DbPageData. GetCountByCondition counts how many grouped rows the same filter
 * yields. The hour constants, the SELECT aliases and the chart column list must stay identical.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Heper.Database.Bean;

namespace TorviTro.Views.TableControls.ReportRorm.Dao
{
	public class DaoPackOnInfo : DaoBaseClass, IDaoBaseClass
	{
	    public const string DATABASE_TABLE_NAME = "tt_norrarel_packet_on";

		public const string COLUMN_BARCODE = "barcode";

		public const string COLUMN_PLAT_ID = "platId";

	    public const string COLUMN_PLAT_MODE = "platMode";

		public const string COLUMN_CAR_ID = "carId";

        public const string COLUMN_RECORD_DATE = "recordDate";

		/// <summary>
		/// Alias of the per-row total in the SELECT. The hour constants below match the AS aliases
		/// built in GetDataByPage, one for each hour from 0 to 23.
		/// </summary>
		public const string COLUMN_TOTAL = "总计";

		public const string COLUMN_SPEED = "speed";

		public const string COLUMN_HOUR0 = "0点";

	    public const string COLUMN_HOUR1 = "1点";

	    public const string COLUMN_HOUR2 = "2点";

	    public const string COLUMN_HOUR3 = "3点";

	    public const string COLUMN_HOUR4 = "4点";

	    public const string COLUMN_HOUR5 = "5点";

	    public const string COLUMN_HOUR6 = "6点";

	    public const string COLUMN_HOUR7 = "7点";

	    public const string COLUMN_HOUR8 = "8点";

	    public const string COLUMN_HOUR9 = "9点";

	    public const string COLUMN_HOUR10 = "10点";

	    public const string COLUMN_HOUR11 = "11点";

	    public const string COLUMN_HOUR12 = "12点";

	    public const string COLUMN_HOUR13 = "13点";

	    public const string COLUMN_HOUR14 = "14点";

	    public const string COLUMN_HOUR15 = "15点";

	    public const string COLUMN_HOUR16 = "16点";

	    public const string COLUMN_HOUR17 = "17点";

	    public const string COLUMN_HOUR18 = "18点";

	    public const string COLUMN_HOUR19 = "19点";

	    public const string COLUMN_HOUR20 = "20点";

	    public const string COLUMN_HOUR21 = "21点";

	    public const string COLUMN_HOUR22 = "22点";

	    public const string COLUMN_HOUR23 = "23点";

        /// <summary>
        /// Created on the first read of Instance and reused by every later read.
        /// </summary>
        private static DaoPackOnInfo instance;

        public static DaoPackOnInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoPackOnInfo();
                }
                return instance;
            }
        }

	    /// <summary>
	    /// Doubles backslashes and single quotes so a value can sit inside a quoted SQL literal:
	    /// a'b becomes a''b and a\b becomes a\\b. Null stays null.
	    /// </summary>
	    private static string EscapeSqlValue(string value)
	    {
	        return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
	    }

	    /// <summary>
	    /// The SQL has no LIMIT, so the result holds every grouped row whatever currentPage is.
	    /// pageSize only goes to the DbPageData constructor.
	    /// </summary>
	    public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps,
	        string keywords, string[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
	    {
	        string dateBegin = null;
	        string dateEnd = null;
	        if (maps != null)
	        {
	            // When maps is non-null it must hold a recordDate entry whose Value is a DateBean.
	            // Otherwise the indexer throws KeyNotFoundException or the cast throws
	            // InvalidCastException.
	            ParamBean timeBean = maps[COLUMN_RECORD_DATE];
	            DateBean dateBean = (DateBean) timeBean.Value;
	            dateBegin = dateBean.BeginDate;
	            dateEnd = dateBean.EndDate;
	        }
	        // If either bound is missing, both are replaced by the current local day, "yyyy-MM-dd
	        // 00:00:00" to "yyyy-MM-dd 23:59:59".
	        if (dateBegin == null || dateEnd == null)
	        {
	            string nowTime = DateTime.Now.ToString("yyyy-MM-dd");
                dateBegin = nowTime + " 00:00:00";
                dateEnd = nowTime + " 23:59:59";
            }

	        // Both comparisons are strict, so a record stamped exactly at the begin or end value
	        // is left out. Rows with platId '0' are never counted.
	        string whereSql = " where " + COLUMN_RECORD_DATE + " >  " + "\'" + EscapeSqlValue(dateBegin) + "\' AND " + COLUMN_RECORD_DATE + " < " + "\'" + EscapeSqlValue(dateEnd) + "\' AND " + COLUMN_PLAT_ID + " <> \'0\' ";
	        if (maps != null)
	        {
	            // The platId filter is applied only when the key is present. Its Value is turned
	            // into text with ToString and escaped before it is quoted.
	            if (maps.ContainsKey(COLUMN_PLAT_ID))
	            {
	                string platId = EscapeSqlValue(maps[COLUMN_PLAT_ID].Value.ToString());
	                whereSql = whereSql + " AND  " + COLUMN_PLAT_ID + " = " + "\'" + platId + "\' ";
	            }
            }

            // COUNT skips the NULL that CASE yields for every other hour, so each hour column
            // counts only the rows whose HOUR(recordDate) equals that hour. For example, rows at
            // 08:10, 08:50 and 09:05 give 8点 = 2, 9点 = 1, every other hour 0 and 总计 = 3. IFNULL
            // labels the rollup row, whose platId is NULL, as 合计.
            string  selectColumn= " IFNULL(platId,'合计') AS platId,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '0' THEN '0' END ) AS 0点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '1' THEN '1' END ) AS 1点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '2' THEN '2' END ) AS 2点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '3' THEN '3' END ) AS 3点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '4' THEN '4' END ) AS 4点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '5' THEN '5' END ) AS 5点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '6' THEN '6' END ) AS 6点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '7' THEN '7' END ) AS 7点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '8' THEN '8' END ) AS 8点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '9' THEN '9' END ) AS 9点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '10' THEN '10' END ) AS 10点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '11' THEN '11' END ) AS 11点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '12' THEN '12' END ) AS 12点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '13' THEN '13' END ) AS 13点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '14' THEN '14' END ) AS 14点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '15' THEN '15' END ) AS 15点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '16' THEN '16' END ) AS 16点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '17' THEN '17' END ) AS 17点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '18' THEN '18' END ) AS 18点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '19' THEN '19' END ) AS 19点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '20' THEN '20' END ) AS 20点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '21' THEN '21' END ) AS 21点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '22' THEN '22' END ) AS 22点,"+
	                                " count( CASE HOUR ( recordDate ) WHEN '23' THEN '23' END ) AS 23点,"+
	                                " count(platId) AS 总计 ";

	        // WITH ROLLUP appends one extra row that sums all groups. A range that covers two
	        // platIds therefore returns three rows.
	        string groupSql = "GROUP BY platId WITH ROLLUP ";
	        string sql = "SELECT " +selectColumn+ " FROM " + DaoPackOnInfo.DATABASE_TABLE_NAME + whereSql+ groupSql;
	        // A null table from QueryBySql becomes a null result. Otherwise the row count, rollup
	        // row included, becomes the DbPageData total.
	        DataTable table = dbHelper.QueryBySql(sql);
	        if (table == null)
	        {
	            return null;
	        }
	        DbPageData data = new DbPageData(table.Rows.Count, pageSize);
	        data.QueryDataTable = table;
	        if (data == null)
	        {
	            return null;
	        }
	        return data;
	    }

	    private Dictionary<string, int> totalMap = new Dictionary<string, int>();

	    public override string GetDataBaseName()
		{
			return DATABASE_TABLE_NAME;
		}

	    //获取的分页数据条数
	    public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition, string[] ignoreKeys)
	    {
	        // Repeats the date and platId filter of GetDataByPage so the count matches its rows.
	        // The two filters must be changed together.
	        string dateBegin = null;
	        string dateEnd = null;
	        if (maps != null)
	        {
	            ParamBean timeBean = maps[COLUMN_RECORD_DATE];
	            DateBean dateBean = (DateBean)timeBean.Value;
	            dateBegin = dateBean.BeginDate;
	            dateEnd = dateBean.EndDate;
	        }
	        if (dateBegin == null || dateEnd == null)
	        {
	            string nowTime = DateTime.Now.ToString("yyyy-MM-dd");
	            dateBegin = nowTime + " 00:00:00";
	            dateEnd = nowTime + " 23:59:59";
	        }

	        string whereSql = " where " + COLUMN_RECORD_DATE + " >  " + "\'" + EscapeSqlValue(dateBegin) + "\' AND " + COLUMN_RECORD_DATE + " < " + "\'" + EscapeSqlValue(dateEnd) + "\' AND " + COLUMN_PLAT_ID + " <> \'0\' ";
	        if (maps != null)
	        {
	            if (maps.ContainsKey(COLUMN_PLAT_ID))
	            {
	                string platId = EscapeSqlValue(maps[COLUMN_PLAT_ID].Value.ToString());
	                whereSql = whereSql + " AND  " + COLUMN_PLAT_ID + " = " + "\'" + platId + "\' ";
	            }
	        }

            // The grouped query becomes a derived table named packetOnCount, and the outer
            // count(1) counts its rows. The rollup row is included, so two platIds give 3.
            string  groupSql = "GROUP BY platId WITH ROLLUP ) AS packetOnCount";
	        string sql = "SELECT count(1) FROM  ( SELECT count(1) FROM " + DaoPackOnInfo.DATABASE_TABLE_NAME + whereSql + groupSql;
	        int count = dbHelper.QueryByScalar(sql);
            return count;
	    }

	    public string[] GetDateColumn()
	    {
	        // The filter map is expected to key its DateBean by this same name; both query methods
	        // look it up as recordDate.
	        return new[] { COLUMN_RECORD_DATE };
	    }

	    //获取可搜索的字段
	    public override string[] GetKeywordsColumn()
	    {
	        // No column is offered for keyword search.
	        return null;
	    }

	    //获取排序列字段
	    public override string[] GetOrderColumn()
	    {
	        return null;
	    }

	    public string[] GetChartXColumn()
	    {
	        // Starts with platId, then the 24 hour aliases in order. Each entry names a column
	        // that GetDataByPage returns; 总计 is not listed.
	        return new []{COLUMN_PLAT_ID,COLUMN_HOUR0,COLUMN_HOUR1,COLUMN_HOUR2,COLUMN_HOUR3,COLUMN_HOUR4,COLUMN_HOUR5,COLUMN_HOUR6,COLUMN_HOUR7,COLUMN_HOUR8,COLUMN_HOUR9,COLUMN_HOUR10,COLUMN_HOUR11,COLUMN_HOUR12,COLUMN_HOUR13,COLUMN_HOUR14,COLUMN_HOUR15,COLUMN_HOUR16,COLUMN_HOUR17,COLUMN_HOUR18,COLUMN_HOUR19,COLUMN_HOUR20,COLUMN_HOUR21,COLUMN_HOUR22,COLUMN_HOUR23};
	    }

	    public string[] GetChartYColumn()
	    {
	        return null;
	    }
	}
}
