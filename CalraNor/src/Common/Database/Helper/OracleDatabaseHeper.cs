/*
 * Builds Oracle SQL text by joining strings and runs it on operators taken from an
 * OracleOperatorFactory. It covers paged and unpaged queries on one table or several, inserts
 * (single, INSERT ALL batches and bound array inserts), updates, deletes and table DDL. Most
 * public methods put together a statement head and get their WHERE, GROUP BY and ORDER BY tail
 * from CreateConditionString. They then hand the text to one of the private runners, which opens a
 * new operator per call inside a using block, logs any exception and returns null or -1 instead of
 * throwing. Quoted values pass through EscapeSql, while table names, field lists, conditions and
 * order columns are joined in unchanged.
 */
using Oracle.DataAccess.Client;
using CalraNor.Common.Config;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Factory;
using CalraNor.Common.Database.Heper;
using CalraNor.Common.Database.Oracle;
using CalraNor.Common.Excel;
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using CalraNor.Heper.Database.Bean;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace CalraNor.Common.Database.Helper
{
    /// <summary>
    /// Implements IDatabaseHeper for Oracle. It holds no connection of its own, so every call gets
    /// and disposes a separate operator from the pool.
    /// </summary>
    public class OracleDatabaseHeper : IDatabaseHeper
    {
        /// <summary>
        /// Set once by the constructor and only read back by GetDatabaseName. IsTableExit uses its
        /// own parameter of the same name instead.
        /// </summary>
        private string databaseName;
        /// <summary>
        /// Filled by an `as` cast, so it is null when the factory passed in is another IFactory
        /// type. Each runner then fails inside its try block and returns its error value.
        /// </summary>
        private OracleOperatorFactory pool;

        public OracleDatabaseHeper(IFactory _pool, string databaseName)
        {
            this.databaseName = databaseName;
            pool = _pool as OracleOperatorFactory;
        }

        public string GetDatabaseName()
        {
            return databaseName;
        }

        /// <summary>
        /// True only when an operator could be created and its connection reports Open. A null
        /// operator or any exception gives false, and the exception is logged.
        /// </summary>
        public bool HeartBeat()
        {
            bool result = false;
            try
            {
                using (OracleOperator dbOperator = pool.CreateOracleOperator())
                {
                    if (dbOperator == null)
                    {
                        return result;
                    }
                    OracleConnection connection = dbOperator.Connection;
                    if (connection.State == ConnectionState.Open)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(null, ex.Message);
                result = false;
            }
            return result;
        }

        public int UpdateTable(DataTable table)
        {
            int result = 0;

            return result;
        }

        /// <summary>
        ///  获取分页数据
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="pageSize">每页的数据量（如果为0则返回所有的数据）</param>
        /// <param name="currentPage">当前页码</param>
        /// <param name="fields">要查询的字段  格式：field1,fiedl2,field3...</param>
        /// <param name="keywordColumns">搜索的相关列名</param>
        /// <param name="keywordValue">搜索的关键字</param>
        /// <returns></returns>
        public DbPageData GetDataPage(string tableName, int pageSize, int currentPage, int count, string fields, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
        {
            // Pages are numbered from 1, and a pageSize of 0 means no paging. Any other
            // out-of-range input returns null, not an empty page.
            if (currentPage <= 0 || pageSize < 0)
            {
                return null;
            }
            // The total comes from the caller (for example from GetCount); no count query runs
            // here.
            DbPageData data = new DbPageData(count, pageSize);
            data.CurrentPage = currentPage;

            // With no rows counted, the page comes back without QueryDataTable and the database is
            // not queried.
            if (count <= 0)
            {
                return data;
            }
            string sql;
            if (pageSize != 0)
            {
                // The ORDER BY from the condition string sits inside the innermost subquery, so
                // ROWNUM is assigned after sorting.
                string conditionSql = CreateConditionString(maps, keywordColumns, keywordValue, condition, isOrderDesc, orderColumns, group, having, ignoreKeys, false);
                // ROWNUM paging: the middle query numbers rows up to currentPage*pageSize and the
                // outer one keeps rowno above (currentPage-1)*pageSize. For pageSize 20 and
                // currentPage 3, that keeps rows 41 to 60.
                sql = "SELECT " + fields + " FROM (SELECT ROWNUM AS rowno, t.* FROM (SELECT * FROM " + tableName + " " + conditionSql + ") t WHERE " +
                    " ROWNUM <= " + currentPage * pageSize + " ";
                sql += ") table_alias WHERE table_alias.rowno > " + (currentPage - 1) * pageSize + " ";
            }
            else
            {
                // pageSize 0 returns every matching row in one table.
                sql = "select " + fields + " from " + tableName + " ";
                sql += CreateConditionString(maps, keywordColumns, keywordValue, condition, isOrderDesc, orderColumns, group, having, ignoreKeys, false);
            }
            // Null here means either that no row matched or that the query failed.
            data.QueryDataTable = QueryDataTable(sql);

            return data;
        }

        /// <summary>
        /// Same contract as the single-table overload, but the query joins the tables described by
        /// the TableBean.
        /// </summary>
        public DbPageData GetDataPage(TableBean databases, int pageSize, int currentPage, int count, string fields, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
        {
            if (currentPage <= 0 || pageSize < 0)
            {
                return null;
            }
            DbPageData data = new DbPageData(count, pageSize);
            data.CurrentPage = currentPage;
            if (count <= 0)
            {
                return data;
            }
            // Paging and all filters are built by GetQuerySql. It returns null when the bean, its
            // table list or its relation list is null.
            string sql = GetQuerySql(databases, pageSize, currentPage, maps, keywordColumns, keywordValue, fields, condition, isOrderDesc, orderColumns, group, having, ignoreKeys);
            data.QueryDataTable = QueryDataTable(sql);
            return data;
        }

        /// <summary>
        /// Builds a join query. The select list is each table's Fields prefixed by its alias, plus
        /// its OtherFields as written. The FROM list is the tables separated by commas, and the
        /// join predicates come from every TableRelation.
        /// </summary>
        private string GetQuerySql(TableBean bean, int pageSize, int currentPage, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string fields, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
        {
            if (bean == null)
            {
                return null;
            }
            List<TableInfo> infos = bean.Databases;
            if (infos == null)
            {
                return null;
            }

            List<TableRelation> releation = bean.Relation;
            if (releation == null)
            {
                return null;
            }

            // Example: table A alias a with Fields [id,name] and table B with OtherFields
            // ["count(*) c"] give "a.id,a.name,count(*) c," and "A a,B b,", and the trailing
            // commas are cut below.
            string fieldStr = "";
            string tableNames = "";
            foreach (TableInfo info in infos)
            {
                if (info.Fields != null && info.Fields.Length != 0)
                {
                    foreach (string field in info.Fields)
                    {
                        fieldStr += info.Alias + "." + field + ",";
                    }
                }

                if (info.OtherFields != null && info.OtherFields.Length != 0)
                {
                    foreach (string obj in info.OtherFields)
                    {
                        fieldStr += obj + ",";
                    }
                }
                tableNames += info.TableName + " " + info.Alias + ",";
            }
            // Needs at least one TableInfo. With an empty list the length passed to Substring is
            // -1, which throws ArgumentOutOfRangeException.
            tableNames = tableNames.Substring(0, tableNames.Length - 1);

            // When no table lists any field, the query selects every column.
            if (fieldStr.Equals(""))
            {
                fieldStr = "*";
            }
            else
            {
                fieldStr = fieldStr.Substring(0, fieldStr.Length - 1);
            }

            String sql = "";
            bool isPeginate = false;
            // The paging wrapper is opened here and closed after the condition tail is appended,
            // so filters and ordering stay inside it.
            if (pageSize != 0)
            {
                sql = "SELECT * FROM (SELECT ROWNUM AS rowno, t.* FROM (SELECT " + fieldStr + " FROM " + tableNames + " ";
                isPeginate = true;
            }
            else
            {
                sql = "select " + fieldStr + " from " + tableNames + " ";
            }

            string con = "";
            // Each relation predicate gets " and" after it, so the join predicates and any caller
            // condition are combined with AND.
            foreach (TableRelation obj in releation)
            {
                con += obj.getRelation() + " and";
            }

            if (Util.IsNull(condition))
            {
                // Without a caller condition, the final "and" (three characters) is cut off. With
                // no relations either, the condition is empty.
                condition = con.Length > 0 ? con.Substring(0, con.Length - 3) + " " : "";
            }
            else
            {
                // A caller condition follows the last relation's "and", completing the expression.
                condition = con + " " + condition;
            }


            // The combined join and caller condition goes in as the free-text condition, so it
            // lands right after " where" together with the map filters.
            String sql2 = CreateConditionString(maps, keywordColumns, keywordValue, condition, isOrderDesc, orderColumns, group, having, ignoreKeys, false);

            sql += sql2;
            if (isPeginate)
            {
                // Same row arithmetic as the single-table overload: keeps rows
                // (currentPage-1)*pageSize+1 through currentPage*pageSize.
                sql += ") t WHERE ROWNUM <= " + currentPage * pageSize + ") table_alias WHERE table_alias.rowno > " + (currentPage - 1) * pageSize + " ";
            }
            return sql;
        }

        /// <summary>
        /// A null or empty field list becomes "*". Keyword search is not offered here.
        /// </summary>
        public DataTable GetAllData(string tableName, string fileds, Dictionary<string, ParamBean> maps, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
        {
            if (Util.IsNull(fileds))
            {
                fileds = "*";
            }
            string sql = "select " + fileds + " from " + tableName + " " + CreateConditionString(maps, null, null, condition, isOrderDesc, orderColumns, group, having, ignoreKeys, false);
            return QueryDataTable(sql);
        }

        /// <summary>
        /// pageSize 0 makes GetQuerySql build a plain join with no paging wrapper.
        /// </summary>
        public DataTable GetAllData(TableBean bean, Dictionary<string, ParamBean> maps, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
        {
            string fields = "";
            string sql = GetQuerySql(bean, 0, 0, maps, null, null, fields, condition, isOrderDesc, orderColumns, group, having, ignoreKeys);

            return QueryDataTable(sql);
        }

        /// <summary>
        /// An empty statement returns 0 without touching the database. Otherwise the result is the
        /// operator's count, or -1 on error.
        /// </summary>
        public int UpdateBySql(string sql)
        {
            if (Util.IsNull(sql))
            {
                return 0;
            }
            return ExecuteUpdate(sql);
        }

        public DataTable QueryBySql(string sql)
        {
            return QueryDataTable(sql);
        }

        /// <summary>
        /// 0 is returned both for an empty statement and for a real scalar of 0. -1 means the call
        /// failed or the value could not be converted to int.
        /// </summary>
        public int QueryByScalar(string sql)
        {
            if (Util.IsNull(sql))
            {
                return 0;
            }
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// Builds a single INSERT with literal values in the map's key order. For {name:"x",
        /// created:date "v"} it yields insert into T(name,created)
        /// values('x',to_timestamp('v','yyyy-mm-dd hh24:mi:ss.ff')).
        /// </summary>
        public int AddData(string tableName, Dictionary<string, ParamBean> maps, bool isIgnore)
        {
            if (maps != null && maps.Count != 0)
            {
                string sql = "insert ";
                sql += "into " + tableName + "(";
                foreach (string key in maps.Keys)
                {
                    if (key != null && !key.Equals(""))
                        sql += key + ",";
                }
                // Trim and TrimEnd drop the trailing comma of the column list.
                sql = sql.Trim().TrimEnd(",".ToCharArray());
                // Opens the first quoted literal. Each string value then closes its own quote and
                // opens the next one with "','".
                sql += ") values('";
                foreach (string key in maps.Keys)
                {
                    if (maps[key].Type == ParamBean.TYPE_DATE)
                    {
                        // A date value must not be quoted, so the quote just opened is removed
                        // before to_timestamp is written.
                        sql = sql.Trim().TrimEnd("'".ToCharArray());
                        if (key != null && !key.Equals(""))
                            sql += "to_timestamp('" + EscapeSql(maps[key].Value) + "','yyyy-mm-dd hh24:mi:ss.ff'),'";
                    }else
                    {
                        if (key != null && !key.Equals(""))
                            sql += EscapeSql(maps[key].Value) + "','";
                    }
                }
                // Removes the dangling opening quote and comma left after the last value.
                sql = sql.Trim().TrimEnd("'".ToCharArray());
                sql = sql.Trim().TrimEnd(",".ToCharArray());
                sql += ")";
                return ExecuteUpdate(sql);
            }
            return 0;
        }

        /// <summary>
        /// Turns rows into Oracle INSERT ALL statements holding batchSize rows each, then runs them
        /// all through one ExecuteUpdateTrans call with commitSize.
        /// </summary>
        public int BatchAddData(string tableName, List<Dictionary<string, ParamBean>> list, int batchSize = 500, int commitSize = 1000)
        {
            int result = 0;
            List<string> sqls = new List<string>();
            if (list != null && list.Count != 0)
            {
                String keys = "";
                // Column order comes from the first row. Every row must hold exactly the same
                // keys, or the lookup below throws, and that exception is not caught here.
                foreach (string key in list[0].Keys)
                {
                    keys += key + ",";
                }
                keys = keys.TrimEnd(',');

                string[] fieldArrs = keys.Split(',');
                string values = "";
                int countAll = list.Count;
                // Progress is reported every setSize rows, which is about one hundredth of the
                // rows and at least 1. For 250 rows setSize is 2, so i/setSize reaches 124 and is
                // capped at 100.
                int setSize = countAll / 100;
                if (setSize == 0)
                {
                    setSize = 1;
                }
                for (int i = 0; i < countAll; i++)
                {
                    Dictionary<string, ParamBean> maps = list[i];
                    values += string.Format(" into {0}({1}) values('", tableName, keys);
                    for (int j = 0; j < maps.Count; j++)
                    {
                        // Values are looked up by the first row's column order, so the VALUES list
                        // matches the column list even if a row's dictionary enumerates keys
                        // differently.
                        string val = EscapeSql(maps[fieldArrs[j]].Value);

                        if (maps[fieldArrs[j]].Type == ParamBean.TYPE_DATE)
                        {
                            values = values.Trim().TrimEnd("'".ToCharArray());
                            values += "to_timestamp('" + val + "','yyyy-mm-dd hh24:mi:ss.ff'),'";
                        }
                        else
                        {
                            values += val + "','";

                        }
                    }
                    values = values.Trim().TrimEnd("'".ToCharArray());
                    values = values.Trim().TrimEnd(",".ToCharArray());
                    values += ") ";
                    // A statement is closed whenever the row count reaches a multiple of
                    // batchSize, and at the last row. For 1200 rows and batchSize 500 it closes at
                    // i = 499, 999 and 1199, giving statements of 500, 500 and 200 rows.
                    if (i + 1 > 0 && ((i + 1) % batchSize == 0 || i == list.Count - 1))
                    {
                        // INSERT ALL needs a trailing subquery, so one row is selected from dual
                        // to run each into clause once.
                        string sql = "insert all {0} select 1 from dual";
                        sql = string.Format(sql, values);
                        sqls.Add(sql);
                        values = "";
                    }

                    if (i % setSize == 0)
                    {
                        int val = i / setSize;
                        if (val > 100)
                        {
                            val = 100;
                        }
                        ImportExcel.Instance.changeProgress("处理中。。。", val, 100);
                    }
                }
            }
            // Also runs when the list is null or empty, passing an empty statement list.
            result = ExecuteUpdateTrans(sqls, commitSize);
            return result;
        }

        /// <summary>
        /// Builds one INSERT with a ":key" bind placeholder for each column and passes the map
        /// itself as the bind values. The map's keys are columns, not rows.
        /// </summary>
        public int BatchAddData(string tableName, Dictionary<string, ParamBean> list)
        {
            int result = 0;
            if (list != null && list.Count > 0)
            {
                String keys = "";
                String param = "";
                int fileds = list.Count;
                int setSize = fileds / 100;
                if (setSize == 0)
                {
                    setSize = 1;
                }
                int count = 0;
                foreach (string key in list.Keys)
                {
                    keys += key + ",";
                    param += ":" + key+",";
                    // The row count is taken from the length of a string[] value. When several
                    // columns hold arrays, the last one seen decides.
                    if (list[key].Value is string[])
                    {
                         result = (list[key].Value as string[]).Length;
                    }
                    // Progress here advances per column, since the loop runs over the map's keys.
                    if(count % setSize == 0)
                    {
                        int val = count / setSize;
                        if(val > 100)
                        {
                            val = 100;
                        }
                        ImportExcel.Instance.changeProgress("正在添加", val, 100);
                    }
                    count++;
                }
                keys = keys.TrimEnd(',');
                param = param.TrimEnd(',');
                string sql = "insert into {0} ({1}) values ({2})";
                sql = string.Format(sql, tableName, keys, param);
                // The derived row count goes into the parameter named CommitSize of the private
                // ExecuteUpdateTrans.
                return ExecuteUpdateTrans(sql, list, result);
            }
            return 0;
        }


        /// <summary>
        /// Sets only the entries whose value is neither null nor empty, so this method cannot clear
        /// a column. The WHERE clause is a single column compared for equality with value.
        /// </summary>
        public int UpdateData(string tableName, Dictionary<string, ParamBean> maps, string condition, string value)
        {
            string sql = "update " + tableName + " set";
            if (maps != null && maps.Count != 0)
            {
                foreach (string key in maps.Keys)
                {
                    if (maps[key].Value != null && !maps[key].Value.Equals(""))
                    {
                        if (maps[key].Type == ParamBean.TYPE_DATE)
                        {
                            sql += " " + key + "=to_timestamp('" + EscapeSql(maps[key].Value) + "', 'yyyy-mm-dd hh24:mi:ss.ff'),";
                        }
                        else
                        {
                            sql += " " + key + "='" + EscapeSql(maps[key].Value) + "',";
                        }
                    }
                }
                // If every value is skipped, the statement has no assignments, the database
                // rejects it and ExecuteUpdate returns -1.
                sql = sql.Trim().TrimEnd(",".ToCharArray());
            }
            // A null or empty condition leaves out the WHERE clause, so the update applies to
            // every row.
            if (condition != null && !condition.Equals(""))
            {
                sql += " where " + condition + "='" + EscapeSql(value) + "'";
            }
            return ExecuteUpdate(sql);
        }

        private int DeleteData(string tableName, Dictionary<string, ParamBean> maps, string condition, string group, string having, string[] ignoreKeys)
        {
            // No space is needed after the table name because the condition string begins with "
            // where". With no filters at all it is a single space, and every row is deleted.
            string sql = "delete from " + tableName + CreateConditionString(maps, null, null, condition, false, null, group, having, ignoreKeys, false);
            return ExecuteUpdate(sql);
        }

        public int DeleteDataForId(string tableName, string condition, string value)
        {
            // A null value deletes nothing and returns 0. Without this check the single-entry map
            // below would be skipped and every row deleted.
            if (value == null)
            {
                return 0;
            }
            Dictionary<string, ParamBean> maps = new Dictionary<string, ParamBean>();
            // The key becomes the column name. How it is compared depends on the type the
            // ParamBean constructor assigns.
            maps.Add(condition, new ParamBean(value));
            return DeleteData(tableName, maps, null, null, null, null);
        }

        public int DeleteDataForCondition(string tableName, Dictionary<string, ParamBean> maps, string condition, string group, string having, string[] ignoreKeys)
        {
            return DeleteData(tableName, maps, condition, group, having, ignoreKeys);
        }

        public bool TruncateTable(string tableName)
        {
            string sql = "truncate table " + tableName;
            // ExecuteUpdate returns -1 only when an exception was caught, so any other result
            // counts as success.
            if (ExecuteUpdate(sql) < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 创建表 （id 为主键）
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="list"></param>
        /// <param name="uniqueKey"></param>
        /// <returns></returns>
        public int CreateTable(string tableName, List<string[]> list, string[] uniqueKey)
        {
            // Each list entry is [column, type, length, nullability], and all four elements must
            // be present. A column named exactly "id" is skipped because an ID NUMBER(20) primary
            // key is always added first.
            if (Util.IsNull(tableName))
            {
                return 0;
            }

            // The table and column names are upper-cased and quoted, so Oracle stores them exactly
            // in upper case.
            string sql = "CREATE TABLE \"" + tableName.ToUpper() + "\" (";

            sql += "\"ID\" NUMBER(20) NOT NULL primary key,";
            foreach (string[] strs in list)
            {
                if (strs[0].Equals("id"))
                {
                    continue;
                }
                // Type mapping rewrites the caller's arrays in place. int and bigint become
                // NUMBER, varchar becomes VARCHAR2, and datetime becomes TIMESTAMP with its length
                // forced to 6. Any other type is passed through unchanged.
                if (strs[1] == "int" || strs[1] == "bigint")
                {
                    strs[1] = "NUMBER";
                }
                else if (strs[1] == "varchar")
                {
                    strs[1] = "VARCHAR2";
                }
                else if (strs[1] == "datetime")
                {
                    strs[1] = "TIMESTAMP";
                    strs[2] = "6";
                }
                // Example: ["age","int","11","NULL"] gives "AGE" NUMBER(11) NULL followed by a
                // comma. The last comma is cut before the closing parenthesis.
                sql += "\"" + strs[0].ToUpper() + "\" " + strs[1] + "(" + strs[2] + ") ";
                if (strs[3].Equals("NOT NULL"))
                {
                    sql += "NOT NULL ";
                }
                else
                {
                    sql += strs[3] + " ";
                }
                sql += ",";
            }
            sql = sql.Substring(0, sql.Length - 1);
            sql += ")";
            return ExecuteUpdate(sql);
        }


        public int DeleteTable(string tableName)
        {
            string sql = "DROP TABLE " + tableName;
            return ExecuteUpdate(sql);
        }

        public bool IsTableExit(string databaseName, string tableName)
        {
            // Looks the table up in all_tables by upper-cased name and owner. The owner comes from
            // the databaseName parameter, not the field.
            string sql = "select * from all_tables where TABLE_NAME = '" + EscapeSql(tableName.ToUpper()) + "' and OWNER='" + EscapeSql(databaseName.ToUpper())+ "'";
            DataTable dt = QueryBySql(sql);
            // A failed query also yields null, so errors read as "table does not exist".
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        public int GetCount(string tableName, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, string group, string having, string[] ignoreKeys)
        {
            int result = 0;
            try
            {
                // Counts the id column, so the table must have one.
                String sql = "select count(id) from ";
                if (group != null && group != "")
                {
                    // With a GROUP BY, the grouped select becomes a subquery, so the result is the
                    // number of groups, not the number of rows.
                    sql += "(select id from " + tableName + " " + CreateConditionString(maps, keywordColumns, keywordValue, condition, false, null, group, having, ignoreKeys, false) + ") tb";
                }
                else
                {
                    // Without grouping, having is dropped too, since it is only written after a
                    // group clause.
                    sql += tableName + " " + CreateConditionString(maps, keywordColumns, keywordValue, condition, false, null, null, null, ignoreKeys, false);
                }
                result = ExecuteScalar(sql);
            }
            catch (Exception ex)
            {
                // Exceptions thrown while building the SQL give 0. Database errors are caught
                // inside ExecuteScalar and give -1.
                Logger.LogError(null, ex.Message);
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Every clause is added with a trailing " and", and the last "and" is cut at the end. When
        /// nothing is added, the 5-character cut turns " where" into a single space. Every call in
        /// this class passes isMore as false, so getKey returns the bare key here.
        /// </summary>
        private string CreateConditionString(Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys, bool isMore)
        {
            string result = " where";
            bool flag = false;
            if (!Util.IsNull(keywordValue) && keywordColumns != null && keywordColumns.Length != 0)
            {
                result += " " + GetSearchKeyboardCondition(keywordColumns, keywordValue) + " and";
                flag = true;
            }

            if (condition != null && condition != "")
            {
                result += " " + condition + " and";
                flag = true;
            }

            if (maps != null && maps.Count > 0)
            {
                // " 1=1" keeps the tail valid when every map entry is skipped: cutting the last
                // "and" still leaves " where 1=1".
                result += " 1=1 and";
                foreach (string key in maps.Keys)
                {
                    bool tag = false;
                    if (ignoreKeys != null && ignoreKeys.Length != 0)
                    {
                        foreach (string igrKey in ignoreKeys)
                        {
                            if (igrKey.Equals(key))
                            {
                                tag = true;
                                break;
                            }
                        }
                    }
                    if (tag)
                    {
                        continue;
                    }
                    if (maps[key] == null)
                    {
                        continue;
                    }
                    ParamBean paramBean = maps[key];
                    if (paramBean.Value == null)
                    {
                        continue;
                    }
                    // Array and list values become an OR chain in parentheses. For key status and
                    // values [a,b] the result is (status = 'a' OR status = 'b' ) followed by
                    // "and".
                    if (paramBean.Type == ParamBean.TYPE_ARRAY || paramBean.Type == ParamBean.TYPE_LIST)
                    {
                        result += " (";
                        if (paramBean.Type == ParamBean.TYPE_ARRAY)
                        {

                            string[] value = (string[])paramBean.Value;
                            foreach (string val in value)
                            {
                                result += getKey(key, paramBean.Prefix, isMore) + " = '" + EscapeSql(val) + "' OR ";
                            }
                            if (value.Length != 0)
                            {
                                // Cuts the last "OR " (three characters) off the chain.
                                result = result.Substring(0, result.Length - 3);
                            }
                            else
                            {
                                // An empty array becomes 1=2, so the filter matches no row instead
                                // of every row.
                                result += "1=2";
                            }
                        }
                        else
                        {
                            List<string> value = (List<string>)paramBean.Value;
                            foreach (string val in value)
                            {
                                result += getKey(key, paramBean.Prefix, isMore) + " = '" + EscapeSql(val) + "' OR ";
                            }
                            if (value.Count > 0)
                            {
                                result = result.Substring(0, result.Length - 3);
                            }
                            else
                            {
                                result += "1=2";
                            }
                        }
                        result += ") and";
                    }
                    else if (paramBean.Type == ParamBean.TYPE_DATE)
                    {
                        // Begin and end dates are inclusive bounds, and either one may be left
                        // empty. With both empty, the key adds no clause.
                        DateBean dateBean = (DateBean)paramBean.Value;
                        if (dateBean.BeginDate != null && !dateBean.BeginDate.Equals(""))
                        {
                            result += " " + getKey(key, paramBean.Prefix, isMore) + ">=to_timestamp('" + EscapeSql(dateBean.BeginDate) + "','yyyy-mm-dd hh24:mi:ss.ff') and";
                        }
                        if (dateBean.EndDate != null && !dateBean.EndDate.Equals(""))
                        {
                            result += " " + getKey(key, paramBean.Prefix, isMore) + "<=to_timestamp('" + EscapeSql(dateBean.EndDate) + "','yyyy-mm-dd hh24:mi:ss.ff') and";
                        }
                    }
                    else if (paramBean.Type == ParamBean.TYPE_STRING)
                    {
                        // Value types other than array, list, date and string add no clause at
                        // all.
                        result += " " + getKey(key, paramBean.Prefix, isMore) + "='" + EscapeSql(paramBean.Value) + "' and";
                    }
                }

                result = result.Substring(0, result.Length - 3);
            }
            else
            {
                if (flag)
                {
                    result = result.Substring(0, result.Length - 3);
                }
                else
                {
                    result = result.Substring(0, result.Length - 5);
                }
            }
            if (group != null && group != "")
            {
                // having is only written when a group clause is present.
                result = result + " group by " + group;
                if (having != null && having != "")
                {
                    result = result + " having " + having;
                }
            }
            if (orderColumns != null)
            {
                result += " order by ";
                foreach (string orderColumn in orderColumns)
                {
                    result += orderColumn + ",";
                }
                result = result.TrimEnd(new char[]
                {
                    ','
                });
                // The single direction word follows the whole column list, so in SQL it applies
                // only to the last order column.
                if (isOrderDesc)
                {
                    result += " desc";
                }
                else
                {
                    result += " asc";
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the bare key unless isMore is set and a prefix is given. A prefix equal to
        /// DEPUTY or MASTER qualifies the key with itself, and any other prefix qualifies it with
        /// MASTER.
        /// </summary>
        private string getKey(string key, string prefix, bool isMore)
        {
            if (Util.IsNull(prefix) || !isMore)
            {
                return key;
            }

            if (prefix.Equals(ParamBean.DEPUTY) || prefix.Equals(ParamBean.MASTER))
            {
                return prefix + "." + key;
            }

            return ParamBean.MASTER + "." + key;
        }

        public string GetSearchKeyboardCondition(string[] searchKeywords, string value)
        {
            if (searchKeywords == null || searchKeywords.Length == 0)
            {
                return "";
            }
            string conditon = "(";
            foreach (string key in searchKeywords)
            {
                // Each column gets a substring match on the same value. The columns are combined
                // with OR, and the group is wrapped in parentheses so it can be ANDed with other
                // clauses.
                conditon += key + " LIKE '%" + EscapeSql(value) + "%' OR ";
            }
            // An empty char array makes TrimEnd remove whitespace. Trimming 'O' and 'R' then drops
            // the final "OR", so two columns give "(c1 LIKE '%v%' OR c2 LIKE '%v%' )".
            conditon = conditon.TrimEnd(new char[0]).TrimEnd("OR".ToCharArray());
            conditon += ")";
            return conditon;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its quoted literal. Non-string values go
        /// through ToString, and null stays null, which string concatenation treats as empty.
        /// </summary>
        private string EscapeSql(object value)
        {
            if (value == null)
            {
                return null;
            }
            return value.ToString().Replace("'", "''");
        }

        private DataTable QueryDataTable(string sql)
        {
            DataTable dt = null;
            try
            {
                // The reader comes from this operator, so it is loaded into the DataTable before
                // the using block disposes the operator.
                using (OracleOperator dbOperator = pool.CreateOracleOperator())
                {
                    dbOperator.ExecuteQuery(sql, null);
                    DbDataReader dataReader = dbOperator.Reader;
                    // No rows gives null, not an empty table, the same result as a failure.
                    if (dataReader.HasRows)
                    {
                        dt = new DataTable();
                        dt.Load(dataReader);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(null, ex.Message);
                dt = null;
            }
            return dt;
        }

        private int ExecuteUpdate(string sql)
        {
            int result = 0;
            try
            {
                using (OracleOperator dbOperator = pool.CreateOracleOperator())
                {
                    result = dbOperator.ExecuteUpdate(sql, null);
                }
            }
            catch (Exception ex)
            {
                // -1 marks an exception; TruncateTable and callers of UpdateBySql rely on it.
                result = -1;
                Logger.LogError(null, ex.Message);
            }
            return result;
        }

        private int ExecuteUpdateTrans(List<string> sqls, int commitSize)
        {
            int result = 0;
            try
            {
                using (OracleOperator dbOperator = pool.CreateOracleOperator())
                {
                    // commitSize is passed through unchanged; how commits are split is left to the
                    // operator.
                    result = dbOperator.ExecuteUpdateTrans(sqls, commitSize);
                }
            }
            catch (Exception ex)
            {
                result = -1;
                Logger.LogError(null, ex.Message);
            }
            return result;
        }

        private int ExecuteScalar(string sql)
        {
            int result = 0;
            try
            {
                using (OracleOperator dbOperator = pool.CreateOracleOperator())
                {
                    // Convert.ToInt32 throws on DBNull or on a value beyond the int range, and
                    // both cases end up as -1 below.
                    result = Convert.ToInt32(dbOperator.ExecuteScalar(sql, null));
                }
            }
            catch (Exception ex)
            {
                result = -1;
                Logger.LogError(null, ex.Message);
            }
            return result;
        }

        private int ExecuteUpdateTrans(string sqls, Dictionary<string, ParamBean> maps, int CommitSize)
        {
            int result = 0;
            try
            {
                using (OracleOperator dbOperator = pool.CreateOracleOperator())
                {
                    // Sends the statement with the map as bind values. The third argument is the
                    // array length worked out in BatchAddData.
                    result = dbOperator.ExecuteUpdateTrans(sqls,maps, CommitSize);
                }
            }
            catch (Exception ex)
            {
                result = -1;
                Logger.LogError(null, ex.Message);
            }
            return result;
        }
    }
}
