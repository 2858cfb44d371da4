/*
 * Gives each table-specific data access class a shared set of query, insert, update and delete
 * operations, all forwarded to the current database helper. Each call targets the table named by
 * the subclass's GetDataBaseName. Subclasses supply the table name, the columns searched by
 * keyword and the ordering columns, and the forwarding methods read these on every call.
 * Construction takes the helper once and, if the table is missing, asks for the table to be
 * created and then seeded.
 */
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Heper;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Heper.Database.Bean;
using System;
using System.Collections.Generic;
using System.Data;

namespace CalraNor.Common.Database.Dao
{
    public abstract class DaoBaseClass : IDaoBaseClass
    {
        /// <summary>
        /// Taken from DbHelper.CurrentHelper at construction. Only IsTableExit checks it for null;
        /// every other data method calls through it directly.
        /// </summary>
        public IDatabaseHeper dbHelper;

        /// <summary>
        /// Row identifier column used by the by-id delete and update methods and returned by
        /// GetIdColumn.
        /// </summary>
        public const string COLUMN_ID = "id";

        public abstract string GetDataBaseName();
        public abstract string[] GetKeywordsColumn();
        public abstract string[] GetOrderColumn();

        /// <summary>
        /// The table check runs inside the base constructor, before any subclass constructor body.
        /// GetDataBaseName must therefore not rely on state that the subclass constructor sets.
        /// </summary>
        public DaoBaseClass()
        {
            dbHelper = DbHelper.CurrentHelper;
            if (!IsTableExit())
            {
                IDaoBaseClass daoBaseClass = this;
                daoBaseClass.CreateTable();
                // The table is checked again so default data is only written into a table that
                // CreateTable actually produced. With the base CreateTable doing nothing, a
                // missing table stays missing and no seeding happens.
                if (IsTableExit())
                {
                    daoBaseClass.CreateDefaultData();
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing when there is no helper or when Util.IsNull rejects
        /// the helper's database name. Otherwise the helper looks for the subclass table within
        /// that database.
        /// </summary>
        public bool IsTableExit()
        {
            if (dbHelper == null)
                return false;
            string databaseName = dbHelper.GetDatabaseName();
            if (Util.IsNull(databaseName))
                return false;
            return dbHelper.IsTableExit(databaseName, this.GetDataBaseName());
        }

        public DataTable GetAllData(Dictionary<string, ParamBean> maps = null, string condition = null, string group = null, string having = null, string[] ignoreKeys = null, bool isOrderDesc = false)
        {
            // The table name argument is followed by null, and ordering always uses the subclass's
            // GetOrderColumn list, with isOrderDesc choosing the direction.
            return dbHelper.GetAllData(GetDataBaseName(), null, maps, condition, isOrderDesc, GetOrderColumn(), group, having, ignoreKeys);
        }

        public DbPageData GetDataByPage(int pageSize, int currentPage, int count, Dictionary<string, ParamBean> maps, string keywords = null, string[] ignoreKeys = null, string group = null, string having = null, bool isOrderDesc = false)
        {
            // Selects all columns ("*") and matches keywords against the subclass's
            // GetKeywordsColumn list. The paging arguments go to the helper unchanged.
            return dbHelper.GetDataPage(GetDataBaseName(), pageSize, currentPage, count, "*", maps, GetKeywordsColumn(), keywords, null, isOrderDesc, GetOrderColumn(), group, having, ignoreKeys);
        }
        public int DeleteDataInfoById(string value)
        {
            return dbHelper.DeleteDataForId(GetDataBaseName(), COLUMN_ID, value);
        }

        public int DeleteDataInfoByCondition(Dictionary<string, ParamBean> maps, string condition, string group, string having, string[] ignoreKeys)
        {
            return dbHelper.DeleteDataForCondition(GetDataBaseName(), maps, condition, group, having, ignoreKeys);
        }

        public int GetCountByCondition(Dictionary<string, ParamBean> maps, string keywords, string condition, string[] ignoreKeys)
        {
            return dbHelper.GetCount(GetDataBaseName(), maps, GetKeywordsColumn(), keywords, condition, null, null,ignoreKeys);
        }

        public int AddNewDataInfo(Dictionary<string, ParamBean> maps)
        {
            return dbHelper.AddData(GetDataBaseName(), maps, false);
        }

        public int AddIgnoreDataInfo(Dictionary<string, ParamBean> maps,bool isIgnore)
        {
            return dbHelper.AddData(GetDataBaseName(), maps, isIgnore);
        }

        public int BatchAddData(List<Dictionary<string, ParamBean>> list, int batchSize = 500, int commitSize = 1000)
        {
            return dbHelper.BatchAddData(GetDataBaseName(), list, batchSize, commitSize);
        }

        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="list">数据</param>
        /// <returns></returns>
        public int BatchAddData(Dictionary<string, ParamBean> list)
        {
            return dbHelper.BatchAddData(GetDataBaseName(), list);
        }

        public bool TruncationData()
        {
            return dbHelper.TruncateTable(GetDataBaseName());
        }

        /// <summary>
        /// Unlike the other forwarding methods, a helper exception here is logged and turned into
        /// 0. A caller therefore cannot tell a failure from an update that touched no rows.
        /// </summary>
        public int UpdateData(DataTable table)
        {
            int result = 0;
            try
            {
                result = dbHelper.UpdateTable(table);
            }
            catch (Exception ex)
            {
                Logger.LogError(null, ex.Message);
                result = 0;
            }
            return result;
        }

        public int UpdateDataById(Dictionary<string, ParamBean> maps, string value)
        {
            return dbHelper.UpdateData(GetDataBaseName(), maps, COLUMN_ID, value);
        }

        /// <summary>
        /// key names the column to match, passed in the same position that UpdateDataById fills
        /// with COLUMN_ID.
        /// </summary>
        public int UpdateDataByCondition(Dictionary<string, ParamBean> maps, string key, string value)
        {
            return dbHelper.UpdateData(GetDataBaseName(), maps, key, value);
        }

        /// <summary>
        /// Returns the matching row count rather than a flag. A value of 0 means no match, and
        /// anything above 0 means at least one row matched.
        /// </summary>
        public int IsDataExist(Dictionary<string, ParamBean> maps)
        {
            return dbHelper.GetCount(GetDataBaseName(), maps, null, null, null, null, null, null);
        }

        public string GetIdColumn()
        {
            return COLUMN_ID;
        }

        public string[] GetDateColumn()
        {
            return null;
        }

        public string GetStatisticsData(Dictionary<string, ParamBean> maps, string keywords)
        {
            return null;
        }

        /// <summary>
        /// The base versions of the hooks do nothing or return 0 or null. These hooks are
        /// CreateTable, CreateDefaultData, and the chart, date and statistics getters.
        /// </summary>
        public int CreateTable()
        {
            return 0;
        }

        public void CreateDefaultData()
        {

        }

        public string[] GetChartXColumn()
        {
            return null;
        }

        public string[] GetChartYColumn()
        {
            return null;
        }

    }
}
