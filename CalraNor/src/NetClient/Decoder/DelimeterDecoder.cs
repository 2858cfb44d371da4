/*
 * Splits a byte stream into frames that end in CR LF (0x0d 0x0a). Incoming bytes are appended to a
 * buffer kept across calls. Every complete frame is passed on without its delimiter, and trailing
 * bytes with no delimiter wait for the next call. Locking the buffer keeps concurrent calls from
 * interleaving their bytes.
 */
using CalraNor.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CalraNor.NetClient.Decoder
{
    public class DelimeterDecoder : BaseDecoder
    {

        /// <summary>
        /// Bytes received but not yet ended by CR LF; held for the life of this decoder instance.
        /// </summary>
        private List<byte> receiveContentList = new List<byte>();

        public override void DoDecode(IConnection connection, byte[] toBeDecodeBuf)
        {
            try
            {
                lock (this.receiveContentList)
                {
                    this.receiveContentList.AddRange(toBeDecodeBuf);
                    int receiveCount = this.receiveContentList.Count;
                    bool noSplit = true;
                    // Each pass scans from the start for the first CR LF. noSplit stays true only
                    // when a frame was cut, so the loop ends once a scan finds none. Example: A B
                    // CR LF C emits A B and keeps C, while CR LF CR LF removes both delimiters and
                    // emits nothing, since empty frames are skipped.
                    while (receiveCount >= 2 & noSplit)
                    {
                        for (int i = 0; i < receiveCount - 1; i++)
                        {
                            noSplit = false;
                            //  在接受到的信息中截取到命令符
                            if (this.receiveContentList[i] == 0x0d && this.receiveContentList[i + 1] == 0x0a)
                            {
                                //  取到命令符前的信息对象
                                byte[] tmp_receiveArray = this.receiveContentList.GetRange(0, i).ToArray();
                                this.receiveContentList.RemoveRange(0, i + 2);
                                if (tmp_receiveArray.Length > 0)
                                {
                                    this.FireDecodeMessage(connection, tmp_receiveArray);
                                }
                                receiveCount = this.receiveContentList.Count;
                                noSplit = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(null, e.Message);
            }
        }
    }
}
