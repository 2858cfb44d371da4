/*
 * Builds fixed-length reply and sync frames as byte arrays and sends them to every sorter session.
 * Each Create method allocates a buffer of a preset size and writes a header from
 * CommonProtocolDefines, a code or mode byte, any payload and a tail, moving a write offset past
 * each part. It then returns the array for the caller to pass to SendMessage. The preset sizes fit
 * only when the shared headers have the lengths each method's arithmetic assumes. One instance is
 * reached through Instance, and the methods keep no state between calls.
 */
using System;
using System.Linq;
using System.Text;
using CalraNor.FrameDecoder;
using CalraNor.Common;

namespace NorraNor.Views.Common.MenageUtils
{
    class MessageMenager
    {
        /// <summary>
        /// These are total frame lengths in bytes, and each must equal the header length plus every
        /// part its Create method writes. If a part runs past the end, Array.Copy throws; if the
        /// parts fall short, the frame ends in unused zero bytes.
        /// </summary>
        private const int SYSTEM_STATUS_CONTROL_SIZE = 5;
        private const int SPEED_UPDATE_SIZE = 6;
        private const int SYNC_SLOT_SIZE = 5;
        private const int SYNC_CAR_SIZE = 5;
        private const int SYNC_SLOT_LOCK_SIZE = 9;
        private const int SYNC_CAR_MODE_SIZE = 9;

        #region 构造方法
        private static MessageMenager instance;

        public static MessageMenager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MessageMenager();
                }
                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Sends the same array to each session in SorterSessions in turn. A null or empty frame is
        /// dropped without error, and when there are no sessions nothing is sent.
        /// </summary>
        public void SendMessage(byte[] result)
        {
            if (result == null || result.Length == 0) return;
            foreach (var item in RenbeviaWcsInit.SorterServer.SorterSessions.Values)
            {
                item.SyncSend(result);
            }
        }

        #region 构建系统状态控制回复报文
        /// <summary>
        /// The frame is five bytes when REPLY_HEADER is two bytes long: header, code 0x16, the
        /// status byte, then tail 0x01. For example, status 2 after a header H1 H2 gives H1 H2 16
        /// 02 01.
        /// </summary>
        public byte[] CreateSystemControlReplayMessage(int systemStatus)
        {
            byte[] responseMessage = new byte[SYSTEM_STATUS_CONTROL_SIZE];
            // dpr is the write offset. Each part is copied at dpr and then dpr moves past it, so
            // the order of these blocks is the byte order of the frame.
            int dpr = 0;
            byte[] messageRequestHeader = CommonProtocolDefines.REPLY_HEADER;
            Array.Copy(messageRequestHeader, 0, responseMessage, dpr, messageRequestHeader.Length);
            dpr += messageRequestHeader.Length;

            byte[] messageReplyMsgCode = new byte[1] { 0x16 };
            Array.Copy(messageReplyMsgCode, 0, responseMessage, dpr, messageReplyMsgCode.Length);
            dpr += messageReplyMsgCode.Length;

            // In the default unchecked context the cast keeps only the low eight bits, so 300
            // becomes 44 (300 − 256).
            byte[] messageResult = new byte[1] { (byte)systemStatus }; 
            Array.Copy(messageResult, 0, responseMessage, dpr, messageResult.Length);
            dpr += messageResult.Length;

            byte[] messageRequestTail = new byte[1] { 0x01 };
            Array.Copy(messageRequestTail, 0, responseMessage, dpr, messageRequestTail.Length);
            dpr += messageRequestTail.Length;

            return responseMessage;
        }
        #endregion

        #region 构造调速报文
        public byte[] CreateSpeedReplayMessage(int speed)
        {
            byte[] responseMessage = new byte[SPEED_UPDATE_SIZE];
            int dpr = 0;
            byte[] messageRequestHeader = CommonProtocolDefines.REPLY_HEADER;
            Array.Copy(messageRequestHeader, 0, responseMessage, dpr, messageRequestHeader.Length);
            dpr += messageRequestHeader.Length;

            byte[] messageReplyMsgCode = new byte[1] { 0x19 };
            Array.Copy(messageReplyMsgCode, 0, responseMessage, dpr, messageReplyMsgCode.Length);
            dpr += messageReplyMsgCode.Length;

            byte[] messageReplyContent = new byte[2];
            // The FrameDecoderManager helper writes speed into the two content bytes at offset 0.
            // With a two-byte REPLY_HEADER, the six-byte frame is header, code 0x19, these two
            // bytes, then tail 0x01.
            FrameDecoderManager.GetInstance().SetShortBigEndian(0, speed, ref messageReplyContent);
            Array.Copy(messageReplyContent, 0, responseMessage, dpr, messageReplyContent.Length);
            dpr += messageReplyContent.Length;

            byte[] messageRequestTail = new byte[1] { 0x01 };
            Array.Copy(messageRequestTail, 0, responseMessage, dpr, messageRequestTail.Length);
            dpr += messageRequestTail.Length;

            return responseMessage;
        }
        #endregion

