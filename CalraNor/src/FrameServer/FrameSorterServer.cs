/*
 * A SuperSocket server that accepts sorter clients, keeps their sessions by session ID and turns
 * each received frame body into a FrameCommand. ReadConfiguration loads the host, port and thread
 * strategy from keys prefixed with the constructor's key. BuildServer then binds with those
 * values, attaches the session and request handlers and starts a FrameServerRunTask, which
 * performs the actual Start. The thread strategy "single" queues commands to
 * CmdSingleThreadHandler, started by BuildServer, while "multi" passes them to
 * CmdMultiThreadHandler. ShutDown cancels the single-thread task when present, stops the server
 * and cancels the run task.
 */
using CalraNor.Common;
using CalraNor.Common.Log;
using CalraNor.Common.Threads;
using CalraNor.Common.Threads.Impl;
using CalraNor.FrameServer.Eargs;
using SuperSocket.SocketBase;
using SuperSocket.SocketBase.Protocol;
using System;
using System.Collections.Generic;

namespace CalraNor.FrameServer
{
    /// <summary>
    /// 服务端类
    /// </summary>
    public class FrameSorterServer
        : AppServer<FrameAppSession, BinaryRequestInfo>
    {
        #region 定义
        /// <summary>
        /// 配置文件中服务器IP配置名
        /// </summary>
        private const String SERVER_REMOTE_IP_KEY = "ServerLocalIp";
        /// <summary>
        /// 配置文件中服务器端口配置名
        /// </summary>
        private const String SERVER_REMOTE_PORT_KEY = "ServerLocalPort";
        /// <summary>
        /// 配置文件中线程策略配置名
        /// </summary>
        private const String SERVER_THREAD_STRATEGY = "ServerThreadStrategy";
        /// <summary>
        /// 服务器线程策略 单线程 配置值
        /// </summary>
        private const String SERVER_THREAD_STRATEGY_SINGLE = "single";
        /// <summary>
        /// 服务器线程策略 多线程 配置值
        /// </summary>
        private const String SERVER_THREAD_STRATEGY_MULTI = "multi";
        #endregion

        #region 事件定义
        /// <summary>
        /// Raised only after the session has been added to sorterSessions and logged.
        /// </summary>
        public event EventHandler<EargsSessionConnected> OnClientConnectedEvent;
        /// <summary>
        /// Raised only after the session has been removed from sorterSessions and logged.
        /// </summary>
        public event EventHandler<EargsSessionClosed> OnClientClosedEvent;
        #endregion

        #region 数据
        /// <summary>
        /// 服务端程序启动和监控任务
        /// </summary>
        private FrameServerRunTask serverRunTask;
        /// <summary>
        /// 服务器IP
        /// </summary>
        private string serverHost = "127.0.0.1";
        /// <summary>
        /// 服务器端口
        /// </summary>
        private int serverPort = 8689;
        /// <summary>
        /// 服务器线程策略
        /// </summary>
        private string threadStrategy = "";
        /// <summary>
        /// 客户端会话连接
        /// </summary>
        private Dictionary<string, FrameAppSession> sorterSessions = new Dictionary<string, FrameAppSession>();
        /// <summary>
        /// 服务端标识
        /// </summary>
        private string serverKey = "";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="key">服务端标识</param>
        public FrameSorterServer(string key)
            : base(new SuperSocket.SocketBase.Protocol.DefaultReceiveFilterFactory<FrameReceiverFilter, BinaryRequestInfo>())
        {
            // The key becomes a prefix for config keys. For example, key "A" reads
            // "AServerLocalIp", "AServerLocalPort" and "AServerThreadStrategy".
            serverKey = key;
        }
        #endregion

        #region 操作赋值
        /// <summary>
        /// 从配置文件中读取属性值
        /// </summary>
        public void ReadConfiguration()
        {
            string strMethodFlag = "FrameSorterServer.ReadConfguration";
            try
            {
                //读取IP和端口
                ServerHost = ConfigHelper.GetConfigString(serverKey + SERVER_REMOTE_IP_KEY);
                // If one read throws, the later reads in the try are skipped and keep their
                // earlier values; for example, threadStrategy then stays "", and no received frame
                // is forwarded.
                ServerPort = ConfigHelper.GetConfigInt(serverKey + SERVER_REMOTE_PORT_KEY);

                //读取服务信息
                threadStrategy = ConfigHelper.GetConfigString(serverKey + SERVER_THREAD_STRATEGY);
            }
            catch (Exception ex)
            {
                Logger.LogError(strMethodFlag, "【FrameServer】： Read Configuration Failed : Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// 建立服务器：在ServerHost/ServerPort上监听，挂接会话与命令处理，启动服务监控任务
        /// （单线程策略时同时启动命令处理任务）
        /// </summary>
        public void BuildServer()
        {
            // Setup takes ServerHost and ServerPort as they are now, so ReadConfiguration has to
            // run before this for configured values to apply. The handlers are attached before the
            // run task calls Start.
            Setup(ServerHost, ServerPort);
            NewSessionConnected += FrameServerNewSessionConnected;
            SessionClosed += FrameSessionClosed;
            NewRequestReceived += FrameServerNewRequestReceived;

            // The comparison is exact and case-sensitive, so "Single" does not select this branch.
            if (threadStrategy.Equals(SERVER_THREAD_STRATEGY_SINGLE))
            {
                // The single-thread handler is started only for this strategy;
                // FrameServerNewRequestReceived feeds it through the static OfferCommand.
                ServiceManager.Instance.CurrentExecutor.Execute(new CmdSingleThreadHandler());
            }

            // The run task is created after Setup, so its name carries the port that was bound.
            serverRunTask = new FrameServerRunTask(this);
            ServiceManager.Instance.CurrentExecutor.Execute(serverRunTask);
        }

        /// <summary>
        /// 关闭服务器
        /// </summary>
        public void ShutDown()
        {
            // The single-thread task is looked up by name. The null check covers a task that ends
            // between the running check and the lookup.
            if (threadStrategy.Equals(SERVER_THREAD_STRATEGY_SINGLE))
            {
                //分拣单线程执行策略
                if (ServiceManager.Instance.IsTaskRunning("CommandSingleThreadHandler"))
                {
                    IServiceTask task = ServiceManager.Instance.CurrentExecutor.GetTaskByName("CommandSingleThreadHandler");
                    if (task != null)
                    {
                        task.CancelTask();
                    }
                }
            }

            Stop();

            if (serverRunTask != null)
            {
                if (serverRunTask.IsRunning)
                {
                    serverRunTask.CancelTask();
                }
            }
        }

        /// <summary>
        /// 获取当前客户端会话总数
        /// </summary>
        /// <returns></returns>
        public int GetSessionCount()
        {
            // This counts the sessions added on connect and not yet removed on close;
            // FrameServerRunTask logs this number.
            return sorterSessions.Count;
        }
        #endregion

        #region 属性
        /// <summary>
        /// Changing this after BuildServer does not move the listener, because Setup has already
        /// used the value.
        /// </summary>
        public string ServerHost
        {
            get { return serverHost; }
            set { serverHost = value; }
        }

        /// <summary>
        /// FrameServerRunTask reads this once, for its name, and again for every session-count log
        /// line.
        /// </summary>
        public int ServerPort
        {
            get { return serverPort; }
            set { serverPort = value; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; the connect and close handlers change it under
        /// lock(sorterSessions).
        /// </summary>
        public Dictionary<string, FrameAppSession> SorterSessions
        {
            get { return sorterSessions; }
        }
        #endregion

        #region 事件触发
        private void TriggerClientConnectedEvent(FrameAppSession session)
        {
            // The args object is built only when someone has subscribed.
            if (OnClientConnectedEvent != null)
            {
                var eargs = new EargsSessionConnected(session);
                EventHandlerTrigger.TriggerEvent(OnClientConnectedEvent,this,eargs);
            }
        }

        private void TriggerClientClosedEvent(FrameAppSession session)
        {
            if (OnClientClosedEvent != null)
            {
                var eargs = new EargsSessionClosed(session);
                EventHandlerTrigger.TriggerEvent(OnClientClosedEvent, this, eargs);
            }
        }
        #endregion

        #region SUPERSOCKET服务端自定义属性处理
        /// <summary>
        /// 关闭会话
        /// </summary>
        /// <param name="session"></param>
        /// <param name="reason"></param>
        private void FrameSessionClosed(FrameAppSession session, CloseReason reason)
        {
            try
            {
                // A null session is ignored, with no log and no event.
                if (session == null)
                {
                    return;
                }
                string sessionId = session.SessionID;

                // Dictionary.Remove returns false for a key that is not there, so closing a
                // session that was never registered does not throw.
                lock (sorterSessions) { sorterSessions.Remove(sessionId); }

                // An exception from here on is caught and logged, and OnClientClosedEvent is not
                // raised for that session.
                String remoteIP = session.RemoteEndPoint.Address.ToString();
                int remotePort = session.RemoteEndPoint.Port;
                Logger.LogInfo("FrameSessionClosed", "【FrameServer】： Client session : " + remoteIP + ":" + remotePort + " closed");

                TriggerClientClosedEvent(session);
            }
            catch (Exception ex)
            {
                Logger.LogError("FrameSorterServer", "【FrameServer】： Close Session Failed : " + ex.Message);
            }
        }

        /// <summary>
        /// 新会话事件
        /// </summary>
        /// <param name="session"></param>
        private void FrameServerNewSessionConnected(FrameAppSession session)
        {
            try
            {
                // A fixed six-byte frame is sent to every new client before the session is
                // registered. If Send throws, the session is neither stored nor announced.
                byte[] bytes = { 0x05, 0x02, 0x01, 0xFF, 0x00, 0x01 };
                session.Send(bytes, 0, bytes.Length);

                string sessionId = session.SessionID;

                // A repeated SessionID makes Add throw; the catch logs it, and the connected event
                // is not raised.
                lock (sorterSessions) { sorterSessions.Add(sessionId, session); }


                String remoteIP = session.RemoteEndPoint.Address.ToString();
                int remotePort = session.RemoteEndPoint.Port;
                Logger.LogInfo("FrameServerNewSessionConnected", "【FrameServer】： Client session : " + remoteIP + ":" + remotePort + " connected");


                TriggerClientConnectedEvent(session);
            }
            catch (Exception ex)
            {
                Logger.LogError("FrameSorterServer", "【FrameServer】： Close Session Failed : " + ex.Message);
            }
        }

        /// <summary>
        /// 新命令接收事件
        /// </summary>
        /// <param name="session"></param>
        /// <param name="requestInfo"></param>
        private void FrameServerNewRequestReceived(FrameAppSession session, BinaryRequestInfo requestInfo)
        {
            // Null requests and empty bodies are dropped without logging.
            if (requestInfo == null)
            {
                return;
            }

            if(requestInfo.Body == null || requestInfo.Body.Length == 0)
            {
                return;
            }

            // The body excludes the length byte that FrameReceiverFilter strips. So when
            // FrameDecoderManager.DecodeFrameCommand reads Content[2], it gets the third byte
            // after the header.
            FrameCommand command = new FrameCommand();
            command.Session = session;
            command.Content = requestInfo.Body;

            // Any other value, including the default "", silently drops the command.
            if (threadStrategy.Equals(SERVER_THREAD_STRATEGY_SINGLE))
            {
                //单线程服务器线程策略，将命令存储命令缓存队列中
                CmdSingleThreadHandler.OfferCommand(command);
            }
            else if (threadStrategy.Equals(SERVER_THREAD_STRATEGY_MULTI))
            {
                //多线程服务器线程策略，交由多线程处理器处理命令
                CmdMultiThreadHandler.Instance.HandleRawCommand(command);
            }
        }

        #endregion
    }
}
