using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace CalraNor.Common.Utils
{
    public class Util
    {
        public static bool IsNull(object obj)
        {
            return DataValid.IsNull(obj);
        }

        /// <summary>
        /// Pads the value with leading zeros to the width, e.g. ("1", 3) gives "001".
        /// </summary>
        public static string formatZero(string value, int width)
        {
            return value.PadLeft(width, '0');
        }

        /// <summary>
        /// One map a row, column name to value; null for no table.
        /// </summary>
        public static List<Dictionary<string, object>> TableToMap(DataTable table)
        {
            if (table == null)
            {
                return null;
            }
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            foreach (DataRow row in table.Rows)
            {
                Dictionary<string, object> map = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                {
                    map[column.ColumnName] = row[column];
                }
                rows.Add(map);
            }
            return rows;
        }

        public static string GetPasswordString(SecureString password)
        {
            if (password == null)
            {
                return "";
            }
            IntPtr pointer = Marshal.SecureStringToBSTR(password);
            try
            {
                return Marshal.PtrToStringBSTR(pointer);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(pointer);
            }
        }

        public static bool IsNumber(string value)
        {
            double number;
            return !IsNull(value) && double.TryParse(value, out number);
        }

        public static bool IsDate(string value)
        {
            DateTime date;
            return !IsNull(value) && DateTime.TryParse(value, out date);
        }

        public static string DateToWeek(DateTime date)
        {
            string[] weekDays = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
            return weekDays[(int)date.DayOfWeek];
        }

        /// <summary>
        /// Encrypts a database user name (type 0) or password (type 1) for the Database section,
        /// with the keys that DbManager decrypts them with.
        /// </summary>
        public static string Encrypt(string text, int type)
        {
            return Encryption.EncryptString(text, type == 0 ? RenbeviaParams.USER_KEY : RenbeviaParams.PASSWORD_KEY);
        }

        /// <summary>
        /// Hex bytes separated by spaces, e.g. "02 01 1A".
        /// </summary>
        public static string ByteArrayToString(byte[] bytes)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte b in bytes)
            {
                if (text.Length > 0)
                {
                    text.Append(' ');
                }
                text.Append(b.ToString("X2"));
            }
            return text.ToString();
        }
    }
}
