/*
 * TCP client for one IPv4 endpoint that receives length-prefixed frames and hands each frame body
 * to subscribers. Connect opens the socket synchronously under a lock, then posts a single receive
 * backed by a 1024-byte slice from a JsonBufferManager. Each completed receive appends its bytes
 * to receiveContentList, cuts out whole frames, dispatches each on the thread pool and posts the
 * next receive. A zero-byte read, a socket error or a negative length goes to ProcessError, which
 * closes the socket, returns the slice and raises ServerDisconnectedEvent.
 */
using CalraNor.Common.Log;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
namespace CalraNor.JsonClient
{
    internal class JsonSocketManager : IDisposable
    {
        public delegate void OnJsonDataReceived(byte[] receiveBuff);
        public delegate void OnServerConnected();
        public delegate void OnServerDisconnected();

        /// <summary>
        /// Receives one frame body, without its 4-byte prefix, on a thread-pool thread.
        /// </summary>
        public event OnJsonDataReceived JsonDataReceivedHandler;
        /// <summary>
        /// Raised on the thread calling Connect while socketLock is held, after the first receive
        /// has already been posted.
        /// </summary>
        public event OnServerConnected ServerConnectedEvent;
        public event OnServerDisconnected ServerDisconnectedEvent;

        public bool Connected
        {
            get
            {
                // False before the first Connect, while clientSocket is still null.
                return clientSocket != null && clientSocket.Connected;
            }
        }

        /// <summary>
        /// Size of the single receive slice. The buffer manager gets 2048 bytes, so it holds two
        /// such slices.
        /// </summary>
        private const int BuffSize = 1024;//缓冲大小
        private Socket clientSocket;
        private IPEndPoint serverEndPoint;

        /// <summary>
        /// buffer管理器
        /// </summary>
        private JsonBufferManager bufferManager;

        /// <summary>
        /// 原始报文缓存
        /// </summary>
        private List<Byte> receiveContentList;

        /// <summary>
        /// 维护一套就OK
        /// </summary>
        private JsonSocketEventArgs receiveEventArgs;

        /// <summary>
        /// Only Connect takes this lock; Send, Disconnect and the receive path do not.
        /// </summary>
        private object socketLock = new object(); // 锁内socket对象
        internal JsonSocketManager(string ip, int port)
        {
            // IPAddress.Parse throws FormatException for anything but a literal address, so host
            // names fail here at construction.
            this.serverEndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
        }

        /// <summary>
        /// 连接服务端
        /// </summary>
        internal void Connect()
        {
            lock (socketLock)
            {
                // Calling Connect on a live socket does nothing.
                if (Connected)
                {
                    return;
                }
                DoConnect();
            }
        }

        /// <summary>
        /// 中断与服务端的连接
        /// </summary>
        internal void Disconnect()
        {
            //释放资源代码
            clientSocket.Disconnect(false);
        }

        /// <summary>
        /// 执行连接
        /// </summary>
        private void DoConnect()
        {
            string logKey = "JsonSocketManager.DoConnect";
            try
            {
                //实例化套接字(IP4寻找地址,流式传输,TCP协议)
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                //还可以设置其他参数  
                clientSocket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.Debug, true);
                //连接到服务端
                clientSocket.Connect(this.serverEndPoint);
                // Socket.Connect throws on failure, so a refused or unreachable server ends in the
                // catch below rather than in the else branch.
                if (clientSocket.Connected)
                {

                    Logger.LogInfo(logKey, "Socket connected to server --【" + serverEndPoint.Address + "】");

                    // Socket连接到服务器成功
                    InitAsyncEventArgs();

                    //执行连接事件
                    if (ServerConnectedEvent != null)
                    {
                        // Raised only after InitAsyncEventArgs has posted the receive, so data may
                        // already be arriving when handlers run.
                        ServerConnectedEvent();
                    }
                }
                else
                {
                    Logger.LogWarn(logKey, "【JsonAccessClient】： Socket connected failed.");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(null, "【JsonAccessClient】： Socket connecting exception : " + ex.Message);
            }
        }

