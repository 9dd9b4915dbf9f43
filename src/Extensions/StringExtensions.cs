#region

using System.Security.Cryptography;
using System.Text;

#endregion

namespace Extensions
{
    public static class StringExtensions
    {
        #region Public Methods

        /// <summary>
        /// Lowercase hex MD5 of the text's UTF-8 bytes, as MariaDB's MD5() gives it
        /// </summary>
        public static string MD5(this string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                var builder = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    builder.Append(b.ToString("x2"));
                return builder.ToString();
            }
        }

        #endregion Public Methods
    }
}
