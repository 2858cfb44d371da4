/*
 * Keeps one TCP link to a server address. A JsonSocketManager does the socket work, while this
 * class adds a length prefix to outgoing payloads and turns socket callbacks into .NET events.
 * Construction runs Init, which wires the socket callbacks and subscribes to the server time tick,
 * and then tries a first connect. On each tick, a link configured to stay connected that is down
 * is reconnected. Received bytes are decoded as UTF-8 and raised as an EargsJsonMessage keyed
 * "json", and connect and disconnect callbacks are raised as station events.
 */
using CalraNor.Common;
using CalraNor.Common.Eargs;
using CalraNor.Common.Log;
using CalraNor.Bussiness;
using CalraNor.JsonClient.Eargs;
using CalraNor.Views.Common;
using System;
using System.Net;

namespace CalraNor.JsonClient
{
    public class JsonContentClient
    {
        public const int MAX_FRAME_LENGTH = 10 * 1024;
        /// <summary>
        /// These are the sizes of the two length prefixes: SendJsonContent writes a four-byte
        /// big-endian length and SendByteContent writes a single length byte.
        /// </summary>
        public const int FOUR_LENGTH = 4;
        public const int ONE_LENGTH = 1;

        /* 连接上的时候触发 */
        public event EventHandler<EargsClientConnect> OnStationConnectEvent;
        /* 连接断开的时候触发 */
        public event EventHandler<EargsClientDisconnect> OnStationDisconnectEvent;

        public event EventHandler<EargsJsonMessage> OnJsonMessageEvent;

        private string serverIp;
        private int serverPort;
        /// <summary>
        /// Compared with ConstManage.CONST_VALUE_CONN_ALWAYS_YES on every tick; only that value
        /// turns on automatic reconnects.
        /// </summary>
        private string connAlways;
        public string ServerIp
        {
            get { return serverIp; }
        }
        public int ServerPort
        {
            get { return serverPort; }
        }
        private bool isSelected = true;
        public bool IsSelected { get => isSelected; set => isSelected = value; }

        /// <summary>
        /// Display text for the link state, derived from IsConnected on each read.
        /// </summary>
        public string IsConnect
        {
            get
            {
                if (this.IsConnected()) return "已连接";
                return "断开";
            }
        }

        /// <summary>
        /// Stays null when Init rejects the address or throws; every user checks for null, so such
        /// a client never connects or sends.
        /// </summary>
        private JsonSocketManager socketManager = null;

        public JsonContentClient(string ip, int port, string connAlways)
        {
            this.serverIp = ip;
            this.serverPort = port;
            this.connAlways = connAlways;
            // Init must run first because it creates socketManager; without it, ConnectToServer
            // returns at once.
            this.Init();
            this.ConnectToServer();
        }

        /// <summary>
        /// 返回SocketClient是否与服务器的Socket连接
        /// </summary>
        /// <returns>
        /// true : Socket连接
        /// false : 未连接
        /// </returns>
        public bool IsConnected()
        {
            return socketManager != null && socketManager.Connected;
        }

        /// <summary>
        /// 初始化一个SocketClient
        /// </summary>
        public void Init()
        {
            try
            {
                ServerTimeTickManager.Instance.OnServerTimeTickEvent += ServerTimeTickHandler;
                // Blank IPs and ports of 1000 or below are rejected. The tick subscription above
                // is already in place, so the tick handler still runs, but its connect attempts
                // return because socketManager is null.
                if (string.IsNullOrWhiteSpace(this.serverIp) || this.serverPort <= 1000)
                {
                    Logger.LogError("JsonContentClient.Init()", "【JsonContentClient】： Init Error: Invalid Address");
                    return;
                }
                socketManager = new JsonSocketManager(this.serverIp, this.serverPort);
                //调用回调函数
                socketManager.JsonDataReceivedHandler += OnReceivedServerData;
                socketManager.ServerConnectedEvent += OnServerConnectedEvent;
                socketManager.ServerDisconnectedEvent += OnServerDisconnectedEvent;
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonContentClient.Init()", "【JsonContentClient】： Init Error--ex ： " + ex.Message);
            }
        }
        /// <summary>
        /// Stops the reconnects on the tick and disconnects a live connection.
        /// </summary>
        public void ShutDown()
        {
            // Unsubscribing first stops ServerTimeTickHandler from reopening the link after it is
            // closed; for a link that is already down, this is the only step taken.
            ServerTimeTickManager.Instance.OnServerTimeTickEvent -= ServerTimeTickHandler;
            if (!this.IsConnected())
            {
                return;
            }
            if (socketManager == null)
            {
                return;
            }
            socketManager.Disconnect();
        }
        /// <summary>
        /// 连接到Socket服务器
        /// </summary>
        public void ConnectToServer()
        {
            // When already connected the call does nothing, so repeated ticks or calls do not call
            // Connect again.
            if (this.IsConnected())
            {
            }
            else
            {
                if (socketManager == null)
                {
                    return;
                }
                socketManager.Connect();
            }
        }

