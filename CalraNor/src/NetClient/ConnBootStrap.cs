/*
 * Owns one client TCP socket to a single IPv4 endpoint. DoConnect starts an asynchronous connect,
 * and ConnectEventHandler finishes it. On success, InitAsyncEventArgs starts a receive loop over
 * one shared 1024-byte buffer. ProcessReceive copies each chunk out and raises
 * ReceivedMessageEvent, then re-arms the receive until the peer closes or an error occurs;
 * ProcessError then closes the socket and raises ServerDisconnectedEvent. socketLock serialises
 * the connect, its completion and DoClose, and the tryConnecting flag stops a second connect while
 * one is pending. Sends are blocking and do not touch the receive machinery.
 */
using CalraNor.Common.Log;
using CalraNor.NetClient.Eargs;
using System;
using System.Net;
using System.Net.Sockets;

namespace CalraNor.NetClient
{
    public class ConnBootStrap : IDisposable
    {
        #region properties

        /// <summary>
        /// Size of the single receive buffer; one receive delivers at most this many bytes, so a
        /// larger burst arrives as several message events.
        /// </summary>
        private const int BUFFER_SIZE = 1024;
        /// <summary>
        /// Guards clientSocket, tryConnecting and receiveEventArgs across DoConnect, the connect
        /// completion and DoClose. Monitor locks are re-entrant, so the inline ConnectEventHandler
        /// call made from inside DoConnect can take it again on the same thread.
        /// </summary>
        private Object socketLock = new Object();
        private Socket clientSocket = null;

        /// <summary>
        /// True only while a socket exists and reports connected. Socket.Connected reflects the
        /// last I/O operation, so a peer that vanished silently is noticed only after a send or
        /// receive fails.
        /// </summary>
        internal bool Connected
        {
            get
            {
                return this.clientSocket != null && this.clientSocket.Connected;
            }
        }
        /// <summary>
        /// Set to local time when a connect succeeds; nothing here resets it on disconnect.
        /// </summary>
        internal DateTime SockConnectTime { get; set; }

        private IPEndPoint serverEndPoint = null;
        /// <summary>
        /// Set for the whole span of a connect attempt and cleared on each exit path, so
        /// overlapping DoConnect calls, such as repeated timer ticks, return at once.
        /// </summary>
        private bool tryConnecting = false;

        /// <summary>
        /// Receive args for the current socket; replaced on each successful connect.
        /// </summary>
        private ConnAsyncEventArgs receiveEventArgs = null;
        /// <summary>
        /// Reused by every receive, also across reconnects, so ProcessReceive must copy bytes out
        /// before the next ReceiveAsync overwrites them.
        /// </summary>
        private byte[] contentbuffer = new byte[ConnBootStrap.BUFFER_SIZE];

        #region event handler
        internal event EventHandler<CalraNor.NetClient.Eargs.EargsConnectionMessage> ReceivedMessageEvent;
        internal event EventHandler<CalraNor.NetClient.Eargs.EargsConnectionConnect> ServerConnectedEvent;
        internal event EventHandler<CalraNor.NetClient.Eargs.EargsConnectionDisconnect> ServerDisconnectedEvent;
        #endregion

