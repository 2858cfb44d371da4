namespace CalraNor.Common.Database.Factory
{
    /// <summary>
    /// Init takes a pool name as well as the connection string and provider, so one factory can set
    /// up more than one named pool; ShutDown releases them.
    /// </summary>
    public interface IFactory
    {
        /// <summary>
        /// 连接池的初始化
        /// </summary>
        /// <param name="ConnectionStrPost"></param>
        void Init(string _connectionString, string _provider,string _poolName);
        /// <summary>
        /// 销毁数据库连接资源
        /// </summary>
        void ShutDown();
    }
}