        /// <summary>
        /// Sends the payload behind a single length byte. Example: a 5-byte payload goes out as 6
        /// bytes, 0x05 followed by the payload.
        /// </summary>
        public void SendByteContent(byte[] sendBuffer)
        {
            byte[] bufferToSend = null;

            if (sendBuffer == null || sendBuffer.Length == 0)
            {
                return;
            }
            if (IsConnected() == false)
            {
                Logger.LogError("JsonContentClient.SendByteContent", "Socket is not connect, SendRequest error");
                return;
            }

            var orginContentLen = sendBuffer.Length;
            // Payloads must be 1–255 bytes long. For a longer one, Convert.ToByte throws
            // OverflowException here, outside the try below, so the exception reaches the caller.
            byte[] lengthbytes = new byte[] { Convert.ToByte(orginContentLen) };
            bufferToSend = new byte[orginContentLen + ONE_LENGTH];
            Array.Copy(lengthbytes, 0, bufferToSend, 0, ONE_LENGTH);
            Array.Copy(sendBuffer, 0, bufferToSend, 1, orginContentLen);

            try
            {
                // Send failures are logged and swallowed; the caller gets no indication.
                socketManager.Send(bufferToSend);
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonContentClient.SendJsonContent", "SCK发送请求时捕获异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Sends the payload behind a four-byte length in network (big-endian) byte order.
        /// </summary>
        public void SendJsonContent(byte[] sendBuffer)
        {
            byte[] bufferToSend = null;

            if (sendBuffer == null || sendBuffer.Length == 0)
            {
                return;
            }
            if (IsConnected() == false)
            {
                Logger.LogError("JsonContentClient.SendJsonContent", "Socket is not connect, SendRequest error");
                return;
            }

            var orginContentLen = sendBuffer.Length;
            // HostToNetworkOrder followed by BitConverter.GetBytes yields big-endian bytes on any
            // host. For example, a 300-byte payload gets the prefix 00 00 01 2C and makes a
            // 304-byte frame.
            int forwordLen = IPAddress.HostToNetworkOrder((int)orginContentLen);
            byte[] lengthbytes = BitConverter.GetBytes(forwordLen);
            bufferToSend = new byte[orginContentLen + FOUR_LENGTH];
            Array.Copy(lengthbytes, 0, bufferToSend, 0, FOUR_LENGTH);
            Array.Copy(sendBuffer, 0, bufferToSend, 4, orginContentLen);

            try
            {
                socketManager.Send(bufferToSend);
            }
            catch (Exception ex)
            {
                Logger.LogError("JsonContentClient.SendJsonContent", "SCK发送请求时捕获异常:" + ex.Message);
            }
        }
        private void ServerTimeTickHandler(object sender, EargsTimeTick e)
        {
            // Runs on every server time tick and reconnects only when connAlways matches the "yes"
            // constant and the link is currently down.
            if (this.connAlways.Equals(ConstManage.CONST_VALUE_CONN_ALWAYS_YES)
                && !this.IsConnected())
            {
                Logger.LogWarn("JsonContentClient.ServerTimeTickHandler", "Server lost connection, try to reconnect.");
                this.ConnectToServer();
            }
        }

        /// <summary>
        /// 服务器数据到达触发的事件
        /// </summary>
        /// <param name="realContent">收到的数据</param>
        private void OnReceivedServerData(byte[] realContent)
        {
            // The whole received buffer is decoded as one UTF-8 string, and the "json" key marks
            // it for handlers of OnJsonMessageEvent.
            string recData = System.Text.Encoding.UTF8.GetString(realContent);
            Logger.LogDebug("JsonProClient.ReceiveMessage", "【JsonContent】： " + recData);

            var args = new EargsJsonMessage("json", recData);
            this.TriggerJsonMessagetEvent(this, args);
        }
        /* 服务器发来连接事件的触发 */
        private void OnServerConnectedEvent()
        {
            this.TriggerStationConnectEvent(this, new EargsClientConnect());
        }
        /* 服务器发来断开连接事件的触发 */
        private void OnServerDisconnectedEvent()
        {
            this.TriggerStationDisconnectEvent(this, new EargsClientDisconnect());
        }
        /// <summary>
        /// Each trigger skips the call when no handler is attached and leaves the actual invocation
        /// to EventHandlerTrigger.
        /// </summary>
        private void TriggerJsonMessagetEvent(object sender, EargsJsonMessage args)
        {
            if (this.OnJsonMessageEvent != null)
            {
                EventHandlerTrigger.TriggerEvent(this.OnJsonMessageEvent, sender, args);
            }
        }
        private void TriggerStationConnectEvent(object sender, EargsClientConnect args)
        {
            if (this.OnStationConnectEvent != null)
            {
                EventHandlerTrigger.TriggerEvent(this.OnStationConnectEvent, sender, args);
            }
        }
        private void TriggerStationDisconnectEvent(object sender, EargsClientDisconnect args)
        {
            if (this.OnStationDisconnectEvent != null)
            {
                EventHandlerTrigger.TriggerEvent(this.OnStationDisconnectEvent, sender, args);
            }
        }
    }
}
