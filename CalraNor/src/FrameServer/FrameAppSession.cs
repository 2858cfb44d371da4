/*
 * A SuperSocket session that sends either plain strings or binary frames with a one-byte length
 * prefix. Both send paths go through the same per-session lock.
 */
using System;
using SuperSocket.SocketBase;
using SuperSocket.SocketBase.Protocol;
using CalraNor.Common.Log;

namespace CalraNor.FrameServer
{
    public class FrameAppSession : AppSession<FrameAppSession, BinaryRequestInfo>
    {
        //  [0-255]
        public const int MAX_FRAME_LENGTH = 255;

        private object sendLock = new object();

        /// <summary>
        /// The body is empty: nothing is logged or done here when the session reports an exception.
        /// </summary>
        protected override void HandleException(Exception e)
        {
        }

        public void SyncSend(String message)
        {
            lock (sendLock)
            {
                this.Send(message);
            }
        }


        /// <summary>
        /// 同步发送
        /// </summary>
        /// <param name="content"></param>
        public void SyncSend(byte[] content)
        {
            // A null array throws here, before the lock is taken.
            int length = content.Length;
            // A payload of 256 bytes or more is logged and dropped without sending anything.
            if (length > MAX_FRAME_LENGTH)
            {
                Logger.LogInfo("FrameAppSession", "Send content too long than frame max length");
                return;
            }

            // Since length is at most 255, the cast cannot wrap. For example, {0x01,0x02,0x03} is
            // sent as {0x03,0x01,0x02,0x03}.
            byte dataLength = (byte)length;

            byte[] sendContent = new byte[length + 1];
            sendContent[0] = dataLength;

            Array.Copy(content, 0, sendContent, 1, sendContent.Length - 1);

            lock (sendLock)
            {
                this.Send(sendContent, 0, sendContent.Length);
            }
        }

    }
}
