/*
 * Reassembles frames from a byte stream in which each body is preceded by a length header of
 * headerLen bytes, and passes each complete body with its connection to FireDecodeMessage. Bytes
 * accumulate in one list per instance across DoDecode calls, so a partial frame waits for later
 * input and one instance serves one stream. A negative length clears everything buffered, but
 * decoding continues on later input.
 */
using CalraNor.Common.Log;
using CalraNor.Common.Utils;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace CalraNor.NetClient.Decoder
{
    public class LenHeaderDecoder : BaseDecoder
    {
        /// <summary>
        /// GetBodyLen decodes only 1, 2 and 4. Any other value yields a body length of 0, so each
        /// header is consumed as an empty frame.
        /// </summary>
        private int headerLen;

        private List<byte> receiveContentList = new List<byte>();

        public int HeaderLen { get { return headerLen; } }

        public LenHeaderDecoder(int headLen)
        {
            headerLen = headLen;
        }

        public override void DoDecode(IConnection connection, byte[] toBeDecodeBuf)
        {
            try
            {
                lock (receiveContentList)
                {
                    receiveContentList.AddRange(toBeDecodeBuf);
                }
                do
                {
                    //如果buf已够长度
                    int totalCorrectedLen = receiveContentList.Count;
                    if (totalCorrectedLen < headerLen)
                    {
                        break;
                    }
                    byte[] lenBytes = receiveContentList.GetRange(0, headerLen).ToArray();
                    int bodyLen = GetBodyLen(lenBytes);
                    // Only the 4-byte form can be negative. The buffer is emptied and the
                    // connection is not touched.
                    if (bodyLen < 0)
                    {
                        lock (receiveContentList)
                        {
                            receiveContentList.Clear();
                        }
                        Logger.LogError(null, "Invalid message length : " + bodyLen);
                        break;
                    }
                    #region  具体操作
                    //如果内容部分buf相当于长度尚不够
                    //说明收到的报文中含有【内容头】
                    //此时需 break，否则会触发do while 死循环
                    if (bodyLen > receiveContentList.Count - headerLen)
                    {
                        // The body is incomplete, so the bytes are kept for the next call.
                        break;
                    }
                    //如果不断粘包
                    byte[] contentBytes = receiveContentList.GetRange(headerLen, bodyLen).ToArray();
                    lock (receiveContentList)
                    {
                        receiveContentList.RemoveRange(0, bodyLen + headerLen);
                    }
                    // The body excludes the header. For example, with headerLen 1 and bytes 03 41
                    // 42 43, the body is 41 42 43.
                    FireDecodeMessage(connection, contentBytes);
                    #endregion
                } while (receiveContentList.Count > headerLen);
            }
            catch (System.Exception ex)
            {
                // Exceptions, including any from FireDecodeMessage handlers, are logged, and bytes
                // not yet removed stay buffered.
                Logger.LogError(null, ex.Message);
            }
        }

        /// <summary>
        /// 获取BodyLen 根据设定的LenHeaderLen来确定
        /// </summary>
        /// <param name="lenBytes"></param>
        /// <returns></returns>
        private int GetBodyLen(byte[] lenBytes)
        {
            int bodyLen = 0;
            switch (headerLen)
            {
                case 1:
                    // A one-byte header limits bodies to 255 bytes.
                    bodyLen = lenBytes[0];
                    break;
                case 2:
                    bodyLen = FrameUtils.GetUnsignedShortBigEndian(0, lenBytes);
                    break;
                case 4:
                    int lenInt = BitConverter.ToInt32(lenBytes, 0);
                    // BitConverter reads in machine order, so NetworkToHostOrder restores the
                    // big-endian value; for example, 00 00 01 00 gives 256.
                    bodyLen = IPAddress.NetworkToHostOrder(lenInt);
                    break;
            }

            return bodyLen;
        }
    }
}
