/*
 * Builds per-platform sorting totals for a date window from the tt_norrarel_packet_off table,
 * using MySQL text assembled by hand, and hands the result to the table framework. GetDataByPage
 * and GetCountByCondition read the same two entries of the query map, recordDate (a DateBean) and
 * an optional platId, and build the same WHERE clause, so their filters agree. The data query
 * groups by platId WITH ROLLUP, so its result holds one row per platform plus one grand-total row,
 * and the count query counts those same rows. The COLUMN_ constants double as the SQL column
 * aliases that GetChartXColumn hands to the chart.
 */
using CalraNor.Common.Database;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Heper.Database.Bean;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorviTro.Views.TableControls.ReportRorm.Dao
{
    public class DaoDroppedOffInfo : DaoBaseClass, IDaoBaseClass
    {

        public const String DATABASE_TABLE_NAME = "tt_norrarel_packet_off";

        public const String COLUMN_BARCODE = "barcode";
        public const String COLUMN_PLAT_ID = "platId";
        public const String COLUMN_RECORD_DATE = "recordDate";
        /// <summary>
        /// From here the Chinese constants are the aliases written into the SELECT text of
        /// GetDataByPage, so a constant and its alias must be renamed together or the column names
        /// in the result will no longer match.
        /// </summary>
        public const String COLUMN_TOTAL = "总计";
        public const String COLUMN_SPEED = "speed";
        public const String COLUMN_NORMAL_SORT = "正常分拣";
        public const String COLUMN_UNNORMAL_SORT = "异常口件";
        public const String COLUMN_LOCKSLOT_OVERTIME = "锁格超时收容";
        public const String COLUMN_NOSLOT_TRASH = "无格口收容";
        public const String COLUMN_NOSORTPLAN = "无分拣方案";
        public const String COLUMN_NORMAL_CODE = "无有效三段码";
        public const String COLUMN_VIDEO_DROPPEDSLOT = "有效补码落格";
        public const String COLUMN_VIDEO_NOSORTPLAN = "有效补码无方案收容";
        public const String COLUMN_VIDEO_OVERTIME = "补码超时收容";
        public const String COLUMN_VIDEO_ERROR = "输入补码错误收容";
        public const String COLUMN_MAX_TUENNUMBER = "最大再循环2圈";

        /*------数据库单例模式--START---*/
        private static DaoDroppedOffInfo instance;

        /// <summary>
        /// The instance is created on the first read and the same object is returned on every later
        /// read.
        /// </summary>
        public static DaoDroppedOffInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoDroppedOffInfo();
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
            // Doubles each backslash and each single quote so the value stays within one quoted
            // SQL literal; for example a'b\c becomes a''b\\c.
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
                // When maps is given it must hold a recordDate entry whose Value is a DateBean: a
                // missing key throws KeyNotFoundException and any other value type throws
                // InvalidCastException.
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
                // If either bound is missing, both are replaced with the whole current day on the
                // local clock.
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
                    // Only this platform is kept. The date bounds above use strict > and <, so a
                    // record stamped exactly at a bound is left out, and rows with platId '0' are
                    // always excluded.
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
                + "count(platId) as 总计,"
                + "sum(case when droppedSlot != 160 and droppedSlot != 320 then 1 else 0 end) as 正常分拣,"
                + "sum(case when droppedSlot = 160 or droppedSlot = 320 then 1 else 0 end) as 异常口件,"
                + "sum(case when(droppedSlot = 160 or droppedSlot = 320)  AND slotsContent != 0 then 1 else 0 end) as 锁格超时收容,"
                + "sum(case when  slotsContent = 0 and (droppedSlot = 160 or droppedSlot = 320) then 1 else 0 end) as 无格口收容";


            /**
             * 表的分组
             */
            String groupWhere = "GROUP BY platId WITH ROLLUP ";
            // The query is SELECT IFNULL(platId,'合计') plus counters FROM the table WHERE the
            // filters GROUP BY platId WITH ROLLUP. The rollup row has a NULL platId, which IFNULL
            // replaces with that label. Because the WHERE already drops NULL platId, count(platId)
            // equals the row count of the group. For non-null droppedSlot, 正常分拣 and 异常口件 split
            // every row on 160/320. Example: platforms 1 and 2 with 5 and 3 rows give three rows:
            // 1 (5), 2 (3), 合计 (8).
            String sql = "SELECT " + columns + " FROM " + DATABASE_TABLE_NAME + dateWhere + groupWhere;
            DataTable table = dbHelper.QueryBySql(sql);
            if (table == null) return null;
            // The whole result, rollup row included, is attached to the page data, and its row
            // count together with pageSize sizes the DbPageData.
            DbPageData pageData = new DbPageData(table.Rows.Count, pageSize);
            pageData.QueryDataTable = table;
            if (pageData == null) return null;
            return pageData;
        }

        public override string GetDataBaseName()
        {
            // Returns the table name and not the name of a database.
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
                // Same recordDate precondition and same fallback to the current day as
                // GetDataByPage.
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
            String groupWhere = " GROUP BY platId WITH ROLLUP ) AS packetOffCount";
            /**
             * 总计查询结果
             */
            String sql = "SELECT count(1) FROM  ( SELECT count(1) FROM " + DATABASE_TABLE_NAME + dateWhere + groupWhere;
            // The inner grouped query yields one row per platform plus the rollup row, and the
            // outer count(1) counts those rows, so two platforms in range give 3. This matches the
            // row count GetDataByPage gets for the same filters.
            int count = dbHelper.QueryByScalar(sql);
            return count;
        }

        public string[] GetDateColumn()
        {
            // recordDate is the key that both query methods read from maps as a DateBean.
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
            // Lists platId first, then the five counters in their SELECT order; each name is an
            // alias that GetDataByPage selects.
            return new string[] {COLUMN_PLAT_ID ,
 COLUMN_TOTAL ,
 COLUMN_NORMAL_SORT ,
 COLUMN_UNNORMAL_SORT ,
 COLUMN_LOCKSLOT_OVERTIME ,
 COLUMN_NOSLOT_TRASH   };
        }

        public string[] GetChartYColumn()
        {
            return null;
        }
    }
}
