/*
 * Builds Oracle connections, commands, input parameters and operator objects from a single stored
 * connection string. Each CreateCommand or CreateOracleOperator call opens its own new connection
 * through CreateDbConnection. Open failures are logged and surface as null rather than as
 * exceptions. Init must be called first, since it is the only place the connection string is set.
 */
using Oracle.DataAccess.Client;
using CalraNor.Common.Database.Factory;
using CalraNor.Common.Log;
using System;
using System.Data;

namespace CalraNor.Common.Database.Oracle
{
    /// <summary>
    /// 数据库访问层
    /// </summary>
    public class OracleOperatorFactory : IFactory
    {
        #region member fields...

        private string connectionString;

        #endregion

        #region member functions...

        /// <summary>
        /// 数据库访问层初始化方法
        /// </summary>
        /// <param name="_connectionString">数据库连接字符串</param>
        /// <param name="_provider">数据提供程序</param>
        /// <param name="_poolName">连接池名称</param>
        public void Init(string _connectionString, string _provider, string _poolName)
        {
            // Only the connection string is kept; the provider and pool name arguments are not
            // used.
            connectionString = _connectionString;
        }

        /// <summary>
        /// 创建数据库连接
        /// </summary>
        /// <returns></returns>
        private OracleConnection CreateDbConnection()
        {
            OracleConnection conn = new OracleConnection(connectionString);
            if (null == conn)
                return conn;
            // Opening happens here, so every connection handed out is already open. If Open
            // throws, the error is logged and null is returned in place of the connection.
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Logger.LogError("CreateOracleConnection", "【Database】： Catch an exception : " + ex.Message);
                conn = null;
            }
            return conn;
        }

        /// <summary>
        /// create database command object
        /// </summary>
        /// <param name="sql">SQL string statement</param>
        /// <returns></returns>
        public OracleCommand CreateCommand(string sql)
        {
            try
            {
                // If opening failed, conn is null and the command is still returned with that null
                // connection. Nothing in this class closes the connection, so whoever uses the
                // command owns it.
                OracleConnection conn = CreateDbConnection();

                OracleCommand command = new OracleCommand();
                command.Connection = conn;
                command.CommandText = sql;

                return command;
            }
            catch (Exception ex)
            {
                Logger.LogError("CreateOracleCommand", "【Database】： Catch an exception : " + ex.Message);
            }
            return null;
        }

        /// <summary>
        ///  create database parameter object
        /// </summary>
        /// <param name="fildName">parameter of the column name</param>
        /// <param name="type">Data types</param> 
        /// <param name="values">assignment</param>
        /// <returns></returns>
        public OracleParameter CreateOracleParameter(string fildName, OracleDbType type, object values)
        {
            OracleParameter oracleParameter = new OracleParameter(fildName, type);
            // Every parameter built here is input-only, and the value is assigned exactly as
            // passed in.
            oracleParameter.Direction = ParameterDirection.Input;
            oracleParameter.Value = values;
            return oracleParameter;
        }

        /// <summary>
        /// create DbOperator object
        /// </summary>
        /// <returns>DbOperator</returns>
        public OracleOperator CreateOracleOperator()
        {
            OracleOperator dbOperator = null;
            try
            {
                OracleConnection conn = CreateDbConnection();

                // Null comes back both when opening failed and when the connection is not in the
                // Open state, so callers must check the result before use.
                if (null == conn || conn.State != ConnectionState.Open)
                    return dbOperator;

                // The operator receives this factory together with the already-open connection.
                dbOperator = new OracleOperator(this, conn);
            }
            catch (Exception ex)
            {
                Logger.LogError("CreateDbOperator", "【Database】： Catch an exception : " + ex.Message);
            }
            return dbOperator;
        }

        /// <summary>
        /// 关闭数据库访问层
        /// </summary>
        public void ShutDown()
        {

        }

        #endregion
    }
}
