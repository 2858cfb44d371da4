/*
 * Wraps ConnBootStrap as an IConnection with optional automatic reconnection and a chain of stream
 * decoders. Init creates the bootstrap and subscribes to its events. Received chunks go to the
 * first handler added with AddHandler, which passes frames along the chain. Connect and disconnect
 * notifications are re-raised to delegates registered here, with this connection as sender. With
 * autoConnect, each server time tick reconnects a dropped socket unless ShutdownConnection set
 * closedStatus; without it, ActiveConnection connects directly.
 */
using CalraNor.Common.Eargs;
using CalraNor.Common.Log;
using CalraNor.NetClient.Eargs;
using System;
using System.Collections.Generic;
using System.Text;

namespace CalraNor.NetClient
{
    public class StreamConnection: IConnection
    {
        private object connectionLock = new object();

		private ConnectionDefines.OnConnectionOpen ConnectionOpenEvent;
        private ConnectionDefines.OnConnectionClose ConnectionCloseEvent;

        private string serverIp;
        public string ServerIp
        {
            get { return this.serverIp; }
            set { this.serverIp = value; }
        }
        private int serverPort;
        public int ServerPort
        {
            get { return this.serverPort; }
            set { this.serverPort = value; }
        }
        /// <summary>
        /// Set by ShutdownConnection and cleared by ActiveConnection. It starts false, so with
        /// autoConnect the tick handler begins reconnecting right after Init.
        /// </summary>
        private bool closedStatus;
        /// <summary>
        /// Chosen once in Init; selects tick-driven reconnects over the direct connect in
        /// ActiveConnection.
        /// </summary>
        private bool autoConnect;

        private ConnBootStrap bootStrap;

		/// <summary>
		/// Handlers in the order added, kept so AddHandler can find the tail of the chain.
		/// </summary>
		private List<IStreamHandler> streamDecoders = new List<IStreamHandler>();
		/// <summary>
		/// Head of the decoder chain; receives every raw chunk.
		/// </summary>
		private IStreamHandler nextHandler;

        /// <summary>
        /// False until Init has created the bootstrap and a connect has succeeded.
        /// </summary>
        public bool Connected
        {
            get
            {
                return (this.bootStrap != null && this.bootStrap.Connected);
            }
        }

