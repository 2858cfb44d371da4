/*
 * Pages through the tt_jt_scanned_info table of scanned and sorted parcels and adds a readable
 * reason to each row. On the first page request with an empty map, it loads a code-to-name map
 * from tt_trash_slots. After each page query, it appends a reason column filled by looking up each
 * row's ErrorCode in that map. Both steps catch and drop every exception, so a failure leaves the
 * page with reasons partly or wholly unset instead of failing the query.
 */
using CalraNor.Common.Database.Bean;
using System;
using System.Data;
using System.Windows.Controls;
using System.Collections.Generic;
using CalraNor.Common.Database.Dao;
using System.Windows;
using CalraNor.Heper.Database.Bean;
using System.Collections;

namespace TorviTro.Views.TableControls.Basics.Dao.Minovio
{
    /// <summary>
    /// The map in ht_reasonMap is per instance, and through Instance it is loaded once per process
    /// unless it stays empty.
    /// </summary>
    class DaoMinovioScannedInfo : DaoBaseClass, IDaoBaseClass
    {
        #region 常量
        // 分拣信息对象数据表
        public const string DATABASE_TABLE_NAME = "tt_jt_scanned_info";

        //分拣信息对象信息
        public const string COLUMN_PLAT_ID = "platId";
        public const string COLUMN_BARCODE = "barcode";
        public const string COLUMN_Code1 = "Code1";
        public const string COLUMN_Code2 = "Code2";
        public const string COLUMN_Code3 = "Code3";
        public const string COLUMN_Reason = "reason";
        public const string COLUMN_WEIGHT = "weight";
        public const string COLUMN_WORKER_NO = "workerNo";
        public const string COLUMN_SORT_INFO_MODE = "sortInfoMode";
        public const string COLUMN_SCANNED_TIME = "recordDate";
        #endregion


        private static DaoMinovioScannedInfo instance;
        /// <summary>
        /// Keys are typeId values as text and values are typeName text, plus "0" for 成功. It is
        /// filled only by initDropErrorMap.
        /// </summary>
        private Hashtable ht_reasonMap = new Hashtable(); 

        public static DaoMinovioScannedInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DaoMinovioScannedInfo();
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
            return new string[] { COLUMN_SCANNED_TIME };
        }

        /// <summary>
        /// 获取关键字列名称
        /// </summary>
        /// <returns></returns>
        public override string[] GetKeywordsColumn()
        {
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
        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps, string keyword, string[] ignoreKeys, string group = null, string having = null, bool isOrderDesc = false)
        {
            // The map is reloaded whenever it is still empty. If tt_trash_slots has no rows,
            // nothing is added, not even "0", so the load runs again on every call.
            if (ht_reasonMap.Count == 0)
            {
                initDropErrorMap();
            }
            // Selects all columns, with no extra condition, group or ordering. The rows must carry
            // an ErrorCode column for addReason to fill reasons.
            DbPageData list = dbHelper.GetDataPage(DATABASE_TABLE_NAME, pageSize, currentPage, count, "*", maps, GetKeywordsColumn(), keyword, null, false, null,null,null,ignoreKeys);
            // This runs after the query, so the reason text is added to the already fetched page
            // and is not part of the SQL.
            addReason(list);
            return list;
        }

        /// <summary>
        /// Adds a string column named reason to the page's DataTable and fills it row by row. A row
        /// whose ErrorCode is not a map key gets an empty string.
        /// </summary>
        private void addReason(DbPageData dbpageData)
        {
            try
            {
                DataTable dataTable = dbpageData.QueryDataTable;
                if (dataTable != null)
                {
                    dataTable.Columns.Add(COLUMN_Reason, Type.GetType("System.String"));
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        DataRow getRow = dataTable.Rows[i];
                        // A missing ErrorCode column throws here. The outer catch then ends the
                        // loop, and rows filled before that keep their reason.
                        string errorCode = getRow["ErrorCode"].ToString();
                        string reason = "";
                        if (errorCode == null)
                        {
                            continue;
                        } else
                        {
                            if (ht_reasonMap.ContainsKey(errorCode))
                            {
                                // For example, ErrorCode "0" gives 成功 once the map is loaded. Any
                                // code found in tt_trash_slots gives its typeName.
                                reason = ht_reasonMap[errorCode] as string;
                            }
                            getRow[COLUMN_Reason] = reason;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Reads every row of tt_trash_slots into ht_reasonMap, mapping typeId to typeName. Any
        /// exception stops the load with whatever rows were already added.
        /// </summary>
        private void initDropErrorMap()
        {
            try
            {
                string sql = "select * from tt_trash_slots";
                DataTable dataTable = dbHelper.QueryBySql(sql);
                if (dataTable == null)
                {
                    return;
                }
                foreach (DataRow getRow in dataTable.Rows)
                {
                    string errorCode = getRow["typeId"].ToString();
                    string reason = getRow["typeName"].ToString();
                    if (reason == null)
                    {
                        reason = "未定义";
                    }
                    // For a typeId that appears more than once, the first row's typeName is kept.
                    if (!ht_reasonMap.ContainsKey(errorCode))
                    {
                        ht_reasonMap[errorCode] = reason;
                    }
                    // This is set after each row, so "0" always maps to 成功, even if tt_trash_slots
                    // has its own typeId 0. It is set only when at least one row exists.
                    ht_reasonMap["0"] = "成功";
                }
            }

            catch (Exception ex)
            {
            }
        }
    }

}
