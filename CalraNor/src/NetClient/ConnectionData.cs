/*
 * Pairs a connection with a byte array of content.
 */
namespace CalraNor.NetClient
{
    public class ConnectionData
    {
        public IConnection MyConnection { get; set; }
        public byte[] Content { get; set; }
    }
}
