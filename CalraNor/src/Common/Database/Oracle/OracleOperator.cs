/*
 * Runs SQL against an Oracle connection through ODP.NET, in the same shape as the generic
 * operator. Queries leave their reader in Reader, updates and scalars return results, and a list
 * of statements is committed in batches of CommitSize. A second ExecuteUpdateTrans overload
 * instead inserts many rows with one command by array binding, using one array per parameter name.
 * Commands come from OracleOperatorFactory.CreateCommand, and each Execute method needs the
 * connection to be non-null and Open. Exceptions are logged rather than thrown. Dispose closes the
 * reader and then the connection.
 */
using System;
using Oracle.DataAccess.Client; //Oracle.DataAccess.dll
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using CalraNor.Common.Log;
using CalraNor.Common.Model;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Excel;

namespace CalraNor.Common.Database.Oracle
{
    /// <summary>
    /// OracleOperationer类,实现IDisposable接口.Oracle数据库处理应用底层类.
    /// </summary>
    public class OracleOperator : IDisposable
    {
        /// <summary>
        /// Builds the OracleCommand and OracleParameter objects that the Execute methods use.
        /// </summary>
        private OracleOperatorFactory factory = null;
        /// <summary>
        /// Supplied by the constructor and closed by Dispose; each Execute method checks that it is
        /// non-null and Open first.
        /// </summary>
        private OracleConnection connection = null;
        private string name = null;
        /// <summary>
        /// Reader from the latest ExecuteQuery; it is reset to null at the start of each call and
        /// closed by Dispose.
        /// </summary>
        private OracleDataReader reader = null;
        /// <summary>
        /// Set by ExecuteUpdate and by both ExecuteUpdateTrans overloads, only when they succeed; a
        /// failure keeps the earlier value.
        /// </summary>
        private int affectRows = 0;

        /// <summary>
        /// CurrentOracleConnection
        /// 当前读取的oracle的连接
        /// </summary>
        public OracleConnection Connection
        {
            get { return this.connection; }
        }
        /// <summary>
        /// OracleServers
        /// 当前oracle的连接名称
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        /// <summary>
        /// OracleDataReader
        /// 连接的操作类
        /// </summary>
        public OracleDataReader Reader
        {
            get { return this.reader; }
            set { this.reader = value; }
        }
        /// <summary>
        /// AffectRows
        /// 影响的行数
        /// </summary>
        public int AffectRows
        {
            get { return this.affectRows; }
            set { this.affectRows = value; }
        }
        /// <summary>
        /// 数据库连接
        /// </summary>
        /// <param name="_factory"></param>
        /// <param name="_connection"></param>
        public OracleOperator(OracleOperatorFactory _factory, OracleConnection _connection)
        {
            factory = _factory;
            connection = _connection;
        }

        /// <summary>
        /// GetConnectionState 获取连接状态
        /// </summary>
        public ConnectionState GetConnectionState()
        {
            // There is no null check here, unlike in the Execute methods, so a null connection
            // throws.
            return this.connection.State;
        }

        /// <summary>
        /// ExecuteQuery
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramsList"></param>
        public void ExecuteQuery(string sql, List<OracleParameter> paramsList = null)
        {
            // Results come back through Reader. A failure is only logged and leaves Reader
            // null.
            this.reader = null;
            try
            {
                // DoQuery returns without a reader when the connection is not open and handles its
                // own execution errors.
                DoQuery(sql, paramsList);
            }
            catch (Exception e)
            {
                Logger.LogError("DbOperator.ExecuteQuery", "Catch an exception : " + e.Message);
            }

            // Called even when no query ran because the connection was closed.
            ModelManage.Instance.DoShowSql(sql);

            return;
        }
        /// <summary>
        /// ExecuteUpdate
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramsList"></param>
        public int ExecuteUpdate(string sql, List<OracleParameter> paramsList = null)
        {
            int rows = 0;

            // A missing or unopened connection returns -1 without showing the SQL. A failed
            // execution returns -1 and still shows it.
            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                return -1;
            }

