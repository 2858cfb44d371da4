/*
 * SocketAsyncEventArgs extended with an integer tag and an in-use flag.
 */
using System.Net.Sockets;

namespace CalraNor.JsonClient
{
    public class JsonSocketEventArgs : SocketAsyncEventArgs
    {
        public int ArgsTag { get; set; }
        public bool IsUsing { get; set; }
    }
}
