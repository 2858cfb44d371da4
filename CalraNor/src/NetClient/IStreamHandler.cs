/*
 * Declares one link in a handler chain: DoDecode takes raw received bytes, FireDecodeMessage takes
 * a cut frame, and SetNextHandler sets the following link.
 */
namespace CalraNor.NetClient
{
    public interface IStreamHandler
    {
        void DoDecode(IConnection connection, byte[] toBeDecodeBuf);

        /// <summary>
        /// 消息解析处理
        /// </summary>
        void FireDecodeMessage(IConnection connection, byte[] frameContent);
 
        /// <summary>
        /// 设置处理对象
        /// </summary>
        /// <param name="handler"></param>
        void SetNextHandler(IStreamHandler handler);
    }
}