            try
            {
                // The command is disposed after execution; the parameter objects in paramsList are
                // attached to it as given.
                using (OracleCommand command = factory.CreateCommand(sql))
                {
                    if (paramsList != null && paramsList.Count > 0)
                    {
                        foreach (OracleParameter param in paramsList)
                        {
                            command.Parameters.Add(param);
                        }
                    }

                    rows = command.ExecuteNonQuery();
                    this.affectRows = rows;
                }
            }
            catch (Exception e)
            {
                // A failure returns -1, the same value as a closed connection, and leaves
                // AffectRows unchanged.
                rows = -1;
                Logger.LogError("DbOperator.ExecuteUpdate", "Catch an exception : " + e.Message);
            }

            ModelManage.Instance.DoShowSql(sql);

            return rows;
        }

        /// <summary>
        /// ExecuteUpdateTrans 分批提交执行多条SQL语句
        /// </summary>
        /// <param name="sqls"></param>
        /// <param name="CommitSize"></param>
        public int ExecuteUpdateTrans(List<string> sqls, int CommitSize = 1000)
        {
            // Sum of the positive counts from all statements; it is reset to 0 if any statement
            // fails.
            int rows = 0;
            OracleTransaction trans = null;

            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                return -1;
            }

            try
            {
                // One command, created with empty text and given the connection explicitly, is
                // reused with a new CommandText for each statement.
                using (OracleCommand cmd = factory.CreateCommand(""))
                {
                    cmd.Connection = Connection;

                    // The first batch's transaction opens before the loop and is set on the
                    // command.
                    trans = Connection.BeginTransaction();
                    cmd.Transaction = trans;

                    // With 5 statements and CommitSize 2, commits happen after indexes 1, 3 and 4,
                    // giving batches of 2, 2 and 1.
                    for (int i = 0; i < sqls.Count; i++)
                    {
                        // Blank or whitespace-only entries are skipped but still count for
                        // batching and progress. A null entry throws on Trim.
                        if (sqls[i].Trim() != "")
                        {
                            cmd.CommandText = sqls[i];
                            var ret = cmd.ExecuteNonQuery();
                            // Only positive counts are added, so zero or negative counts leave the
                            // total unchanged.
                            if (ret > 0)
                                rows += ret;
                        }
                        // Commits at every CommitSize-th entry and at the last one. A CommitSize
                        // of 0 makes the modulo throw DivideByZeroException, which the catch
                        // handles.
                        if ((i + 1) > 0 && ((i + 1) % CommitSize == 0 || i == sqls.Count - 1))
                        {
                            // After the final commit, trans becomes null, so a later exception
                            // finds nothing to roll back.
                            trans.Commit();
                            // Each commit except the last is followed by a new transaction for the next batch.
                            trans = i < sqls.Count - 1 ? Connection.BeginTransaction() : null;
                        }
                        // Progress is reported after every entry as entries passed out of the list
                        // size.
                        ImportExcel.Instance.changeProgress("正在插入数据", i + 1, sqls.Count);
                    }
                    this.affectRows = rows;
                }
            }
            catch (Exception e)
            {
                if (trans != null)
                {
                    // Only the open batch is rolled back; earlier committed batches remain even
                    // though 0 is returned.
                    trans.Rollback();
                }

                rows = 0;
                Logger.LogError("DbOperator.ExecuteUpdate", "Catch an exception : " + e.Message);
            }

