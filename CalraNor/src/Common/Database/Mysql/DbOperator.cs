/*
 * Wraps one ADO.NET connection and a provider factory to run SQL text. Queries leave their open
 * reader in Reader, while updates and scalars return their results directly. A list of statements
 * runs in transactions that are committed every CommitSize entries. Commands and parameters are
 * built through the factory's DbProviderFactory, so the same code serves whichever provider the
 * factory holds. Each Execute method first needs the connection to be non-null and Open, and logs
 * exceptions instead of throwing them. Dispose closes the last reader and then the connection, so
 * callers must finish with Reader before disposing.
 */
using System;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using CalraNor.Common.Log;
using CalraNor.Common.Excel;
using CalraNor.Common.Model;

namespace CalraNor.Common.Database.Mysql
{
    /// <summary>
    /// 数据库管理（包括执行增删插入等操作和返回结果）
    /// </summary>
    public sealed class DbOperator : IDisposable
    {
        /// <summary>
        /// Source of the DbProviderFactory that CreateDbCommand, DoCreateDbPamameter and
        /// ExecuteUpdateTrans use to build provider-specific commands and parameters.
        /// </summary>
        private DbOperatorFactory factory;      //工厂类，用于创建Command,Paramter,dataAdpter
        /// <summary>
        /// Supplied by the constructor and closed by Dispose. Every Execute path checks that it is
        /// non-null and Open before use, but GetConnectionState does not.
        /// </summary>
        private DbConnection connection;//数据库链接（可以为null）
        /// <summary>
        /// Only stored and returned through Name; nothing in this class reads it.
        /// </summary>
        private string name;                    //当前连接的名称，用于提示当前的连接信息
        /// <summary>
        /// Holds the reader from the most recent ExecuteQuery. ExecuteQuery resets it to null
        /// first, and Dispose closes it.
        /// </summary>
        private DbDataReader reader;              //记录返回的游标
        /// <summary>
        /// Written only when ExecuteUpdate or ExecuteUpdateTrans succeeds, so after a failure it
        /// keeps the count from the previous successful call.
        /// </summary>
        private int affectRows = 0;             // 记录改变行数

        /// <summary>
        /// 数据库连接
        /// </summary>
        /// <param name="_factory"></param>
        /// <param name="_connection"></param>
        public DbOperator(DbOperatorFactory _factory, DbConnection _connection)
        {
            factory = _factory;
            connection = _connection;
        }

        #region 属性
        public DbConnection Connection                          //返回当前连接
        {
            get { return this.connection; }
        }
        public string Name                                      //返回或设置当前连接的名称
        {
            get { return this.name; }
            set { this.name = value; }
        }
        /// <summary>
        /// Settable from outside; any reader assigned here is also closed by Dispose.
        /// </summary>
        public DbDataReader Reader
        {
            get { return this.reader; }
            set { this.reader = value; }
        }

        public int AffectRows
        {
            get { return this.affectRows; }
            set { this.affectRows = value; }
        }
        #endregion

        /// <summary>
        /// 获取链接状态
        /// </summary>
        /// <returns></returns>
        public ConnectionState GetConnectionState()
        {
            // There is no null check here, unlike in the Execute methods, so a null connection
            // from the constructor throws.
            return this.connection.State;
        }
        /// <summary>
        /// 执行sql.
        /// </summary>
        /// <param name="sql">执行的sql</param>
        /// <param name="paramsList">命令的参数</param>
        public void ExecuteQuery(string sql, List<DbParameter> paramsList = null)
        {
            // Results come back through Reader, not as a return value. A failure is only logged
            // and leaves Reader null.
            this.reader = null;
            try
            {            
                // DoQuery handles its own execution errors and returns without a reader when the
                // connection is missing or not open.
                DoQuery(sql, paramsList);
            }
            catch (Exception e)
            {
                Logger.LogError("DbOperator.ExecuteQuery", "Catch an exception : " + e.Message);
            }

            // Runs whether the query succeeded, failed, or was skipped because the connection was
            // closed.
            ModelManage.Instance.DoShowSql(sql);

            return;
        }

        /// <summary>
        /// 执行sql.(update)
        /// </summary>
        /// <param name="sql">执行的sql</param>
        /// <param name="paramsList">命令的参数</param>
        /// <returns></returns>
        public int ExecuteUpdate(string sql, List<DbParameter> paramsList = null)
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
                // CreateDbCommand ties the command to this operator's connection, and the command
                // is disposed once execution ends.
                using (DbCommand command = this.CreateDbCommand(sql))
                {
                    if (paramsList != null && paramsList.Count > 0)
                    {
                        foreach (DbParameter param in paramsList)
                        {
                            command.Parameters.Add(param);
                        }
                    }

                    // The provider's count is both returned and kept in AffectRows.
                    rows = command.ExecuteNonQuery();
                    this.affectRows = rows;
                }
            }
            catch (Exception e)
            {
                // A failure reports -1, the same value as a closed connection, and leaves
                // AffectRows unchanged.
                rows = -1;
                Logger.LogError("DbOperator.ExecuteUpdate", "Catch an exception : " + e.Message);
            }

            ModelManage.Instance.DoShowSql(sql);

