namespace CalraNor.NetClient
{
    /// <summary>
    /// 工厂类
    /// </summary>
    public interface IConnStreamLineFactory
    {
        /// <summary>
        ///  建立连接响应链
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="monitor"></param>
        void BuildStreamLine(IConnection connection, IStreamHandler monitor);
    }
}