        #region 站台下线报文
        /// <summary>
        /// Uses the same layout as the system control reply, with code 0x20 followed by the mode
        /// byte. CreateCarReplayMessage below differs only in using code 0x21.
        /// </summary>
        public byte[] CreateSlotReplayMessage(int mode)
        {
            byte[] responseMessage = new byte[SYNC_SLOT_SIZE];
            int dpr = 0;
            byte[] messageRequestHeader = CommonProtocolDefines.REPLY_HEADER;
            Array.Copy(messageRequestHeader, 0, responseMessage, dpr, messageRequestHeader.Length);
            dpr += messageRequestHeader.Length;

            byte[] messageReplyMsgCode = new byte[1] { 0x20 };
            Array.Copy(messageReplyMsgCode, 0, responseMessage, dpr, messageReplyMsgCode.Length);
            dpr += messageReplyMsgCode.Length;

            byte[] messageResult = new byte[1] { (byte)mode };
            Array.Copy(messageResult, 0, responseMessage, dpr, messageResult.Length);
            dpr += messageResult.Length;

            byte[] messageRequestTail = new byte[1] { 0x01 };
            Array.Copy(messageRequestTail, 0, responseMessage, dpr, messageRequestTail.Length);
            dpr += messageRequestTail.Length;

            return responseMessage;
        }
        public byte[] CreateCarReplayMessage(int mode)
        {
            byte[] responseMessage = new byte[SYNC_CAR_SIZE];
            int dpr = 0;
            byte[] messageRequestHeader = CommonProtocolDefines.REPLY_HEADER;
            Array.Copy(messageRequestHeader, 0, responseMessage, dpr, messageRequestHeader.Length);
            dpr += messageRequestHeader.Length;

            byte[] messageReplyMsgCode = new byte[1] { 0x21 };
            Array.Copy(messageReplyMsgCode, 0, responseMessage, dpr, messageReplyMsgCode.Length);
            dpr += messageReplyMsgCode.Length;

            byte[] messageResult = new byte[1] { (byte)mode };
            Array.Copy(messageResult, 0, responseMessage, dpr, messageResult.Length);
            dpr += messageResult.Length;

            byte[] messageRequestTail = new byte[1] { 0x01 };
            Array.Copy(messageRequestTail, 0, responseMessage, dpr, messageRequestTail.Length);
            dpr += messageRequestTail.Length;

            return responseMessage;
        }
        #endregion

        #region 同步站台锁控制报文
        /// <summary>
        /// The frame is nine bytes when REPLY_HEADER_LOCK is three bytes long: header, two-byte
        /// slot number, mode byte, then 0xFF followed by CR LF. Here the slot number comes before
        /// the mode.
        /// </summary>
        public byte[] CreateLockMessage(int mode, int slotNumber)
        {
            byte[] responseMessage = new byte[SYNC_SLOT_LOCK_SIZE];
            int dpr = 0;
            byte[] messageRequestHeader = CommonProtocolDefines.REPLY_HEADER_LOCK;
            Array.Copy(messageRequestHeader, 0, responseMessage, dpr, messageRequestHeader.Length);
            dpr += messageRequestHeader.Length;

            // Convert.ToUInt32 throws OverflowException for a negative slotNumber. Numbers above
            // 65535 lose their high bytes in ToBytes.
            byte[] messageSlotNumber = ToBytes(Convert.ToUInt32(slotNumber), 2);
            Array.Copy(messageSlotNumber, 0, responseMessage, dpr, messageSlotNumber.Length);
            dpr += messageSlotNumber.Length;

            byte[] messageReplyMsgCode = new byte[1] { (byte)mode };           
            Array.Copy(messageReplyMsgCode, 0, responseMessage, dpr, messageReplyMsgCode.Length);
            dpr += messageReplyMsgCode.Length;

            byte[] messageRequestTail = new byte[3] { 0xff, 0x0d, 0X0a };
            Array.Copy(messageRequestTail, 0, responseMessage, dpr, messageRequestTail.Length);
            dpr += messageRequestTail.Length;

            return responseMessage;
        }
        #endregion

        #region 同步小车模式报文
        /// <summary>
        /// Uses the same nine-byte buffer size as CreateLockMessage, but after the
        /// REPLY_HEADER_CAR_MODE header it writes the mode before the two-byte slot number.
        /// Swapping these blocks changes the frame the receiver sees.
        /// </summary>
        public byte[] CreateCarModeMessage(int mode, int slotNumber)
        {
            byte[] responseMessage = new byte[SYNC_SLOT_LOCK_SIZE];
            int dpr = 0;
            byte[] messageRequestHeader = CommonProtocolDefines.REPLY_HEADER_CAR_MODE;
            Array.Copy(messageRequestHeader, 0, responseMessage, dpr, messageRequestHeader.Length);
            dpr += messageRequestHeader.Length;

            byte[] messageReplyMsgCode = new byte[1] { (byte)mode };
            Array.Copy(messageReplyMsgCode, 0, responseMessage, dpr, messageReplyMsgCode.Length);
            dpr += messageReplyMsgCode.Length;

            byte[] messageSlotNumber = ToBytes(Convert.ToUInt32(slotNumber), 2);
            Array.Copy(messageSlotNumber, 0, responseMessage, dpr, messageSlotNumber.Length);
            dpr += messageSlotNumber.Length;

            byte[] messageRequestTail = new byte[3] { 0xff, 0x0d, 0X0a };
            Array.Copy(messageRequestTail, 0, responseMessage, dpr, messageRequestTail.Length);
            dpr += messageRequestTail.Length;

            return responseMessage;
        }
        #endregion
        /// <summary>
        /// On a little-endian machine, where GetBytes puts the low byte first, this returns the low
        /// size bytes of num with the most significant byte first. For example, 258 (0x0102) gives
        /// 02 01 00 00, Take(2) keeps 02 01, and Reverse gives 01 02. 70000 (0x11170) gives 11 70,
        /// dropping the 0x01.
        /// </summary>
        public byte[] ToBytes(UInt32 num, int size)
        {
            return BitConverter.GetBytes(num).Take(size).Reverse().ToArray();
        }
    }
}
