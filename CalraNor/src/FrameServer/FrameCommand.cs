/*
 * Plain holder that pairs a received command's name and raw bytes with the FrameAppSession it
 * arrived on; CmdMultiThreadHandler passes it on only when Session and Content are both set.
 */
using System;
using SuperSocket.SocketBase;

namespace CalraNor.FrameServer
{
    /// <summary>
    /// 用于对收到的socket服务端的命令进行简化封装
    /// </summary>
    public class FrameCommand
    {
        #region Attribute

        /// <summary>
        /// 命令类型
        /// </summary>
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 网络结点
        /// </summary>
        private FrameAppSession session;

        public FrameAppSession Session
        {
            get { return session; }
            set { session = value; }
        }

        /// <summary>
        /// 命令内容
        /// </summary>
        private byte[] content;

        /// <summary>
        /// The setter stores the array reference as given and makes no copy.
        /// </summary>
        public byte[] Content
        {
            get { return content; }
            set { content = value; }
        }

        #endregion Attribute
    }
}
