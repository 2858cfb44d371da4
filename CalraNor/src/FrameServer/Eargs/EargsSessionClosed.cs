using System;

namespace CalraNor.FrameServer.Eargs
{
    /// <summary>
    /// 客户端会话断开事件参数类
    /// </summary>
    public class EargsSessionClosed : EventArgs
    {
        /// <summary>
        /// 会话对象
        /// </summary>
        private FrameAppSession session;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_session"></param>
        public EargsSessionClosed(FrameAppSession _session)
        {
            // The session is stored as given; null is not rejected.
            session = _session;
        }
        /// <summary>
        /// 获取会话对象
        /// </summary>
        public FrameAppSession Session
        {
            get { return session; }
        }
    }
}