        /// <summary>
        /// 初始化异步操作事件
        /// (每一个TCP连接都需要有一个SocketAsyncEventArgs实例)
        /// </summary>
        private void InitAsyncEventArgs()
        {
            try
            {
                // A new manager is created per connection. Its first SetBuffer call hands out
                // offset 0 with length 1024.
                bufferManager = new JsonBufferManager(2048, BuffSize);

                bufferManager.InitBuffer();
                // A fresh list is created per connection, so bytes of a partial frame from an
                // earlier connection are dropped.
                receiveContentList = new List<byte>();

                receiveEventArgs = new JsonSocketEventArgs();

                receiveEventArgs.Completed += IOCompleted; //完成事件

                //对象关联当前Socket
                receiveEventArgs.UserToken = clientSocket;
                receiveEventArgs.ArgsTag = 0;
                bufferManager.SetBuffer(receiveEventArgs);
                //开启异步监听
                bool result = clientSocket.ReceiveAsync(receiveEventArgs);
                // ReceiveAsync returns false when it completed synchronously. Completed is then
                // not raised, so the result is processed here.
                if (!result)
                {
                    ProcessReceive(receiveEventArgs);
                }
            }
            catch (Exception ex)
            {
                Common.Log.Logger.LogError("JsonSocketManager.InitAsyncEventArgs", "Catch an exception:" + ex.Message);
            }
        }

