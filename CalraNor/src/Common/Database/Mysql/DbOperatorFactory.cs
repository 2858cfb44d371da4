/*
 * Creates DbOperator instances, each wrapping a newly opened connection from the provider factory
 * configured by Init. Init must run first: it stores the connection string and pool name and
 * resolves the provider. If that resolution fails, the error is only logged, and later
 * CreateDbOperator calls return null. Get and release notifications are dispatched to their event
 * handlers on the thread pool.
 */
using System;
using System.Threading;
using System.Data.Common;
using System.Data;
using CalraNor.Common.Log;
using CalraNor.Common.Database.Bean;
using CalraNor.Common.Database.Eargs;
using CalraNor.Common.Database.Factory;

namespace CalraNor.Common.Database.Mysql
{
	public class DbOperatorFactory : IFactory
	{
		public event EventHandler<EargsGetDbOperator> OnGetDbOperatorEvent;
		public event EventHandler<EargsReleaseDbOperator> OnReleaseDbOperatorEvent;

		private string connectionString;

		private string dbProvider;

		private string poolName;

		private DbProviderFactory dbProviderFactory;

		public void Init(string _connectionString, string _provider, string _poolName)
		{
			this.connectionString = _connectionString;
			this.dbProvider = _provider;
			this.poolName = _poolName;
			try
			{
				// GetFactory throws for an unknown provider name; the factory then stays null and
				// CreateDbConnection throws, which CreateDbOperator catches.
				this.dbProviderFactory = DbProviderFactories.GetFactory(dbProvider);
			}
			catch (Exception exp)
			{
				Logger.LogError("DbConnPool", exp.Message);
			}
		}

		private DbConnection CreateDbConnection()
		{
			DbConnection conn = dbProviderFactory.CreateConnection();
			if (conn == null)
			{
				return conn;
			}
			try
			{
				conn.ConnectionString = connectionString;
				// A failure to open is logged and returns null instead of throwing.
				conn.Open();
			}
			catch (Exception exp)
			{
				Logger.LogError("CreateDbConnection", "【Database】： Catch an exception : " + exp.Message);
				conn = null;
			}
			return conn;
		}

		public void ShutDown()
		{

		}

		/// <summary>
		/// 创建DBOperator
		/// </summary>
		/// <returns></returns>
		public DbOperator CreateDbOperator()
		{

			DbOperator dbOp = null;
			try
			{
				DbConnection conn = CreateDbConnection();
				// Callers get null unless an open connection was made; an operator is built only
				// around an open connection.
				if (conn == null || conn.State != ConnectionState.Open)
				{
					return dbOp;
				}
				dbOp = new DbOperator(this, conn);

				// The name is DBOP- followed by the pool name, so every operator from one factory
				// shares it.
				dbOp.Name = "DBOP-" + this.poolName;

			}
			catch (Exception exp)
			{
				Logger.LogError("CreateDbOperator", "【Database】： Catch an exception : " + exp.Message);
			}

			return dbOp;
		}

		public string PoolName
		{
			get { return poolName; }
		}

		private void TriggerGetOperatorEvent(String operatorName)
		{
			try
			{
				// Handlers are queued on the thread pool, so they run on another thread after this
				// method returns; with no subscribers, nothing is queued.
				if (OnGetDbOperatorEvent != null)
				{
					ThreadPool.QueueUserWorkItem(DoTriggerGetOperatorEvent, operatorName);
				}
			}
			catch (Exception exp)
			{
				Logger.LogError("TriggerGetOperatorEvent", "Catch an exception :" + exp.Message);
			}
		}

		private void DoTriggerGetOperatorEvent(object operatorNameObj)
		{
			String operatorName = operatorNameObj as String;
			EargsGetDbOperator eargs = new EargsGetDbOperator();
			eargs.OperatorName = operatorName;

			EventHandlerTrigger.TriggerEvent(OnGetDbOperatorEvent, this, eargs);
		}

		private void TriggerReleaseOperatorEvent(String operatorName)
		{
			try
			{
				if (OnReleaseDbOperatorEvent != null)
				{
					ThreadPool.QueueUserWorkItem(DoTriggerReleaseOperatorEvent, operatorName);
				}
			}
			catch (Exception exp)
			{
				Logger.LogError("TriggerReleaseOperatorEvent", "Catch an exception :" + exp.Message);
			}
		}

		private void DoTriggerReleaseOperatorEvent(object operatorNameObj)
		{
			String operatorName = operatorNameObj as String;
			EargsReleaseDbOperator eargs = new EargsReleaseDbOperator();
			eargs.OperatorName = operatorName;

			EventHandlerTrigger.TriggerEvent(OnReleaseDbOperatorEvent, this, eargs);
		}

		public DbProviderFactory DbProviderFactory
		{
			get { return dbProviderFactory; }
		}

	}
}
