using System;
using System.Security.Cryptography;
using System.Text;

namespace Race
{
    public static class StringUtil
    {
        /// <summary>
        /// A 16-character unique id (hex digits of a new GUID), used as a pay order id.
        /// </summary>
        public static string genUniqueString16bit()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        /// <summary>
        /// The MD5 of the UTF-8 text, as 32 lower-case hex digits.
        /// </summary>
        public static string md5Encrypt(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder(32);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
