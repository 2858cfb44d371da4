/*
 * Builds MySQL statements as concatenated strings and runs them through connections taken from a
 * DbOperatorFactory. Query methods assemble a select list and table names, then pass filters,
 * keyword search, grouping and ordering to CreateConditionString, which returns the
 * where/group/order tail; paging appends a limit clause. Quoted values pass through EscapeValue
 * first, while table and column names and raw condition strings are inserted as given. Each
 * execution opens its own DbOperator in a using block, so no connection is held between calls, and
 * database failures are logged and turned into null, 0 or -1 rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using CalraNor.Common.Log;
using CalraNor.Common.Database.Bean;
using CalraNor.Heper.Database.Bean;
using CalraNor.Common.Database.Factory;
using CalraNor.Common.Database.Mysql;
using CalraNor.Common.Utils;
using CalraNor.Common.Excel;
using CalraNor.Views.Items;

namespace CalraNor.Common.Database.Heper
{
	public class MysqlDatabaseHeper : IDatabaseHeper
	{

		/// <summary>
		/// Returned by GetDatabaseName only; IsTableExit takes its schema name as a parameter
		/// instead.
		/// </summary>
		private string databaseName;

		private DbOperatorFactory pool;

		public MysqlDatabaseHeper(IFactory _pool, string databaseName)
		{
			this.databaseName = databaseName;
			// Cast with as, so an IFactory that is not a DbOperatorFactory leaves pool null; every
			// database call then fails inside its try block and is logged.
			this.pool = _pool as DbOperatorFactory;
		}

		/// <summary>
		/// 获取数据库名称
		/// </summary>
		/// <returns></returns>
		public string GetDatabaseName()
		{
			return databaseName;
		}

		/// <summary>
		/// 测试服务器连接是否正常
		/// </summary>
		/// <returns>成功true，失败false</returns>
		public bool HeartBeat()
		{
			bool flag = false;

			try
			{
				// Opens a fresh connection and reports whether it is open; any exception also
				// gives false.
				using (DbOperator dbOp = pool.CreateDbOperator())
				{
					// CreateDbOperator returns null when no open connection could be made; using
					// accepts a null resource, so this early return disposes nothing.
					if (dbOp == null)
					{
						return flag;
					}

					DbConnection conn = dbOp.Connection;

					if (conn.State == ConnectionState.Open)
					{
						flag = true;
					}
				}
			}
			catch (Exception exp)
			{
				Logger.LogError(null, exp.Message);
				flag = false;
			}
			return flag;
		}

		public int UpdateTable(DataTable table)
		{
			int flag = 0;
			return flag;
		}

		/// <summary>
		/// 分页查询
		/// </summary>
		/// <param name="tableName">数据库中的表名</param>
		/// <param name="pageSize">每页显示行数</param>
		/// <param name="currentPage">当前页数</param>
		/// <param name="count">总页数</param>
		///  <param name="fields">查询字段，“*”代表查询所有</param>
		/// <param name="maps">参数Map</param>
		/// <param name="keywordColumns">查询关键字段</param>
		/// <param name="keywordValue">查询关键字</param>
		/// <param name="condition">查询条件</param>
		/// <param name="isOrderDesc">降序</param>
		/// <param name="orderColumns">orderby字段集合</param>
		/// <param name="group">分组字符串</param>
		/// <param name="having">分组后条件过滤</param>
		/// <param name="ignoreKeys">忽略的查询字段</param>
		/// <returns>当前页的查询结果</returns>
		public DbPageData GetDataPage(string tableName, int pageSize, int currentPage, int count, string fields, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
		{

			// Page numbers are 1-based; a non-positive page or a negative size yields null, while
			// a size of 0 is allowed and means no paging.
			if (currentPage <= 0 || pageSize < 0)
			{
				return null;
			}

			DbPageData dpd = new DbPageData(count, pageSize);

			dpd.CurrentPage = currentPage;

			// A known total of zero skips the query and returns the page without assigning
			// QueryDataTable.
			if (count <= 0)
			{
				return dpd;
			}

			// fields and tableName are inserted verbatim; fields must not be empty here, unlike
			// GetAllData, which falls back to *.
			string sql = "select " + fields + " from " + tableName + " ";

			//组装查询条件
			sql += CreateConditionString(maps, keywordColumns, keywordValue, condition, isOrderDesc, orderColumns, group, having, ignoreKeys, false);

			//创建分页的sql,pageSize=0，不分页
			if (pageSize != 0)
			{
				// Offset is (page-1)*size: page 3 with 20 rows per page gives limit 40,20, which
				// is rows 41 to 60.
				sql = sql + " limit " + (currentPage - 1) * pageSize + "," + pageSize;
			}

			// QueryDataTable returns null for an empty result or an error, so the page's table may
			// be null even when count is positive.
			dpd.QueryDataTable = QueryDataTable(sql);

			return dpd;
		}

		/// <summary>
		/// 分页搜索
		/// </summary>
		/// <param name="databases">表实体</param>
		/// <param name="pageSize">每页显示行数</param>
		/// <param name="currentPage">当前页数</param>
		/// <param name="count">总页数</param>
		/// <param name="fields">查询字段，“*”代表查询所有</param>
		/// <param name="maps">参数Map</param>
		/// <param name="keywordColumns">查询关键字段</param>
		/// <param name="keywordValue">查询关键字</param>
		/// <param name="condition">查询条件</param>
		/// <param name="isOrderDesc">降序</param>
		/// <param name="orderColumns">orderby字段集合</param>
		/// <param name="group">分组字符串</param>
		/// <param name="having">分组后条件过滤</param>
		/// <param name="ignoreKeys">忽略的查询字段</param>
		/// <returns></returns>
		public DbPageData GetDataPage(TableBean databases, int pageSize, int currentPage, int count, string fields, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
		{
			if (currentPage <= 0 || pageSize < 0)
			{
				return null;
			}

			DbPageData dpd = new DbPageData(count, pageSize);

			dpd.CurrentPage = currentPage;

			if (count <= 0)
			{
				return dpd;
			}

			// GetQuerySql builds a multi-table select whose where clause starts with the join
			// conditions from the bean's relations.
			string sql = GetQuerySql(databases, maps, keywordColumns, keywordValue, fields, condition, isOrderDesc, orderColumns, group, having, ignoreKeys);

			//创建分页的sql,pageSize=0，不分页
			if (pageSize != 0)
			{
				sql = sql + " limit " + (currentPage - 1) * pageSize + "," + pageSize;
			}

			dpd.QueryDataTable = QueryDataTable(sql);

			return dpd;
		}

		/// <summary>
		/// 查询所有
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <param name="maps">查询条件</param>
		/// <returns></returns>
		public DataTable GetAllData(string tableName, string fileds, Dictionary<string, ParamBean> maps, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
		{

			// When Util.IsNull reports the field list as missing, all columns are selected.
			if (Util.IsNull(fileds))
			{
				fileds = "*";
			}

			// No keyword search here: the keyword arguments go to CreateConditionString as null.
			string sql = "select " + fileds + " from " + tableName + " " + CreateConditionString(maps, null, null, condition, isOrderDesc, orderColumns, group, having, ignoreKeys, false);

			return QueryDataTable(sql);
		}

		/// <summary>
		/// 查询所有
		/// </summary>
		/// <param name="databases">表实体</param>
		/// <param name="maps">查询条件</param>
		/// <returns></returns>
		public DataTable GetAllData(TableBean databases, Dictionary<string, ParamBean> maps, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
		{
			string fileds = "";

			// GetQuerySql builds the column list from the bean's table definitions.
			string sql = GetQuerySql(databases, maps, null, null, fileds, condition, isOrderDesc, orderColumns, group, having, ignoreKeys);

			return QueryDataTable(sql);
		}

		/// <summary>
		/// 自定义修改表的sql
		/// </summary>
		/// <param name="sql"></param>
		/// <returns>0为无响应，负数为sql语句出错，正数为影响行数</returns>
		public int UpdateBySql(string sql)
		{
			// Blank input returns 0 without touching the database; otherwise the result is
			// ExecuteUpdate's row count, or -1 on error.
			if (Util.IsNull(sql))
			{
				return 0;
			}

			return ExecuteUpdate(sql);
		}

		/// <summary>
		/// 自定义查询mysql语句
		/// </summary>
		/// <param name="sql">语句</param>
		/// <returns>DataTable</returns>
		public DataTable QueryBySql(string sql)
		{
			// The result is null for an empty result set as well as on error.
			return QueryDataTable(sql);
		}
		/// <summary>
		/// 自定义查询mysql语句
		/// </summary>
		/// <param name="sql">语句</param>
		/// <returns>返回第一行第一列的值</returns>
		public int QueryByScalar(string sql)
		{
			// Returns 0 for blank input; otherwise returns the first value converted to int, or -1
			// if the query or the conversion fails.
			if (Util.IsNull(sql))
			{
				return 0;
			}
			return ExecuteScalar(sql);
		}

		/// <summary>
		/// 添加数据
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <param name="maps">数据表中的键值对</param>
		/// <param name="isIgnore">是否忽略 不忽略重复插入损坏</param>
		/// <returns>0为无响应，负数为sql语句出错，正数为影响行数</returns>
		public int AddData(string tableName, Dictionary<string, ParamBean> maps, bool isIgnore)
		{
			// A null or empty map returns 0 without running anything.
			if (maps == null || maps.Count == 0)
			{
				return 0;
			}
			string sql = "insert ";

			// insert ignore makes MySQL skip rows that collide with an existing unique key instead
			// of failing the statement.
			if (isIgnore)
				sql += "ignore ";

			sql = sql + "into " + tableName + "(";

			// Both loops walk maps.Keys in the same order and skip the same null or empty keys,
			// which keeps each column aligned with its value.
			foreach (string key in maps.Keys)
			{
				if (key != null && !key.Equals(""))
					sql = sql + key + ",";
			}

			sql = sql.Trim().TrimEnd(",".ToCharArray());

			// Values are written as quoted strings separated by ','; the trailing quote and comma
			// left after the last value are trimmed below. Example: keys a,b with values 1,2 give
			// insert into t(a,b) values('1','2').
			sql += ") values('";

			foreach (string key in maps.Keys)
			{
				if (key != null && !key.Equals(""))
					sql = sql + EscapeValue(maps[key].Value) + "','";

			}

			sql = sql.Trim().TrimEnd("'".ToCharArray());
			sql = sql.Trim().TrimEnd(",".ToCharArray());

			sql += ")";

			return ExecuteUpdate(sql);
		}



		/// <summary>
		/// 批量插入行  行的信息 多个MYSQL语句插入
		/// </summary>
		/// <param name="tableName">插入到哪张表</param>
		/// <param name="list">插入数据</param>
		/// <param name="batchSize">MYSQL语句批量大小</param>
		/// <param name="commitSize">事物提交批量大小</param>
		/// <returns></returns>
		public int BatchAddData(string tableName, List<Dictionary<string, ParamBean>> list, int batchSize = 500, int commitSize = 1000)
		{
			int flag = 0;
			List<string> sqls = new List<string>();
			if (list != null && list.Count != 0)
			{
				Dictionary<string, ParamBean> map;
				string keys = "";
				int mapSize = 0;
				// Column order comes from the first row's keys, and every row is read in that
				// order.
				foreach (string key in list[0].Keys)
				{
					keys = keys + key + ",";
					mapSize++;
				}
				keys = keys.TrimEnd(',');
				string[] key1 = keys.Split(',');

				string strBody = "";
				int size = list.Count;
				// Progress is reported about every 1% of rows: psize is rows/100, at least 1, so
				// 1200 rows report every 12 rows and row 600 shows 50 of 100.
				int psize = size / 100;
				if (psize == 0)
				{
					psize = 1;
				}
				for (int i = 0; i < size; i++)
				{
					map = list[i];
					strBody = strBody + "('";
					for (int j = 0; j < map.Count; j++)
					{
						// A row missing one of the first row's columns aborts the whole batch: a
						// dialog is shown and 0 is returned before any statement is executed.
						if (!map.ContainsKey(key1[j]))
						{
							DialogTools.ShowPromptDialog("数据错误!");
							return 0;
						}
						string temp = EscapeValue(map[key1[j]].Value);
						strBody = strBody + temp + "','";
					}
					strBody = strBody.Trim().TrimEnd("'".ToCharArray());
					strBody = strBody.Trim().TrimEnd(",".ToCharArray());
					strBody += "),";

					//合并到batchSize条记录在一个insert语句中
					if (((i + 1) > 0) && ((i + 1) % batchSize == 0 || (i) == list.Count - 1))
					{
						string sql = "insert ignore into {0}({1}) values{2}";

						sql = string.Format(sql, tableName, keys.TrimEnd(','), strBody.TrimEnd(','));

						sqls.Add(sql);

						// Reset so the next statement starts with no rows.
						strBody = "";
					}

					if (i % psize == 0)
					{
						int count = i / psize;
						if (count > 100)
						{
							count = 100;
						}
						ImportExcel.Instance.changeProgress("处理中。。。", count, 100);
					}
				}
			}

			// All collected statements are handed to ExecuteUpdateTrans together with commitSize;
			// a null or empty list still reaches it, with no statements.
			flag = ExecuteUpdateTrans(sqls, commitSize);

			return flag;
		}


		/// <summary>
		/// 修改数据
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <param name="maps">修改的值</param>
		/// <param name="condition">主键名</param>
		/// <param name="value">主键值</param>
		/// <returns>0为无响应，负数为sql语句出错，正数为影响行数</returns>
		public int UpdateData(string tableName, Dictionary<string, ParamBean> maps, string condition, string value)
		{
			string sql = "update " + tableName + " set";

			if (maps != null && maps.Count != 0)
			{
				foreach (string key in maps.Keys)
				{
					// Only non-null, non-empty values are written, so this method cannot set a
					// column to an empty string.
					if (maps[key].Value != null && !maps[key].Value.Equals(""))
						sql = sql + " " + key + "='" + EscapeValue(maps[key].Value) + "',";
				}
				sql = sql.Trim().TrimEnd(",".ToCharArray());
			}

			//条件不为空字符串即为拼接入sql
			if (condition != null && !condition.Equals(""))
			{
				// Example: condition id and value 7 add where id='7'. With no condition, the
				// update has no where clause and applies to every row.
				sql = sql + " where " + condition + "='" + EscapeValue(value) + "'";
			}

			return ExecuteUpdate(sql);
		}

		/// <summary>
		/// 删除数据 带多条件删除
		/// </summary>
		/// <param name="tablename"></param>
		/// <param name="maps"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		private int DeleteData(string tableName, Dictionary<string, ParamBean> maps, string condition, string group, string having, string[] ignoreKeys)
		{

			// CreateConditionString's result starts with a space, so it can follow the table name
			// directly; with no maps or condition it is only a space, and every row is deleted.
			string sql = "delete from " + tableName + CreateConditionString(maps, null, null, condition, false, null, group, having, ignoreKeys, false);
			return ExecuteUpdate(sql);
		}

		/// <summary>
		/// 根据ID删除单行
		/// </summary>
		/// <param name="tableName">数据库中的表名</param>
		/// <param name="value">主键值</param>
		/// <param name="condition">主键名</param>
		/// <returns>必须是0,负数为sql语句出错，正数为影响行数</returns>
		public int DeleteDataForId(string tableName, string condition, string value)
		{
			// A null id returns 0; otherwise the column name and value become a single-entry
			// filter map for DeleteData.
			if (value == null)
			{
				return 0;
			}
			Dictionary<string, ParamBean> maps = new Dictionary<string, ParamBean>();
			maps.Add(condition, new ParamBean(value));
			return DeleteData(tableName, maps, null, null, null, null);
		}

		/// <summary>
		/// 根据条件删除数据
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="maps"></param>
		/// <param name="condition"></param>
		/// <param name="group"></param>
		/// <param name="having"></param>
		/// <returns></returns>
		public int DeleteDataForCondition(string tableName, Dictionary<string, ParamBean> maps, string condition, string group, string having, string[] ignoreKeys)
		{
			return DeleteData(tableName, maps, condition, group, having, ignoreKeys);
		}


		/// <summary>
		/// 清空表
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public bool TruncateTable(string tableName)
		{
			string sql = "truncate " + tableName;
			// Only a negative result, which ExecuteUpdate returns on an exception, counts as
			// failure.
			if (ExecuteUpdate(sql) < 0)
				return false;
			return true;
		}
		/// <summary>
		/// 创建表 逐行创建 不存在重复提交错误
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <param name="list">
		/// 		一个元素有四个值，字段名，字段类型（字符外一律为整数），字符长度类型不为字符类型此值为null，是否为空
		/// 		0：字段名；
		/// 		1：类型（char，int，datetime）；
		/// 		2：长度（类型不为字符类型此值为null）；
		/// 		3：NOT NULL、NULL、DEFAULT（0）
		/// </param>
		/// <param name="uniqueKey">是否存在唯一项</param>
		/// <returns></returns>
		public int CreateTable(string tableName, List<string[]> list, string[] uniqueKey)
		{
			// A blank name returns 0 without running SQL.
			if (Util.IsNull(tableName))
			{
				return 0;
			}

			string sql = "CREATE TABLE IF NOT EXISTS `" + tableName + "` (";

			// An auto-increment id column is always created first, and any id entry in list is
			// skipped so the column is not declared twice.
			sql += "`id` int(11) NOT NULL AUTO_INCREMENT,";

			foreach (string[] a in list)
			{
				if (a[0].Equals("id"))
				{
					continue;
				}
				// Example: {name, varchar, 50, NOT NULL} gives `name` varchar(50) NOT NULL ,; an
				// empty length drops the parentheses.
				if (Util.IsNull(a[2]))
				{
					sql = sql + "`" + a[0] + "` " + a[1] + " ";
				}
				else
				{
					sql = sql + "`" + a[0] + "` " + a[1] + "(" + a[2] + ") ";
				}

				// Both branches append the fourth element as written, so it may be NOT NULL, NULL
				// or a DEFAULT clause.
				if (a[3].Equals("NOT NULL"))
				{
					sql += "NOT NULL ";
				}
				else
				{
					sql = sql + a[3] + " ";
				}
				sql += ",";

			}

			sql += "PRIMARY KEY(`id`),";

			// The id column gets its own unique index besides the primary key, and each uniqueKey
			// column gets one named table_column_uindex.
			sql = sql + "UNIQUE KEY `" + tableName + "_id_uindex` (`id`)" + ",";


			if (uniqueKey != null)
			{
				foreach (string key in uniqueKey)
				{
					sql = sql + "UNIQUE KEY `" + tableName + "_" + key + "_uindex` (`" + key + "`)" + ",";

				}
			}
			// Removes the comma after the last key before the column list is closed.
			sql = sql.Substring(0, sql.Length - 1);
			sql += ") ENGINE = InnoDB AUTO_INCREMENT = 1 DEFAULT CHARSET = utf8";

			return ExecuteUpdate(sql);

		}
		/// <summary>
		/// 删除表
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public int DeleteTable(string tableName)
		{
			// IF EXISTS keeps a missing table from raising an error.
			string sql = "DROP TABLE IF EXISTS " + tableName;
			return ExecuteUpdate(sql);

		}

		public bool IsTableExit(string databaseName, string tableName)
		{
			// QueryBySql returns null when there are no rows, so both null and an empty table mean
			// the table was not found.
			string sql = "select TABLE_NAME from INFORMATION_SCHEMA.TABLES where TABLE_SCHEMA='" + EscapeValue(databaseName) + "' and TABLE_NAME='" + EscapeValue(tableName) + "'";
			DataTable dt = QueryBySql(sql);
			if (dt != null && dt.Rows.Count > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 获取条件查询总数
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="maps"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		public int GetCount(string tableName, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, string group, string having, string[] ignoreKeys)
		{
			int count = 0;
			try
			{
				string sql = "select count(id) from ";

				// With grouping, the grouped ids are wrapped in a derived table aliased tb, which
				// MySQL requires, so the count is the number of groups; without grouping, having
				// is dropped. Either way the table needs an id column.
				if ((group != null) && (group != ""))
				{
					sql += "(select id from " + tableName + " " + CreateConditionString(maps, keywordColumns, keywordValue, condition, false, null, group, having, ignoreKeys, false) + ") tb";
				}
				else
				{
					sql = sql + tableName + " " + CreateConditionString(maps, keywordColumns, keywordValue, condition, false, null, null, null, ignoreKeys, false);
				}

				// ExecuteScalar reports its own failures as -1; only exceptions thrown while
				// building the SQL reach the catch below and give 0.
				count = ExecuteScalar(sql);
			}
			catch (Exception exe)
			{
				Logger.LogError(null, exe.Message);
				count = 0;
			}
			return count;
		}
		/// <summary>
		/// 生成联合查询sql
		/// </summary>
		/// <param name="bean"></param>
		/// <param name="maps"></param>
		/// <param name="keywordColumns"></param>
		/// <param name="keywordValue"></param>
		/// <param name="fileds"></param>
		/// <param name="condition"></param>
		/// <param name="isOrderDesc"></param>
		/// <param name="orderColumns"></param>
		/// <param name="group"></param>
		/// <param name="having"></param>
		/// <param name="ignoreKeys"></param>
		/// <returns></returns>
		private string GetQuerySql(TableBean bean, Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string fileds, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys)
		{
			// A missing bean, table list or relation list returns null instead of a statement.
			if (bean == null)
			{
				return null;
			}
			List<TableInfo> tableFields = bean.Databases;
			if (tableFields == null)
			{
				return null;
			}
			List<TableRelation> tableRelations = bean.Relation;
			if (tableRelations == null)
			{
				return null;
			}

			string fieldStr = "";
			string tableNames = "";
			// Each table adds alias.field for its Fields, its OtherFields as written, and "name
			// alias" to a comma-separated from list.
			foreach (TableInfo tb in tableFields)
			{
				if (tb.Fields != null && tb.Fields.Length != 0)
				{
					foreach (string field in tb.Fields)
					{
						fieldStr = fieldStr + tb.Alias + "." + field + ",";
					}
				}

				if (tb.OtherFields != null && tb.OtherFields.Length != 0)
				{
					foreach (string otherField in tb.OtherFields)
					{
						fieldStr = fieldStr + otherField + ",";
					}
				}


				tableNames = tableNames + tb.TableName + " " + tb.Alias + ",";
			}
			tableNames = tableNames.Substring(0, tableNames.Length - 1);

			// If no table supplies fields, * is selected; otherwise the trailing comma is dropped.
			if (fieldStr.Equals(""))
			{
				fieldStr = "*";
			}
			else
			{
				fieldStr = fieldStr.Substring(0, fieldStr.Length - 1);
			}


			string sql = "select " + fieldStr + " from " + tableNames;

			string records = "";
			// Relations are joined with and: relations r1, r2 and condition c give r1 and r2 and
			// c, while with no condition the trailing and is cut off.
			foreach (TableRelation tre in tableRelations)
			{
				records = records + tre.getRelation() + " and";
			}

			if (Util.IsNull(condition))
			{
				condition = records.Length > 0 ? records.Substring(0, records.Length - 3) + " " : "";
			}
			else
			{
				condition = records + " " + condition;
			}

			// Keyword arguments are passed as null here.
			sql += CreateConditionString(maps, null, null, condition, isOrderDesc, orderColumns, group, having, ignoreKeys, false);

			return sql;
		}
		/// <summary>
		/// 创建条件字符串
		/// </summary>
		/// <param name="maps"></param>
		/// <param name="keywordColumns"></param>
		/// <param name="keywordValue"></param>
		/// <param name="condition"></param>
		/// <param name="isOrderDesc">降序，否则为升序</param>
		/// <param name="orderColumns"></param>
		/// <param name="group"></param>
		/// <param name="having"></param>
		/// <param name="ignoreKeys"></param>
		/// <param name="isMore"></param>
		/// <returns></returns>
		private string CreateConditionString(Dictionary<string, ParamBean> maps, string[] keywordColumns, string keywordValue, string condition, bool isOrderDesc, string[] orderColumns, string group, string having, string[] ignoreKeys, bool isMore)
		{
			// Each part is appended with a trailing and that is cut off at the end; keyword
			// search, condition and map filters are combined with and.
			string conStr = " where";
			bool str = false;
			if (!Util.IsNull(keywordValue) && keywordColumns != null && keywordColumns.Length != 0)
			{
				// Keyword search comes first, as a parenthesised OR group from
				// GetSearchKeyboardCondition.
				conStr = conStr + " " + GetSearchKeyboardCondition(keywordColumns, keywordValue) + " and";

				str = true;
			}

			if (condition != null && condition != "")
			{
				conStr = conStr + " " + condition + " and";
				str = true;
			}

			if ((maps != null) && (maps.Count > 0))
			{
				// 1=1 keeps the clause valid when every map entry is ignored or null, because the
				// final and then follows it.
				conStr = conStr + " 1=1 and";
				foreach (string mapKey in maps.Keys)
				{
					#region 忽略的键值不参与查询
					// Keys listed in ignoreKeys are left out of the where clause.
					bool flag = false;
					if (ignoreKeys != null && ignoreKeys.Length != 0)
					{
						foreach (string ignoreKey in ignoreKeys)
						{
							if (ignoreKey.Equals(mapKey))
							{
								flag = true;
								break;
							}
						}
					}
					#endregion
					if (!flag)
					{
						// Null entries and null values add nothing.
						if (maps[mapKey] == null)
						{
							continue;
						}
						ParamBean param = maps[mapKey];

						if (param.Value == null)
						{
							continue;
						}
						// INCLUDE reads its values as a string[] and EXCLUDE as a List<string>; in
						// both cases each value becomes an OR alternative inside parentheses.
						if (param.Type == (int)ParamBean.TYPE.INCLUDE || param.Type == (int)ParamBean.TYPE.EXCLUDE)
						{
							conStr = conStr + " (";


							if (param.Type == (int)ParamBean.TYPE.INCLUDE)
							{
								string[] value = (string[])param.Value;
								foreach (string key in value)
								{
									// A value containing * or _ is matched with LIKE, with *
									// turned into %: ab* becomes like 'ab%'.
									if (key.Contains("*") || key.Contains("_"))
									{
										string value1 = key.Replace("*", "%");
										conStr = conStr + getKey(mapKey, param.Prefix, isMore) + " like '" + EscapeValue(value1) + "' OR ";
									}
									else
									{
										conStr = conStr + getKey(mapKey, param.Prefix, isMore) + " = '" + EscapeValue(key) + "' OR ";
									}
								}


								if (value.Length > 0)
								{
									// Cuts the final OR; an empty value list writes 1=2, which
									// matches no row.
									conStr = conStr.Substring(0, conStr.Length - 3);
								}
								else
								{
									conStr = conStr + "1=2";
								}

							}
							else
							{
								List<string> value = (List<string>)param.Value;
								foreach (string key in value)
								{
									if (key.Contains("*") || key.Contains("_"))
									{
										string value1 = key.Replace("*", "%");
										conStr = conStr + getKey(mapKey, param.Prefix, isMore) + " like '" + EscapeValue(value1) + "' OR ";
									}
									else
									{
										conStr = conStr + getKey(mapKey, param.Prefix, isMore) + " = '" + EscapeValue(key) + "' OR ";
									}
								}

								if (value.Count > 0)
								{
									conStr = conStr.Substring(0, conStr.Length - 3);
								}
								else
								{
									conStr = conStr + "1=2";
								}

							}

							conStr = conStr + ") and";

						}
						else if (param.Type == (int)ParamBean.TYPE.LARGER_SMALLER)
						{
							// LARGER_SMALLER expects a DateBean and adds a >= BeginDate bound and
							// a <= EndDate bound, each only when set, so one-sided ranges work.
							DateBean lsb = (DateBean)param.Value;

							if (lsb.BeginDate != null && !lsb.BeginDate.Equals(""))
							{
								conStr = conStr + " " + getKey(mapKey, param.Prefix, isMore) + ">='" + EscapeValue(lsb.BeginDate) + "' and";
							}

							if (lsb.EndDate != null && !lsb.EndDate.Equals(""))
							{
								conStr = conStr + " " + getKey(mapKey, param.Prefix, isMore) + "<='" + EscapeValue(lsb.EndDate) + "' and";
							}

						}
						else if (param.Type == (int)ParamBean.TYPE.EQUAL)
						{
							// EQUAL uses the value's ToString; wildcard values become LIKE as
							// above, and others become an exact match.
							string key = param.Value.ToString();
							if (key.Contains("*") || key.Contains("_"))
							{
								string value = key.Replace("*", "%");
								conStr = conStr + " " + getKey(mapKey, param.Prefix, isMore) + " like '" + EscapeValue(value) + "' and";
							}
							else
							{
								conStr = conStr + " " + getKey(mapKey, param.Prefix, isMore) + "='" + EscapeValue(param.Value) + "' and";
							}
						}
					}
				}
				// Drops the last and (3 characters), leaving a trailing space.
				conStr = conStr.Substring(0, conStr.Length - 3);
			}
			else
			{
				if (str)
				{
					// Without maps, the last and is removed if a keyword or condition added one;
					// otherwise 5 characters are cut from " where", so only a single space remains
					// and no filter applies.
					conStr = conStr.Substring(0, conStr.Length - 3);
				}
				else
				{
					conStr = conStr.Substring(0, conStr.Length - 5);
				}

			}

			// having is applied only together with a group by.
			if (group != null && group != "")
			{
				conStr = conStr + " group by " + group;
				if (having != null && having != "")
				{
					conStr = conStr + " having " + having;
				}
			}

			// A non-null column array adds order by; desc or asc is written once after the list,
			// as in order by a,b desc.
			if (orderColumns != null)
			{
				conStr = conStr + " order by ";
				foreach (string col in orderColumns)
				{
					conStr = conStr + col + ",";
				}

				conStr = conStr.TrimEnd(',');

				if (isOrderDesc)
				{
					conStr = conStr + " desc";
				}
				else
				{
					conStr = conStr + " asc";
				}
			}

			return conStr;
		}

		private static string EscapeValue(object value)
		{
			// Null becomes an empty string; backslashes are doubled first, then single quotes, so
			// it's becomes it''s inside a quoted literal.
			if (value == null)
			{
				return "";
			}
			return value.ToString().Replace("\\", "\\\\").Replace("'", "''");
		}

		private string getKey(string key, string prefix, bool isMore)
		{
			// Every call in this class passes isMore as false, so the bare key is returned; with
			// isMore true, a master or deputy prefix is kept and any other prefix becomes master.
			if (Util.IsNull(prefix) || !isMore)
			{
				return key;
			}
			else
			{
				if (prefix.Equals("master") || prefix.Equals("deputy"))
				{
					return prefix + "." + key;
				}
				else
				{
					return "master." + key;
				}
			}
		}

		/// <summary>
		/// 生成查询关键字条件字符串
		/// 仅用于mysql数据库
		/// </summary>
		/// <param name="searchKeywords"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public string GetSearchKeyboardCondition(string[] searchKeywords, string value)
		{
			if (searchKeywords == null || searchKeywords.Length == 0)
			{
				return "";
			}

			string str = "(";
			foreach (string keyword in searchKeywords)
			{
				str = str + keyword + " LIKE '%" + EscapeValue(value) + "%' OR ";
			}


			// Trimming whitespace and then trailing O and R characters removes the last OR.
			// Example: columns name and code with x give (name LIKE '%x%' OR code LIKE '%x%' ).
			str = str.TrimEnd(new char[0]).TrimEnd("OR".ToCharArray());
			str = str + ")";

			return str;
		}


		/// <summary>
		/// 执行查询语句
		/// </summary>
		/// <param name="sql">查询语句</param>
		/// <returns>DataTable,为NULL则查询无结果</returns>
		private DataTable QueryDataTable(string sql)
		{
			DataTable dataTable = null;
			try
			{
				// If the factory returns null, the call below throws and is caught, so a failed
				// connection also yields null.
				using (DbOperator dbOp = pool.CreateDbOperator())
				{
					dbOp.ExecuteQuery(sql, null);
					DbDataReader reader = dbOp.Reader;
					// No rows leaves the result null rather than an empty table.
					if (reader.HasRows)
					{
						dataTable = new DataTable();
						dataTable.Load(reader);
					}
				}
			}
			catch (Exception exp)
			{
				Logger.LogError(null, exp.Message);
				dataTable = null;
			}
			return dataTable;
		}
		/// <summary>
		/// 执行非查询语句
		/// </summary>
		/// <param name="sql">SQL语句</param>
		/// <returns>(0：没有匹配数据；整数：成功修改或添加的记录数；负数：出错) </returns>
		private int ExecuteUpdate(string sql)
		{
			int result = 0;
			try
			{
				using (DbOperator dbOp = pool.CreateDbOperator())
				{

					// Any exception, including one from a null operator, becomes -1.
					result = dbOp.ExecuteUpdate(sql, null);
				}
			}
			catch (Exception exp)
			{
				result = -1;
				Logger.LogError(null, exp.Message);
			}
			return result;
		}
		/// <summary>
		/// 执行批量更新  执行事物
		/// </summary>
		/// <param name="sqls">SQL语句列表</param>
		/// <returns>(0：没有匹配数据；整数：成功修改或添加的记录数；负数：出错) </returns>
		private int ExecuteUpdateTrans(List<string> sqls, int commitSize)
		{
			int result = 0;
			try
			{
				using (DbOperator dbOp = pool.CreateDbOperator())
				{
					result = dbOp.ExecuteUpdateTrans(sqls, commitSize);
				}
			}
			catch (Exception exp)
			{
				result = -1;
				Logger.LogError(null, exp.Message);
			}
			return result;
		}
		/// <summary>
		/// 执行查询语句
		/// </summary>
		/// <param name="sql">查询语句</param>
		/// <returns></returns>
		private int ExecuteScalar(string sql)
		{
			int result = 0;
			try
			{
				using (DbOperator dbOp = pool.CreateDbOperator())
				{


					// Convert.ToInt32 turns a null result into 0; a value that cannot be converted
					// throws and gives -1.
					result = Convert.ToInt32(dbOp.ExecuteScalar(sql, null));
				}
			}
			catch (Exception exp)
			{
				result = -1;
				Logger.LogError(null, exp.Message);
			}
			return result;
		}

		public int BatchAddData(string tableName, Dictionary<string, ParamBean> list)
		{
			return 0;
		}
	}
}