            return rows;
        }


        /// <summary>
        /// 分批提交执行多条SQL语句
        /// </summary>
        /// <param name="sqls">要执行的sql列表</param>
        /// <param name="CommitSize">每次提交的条数</param>
        /// <returns>返回执行所影响的行数</returns>
        public int ExecuteUpdateTrans(List<string> sqls, int CommitSize = 1000)
        {
            // Sum of the positive counts from all statements; it is reset to 0 if any statement
            // fails.
            int rows = 0;
            DbTransaction trans = null;

            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                return -1;
            }

            try
            {
                // One command serves every statement, and only its CommandText changes, so it
                // stays on the current transaction.
                using (DbCommand cmd = factory.DbProviderFactory.CreateCommand())
                {
                    cmd.Connection = Connection;

                    // The first batch's transaction opens before the loop; each later one opens
                    // after a commit.
                    trans = Connection.BeginTransaction();
                    cmd.Transaction = trans;

                    // With 2500 statements and CommitSize 1000, commits happen after indexes 999,
                    // 1999 and 2499, giving batches of 1000, 1000 and 500.
                    for (int i = 0; i < sqls.Count; i++)
                    {
                        // Blank or whitespace-only entries are not executed but still count toward
                        // the batch size and the progress total. A null entry throws on Trim and
                        // rolls back the open batch.
                        if (sqls[i].Trim() != "")
                        {
                            cmd.CommandText = sqls[i];
                            var ret = cmd.ExecuteNonQuery();
                            // Counts of 0 or below, such as the -1 that ADO.NET returns for
                            // statements without a row count, are left out of the total.
                            if (ret > 0)
                                rows += ret;
                        }
                        // Commits when this entry completes a full batch or is the last in the
                        // list. A CommitSize of 0 makes the modulo throw DivideByZeroException,
                        // which the catch turns into a rollback and a return of 0.
                        if ((i + 1) > 0 && ((i + 1) % CommitSize == 0 || i == sqls.Count - 1))
                        {
                            // Once committed, trans is set to null so that the catch does not try
                            // to roll back a finished batch.
                            trans.Commit();
                            trans.Dispose();
                            trans = null;
                            // A new transaction is begun after each commit but the last so the next
                            // batch also runs inside one.
                            if (i < sqls.Count - 1)
                            {
                                trans = Connection.BeginTransaction();
                                cmd.Transaction = trans;
                            }
                        }
                        // Progress is reported after every entry, blank ones included, as entries
                        // done out of the list's count.
                        ImportExcel.Instance.changeProgress("正在插入数据", i + 1, sqls.Count);
                    }
                    this.affectRows = rows;
                }
            }
            catch (Exception e)
            {
                // Only the open batch is rolled back; batches committed earlier stay in the
                // database even though the method then returns 0.
                if (trans != null)
                {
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
        /// 执行SQL语句并返回第一行第一列
        /// </summary>
        /// <param name="sql">要执行的sql</param>
        /// <param name="paramsList">命令的参数</param>
        /// <returns>返回查询结果的第一行第一列</returns>
        public object ExecuteScalar(string sql, List<DbParameter> paramsList = null)
        {
            // Stays null if execution throws, and ExecuteScalar also yields null when the query
            // returns no rows.
            object obj = null;

            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                // A missing or closed connection returns the boxed int -1 rather than null.
                return -1;
            }

            try
            {
                using (DbCommand command = this.CreateDbCommand(sql))
                {
                    if (paramsList != null && paramsList.Count > 0)
                    {
                        foreach (DbParameter param in paramsList)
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
        /// 添加参数
        /// </summary>
        /// <param name="name"> 名称 </param>
        /// <param name="value"> 值 </param>
        /// <param name="type"> 参数类型 </param>
        /// <param name="size"> 参数长度/Size </param>
        /// <returns> DbParameter </returns>
        public DbParameter CreateDbParameter(string name, Object value, DbType type, int size = 0)
        {
            // Built by the provider factory, so the result is the provider's own parameter type
            // and matches commands from CreateDbCommand.
            DbParameter para = this.DoCreateDbPamameter();
            para.ParameterName = name;
            para.Value = value;
            para.DbType = type;

            // A size of 0 or less leaves the provider's default size in place.
            if (size > 0)
            {
                para.Size = size;
            }

            return para;
        }

        /// <summary>
        /// 回收Connection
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

        /// <summary>
        /// 执行查询并将结果放入reader中
        /// </summary>
        private void DoQuery(string sql, List<DbParameter> paramsList)
        {
            DbDataReader readerTemp = null;

            // Returns with Reader still null, and nothing logged, when the connection is missing
            // or not open.
            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                return;
            }

            try
            {
                using (DbCommand command = this.CreateDbCommand(sql))
                {
                    if (paramsList != null && paramsList.Count > 0)
                    {
                        foreach (DbParameter param in paramsList)
                        {
                            command.Parameters.Add(param);
                        }
                    }

                    // The command is disposed on leaving the using block, while the returned
                    // reader stays open for the caller to read through Reader.
                    readerTemp = command.ExecuteReader();
                    
                }
                // Assigned only after ExecuteReader succeeds, so a failed query leaves Reader
                // null as ExecuteQuery cleared it.
                reader = readerTemp;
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
        /// 创建DBCommand
        /// </summary>
        /// <param name="sql">执行的SQL语句(文本)</param>
        /// <returns>返回创建一个DBCommand</returns>
        private DbCommand CreateDbCommand(string sql)
        {
            // CommandType is left at its default of Text, so sql must be complete statement text.
            DbCommand command = factory.DbProviderFactory.CreateCommand();            
            command.Connection = this.connection;
            command.CommandText = sql;
            return command;
        }

        /// <summary>
        /// 创建 DbParameter
        /// </summary>
        /// <returns></returns>
        private DbParameter DoCreateDbPamameter()
        {
            return factory.DbProviderFactory.CreateParameter();
        }
    }
}
