// Stand-in for the SuperSocket 1.6 server API (SuperSocket.SocketBase) that CalraNor's FrameServer uses.
// A real TCP listener written from its callers: one accept thread, one receive thread a session.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SuperSocket.SocketBase.Protocol;

namespace SuperSocket.SocketBase
{
    public enum ServerState
    {
        NotInitialized,
        NotStarted,
        Running,
        Stopping
    }

    /// <summary>
    /// This stub has only three of SuperSocket's close reasons. A session closed with Close while
    /// the server runs is reported as ClientClosing or SocketError, not as the library's
    /// ServerClosing.
    /// </summary>
    public enum CloseReason
    {
        ServerShutdown,
        ClientClosing,
        SocketError
    }

    public delegate void SessionHandler<TAppSession>(TAppSession session);
    public delegate void SessionHandler<TAppSession, TParam>(TAppSession session, TParam value);
    public delegate void RequestHandler<TAppSession, TRequestInfo>(TAppSession session, TRequestInfo requestInfo);

    /// <summary>
    /// One connected client.
    /// </summary>
    public abstract class AppSession<TAppSession, TRequestInfo>
        where TAppSession : AppSession<TAppSession, TRequestInfo>, new()
    {
        private Socket socket;
        private readonly object writeLock = new object();

        public string SessionID { get; private set; }

        public IPEndPoint RemoteEndPoint { get; private set; }

        internal void Attach(Socket client)
        {
            socket = client;
            SessionID = Guid.NewGuid().ToString();
            RemoteEndPoint = (IPEndPoint)client.RemoteEndPoint;
        }

        public void Send(string message)
        {
            byte[] data = Encoding.UTF8.GetBytes(message);
            Send(data, 0, data.Length);
        }

        public void Send(byte[] data, int offset, int length)
        {
            try
            {
                lock (writeLock)
                {
                    socket.Send(data, offset, length, SocketFlags.None);
                }
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        public void Close()
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
        }

        /// <summary>
        /// Empty in this stub, so a failed Send is swallowed and the session stays open. In
        /// SuperSocket the default logs the error and closes the session.
        /// </summary>
        protected virtual void HandleException(Exception e)
        {
        }

        internal Socket Socket
        {
            get { return socket; }
        }
    }

    /// <summary>
    /// TCP server: accepts clients, cuts their byte stream into requests with a receive filter
    /// and raises the session and request events.
    /// </summary>
    public abstract class AppServer<TAppSession, TRequestInfo>
        where TAppSession : AppSession<TAppSession, TRequestInfo>, new()
        where TRequestInfo : class
    {
        private readonly IReceiveFilterFactory<TRequestInfo> filterFactory;
        private readonly List<TAppSession> sessions = new List<TAppSession>();
        private IPEndPoint endPoint;
        private Socket listener;

        public event SessionHandler<TAppSession> NewSessionConnected;
        public event SessionHandler<TAppSession, CloseReason> SessionClosed;
        public event RequestHandler<TAppSession, TRequestInfo> NewRequestReceived;

        public ServerState State { get; private set; }

        protected AppServer(IReceiveFilterFactory<TRequestInfo> receiveFilterFactory)
        {
            filterFactory = receiveFilterFactory;
            State = ServerState.NotInitialized;
        }

        public bool Setup(string ip, int port)
        {
            // IPAddress.Parse accepts only a literal address and throws on anything else,
            // including "Any", which SuperSocket accepts for all interfaces.
            endPoint = new IPEndPoint(IPAddress.Parse(ip), port);
            State = ServerState.NotStarted;
            return true;
        }

        public bool Start()
        {
            if (State != ServerState.NotStarted)
            {
                return false;
            }
            try
            {
                listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Bind(endPoint);
                listener.Listen(100);
            }
            catch (SocketException)
            {
                listener.Close();
                listener = null;
                return false;
            }
            State = ServerState.Running;
            Socket current = listener;
            new Thread(() => AcceptLoop(current)) { IsBackground = true, Name = "AppServer-accept" }.Start();
            return true;
        }

        public void Stop()
        {
            if (State != ServerState.Running)
            {
                return;
            }
            State = ServerState.Stopping;
            listener.Close();
            listener = null;
            TAppSession[] open;
            lock (sessions)
            {
                open = sessions.ToArray();
            }
            foreach (TAppSession session in open)
            {
                session.Close();
            }
            State = ServerState.NotStarted;
        }

        private void AcceptLoop(Socket server)
        {
            while (true)
            {
                Socket client;
                try
                {
                    client = server.Accept();
                }
                catch (Exception)
                {
                    return;
                }
                TAppSession session = new TAppSession();
                session.Attach(client);
                lock (sessions)
                {
                    sessions.Add(session);
                }
                new Thread(() => ReceiveLoop(session)) { IsBackground = true, Name = "AppSession-" + session.SessionID }.Start();
            }
        }

        private void ReceiveLoop(TAppSession session)
        {
            NewSessionConnected?.Invoke(session);
            IReceiveFilter<TRequestInfo> filter = filterFactory.CreateFilter();
            byte[] buffer = new byte[4096];
            CloseReason reason = CloseReason.ClientClosing;
            while (true)
            {
                int count;
                try
                {
                    count = session.Socket.Receive(buffer);
                }
                catch (Exception)
                {
                    reason = State == ServerState.Running ? CloseReason.SocketError : CloseReason.ServerShutdown;
                    break;
                }
                if (count == 0)
                {
                    break;
                }
                foreach (TRequestInfo request in filter.Filter(buffer, 0, count))
                {
                    NewRequestReceived?.Invoke(session, request);
                }
            }
            lock (sessions)
            {
                sessions.Remove(session);
            }
            session.Socket.Close();
            SessionClosed?.Invoke(session, reason);
        }
    }
}

namespace SuperSocket.SocketBase.Protocol
{
    /// <summary>
    /// A request made of a key and the raw body bytes.
    /// </summary>
    public class BinaryRequestInfo
    {
        public BinaryRequestInfo(string key, byte[] body)
        {
            Key = key;
            Body = body;
        }

