// Plain stand-in for Oracle.DataAccess.Client: the members CalraNor's Oracle helper calls.
// There is no Oracle server or driver on this machine, so opening a connection fails with a clear
// message and the callers' own error paths run.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public enum OracleDbType
    {
        Varchar2,
        TimeStamp
    }

    public sealed class OracleConnection : IDisposable
    {
        public const string NO_DRIVER = "No Oracle client is installed: Oracle.DataAccess is a stand-in that opens no connection";

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
            State = ConnectionState.Closed;
        }

        public string ConnectionString { get; private set; }

        public ConnectionState State { get; private set; }

        public void Open()
        {
            // Always throws in this stub. The real OracleConnection.Open connects to the database
            // named in the connection string.
            throw new InvalidOperationException(NO_DRIVER);
        }

        public OracleTransaction BeginTransaction()
        {
            throw new InvalidOperationException(NO_DRIVER);
        }

        public void Close()
        {
            State = ConnectionState.Closed;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class OracleTransaction
    {
        private OracleTransaction()
        {
        }

        /// <summary>
        /// Commit and Rollback do nothing here, unlike a real transaction.
        /// </summary>
        public void Commit()
        {
        }

        public void Rollback()
        {
        }
    }

    public sealed class OracleParameter
    {
        public OracleParameter(string parameterName, OracleDbType type)
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        public string ParameterName { get; private set; }

        public OracleDbType OracleDbType { get; private set; }

        public ParameterDirection Direction { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// Never made: no command runs without a connection.
    /// </summary>
    public abstract class OracleDataReader : DbDataReader
    {
    }

    public sealed class OracleCommand : IDisposable
    {
        private readonly List<OracleParameter> parameters = new List<OracleParameter>();

        public OracleConnection Connection { get; set; }

        public OracleTransaction Transaction { get; set; }

        public string CommandText { get; set; }

        public int ArrayBindCount { get; set; }

        public List<OracleParameter> Parameters
        {
            get { return parameters; }
        }

        public int ExecuteNonQuery()
        {
            throw new InvalidOperationException(OracleConnection.NO_DRIVER);
        }

        public object ExecuteScalar()
        {
            throw new InvalidOperationException(OracleConnection.NO_DRIVER);
        }

        public OracleDataReader ExecuteReader()
        {
            throw new InvalidOperationException(OracleConnection.NO_DRIVER);
        }

        public void Dispose()
        {
        }
    }
}
