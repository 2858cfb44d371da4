using CalraNor.FrameServer;

namespace CalraNor.FrameDecoder
{
    /// <summary>
    /// 解析器
    /// </summary>
    public interface IDecoder
    {
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="session"></param>
        /// <param name="message"></param>
        void DoDecode(FrameAppSession session, object message);

        /// <summary>
        /// 获取协议
        /// </summary>
        /// <returns></returns>
        string GetName();
    }
}
