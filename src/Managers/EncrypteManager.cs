/*
 * String extension methods that encrypt text to Base64 and back using Rijndael. The key and IV are
 * derived by Rfc2898DeriveBytes from a shared secret and the static _salt. Both methods must
 * derive key material the same way and in the same order for a round trip to work.
 * DatabaseManager.Login relies on DecryptStringAES to read submitted credentials.
 */
#region

using System;
using System.Linq;
using System.Text;

using System.IO;
using System.Security.Cryptography;

#endregion

namespace Managers
{
    public static class EncrypteManager
    {
        #region Methods

        public static string DecryptStringAES(this string cipherText)
        {
            var sharedSecret = "SHARED_SECRET_PLACEHOLDER";

            // Empty input, not just null, throws ArgumentNullException.
            if (string.IsNullOrEmpty(cipherText))
                throw new ArgumentNullException("cipherText");
            if (string.IsNullOrEmpty(sharedSecret))
                throw new ArgumentNullException("sharedSecret");

            RijndaelManaged rijndaelManaged = null;
            string plaintext = null;
            try
            {
                var key = new Rfc2898DeriveBytes(sharedSecret, _salt);

                rijndaelManaged = new RijndaelManaged();
                // Key and IV come from successive GetBytes calls on one derivation, so the IV is
                // the bytes that follow the key. With RijndaelManaged defaults of 256-bit keys and
                // 128-bit blocks, that is 32 bytes then 16. Swapping these lines in either method
                // breaks decryption of existing data.
                rijndaelManaged.Key = key.GetBytes(rijndaelManaged.KeySize / 8);
                rijndaelManaged.IV = key.GetBytes(rijndaelManaged.BlockSize / 8);

                ICryptoTransform decryptor = rijndaelManaged.CreateDecryptor(rijndaelManaged.Key, rijndaelManaged.IV);
                // Input that is not valid Base64 throws FormatException here. A wrong key or
                // damaged data throws CryptographicException while the stream is read.
                byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
                using (var memoryStream = new MemoryStream(cipherTextBytes))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (var streamReader = new StreamReader(cryptoStream))
                        {
                            plaintext = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            finally
            {
                // Clear the RijndaelManaged object.
                if (rijndaelManaged != null)
                    rijndaelManaged.Clear();
            }
            return plaintext;
        }

        public static string EncryptStringAES(this string plainText)
        {
            var sharedSecret = "SHARED_SECRET_PLACEHOLDER";

            if (string.IsNullOrEmpty(plainText))
                throw new ArgumentNullException("plainText");
            if (string.IsNullOrEmpty(sharedSecret))
                throw new ArgumentNullException("sharedSecret");

            string outStr = null;
            RijndaelManaged rijndaelManaged = null;
            try
            {
                var key = new Rfc2898DeriveBytes(sharedSecret, _salt);

                rijndaelManaged = new RijndaelManaged();
                // Must mirror the derivation in DecryptStringAES exactly, key first and IV second.
                rijndaelManaged.Key = key.GetBytes(rijndaelManaged.KeySize / 8);
                rijndaelManaged.IV = key.GetBytes(rijndaelManaged.BlockSize / 8);

                ICryptoTransform encryptor = rijndaelManaged.CreateEncryptor(rijndaelManaged.Key, rijndaelManaged.IV);

                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (var streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(plainText);
                        }
                    }
                    // Disposing the writer closes the CryptoStream, which writes the final padded
                    // block. That is why ToArray is called only after those using blocks have
                    // ended.
                    outStr = Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            finally
            {
                // Clear the RijndaelManaged object.
                if (rijndaelManaged != null)
                    rijndaelManaged.Clear();
            }

            return outStr;
        }

        #endregion Methods

        /// <summary>
        /// Shared by both methods. Changing it changes the derived key and IV, so all earlier
        /// ciphertext could no longer be decrypted.
        /// </summary>
        private static byte[] _salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
    }
}
