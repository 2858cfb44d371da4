/*
 * Delegate types for connection open and close callbacks, as registered with StreamConnection.
 */
using CalraNor.NetClient.Eargs;

namespace CalraNor.NetClient
{
    public class ConnectionDefines
    {
        public delegate void OnConnectionOpen(object sender, EargsConnectionConnect args);
        public delegate void OnConnectionClose(object sender, EargsConnectionDisconnect args);
    }
}
