/*
 * Encrypts text with DES into an uppercase hex string, turns such hex back into text, and hashes
 * strings with MD5 into uppercase hex. Encode and Decode use the same key handling and the same
 * GB2312 text encoding. Both report errors through their return value instead of throwing. One MD5
 * instance serves every hash until the explicit Dispose releases it.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CommonHelper
{
    public class EncryptHelper : IDisposable
    {
        private MD5 md5 = new MD5CryptoServiceProvider();

        public string Encode(string str, string key)
        {
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Key and IV both come from the first 8 characters of key, because DES needs 8
                // bytes; a key shorter than 8 characters throws, and Encode then returns its fixed
                // failure string.
                des.Key = ASCIIEncoding.ASCII.GetBytes(key.Substring(0, 8));
                des.IV = ASCIIEncoding.ASCII.GetBytes(key.Substring(0, 8));

                byte[] oriBytes = System.Text.Encoding.GetEncoding("GB2312").GetBytes(str);

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(oriBytes, 0, oriBytes.Length);
                cs.FlushFinalBlock();

                StringBuilder builder = new StringBuilder();
                foreach (byte b in ms.ToArray())
                {
                    // Each byte becomes two uppercase hex digits, so a 5-byte GB2312 input pads to
                    // one 8-byte block and yields 16 characters.
                    builder.AppendFormat("{0:X2}", b);
                }
                ms.Close();

                return builder.ToString();
            }
            catch (Exception)
            {
                return "xxxx";
            }
        }



        public string Decode(string str, string key)
        {
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Key = ASCIIEncoding.ASCII.GetBytes(key.Substring(0, 8));
                des.IV = ASCIIEncoding.ASCII.GetBytes(key.Substring(0, 8));

                // Each pair of hex digits gives one byte, e.g. "0A1F" gives 0x0A and 0x1F; an odd
                // last character is dropped, and bad hex or invalid padding throws and yields an
                // empty string.
                byte[] inBytes = new byte[str.Length / 2];

                for (int x = 0; x < str.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(str.Substring(x * 2, 2), 16));
                    inBytes[x] = (byte)i;
                }

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(inBytes, 0, inBytes.Length);
                cs.FlushFinalBlock();
                ms.Close();

                return System.Text.Encoding.GetEncoding("GB2312").GetString(ms.ToArray());
            }
            catch (Exception)
            {
                return "";
            }
        }

        public string HashString(string sourceString)
        {
            return HashString(Encoding.UTF8, sourceString);
        }

        public string HashString(Encoding encode, string sourceString)
        {
            // 加密原字符串.
            byte[] bytes = md5.ComputeHash(encode.GetBytes(sourceString));

            // 利用StringBuilder.
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < bytes.Length; i++)
            {
                // The 16-byte digest becomes 32 hex characters, which are uppercased at the end.
                stringBuilder.Append(bytes[i].ToString("x2"));
            }

            return stringBuilder.ToString().ToUpper();
        }

        /// <summary>
        /// Explicit implementation, so Dispose is reachable only through an IDisposable reference
        /// or a using block.
        /// </summary>
        void IDisposable.Dispose()
        {
            md5.Dispose();
        }
    }
}
