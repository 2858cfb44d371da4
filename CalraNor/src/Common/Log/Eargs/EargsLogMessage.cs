using System;

namespace CalraNor.Common.Log.Eargs
{
    /// <summary>
    /// 日志消息事件的事件参数类
    /// </summary>
    public class EargsLogMessage : EventArgs
    {
        /// <summary>
        /// 类型
        /// </summary>
        private string key;

        /// <summary>
        /// 消息
        /// </summary>
        private string message;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_key">类型</param>
        /// <param name="_msg">消息</param>
        public EargsLogMessage(string _key, string _msg)
        {
            // When Logger creates these, the key is one of its *_KEY constants and the message
            // already has its level prefix and timestamp. The values are fixed after construction.
            key = _key;
            message = _msg;
        }

        #region 属性定义
        /// <summary>
        /// 消息类型
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }
        }

        /// <summary>
        /// 消息体
        /// </summary>
        public string Message
        {
            get
            {
                return message;
            }
        }
        #endregion
    }
}