        public StreamConnection(string printerIP, int printerPort)
        {
            this.serverIp = printerIP;
            this.serverPort = printerPort;
        }
        /// <summary>
        /// The tick subscription is made before the address check. With autoConnect it therefore
        /// stays in place even when Init returns without a bootstrap, and the tick handler then
        /// stops at its null check. Blank IPs and ports of 1000 or below are rejected: port 9100
        /// passes, port 80 fails.
        /// </summary>
        public void Init(bool autoConn)
        {
            try
            {
                this.autoConnect = autoConn;
                if (this.autoConnect)
                {
                    CalraNor.Bussiness.ServerTimeTickManager.Instance.OnServerTimeTickEvent += this.OnTimeTickHandler;
                }
                if (string.IsNullOrWhiteSpace(this.serverIp) || this.serverPort <= 1000)
                {
                    Logger.LogError("StreamConnection.Init", "Init Error: Invalid Address");
                    return;
                }
                this.bootStrap = new ConnBootStrap(this.serverIp, this.serverPort);
                this.bootStrap.ReceivedMessageEvent += this.OnReceivedServerData;
                this.bootStrap.ServerConnectedEvent += this.OnConnectedEvent;
                this.bootStrap.ServerDisconnectedEvent += this.OnDisconnectedEvent;

            }
            catch (Exception ex)
            {
                Logger.LogError("StreamConnection.Init", "Init Error--ex ： " + ex.Message);
                
            }
        }
        /// <summary>
        /// Only detaches from the tick and bootstrap events. The socket is left open;
        /// ShutdownConnection closes it.
        /// </summary>
        public void ShutDown()
        {
            string sourceName = "StreamConnection.ShutDown";
            try
            {
                if (this.autoConnect)
                {
                    CalraNor.Bussiness.ServerTimeTickManager.Instance.OnServerTimeTickEvent -= this.OnTimeTickHandler;
                }
                if (this.bootStrap != null)
                {
                    this.bootStrap.ReceivedMessageEvent -= this.OnReceivedServerData;
                    this.bootStrap.ServerConnectedEvent -= this.OnConnectedEvent;
                    this.bootStrap.ServerDisconnectedEvent -= this.OnDisconnectedEvent;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(sourceName, "Shutdown Failed : Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Requires Init to have created the bootstrap. Clears closedStatus so ticks may reconnect.
        /// Only when autoConnect is off does it push ServerIp and ServerPort to the bootstrap and
        /// start a connect, so property changes reach the endpoint only on that path.
        /// </summary>
        public void ActiveConnection()
        {
            lock (this.connectionLock)
            {
                this.closedStatus = false;
                if (!this.autoConnect)
                {
                    this.bootStrap.SetEndPoint(this.serverIp, this.serverPort);
                    this.bootStrap.DoConnect();
                }
            }
        }

        /// <summary>
        /// Setting closedStatus under the same lock as the tick handler keeps a tick from
        /// reconnecting right after DoClose closes the socket.
        /// </summary>
        public void ShutdownConnection()
        {
            lock (this.connectionLock)
            {
                this.closedStatus = true;
                this.bootStrap.DoClose();
            }

        }

        /// <summary>
        /// Returns false for null or empty data, when not connected, or when the socket send
        /// throws. True means the blocking send returned.
        /// </summary>
        public bool Send(byte[] sendBuffer)
        {
            bool ret = false;
            if ((sendBuffer == null) || sendBuffer.Length == 0)
            {
                return false;
            }
            if (!this.Connected)
            {
                Logger.LogError("StreamConnection.Send", "Socket is not connect, SendRequest error");
                return false;
            }
            try
            {
                this.bootStrap.Send(sendBuffer);
                ret = true;

            }
            catch (Exception ex)
            {
                ret = false;
                Logger.LogError("StreamConnection.Send", "Send Error:" + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Requires a bootstrap; the id format comes from ConnBootStrap.GetSocketId.
        /// </summary>
        public string GetId()
        {
            return this.bootStrap.GetSocketId();
        }
        //************************************************Decoder Connector********************************************//
        public void AddHandler(IStreamHandler handler)
        {
            if (handler == null)
            {
                return;
            }
            // Appends to a singly linked chain: the first handler becomes the head, and each later
            // one is linked from the current tail. Adding A, B, C gives StreamConnection to A to B
            // to C.
            if (this.nextHandler == null)
            {
                this.nextHandler = handler;
            }
            else
            {
                int hdlercount = this.streamDecoders.Count;
                IStreamHandler end = this.streamDecoders[hdlercount - 1];
                end.SetNextHandler(handler);
            }
            this.streamDecoders.Add(handler);
        }

        /// <summary>
        /// Adds to a multicast delegate; null is ignored, and the same handler added twice is
        /// called twice.
        /// </summary>
        public void RegisterConnectedEvent(ConnectionDefines.OnConnectionOpen openHandler)
        {
            try
            {
                if (openHandler != null)
                {
                    this.ConnectionOpenEvent += openHandler;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("StreamConnection.RegisterConnectedEvent", "Catch an exception:" + e.Message);
            }
        }

        /// <summary>
        /// Removing a handler that was never added leaves the delegate unchanged.
        /// </summary>
        public void RemoveConnectdEvent(ConnectionDefines.OnConnectionOpen openHandler)
        {
            try
            {
                if (this.ConnectionOpenEvent != null)
                {
                    this.ConnectionOpenEvent -= openHandler;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("StreamConnection.RemoveConnectdEvent", "Catch an exception:" + e.Message);
            }
        }
        public void RegisterClosedEvent(ConnectionDefines.OnConnectionClose closeHandler)
        {

            try
            {
                if (closeHandler != null)
                {
                    this.ConnectionCloseEvent += closeHandler;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("StreamConnection.RegisterClosedEvent", "Catch an exception:" + e.Message);
            }
        }

        public void RemoveClosedEvent(ConnectionDefines.OnConnectionClose closeHandler)
        {
            try
            {
                if (this.ConnectionCloseEvent != null)
                {
                    this.ConnectionCloseEvent -= closeHandler;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("StreamConnection.RemoveClosedEvent", "Catch an exception:" + e.Message);
            }
        }


        #region inner methods
        /// <summary>
        /// Runs on each server time tick when autoConnect is on. It does nothing after
        /// ShutdownConnection or while connected. Otherwise it asks the bootstrap to connect, and
        /// the bootstrap returns early if an attempt is still pending.
        /// </summary>
        private void OnTimeTickHandler(object sender, EargsTimeTick e)
        {
            string sourceName = "StreamConnection.OnTimeTickHandler";
            try
            {
                lock (this.connectionLock)
                {
                    if (this.closedStatus)
                    {
                        return ;
                    }
                    if (!this.Connected)
                    {
                        Logger.LogInfo(sourceName, "Server: ["+this.serverIp+"] lost connection, reconnect now.");
                        if (this.bootStrap == null)
                        {
                            return;
                        }
                        this.bootStrap.DoConnect();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(sourceName, "Server: ["+this.serverIp+"] Time tick event error:."+ ex.Message);
            }
        }
        /// <summary>
        /// Feeds each raw chunk from the bootstrap into the decoder chain; exceptions thrown while
        /// decoding are logged at info level.
        /// </summary>
        private void OnReceivedServerData(object sender, EargsConnectionMessage msg)
        {
            try
            {
                byte[] content = msg.Message;
                this.FireDecodeMessage(content);
            }
            catch (Exception ex)
            {
                Logger.LogInfo("StreamConnection.OnReceivedServerData", "Client ["+this.serverIp+"] Frame Message Parse Error:" + ex.Message);
            }
        }
        /// <summary>
        /// Re-raised with this connection as sender rather than the bootstrap.
        /// </summary>
        private void OnConnectedEvent(object sender, CalraNor.NetClient.Eargs.EargsConnectionConnect args)
        {
            this.TriggerConnectionOpenEvent(this, args);
        }

        private void OnDisconnectedEvent(object sender, EargsConnectionDisconnect args)
        {
            this.TriggerConnectionCloseEvent(this, args);
        }
        private void TriggerConnectionOpenEvent(object sender, EargsConnectionConnect args)
        {
            if (this.ConnectionOpenEvent != null)
            {
                this.ConnectionOpenEvent(sender, args);
            }
        }

        private void TriggerConnectionCloseEvent(object sender, EargsConnectionDisconnect args)
        {
            if (this.ConnectionCloseEvent != null)
            {
                this.ConnectionCloseEvent(sender, args);
            }
        }
        /// <summary>
        /// With no handler added, received data is discarded.
        /// </summary>
        private void FireDecodeMessage(byte[] frameContent)
        {
            if (this.nextHandler != null)
            {
                this.nextHandler.DoDecode(this, frameContent);
            }
        }
        #endregion
        
    }
}
