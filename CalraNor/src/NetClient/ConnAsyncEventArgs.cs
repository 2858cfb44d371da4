/*
 * Socket async args with an extra integer tag and an in-use flag.
 */
using System.Net.Sockets;

namespace CalraNor.NetClient
{
    public class ConnAsyncEventArgs:SocketAsyncEventArgs
    {
        public int ArgsTag { get; set; }
        public bool IsUsing { get; set; }

    }
}
