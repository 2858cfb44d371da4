/*
 * Turns the signed 16-bit big-endian value from FrameDecoderManager into an unsigned one by
 * masking it; for example, -1 becomes 65535.
 */
using CalraNor.FrameDecoder;

namespace CalraNor.Common.Utils
{
    public class FrameUtils
    {
        /// <summary>
        /// 无符号16位解码（大端模式，高位在前）
        /// </summary>
        public static int GetUnsignedShortBigEndian(int index, byte[] array)
        {
            return FrameDecoderManager.GetShortBigEndian(index, array) & 0xFFFF;
        }
    }
}
