/*
 * Splits the TCP stream into frames made of a one-byte header holding the body length, followed by
 * that many body bytes. SuperSocket's FixedHeaderReceiveFilter reads the one header byte, asks
 * GetBodyLengthFromHeader for the size, and then calls ResolveRequestInfo. That method wraps just
 * the body under the key BinaryFrame.
 */
using System;

using CalraNor.Common.Log;

using SuperSocket.Facility.Protocol;
using SuperSocket.SocketBase.Protocol;

namespace CalraNor.FrameServer
{
    /// <summary>
    /// 服务器自定义的帧接收处理类
    /// </summary>
    public class FrameReceiverFilter : FixedHeaderReceiveFilter<BinaryRequestInfo>
    {
        /// <summary>
        /// 帧长度固定为1
        /// </summary>
        public const int FRAME_LENGTH = 1;
        /// <summary>
        /// 服务端接收帧数据命令名称
        /// </summary>
        public const string BINARY_FRAME_NAME = "BinaryFrame";

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrameReceiverFilter() : base(FRAME_LENGTH)
        {

        }

        /// <summary>
        /// 从头部获取包体长度
        /// </summary>
        /// <param name="header"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        protected override int GetBodyLengthFromHeader(byte[] header, int offset, int length)
        {
            // The whole header byte is the length, so bodies range from 0 to 255 bytes. For
            // example, header 0x05 means the next five bytes are the body. The header byte itself
            // is not part of the body.
            int bodyLength = (header[offset]);

            return bodyLength;
        }

        protected override BinaryRequestInfo ResolveRequestInfo(ArraySegment<byte> header, byte[] bodyBuffer, int offset, int length)
        {
            // When no body buffer is passed, no request is produced.
            if (bodyBuffer == null)
            {
                return null;
            }
            // Copying length bytes from offset gives the request its own array holding only the
            // body.
            byte[] realBody = new byte[length];
            Array.Copy(bodyBuffer, offset, realBody, 0, length);
            return new BinaryRequestInfo(BINARY_FRAME_NAME, realBody);
        }
    }
}
