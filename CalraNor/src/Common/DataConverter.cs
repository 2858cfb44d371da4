/*
 * Turns hex text into bytes, ignoring "-" and space separators. HexStrToStr also decodes those
 * bytes with a given encoding; StrToHexByte returns them raw.
 */
using System;
using System.Text;

namespace CalraNor.Common
{
    public class DataConverter
    {
        /// <summary>
        /// 16进制字符转字符串，两数合一
        /// </summary>
        /// <param name="hexstr">2的16进制字符.FE FE 02 FF FF</param>
        /// <param name="encode">编码方式，以实现ASCII转换</param>
        /// <returns>转换后的字符串</returns>
        public static string HexStrToStr(string hexstr, Encoding encode)
        {
            string subStr = "";

            //清除所有空格
            hexstr = hexstr.Trim();
            //清除分隔符
            hexstr = hexstr.Replace("-", "");
            hexstr = hexstr.Replace(" ", "");
            // Length / 2 rounds down, so an odd trailing digit is dropped. For example, "48-65 6C"
            // becomes "48656C", the bytes 0x48 0x65 0x6C, which ASCII decodes as "Hel". A pair
            // that is not hex makes Convert.ToByte throw FormatException.
            byte[] bt = new byte[hexstr.Length / 2];
            for (int i = 0; i < hexstr.Length / 2; i++)
            {
                subStr = hexstr.Substring(i * 2, 2);
                bt[i] = Convert.ToByte(subStr, 16);
            }
            return encode.GetString(bt);
        }

        /// <summary>
        /// 将指定16进制字符串转化为byte数组
        /// 16进制字符串之间可用空格或"-"分隔
        /// </summary>
        /// <param name="hexString">16进制字符串.例如：FE FE 02 FF FF</param>
        /// <returns>转化后的数组</returns>
        public static byte[] StrToHexByte(string hexString)
        {
            hexString = hexString.Replace("-", "");
            hexString = hexString.Replace(" ", "");
            if (hexString.Length % 2 != 0)
            {
                hexString += " ";
            }
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                // Each pair is read in base 16, so "FE-FE 02" yields {0xFE, 0xFE, 0x02}.
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            return returnBytes;
        }
    }
}