            // The whole list is shown, on success and on failure alike.
            ModelManage.Instance.DoShowSql(sqls);
            return rows;
        }

        /// <summary>
        /// ExecuteScalar
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="paramsList"></param>
        /// <returns></returns>
        public object ExecuteScalar(string sql, List<OracleParameter> paramsList = null)
        {
            // Null after an exception, and also when the query yields no rows.
            object obj = null;

            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                // A missing or closed connection yields the boxed int -1, not null.
                return -1;
            }

            try
            {
                using (OracleCommand command = factory.CreateCommand(sql))
                {
                    if (paramsList != null && paramsList.Count > 0)
                    {
                        foreach (OracleParameter param in paramsList)
                        {
                            command.Parameters.Add(param);
                        }
                    }

                    obj = command.ExecuteScalar();
                }
            }
            catch (Exception e)
            {
                Logger.LogError("DbOperator.ExecuteScalar", "Catch an exception : " + e.Message);
            }

            ModelManage.Instance.DoShowSql(sql);
            return obj;
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="maps"></param>
        /// <param name="CommitSize"></param>
        /// <returns></returns>
        public int ExecuteUpdateTrans(string sql, Dictionary<string, ParamBean> maps, int CommitSize = 1000)
        {
            // A single ExecuteNonQuery inserts CommitSize rows by array binding, with no
            // transaction of its own.
            int rows = 0;

            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                return -1;
            }

            try
            {
                using (OracleCommand command = factory.CreateCommand(sql))
                {
                    //设置批量插入的行数
                    command.ArrayBindCount = CommitSize;
                    // Each map key becomes one parameter name, and its Value array supplies the
                    // values for all CommitSize rows. For example, with CommitSize 1000 each array
                    // feeds 1000 rows.
                    foreach (string key in maps.Keys)
                    {
                        OracleDbType type;
                        // DateTime arrays bind as TimeStamp; any other value binds as Varchar2.
                        if (maps[key].Value is DateTime[])
                        {
                            type = OracleDbType.TimeStamp;
                        }
                        else
                            type = OracleDbType.Varchar2;
                        //填充参数
                        OracleParameter defNo = factory.CreateOracleParameter(key, type, maps[key].Value);
                        command.Parameters.Add(defNo);
                    }
                    // Progress is set to a fixed 90 of 100 before the single execution, since
                    // there is no per-row step to report.
                    ImportExcel.Instance.changeProgress("正在插入数据", 90, 100);
                    //执行SQL
                    rows = command.ExecuteNonQuery();
                    this.affectRows = rows;
                }
                // Returning here means DoShowSql runs only on the failure path.
                return rows;
            }
            catch (Exception e)
            {
                // A failure returns -1, the same value as a closed connection, and leaves
                // AffectRows unchanged.
                rows = -1;
                Logger.LogError("DbOperator.ExecuteUpdate", "Catch an exception : " + e.Message);
            }

            ModelManage.Instance.DoShowSql(sql);
            return rows;
        }

        /// <summary>
        /// DoQuery 执行一个查询并将结果放入reader中
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="paramsList">命令的参数</param>
        private void DoQuery(string sql, List<OracleParameter> paramsList)
        {
            OracleDataReader readerTemp = null;

            // Returns with Reader still null, and nothing logged, when the connection is missing
            // or not open.
            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                return;
            }

            try
            {
                using (OracleCommand command = factory.CreateCommand(sql))
                {
                    if (paramsList != null && paramsList.Count > 0)
                    {
                        foreach (OracleParameter param in paramsList)
                        {
                            command.Parameters.Add(param);
                        }
                    }

                    // The reader stays open after the command is disposed and is handed to the
                    // caller through Reader.
                    readerTemp = command.ExecuteReader();
                }
                // Assigned only after ExecuteReader succeeds, so a failed query leaves Reader
                // null as ExecuteQuery cleared it.
                this.reader = readerTemp;
            }
            catch (Exception e)
            {
                Logger.LogError("DbOperator.DoQuery", "Catch an exception : " + e.Message);
                if (readerTemp != null)
                {
                    readerTemp.Close();
                }
                readerTemp = null;
            }
        }

        /// <summary>
        /// Dispose 关闭OracleConnection
        /// </summary>
        public void Dispose()
        {
            // The reader is closed before the connection it reads from.
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }

            if (connection != null)
            {
                // The connection is closed but neither disposed nor set to null, so Connection
                // still returns it.
                connection.Close();
            }
        }
    }
}