        #endregion
        /// <summary>
        /// IPAddress.Parse throws on text that is not an IP address, so a bad ip fails
        /// construction.
        /// </summary>
        internal ConnBootStrap(string ip, int port)
        {
            this.serverEndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
        }
        /// <summary>
        /// Only changes where the next DoConnect goes; an existing connection is left as it is.
        /// </summary>
        internal void SetEndPoint(string ip, int port)
        {
            this.serverEndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
        }
        #region public and internal method
        /// <summary>
        /// Starts a non-blocking connect unless one is already in flight or the socket is
        /// connected. On any exception the socket and receive args are dropped and tryConnecting is
        /// cleared, so a later call can retry.
        /// </summary>
        internal void DoConnect()
        {
            lock (this.socketLock)
            {
                string sourceName = "ConnBootStrap.DoConnect";
                try
                {
                    //  Already a socket created with connecting or run with running status
                    if (this.tryConnecting)
                    {
                        return;
                    }
                    //  connecting system start
                    this.tryConnecting = true;
                    if (this.Connected)
                    {
                        //  connected status already
                        this.tryConnecting = false;
                        return;
                    }
                    this.clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    if (this.clientSocket == null)
                    {
                        Logger.LogError(sourceName, "Client Socket Created Failed --[" + this.serverEndPoint.Address + "]");
                        this.tryConnecting = false;
                        return;
                    }
                    this.clientSocket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.Debug, true);
                    // Keep-alive lets the OS probe idle connections, and the send buffer is set to
                    // 65535 bytes.
                    this.clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                    this.clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 65535);

                    //Async mode connecting                    
                    SocketAsyncEventArgs connEventArgs = new SocketAsyncEventArgs();
                    connEventArgs.Completed += this.ConnectEventHandler;
                    connEventArgs.RemoteEndPoint = this.serverEndPoint;
                    // A synchronous completion returns false and does not raise Completed, so
                    // the completion handler is called directly in that case.
                    if (!this.clientSocket.ConnectAsync(connEventArgs))
                    {
                        this.ConnectEventHandler(this.clientSocket, connEventArgs);
                    }
                }
                catch (Exception ex)
                {
                    this.tryConnecting = false;
                    this.clientSocket = null;
                    this.receiveEventArgs = null;
                    Logger.LogError(null, "[ConnBootStrap]： Socket connecting exception : " + ex.Message);
                }

            }
        }
        /// <summary>
        /// Closes the socket under the lock without a Shutdown first. A receive still pending then
        /// completes with an error, which runs ProcessError and raises the disconnect event. If no
        /// socket was ever created, the resulting exception is caught and only logged.
        /// </summary>
        internal void DoClose()
        {
            lock (this.socketLock)
            {
                try
                {
                    this.clientSocket.Close();
                }
                catch (Exception ex)
                {
                    Logger.LogError("ConnBootStrap.DoClose", "Socket close exception : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Blocking send on the caller's thread. It does nothing when not connected, and socket
        /// exceptions reach the caller; StreamConnection.Send catches them.
        /// </summary>
        internal void Send(byte[] sendBuffer)
        {
            if (this.clientSocket != null && this.clientSocket.Connected)
            {
                this.clientSocket.Send(sendBuffer);
            }
        }

        /// <summary>
        /// Builds local-remote from the two endpoints, e.g. A:50312-B:9100 for local A and remote
        /// B. It returns fixed markers when there is no socket or an endpoint cannot be read, for
        /// instance after disposal.
        /// </summary>
        internal string GetSocketId()
        {
            string id = "null-cliet-socket";
            if (this.clientSocket == null)
            {
                return id;
            }
            try
            {
                id = this.clientSocket.LocalEndPoint.ToString() +"-"+ this.clientSocket.RemoteEndPoint.ToString();
            }
            catch (Exception)
            {
                id = "exception-conn-id";
            }
            
            return id;
        }
        #endregion

        #region inner method
        /// <summary>
        /// Connect completion, called either by the Completed event on an I/O thread or inline from
        /// DoConnect. Every outcome clears tryConnecting. Only a connected socket starts the
        /// receive loop and raises ServerConnectedEvent.
        /// </summary>
        private void ConnectEventHandler(object sender, SocketAsyncEventArgs e)
        {
            string sourceName = "ConnBootStrap.ConnectEventHandler";
            lock (this.socketLock)
            {
                try
                {
                    // A socket already dropped by a failed DoConnect, or a completion for some
                    // other operation, ends the attempt here.
                    if (this.clientSocket == null || (e.LastOperation != SocketAsyncOperation.Connect))
                    {
                        Logger.LogInfo(sourceName, "Client Socket connected event error --[" + e.LastOperation + "]");
                        this.tryConnecting = false;
                        return;
                    }

                    if (this.clientSocket.Connected)
                    {
                        this.SockConnectTime = DateTime.Now;
                        // Receiving starts before the connect event is raised. If a receive
                        // completes inline, data can therefore be dispatched before connect
                        // subscribers run.
                        this.InitAsyncEventArgs();
                        EargsConnectionConnect event_arg = new EargsConnectionConnect();
                        event_arg.EventEndPoint = this.serverEndPoint;
                        this.TriggerSocketConnectEvent(this, event_arg);
                    }
                    else
                    {
                        // A refused or timed-out connect lands here; the next DoConnect creates a
                        // fresh socket.
                        Logger.LogWarn(sourceName, "Socket connected failed.");
                    }                    
                    this.tryConnecting = false;
                }
                catch (Exception ex)
                {
                    this.tryConnecting = false;
                    this.clientSocket = null;
                    this.receiveEventArgs = null;
                    Logger.LogError(sourceName, "Socket connecting exception : " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Acts only on a connected socket. Shutdown and Close sit in separate try blocks, so Close
        /// still runs when Shutdown throws.
        /// </summary>
        private void SafeClose()
        {
            string sourceName = "ConnBootStrap.SafeClose";
            if (this.clientSocket == null)
            {
                return;
            }

            if (!this.clientSocket.Connected)
            {
                return;
            }

            try
            {
                this.clientSocket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception e)
            {
                Logger.LogError(sourceName, "Socket shutdown exception : " + e.Message);
            }
            try
            {
                this.clientSocket.Close();
            }
            catch (Exception e)
            {
                Logger.LogError(sourceName, "Socket close exception : " + e.Message);
            }
        }
        /// <summary>
        /// Creates fresh receive args for the new socket and issues the first receive. The old args
        /// are unhooked first, so a late completion from a previous socket no longer reaches
        /// IOCompleted. UserToken carries the socket that ProcessReceive re-arms on.
        /// </summary>
        private void InitAsyncEventArgs()
        {
            string sourceName = "ConnBootStrap.InitAsyncEventArgs";
            try
            {
                if (this.receiveEventArgs != null)
                {
                    try
                    {
                        this.receiveEventArgs.Completed -= this.IOCompleted;
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(sourceName, "Remove IOCompleted Catch an exception:" + e.Message);
                    }
                }
                this.receiveEventArgs = new ConnAsyncEventArgs();
                this.receiveEventArgs.Completed += this.IOCompleted;
                this.receiveEventArgs.UserToken = this.clientSocket;
                this.receiveEventArgs.ArgsTag = 0;
                this.receiveEventArgs.SetBuffer(this.contentbuffer, 0, ConnBootStrap.BUFFER_SIZE);
                // False means the receive finished synchronously without raising Completed, so the
                // data is processed here.
                if (!clientSocket.ReceiveAsync(this.receiveEventArgs))
                {
                    this.ProcessReceive(this.receiveEventArgs);
                }

            }
            catch (Exception e)
            {
                Logger.LogError(sourceName, "Catch an exception:" + e.Message);
            }
        }
        /// <summary>
        /// Completed handler for the receive args. Only Receive completions are acted on, since
        /// sends go through the blocking Send.
        /// </summary>
        private void IOCompleted(object sender, SocketAsyncEventArgs e)
        {
            try
            {
                ConnAsyncEventArgs recvArgs = (ConnAsyncEventArgs)e;
                switch (e.LastOperation)
                {
                    case SocketAsyncOperation.Receive:
                        this.ProcessReceive(e);
                        break;
                    case SocketAsyncOperation.Send:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("ConnBootStrap.IOCompleted", "Catch an exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Drains completed receives in a loop. Zero bytes means the peer closed, and any
        /// SocketError means failure; both fall through to ProcessError. A null UserToken means
        /// ProcessError already ran for these args.
        /// </summary>
        private void ProcessReceive(SocketAsyncEventArgs e)
        {
            try
            {
                Socket token = (System.Net.Sockets.Socket)e.UserToken;
                if (token == null)
                {
                    return;
                }
                while ((e.BytesTransferred > 0) && (e.SocketError == SocketError.Success))
                {
                    // A fresh array per chunk, e.g. 300 bytes received gives a 300-byte copy, so
                    // subscribers may keep it after the shared buffer is reused.
                    byte[] receiveBuffer = new byte[e.BytesTransferred];
                    //When token.ReceiveAsync is called, transfer the buffer data to 
                    Array.Copy(e.Buffer, e.Offset, receiveBuffer, 0, e.BytesTransferred);
                    this.DispatchReceivedData(receiveBuffer);

                    // Re-arms the same args. Inline completions are handled by this loop, so the
                    // stack does not deepen.
                    if (token.ReceiveAsync(e))
                    {
                        return;
                    }
                }
                // Reached on close or error; a receive that went pending returns above instead.
                this.ProcessError(e);
            }
            catch (Exception ex)
            {
                Logger.LogError("ConnBootStrap.ProcessReceive", "Catch an exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Tears down after the receive loop ends. It closes the socket if still connected and
        /// clears UserToken so a stray ProcessReceive returns early. It then detaches the handler
        /// and shared buffer from the args and raises ServerDisconnectedEvent with the server
        /// endpoint.
        /// </summary>
        private void ProcessError(SocketAsyncEventArgs e)
        {
            try
            {
                this.SafeClose();
                e.UserToken = null;
                if (this.receiveEventArgs != null)
                {
                    this.receiveEventArgs.Completed -= this.IOCompleted;
                    this.receiveEventArgs.SetBuffer(null, 0, 0);
                }
                EargsConnectionDisconnect event_arg = new EargsConnectionDisconnect();
                event_arg.EventEndPoint = this.serverEndPoint;
                this.TriggerSocketDisconnectEvent(this, event_arg);
            }
            catch (Exception ex)
            {
                Logger.LogError("ConnBootStrap.ProcessError", "Catch an exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Wraps each chunk with the key StreamMessage. Subscriber exceptions are logged here, so
        /// they do not end the receive loop.
        /// </summary>
        private void DispatchReceivedData(byte[] buff)
        {
            try
            {
                CalraNor.NetClient.Eargs.EargsConnectionMessage evnetMessage = new CalraNor.NetClient.Eargs.EargsConnectionMessage("StreamMessage", buff);
                this.TriggerMessagetEvent(this, evnetMessage);
            }
            catch (Exception ex)
            {
                Logger.LogError("ConnBootStrap.HandleReceiveEvent", "Catch an exception when process raw received buffer" + ex.Message);
            }
        }

        /// <summary>
        /// Each trigger method skips the call when nobody subscribed and otherwise hands the
        /// delegate to EventHandlerTrigger.TriggerEvent.
        /// </summary>
        private void TriggerMessagetEvent(object sender,CalraNor.NetClient.Eargs.EargsConnectionMessage args)
        {
            if (this.ReceivedMessageEvent != null)
            {
                CalraNor.Common.EventHandlerTrigger.TriggerEvent<CalraNor.NetClient.Eargs.EargsConnectionMessage>(this.ReceivedMessageEvent, sender, args);
            }
        }
        private void TriggerSocketConnectEvent(object sender, CalraNor.NetClient.Eargs.EargsConnectionConnect args)
        {
            if (this.ServerConnectedEvent != null)
            {
                CalraNor.Common.EventHandlerTrigger.TriggerEvent<CalraNor.NetClient.Eargs.EargsConnectionConnect>(this.ServerConnectedEvent, sender, args);
            }
        }
        private void TriggerSocketDisconnectEvent(object sender, CalraNor.NetClient.Eargs.EargsConnectionDisconnect args)
        {
            if (this.ServerDisconnectedEvent != null)
            {
                CalraNor.Common.EventHandlerTrigger.TriggerEvent<CalraNor.NetClient.Eargs.EargsConnectionDisconnect>(this.ServerDisconnectedEvent, sender, args);
            }
        }
        #endregion

        /// <summary>
        /// Closes the socket only when it is still connected; events stay hooked and fields are not
        /// cleared.
        /// </summary>
        public void Dispose()
        {
            if (this.clientSocket != null && this.clientSocket.Connected)
            {
                this.clientSocket.Close();
            }
        }

    }
}
