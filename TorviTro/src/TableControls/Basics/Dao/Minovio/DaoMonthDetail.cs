/*
 * Counts package result rows per day and per site code in a date range from tt_jt_package_result,
 * leaving out rows whose siteCode is 'none'. GetDataByPage and GetCountByCondition build the same
 * grouped query. The first returns the grouped table, and the second returns how many day-and-site
 * groups it has. An optional siteCode entry in the parameter map narrows both to one site.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Dao;
using CalraNor.Common.Log;
using CalraNor.Heper.Database;
using CalraNor.Heper.Database.Bean;

namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    public class DaoMonthDetail : DaoBaseClass, IDaoBaseClass
    {
        public const string DATABASE_TABLE_NAME = "tt_jt_package_result";

        public const string COLUMN_RECORD_DAY = "date";

        public const string COLUMN_RECORD_DATE = "recordDate";

        /// <summary>
        /// 按照SiteCode分拣数量
        /// </summary>
        public const string COLUMN_SORT_NEXT_STATION = "siteCode";
        public const string COLUMN_TOTAL = "total";
        private Dictionary<string, int> totalMap = new Dictionary<string, int>();

        //Instance
        private static DaoMonthDetail instance;
        /// <summary>
        /// Creates the single instance on first access.
        /// </summary>
        public static DaoMonthDetail Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMonthDetail();
                }
                return instance;
            }
        }

        /// <summary>
        /// 根据要求获取页面数据
        /// </summary>
        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps, string keywords, string[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
        {
            // When maps is given, it must hold a COLUMN_RECORD_DATE entry whose Value is a
            // DateBean; otherwise the indexer or the cast throws.
            string beginDateTime = null;
            string endDateTime = null;
            if (maps !=null)
            {
                ParamBean paramDate = maps[COLUMN_RECORD_DATE];
                DateBean date = (DateBean)paramDate.Value;
                beginDateTime = date.BeginDate;
                endDateTime = date.EndDate;
            }
            // A missing bound falls back to the whole of today. The comparisons are strict, so
            // records stamped exactly at 00:00:00 or 23:59:59 are left out.
            if (beginDateTime == null || endDateTime == null )
            {
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                beginDateTime = today+ " 00:00:00";
                endDateTime = today+ " 23:59:59";
            }          
            // DATE_FORMAT turns recordDate into a day string named date, and count(billCode)
            // counts the non-null bill codes in each group.
            string strSql = "SELECT DATE_FORMAT(recordDate,\"%Y-%m-%d\")as date,count(billCode) as total,siteCode " +
                "FROM tt_jt_package_result where recordDate> '" + beginDateTime + "' and recordDate< '" + endDateTime + "' and siteCode!='none' ";

            if (maps != null)
            {
                if (maps.ContainsKey(COLUMN_SORT_NEXT_STATION))
                {
                    string siteCode = maps[COLUMN_SORT_NEXT_STATION].Value.ToString();
                    // The site value is escaped before being placed in its quoted literal.
                    strSql = strSql + " AND  siteCode =  '" + EscapeSql(siteCode) + "' ";
                }
            }

            // One row per day and site. For example, two days with three sites each give up to six
            // rows.
            strSql += " GROUP BY DATE_FORMAT(recordDate, \"%Y-%m-%d\"),siteCode";
            DataTable dt = this.dbHelper.QueryBySql(strSql);
            if (dt == null)
            {
                return null;
            }
            // The total is the number of groups. The whole grouped table is attached without being
            // cut down to pageSize.
            var page = new DbPageData(dt.Rows.Count, pageSize);
            page.QueryDataTable = dt;
            if (page == null) return null;

            return page;
        }

        public override string GetDataBaseName()
        {
            return DATABASE_TABLE_NAME;
        }

        /// <summary>
        /// 获取查询的总数
        /// </summary>
        /// <param name="maps">参数</param>
        /// <param name="keywords">搜索关键字</param>
        /// <param name="ignoreKeys">忽略的</param>
        /// <returns></returns>
        public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition, string[] ignoreKeys)
        {
            // Builds the same query as GetDataByPage but applies no today default, so the bounds
            // come only from maps.
            int iCount = 0;
            string beginDateTime = null;
            string endDateTime = null;
            if (maps != null)
            {
                ParamBean paramDate = maps[COLUMN_RECORD_DATE];
                DateBean date = (DateBean)paramDate.Value;
                beginDateTime = date.BeginDate;
                endDateTime = date.EndDate;
            }
            string strSql = "SELECT DATE_FORMAT(recordDate,\"%Y-%m-%d\")as date,count(billCode) as total,siteCode " +
                "FROM tt_jt_package_result where recordDate> '" + beginDateTime + "' and recordDate< '" + endDateTime + "' and siteCode!='none'"; ;
            if (maps != null)
            {
                if (maps.ContainsKey(COLUMN_SORT_NEXT_STATION))
                {
                    string siteCode = maps[COLUMN_SORT_NEXT_STATION].Value.ToString();
                    strSql = strSql + " AND  siteCode =  '" + EscapeSql(siteCode) + "' ";
                }
            }

            strSql += " GROUP BY DATE_FORMAT(recordDate, \"%Y-%m-%d\"),siteCode";
            DataTable dt = this.dbHelper.QueryBySql(strSql);
            if (dt == null)
            {
                iCount = 0;
            }
            else
            {
                // Matches the row count GetDataByPage returns whenever both get the same bounds.
                iCount = dt.Rows.Count;
            }
            return iCount;
        }

        /// <summary>
        /// 转义SQL字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles backslashes and single quotes so the site code stays inside its quoted
            // literal.
            return value == null ? "" : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Names recordDate as the date column for this table.
        /// </summary>
        public string[] GetDateColumn()
        {
            return new string[]
                {
                COLUMN_RECORD_DATE
                };
        }

        #region 重写父类方法

        public override string[] GetKeywordsColumn()
        {
            return null;
        }

        public override string[] GetOrderColumn()
        {
            return null;
        }

        #endregion
    }
}
