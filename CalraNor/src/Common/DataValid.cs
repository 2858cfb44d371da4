/*
 * Static predicates on text: an IPv4 pattern test, blank detection, an all-digits test and a
 * trailing-comma test. IsEndWithComma reuses IsNull.
 */
using System;

namespace CalraNor.Common
{
    public class DataValid
    {
        /// <summary>
        /// 定义一个微量数值
        /// </summary>
        private const float E = 1e-10f;

        /// <summary>
        /// 是否为ip
        /// </summary>
        public static bool IsIPAddr(string ip)
        {
            if (ip == null || ip.Equals(""))
            {
                return false;
            }
            var sec = new System.Text.RegularExpressions.Regex(
                @"^((?:(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d))))\z");

            if (!sec.IsMatch(ip))
            {
                return false;
            }

            return true;

        }

        public static bool IsNull(object obj)
        {
            if (obj == null)
                return true;
            else if (obj is string)
            {
                string z = (string)obj;
                // Whitespace-only strings count as null; non-string objects such as 0 never do.
                return (string.IsNullOrEmpty(z.Trim()));
            }
            else
                return false;

        }

        /// <summary>
        /// 验证是否为整数
        /// </summary>
        public static bool IsInt(String value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (!Char.IsNumber(value, i))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 字符串以逗号结尾
        /// </summary>
        public static bool IsEndWithComma(string str)
        {
            str = str.Trim();
            if (IsNull(str))
            {
                return false;
            }

            // The trimmed length must be at least 2, so "," alone is false, while " a, " trims to
            // "a," and is true.
            if (str.Length < 2)
            {
                return false;
            }

            if (str.Substring(str.Length - 1, 1).Equals(","))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