        /// <summary>
        /// 用于之后异步抛出完成事件用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IOCompleted(object sender, SocketAsyncEventArgs e)
        {
            try
            {
                JsonSocketEventArgs socketEventArgs = (JsonSocketEventArgs)e;
                switch (e.LastOperation)
                {
                    case SocketAsyncOperation.Receive:
                        ProcessReceive(e);
                        break;
                    // No asynchronous send is ever posted; Send uses the blocking Socket.Send.
                    case SocketAsyncOperation.Send:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("IOCompleted", "Catch an exception : " + ex.Message);
            }
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="e"></param>
        private void ProcessReceive(SocketAsyncEventArgs e)
        {
            try
            {
                // read the data sent by the server
                Socket socket = (Socket)e.UserToken;

                //接收服务端数据    
                if (e.BytesTransferred > 0 && e.SocketError == SocketError.Success)
                {
                    #region 解定长包头实现

                    //报文内容
                    byte[] contentByte = new byte[e.BytesTransferred];
                    Array.Copy(e.Buffer, e.Offset, contentByte, 0, e.BytesTransferred);

                    lock (receiveContentList)
                    {
                        receiveContentList.AddRange(contentByte);
                    }
                    // A frame is a 4-byte length in network byte order followed by that many body
                    // bytes. For example, with 12 bytes queued and a prefix of 00 00 00 05, bytes
                    // 4 to 8 become a frame, 9 bytes are removed and 3 remain, which ends the
                    // loop. A leftover of exactly 4 bytes, such as a header for an empty body,
                    // also waits for the next receive, because the loop continues only above 4.
                    do
                    {
                        //如果buf已够长度
                        if (receiveContentList.Count < 4)
                            break;
                        //由最开始的定长4字节可知报文【内容长度】
                        byte[] lenBytes = receiveContentList.GetRange(0, 4).ToArray();
                        int lenInt = BitConverter.ToInt32(lenBytes, 0);
                        int bodyLen = IPAddress.NetworkToHostOrder(lenInt);
                        // A prefix with its top bit set, such as 80 00 00 00, reads as negative.
                        // The connection is torn down and, because of the return, no further
                        // receive is posted.
                        if (bodyLen < 0)
                        {
                            Logger.LogError("ProcessReceive", "Invalid message length : " + bodyLen);
                            ProcessError(e);
                            return;
                        }

                        #region  具体操作
                        //如果内容部分buf相当于长度尚不够
                        //说明收到的报文中含有【内容头】
                        //此时需 break，否则会触发do while 死循环
                        if (bodyLen > receiveContentList.Count - 4)
                            break;
                        //如果不断粘包
                        byte[] contentBytes = receiveContentList.GetRange(4, bodyLen).ToArray();
                        lock (receiveContentList)
                        {
                            // Removes the prefix plus the body, so the next frame starts at index
                            // 0.
                            receiveContentList.RemoveRange(0, bodyLen + 4);
                        }

                        //开启新线程处理接收到的报文
                        HandleReceiveEvent(contentBytes);

                        #endregion
                    } while (receiveContentList.Count > 4);

                    #endregion

                    //为接收下一段数据，投递接收请求     
                    bool willRaiseEvent = socket.ReceiveAsync(e);
                    // The same args object and buffer slice are reused for every receive. A
                    // synchronous completion is handled by a direct recursive call.
                    if (!willRaiseEvent)
                    {
                        ProcessReceive(e);
                    }
                }
                else
                {
                    // Zero bytes means the server closed the connection; a SocketError other than
                    // Success means the receive failed.
                    ProcessError(e);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("ProcessReceive", "Catch an exception : " + ex.Message);
            }
        }

        /// <summary>
        /// 异步接收的错误处理器 如果接收到的数据字节为0则说明连接即将关闭
        /// </summary>
        /// <param name="e"></param>
        private void ProcessError(SocketAsyncEventArgs e)
        {
            Socket socket = (Socket)e.UserToken;
            if (socket.Connected)
            {
                try
                {
                    try
                    {
                        socket.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("JsonSocketManager.ProcessError", "Catch an exception : " + ex.Message);
                    }
                }
                finally
                {
                    if (socket.Connected)
                    {
                        socket.Close();
                    }
                }
            }
            //释放资源  
            if (receiveEventArgs != null)
            {
                // Delegate equality lets this new wrapper remove the handler added in
                // InitAsyncEventArgs.
                receiveEventArgs.Completed -= new EventHandler<SocketAsyncEventArgs>(IOCompleted);
            }

            // Returns the slice offset to the manager's free stack and clears the buffer on the
            // args object.
            bufferManager.FreeBuffer(receiveEventArgs);
            if (ServerDisconnectedEvent != null)
            {
                ServerDisconnectedEvent();
            }
        }


        /// <summary>
        /// 发送信息
        /// </summary>
        /// <param name="sendBuffer"></param>
        internal void Send(byte[] sendBuffer)
        {
            // Data sent while disconnected is dropped without an error or a log entry.
            if (clientSocket != null && clientSocket.Connected)
            {
                clientSocket.Send(sendBuffer);
            }
        }

        private void DoDispatchEvent(Object contentObj)
        {
            byte[] receContent = (byte[])contentObj;
            JsonDataReceivedHandler(receContent);
        }

        /// <summary>
        /// 处理接收报文事件
        /// </summary>
        ///<param name="buff">接收报文字节数组</param>
        private void HandleReceiveEvent(byte[] buff)
        {
            // With no subscriber, the frame is discarded.
            if (JsonDataReceivedHandler == null || buff == null)
            {
                return;
            }
            try
            {
                // Each frame is queued separately, so handlers for consecutive frames can run
                // concurrently and out of order.
                ThreadPool.QueueUserWorkItem(new WaitCallback(DoDispatchEvent), buff);
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonSocketManager.HandleReceiveEvent", "Catch an exception when process raw received buffer" + ex.Message);
            }
        }

        /// <summary>
        /// Dispose资源，关闭Socket通道
        /// </summary>
        public void Dispose()
        {
            if (clientSocket.Connected)
            {
                clientSocket.Close();
            }
        }
    }
}