        public string Key { get; private set; }

        public byte[] Body { get; private set; }
    }

    /// <summary>
    /// Cuts a session's byte stream into requests; one instance a session, so it may keep state.
    /// </summary>
    public interface IReceiveFilter<TRequestInfo>
    {
        IEnumerable<TRequestInfo> Filter(byte[] data, int offset, int length);
    }

    public interface IReceiveFilterFactory<TRequestInfo>
    {
        IReceiveFilter<TRequestInfo> CreateFilter();
    }

    public class DefaultReceiveFilterFactory<TReceiveFilter, TRequestInfo> : IReceiveFilterFactory<TRequestInfo>
        where TReceiveFilter : IReceiveFilter<TRequestInfo>, new()
    {
        public IReceiveFilter<TRequestInfo> CreateFilter()
        {
            return new TReceiveFilter();
        }
    }
}

namespace SuperSocket.Facility.Protocol
{
    /// <summary>
    /// Frames made of a fixed-size header that gives the body length, then the body.
    /// </summary>
    public abstract class FixedHeaderReceiveFilter<TRequestInfo> : IReceiveFilter<TRequestInfo>
        where TRequestInfo : class
    {
        private readonly int headerSize;
        private readonly List<byte> pending = new List<byte>();

        protected FixedHeaderReceiveFilter(int headerSize)
        {
            this.headerSize = headerSize;
        }

        protected abstract int GetBodyLengthFromHeader(byte[] header, int offset, int length);

        protected abstract TRequestInfo ResolveRequestInfo(ArraySegment<byte> header, byte[] bodyBuffer, int offset, int length);

        public IEnumerable<TRequestInfo> Filter(byte[] data, int offset, int length)
        {
            for (int i = 0; i < length; i++)
            {
                pending.Add(data[offset + i]);
            }
            List<TRequestInfo> requests = new List<TRequestInfo>();
            while (pending.Count >= headerSize)
            {
                byte[] header = pending.GetRange(0, headerSize).ToArray();
                int bodyLength = GetBodyLengthFromHeader(header, 0, headerSize);
                if (pending.Count < headerSize + bodyLength)
                {
                    break;
                }
                byte[] body = pending.GetRange(headerSize, bodyLength).ToArray();
                pending.RemoveRange(0, headerSize + bodyLength);
                TRequestInfo request = ResolveRequestInfo(new ArraySegment<byte>(header), body, 0, bodyLength);
                if (request != null)
                {
                    requests.Add(request);
                }
            }
            return requests;
        }
    }
}
