using System;

namespace CalraNor.FrameServer.Eargs
{
    /// <summary>
    /// 客户端会话接入事件参数类
    /// </summary>
    public class EargsSessionConnected : EventArgs
    {
        /// <summary>
        /// 会话对象
        /// </summary>
        private FrameAppSession session;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_session"></param>
        public EargsSessionConnected(FrameAppSession _session)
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
