namespace CalraNor.NetClient
{
    /// <summary>
    /// A link to one server. Handlers added to it receive the incoming bytes, and open and close
    /// events go to the callbacks registered here.
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// 获取唯一的标识ID
        /// </summary>
        /// <returns></returns>
        string GetId();

        /// <summary>
        /// Returns whether the send went through, so a false result has to be handled by the
        /// caller.
        /// </summary>
        bool Send(byte[] sendBuffer);

        /// <summary>
        /// 添加handler对象
        /// </summary>
        /// <param name="handler"></param>
        void AddHandler(IStreamHandler handler);

        /// <summary>
        /// 注册连接时间
        /// </summary>
        void RegisterConnectedEvent(ConnectionDefines.OnConnectionOpen openHandler);

       
        /// <summary>
        /// 移除连接事件
        /// </summary>
        /// <param name="openHandler"></param>
        void RemoveConnectdEvent(ConnectionDefines.OnConnectionOpen openHandler);

        /// <summary>
        /// 注册关闭连接事件
        /// </summary>
        /// <param name="closeHandler"></param>
        void RegisterClosedEvent(ConnectionDefines.OnConnectionClose closeHandler);

        /// <summary>
        /// 移除关闭连接事件
        /// </summary>
        /// <param name="closeHandler"></param>
        void RemoveClosedEvent(ConnectionDefines.OnConnectionClose closeHandler);
    }
}
