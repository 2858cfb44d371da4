/*
 * Encrypts and decrypts strings with DES, using one key for both the key and the IV. The cipher
 * bytes travel as upper-case hex. CreateDes builds the provider that both directions share.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CalraNor.Common.Utils
{
    /// <summary>
    /// DES with an 8-character key (key and IV alike); the cipher text is written as upper-case hex,
    /// so it holds neither '=' nor ';' and fits into a connection string.
    /// </summary>
    public class Encryption
    {
        public static string EncryptString(string plain, string key)
        {
            using (DESCryptoServiceProvider des = CreateDes(key))
            using (MemoryStream stream = new MemoryStream())
            {
                // Disposing the CryptoStream flushes the final padded block, so the stream is read
                // only after this using block ends.
                using (CryptoStream crypto = new CryptoStream(stream, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plain);
                    crypto.Write(data, 0, data.Length);
                }
                StringBuilder hex = new StringBuilder();
                foreach (byte b in stream.ToArray())
                {
                    // Each byte becomes two hex digits, for example 10 becomes "0A". With DES's
                    // 8-byte blocks, the output is a multiple of 16 characters.
                    hex.Append(b.ToString("X2"));
                }
                return hex.ToString();
            }
        }

        public static string DecryptString(string cipher, string key)
        {
            using (DESCryptoServiceProvider des = CreateDes(key))
            using (MemoryStream stream = new MemoryStream())
            {
                // Decrypting writes into the memory stream, and the final block is unpadded when
                // the CryptoStream is disposed, before ToArray runs.
                using (CryptoStream crypto = new CryptoStream(stream, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = DataConverter.StrToHexByte(cipher);
                    crypto.Write(data, 0, data.Length);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static DESCryptoServiceProvider CreateDes(string key)
        {
            // DES needs an 8-byte key, so the key string must encode to exactly 8 UTF-8 bytes.
            // Otherwise setting Key throws.
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = keyBytes;
            des.IV = keyBytes;
            return des;
        }
    }
}
