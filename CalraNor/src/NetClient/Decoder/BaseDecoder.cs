/*
 * Base of a decoder chain. Subclasses implement DoDecode and pass each finished frame to
 * FireDecodeMessage, which forwards it to the next handler with the same connection, or drops it
 * when no next handler is set.
 */
using System.Text;

namespace CalraNor.NetClient.Decoder
{
    public abstract class BaseDecoder : IStreamHandler
    {
        protected IStreamHandler nextHandler;

        public abstract void DoDecode(IConnection connection, byte[] toBeDecodeBuf);

        public void FireDecodeMessage(IConnection connection, byte[] frameContent)
        {
            if (this.nextHandler != null)
            {
                this.nextHandler.DoDecode(connection, frameContent);
            }
        }

        /// <summary>
        /// A null handler is ignored, leaving any existing link in place.
        /// </summary>
        public void SetNextHandler(IStreamHandler handler)
        {
            if (handler == null)
            {
                return;
            }
            this.nextHandler = handler;
        }
    }
}
