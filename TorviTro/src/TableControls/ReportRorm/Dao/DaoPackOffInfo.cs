/*
 * Produces the full per-platform breakdown of parcel outcomes for a date window from
 * tt_norrarel_packet_off, the same table DaoDroppedOffInfo reads, with a total and eleven counters
 * per platform. GetDataByPage and GetCountByCondition build the same WHERE clause from the
 * recordDate DateBean and an optional platId in the query map, and fall back to the whole current
 * day when a bound is missing. GROUP BY platId WITH ROLLUP adds a grand-total row labelled 合计, and
 * the count query counts that row too. GetChartXColumn returns the counter aliases, which must
 * stay identical to the COLUMN_ constants.
 */
using CalraNor.Common.Database;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Heper.Database;
using CalraNor.Heper.Database.Bean;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorviTro.Views.TableControls.ReportRorm.Dao
{
    public class DaoPackOffInfo : DaoBaseClass, IDaoBaseClass
    {

        public const String DATABASE_TABLE_NAME = "tt_norrarel_packet_off";

        public const String COLUMN_BARCODE = "barcode";
        public const String COLUMN_PLAT_ID = "platId";
        public const String COLUMN_RECORD_DATE = "recordDate";
        public const String COLUMN_TOTAL = "总计";
        public const String COLUMN_SPEED = "speed";
        public const String COLUMN_NORMAL_SORT = "正常分拣";
        /// <summary>
        /// This alias is 异常口, shorter than the one in DaoDroppedOffInfo; what matters is that the
        /// constant and the SELECT alias in this class match each other.
        /// </summary>
        public const String COLUMN_UNNORMAL_SORT = "异常口";
        public const String COLUMN_LOCKSLOT_OVERTIME = "锁格超时收容";
        public const String COLUMN_NOSLOT_TRASH = "无格口收容";
        public const String COLUMN_NOSORTPLAN = "无分拣方案";
        public const String COLUMN_NORMAL_CODE = "无有效三段码";
        public const String COLUMN_VIDEO_DROPPEDSLOT = "有效补码落格";
        public const String COLUMN_VIDEO_NOSORTPLAN = "有效补码无方案收容";
        public const String COLUMN_VIDEO_OVERTIME = "补码超时收容";
        public const String COLUMN_VIDEO_ERROR = "输入补码错误收容";
        /// <summary>
        /// The alias mentions two turns, but the query counts rows whose turnNumber is above 4.
        /// </summary>
        public const String COLUMN_MAX_TUENNUMBER = "最大再循环2圈";

        /*------数据库单例模式--START---*/
        private static DaoPackOffInfo instance;

        /// <summary>
        /// The instance is created on the first read and reused on every later read.
        /// </summary>
        public static DaoPackOffInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoPackOffInfo();
                }
                return instance;
            }
        }
        /*------数据库单例模式--END---*/

        /**
         * 用条件查出数据总数
         */
        Dictionary<String, int> totalMap = new Dictionary<String, int>();

        /**
         * 转义拼接到SQL中的字符串值
         */
        private static String EscapeSqlValue(String value)
        {
            if (value == null) return null;
            // Doubles backslashes and single quotes so the value stays inside its quoted literal;
            // for example x'y becomes x''y.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /**
         * 分页查询
         * param: pageSize:单表数据
         *       currentPage:当前数据库页面
         *       maps:页面传来的查询表
         *       keywords:搜索关键词
         *       ignoreKeys:忽略词库
         *       group:分组
         *       having:条件
         */
        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps, string keywords, string[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
        {
            /**
             * 检测当天日期
             */
            String sDate = null;
            String eDate = null;
            if (maps != null)
            {
                // A non-null maps must contain recordDate holding a DateBean, or the indexer or
                // the cast throws.
                ParamBean param = maps[COLUMN_RECORD_DATE];
                DateBean bean = (DateBean)param.Value;
                sDate = bean.BeginDate;
                eDate = bean.EndDate;
            }
            /**
             * 如果没有日期则显示全天
             */
            if (sDate == null || eDate == null)
            {
                // A missing bound makes both bounds cover the whole current local day.
                String currDate = DateTime.Now.ToString("yyyy-MM-dd");
                sDate = currDate + " 00:00:00";
                eDate = currDate + " 23:59:59";
            }

            /**
             * 表的总条件
             */
            String dateWhere = " where recordDate >  '" + EscapeSqlValue(sDate) + "' AND recordDate < '" + EscapeSqlValue(eDate) + "' AND platId <> '0' ";
            /**
             * 所选行为空时判断条件
             */
            if (maps != null)
            {
                /**
                * 总计台数判断
                */
                if (maps.ContainsKey(COLUMN_PLAT_ID))
                {
                    // The platform filter is added to the date filter. The bounds are strict, so
                    // records stamped exactly at a bound are dropped, and platId '0' is always
                    // excluded.
                    String val = EscapeSqlValue(maps[COLUMN_PLAT_ID].Value.ToString());
                    dateWhere += " AND  platId =  '" + val + "' ";
                }
            }
            /**
             * 表列名
             */
            String columns = " "
                 + " "
                + "IFNULL(platId, '合计') AS platId, "
                + "count(1) as 总计,"
                + "sum(case when droppedSlot != 160 and droppedSlot != 320 then 1 else 0 end) as 正常分拣,"
                + "sum(case when droppedSlot = 160 or droppedSlot = 320 then 1 else 0 end) as 异常口,"
                + "sum(case when(droppedSlot = 160 or droppedSlot = 320)  AND slotsContent != 0 then 1 else 0 end) as 锁格超时收容,"
                + "sum(case when  slotsContent = 0  and (droppedSlot = 160 or droppedSlot = 320) then 1 else 0 end) as 无格口收容,"
                + "sum(case when  slotsContent = 0 and LENGTH(bestMode) = 11 then 1 else 0 end) as 无分拣方案,"
                + "sum(case when   LENGTH(bestMode) != 11 then 1 else 0 end) as 无有效三段码,"
                + "sum(case when  destValue != 'none' AND destValue != '0' AND droppedSlot != 160 and droppedSlot != 320  then 1 else 0 end) as 有效补码落格,"
                + "sum(case when  destValue = '0' AND LENGTH(bestMode) = 4  then 1 else 0 end) as 有效补码无方案收容,"
                + "sum(case when(droppedSlot = 160 or droppedSlot = 320) AND(bestMode = '' or LENGTH(bestMode) = 4)  and destValue != '0' then 1 else 0 end) as 补码超时收容,"
                + "sum(case when(droppedSlot = 160 or droppedSlot = 320)  and destValue = '0' AND LENGTH(bestMode) != 11 AND LENGTH(bestMode) != 4 then 1 else 0 end) as 输入补码错误收容,"
                + "sum(case when  turnNumber > 4 then 1 else 0 end) as 最大再循环2圈";

            /**
             * 表的分组
             */
            String groupWhere = "GROUP BY platId WITH ROLLUP ";
            // Each counter adds 1 per row that meets its case, so one row can count under several.
            // 正常分拣 and 异常口 split rows on droppedSlot 160/320, and 锁格超时收容 and 无格口收容 split the
            // 160/320 rows on slotsContent nonzero or zero. 无分拣方案 needs slotsContent 0 and a
            // bestMode of length 11, while 无有效三段码 takes every other length. 最大再循环2圈 counts
            // turnNumber above 4, so 5 counts and 4 does not. The counters therefore need not add
            // up to 总计, which is count(1).
            String sql = "SELECT " + columns + " FROM " + DATABASE_TABLE_NAME + dateWhere + groupWhere;
            DataTable table = dbHelper.QueryBySql(sql);
            if (table == null) return null;
            // The whole result, including the rollup row, goes into the page data, sized from its
            // row count and pageSize.
            DbPageData pageData = new DbPageData(table.Rows.Count, pageSize);
            pageData.QueryDataTable = table;
            if (pageData == null) return null;
            return pageData;
        }

        public override string GetDataBaseName()
        {
            // Returns the table name, not a database name.
            return DATABASE_TABLE_NAME;
        }

        /**
         * 根据条件查询数量
         */
        public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition, string[] ignoreKeys)
        {
            /**
             * 检测当天日期
             */
            String sDate = null;
            String eDate = null;
            if (maps != null)
            {
                // Same recordDate precondition and fallback to the current day as GetDataByPage.
                ParamBean param = maps[COLUMN_RECORD_DATE];
                DateBean bean = (DateBean)param.Value;
                sDate = bean.BeginDate;
                eDate = bean.EndDate;
            }
            //如果没有日期则显示全天
            if (sDate == null || eDate == null)
            {
                String currDate = DateTime.Now.ToString("yyyy-MM-dd");
                sDate = currDate + " 00:00:00";
                eDate = currDate + " 23:59:59";
            }
            /**
             * 表的总条件
             */
            String dateWhere = " where recordDate >  '" + EscapeSqlValue(sDate) + "' AND recordDate < '" + EscapeSqlValue(eDate) + "' AND platId <> '0' ";
            /**
             * 所选行为空时判断条件
             */
            if (maps != null)
            {
                /**
                * 总计台数判断
                */
                if (maps.ContainsKey(COLUMN_PLAT_ID))
                {
                    String val = EscapeSqlValue(maps[COLUMN_PLAT_ID].Value.ToString());
                    dateWhere += " AND  platId =  '" + val + "' ";
                }
            }

            /**
             * 表的分组
             */
            String groupWhere = " GROUP BY platId WITH ROLLUP ) AS packetOnCount";
            /**
             * 总计查询结果
             */
            String sql = "SELECT count(1) FROM  ( SELECT count(1) FROM " + DATABASE_TABLE_NAME + dateWhere + groupWhere;
            // The inner query gives one row per platform plus the rollup row, and this counts
            // them, so three platforms in range give 4.
            int count = dbHelper.QueryByScalar(sql);
            return count;
        }

        public string[] GetDateColumn()
        {
            // recordDate is the key the query methods read as a DateBean.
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

        public string[] GetChartXColumn()
        {
            // Lists platId and then the eleven counters in the reverse of their SELECT order; 总计
            // is selected but is not in this list.
            return new string[] {COLUMN_PLAT_ID ,
 COLUMN_MAX_TUENNUMBER ,
 COLUMN_VIDEO_ERROR ,
 COLUMN_VIDEO_OVERTIME ,
 COLUMN_VIDEO_NOSORTPLAN ,
 COLUMN_VIDEO_DROPPEDSLOT ,
 COLUMN_NORMAL_CODE ,
 COLUMN_NOSORTPLAN ,
 COLUMN_NOSLOT_TRASH ,
 COLUMN_LOCKSLOT_OVERTIME ,
 COLUMN_UNNORMAL_SORT ,
 COLUMN_NORMAL_SORT   };
        }

        public string[] GetChartYColumn()
        {
            return null;
        }
    }
}
