/*
 * Encrypt puts a fresh random IV in front of the AES output and Base64-encodes both, and Decrypt
 * splits that IV off again and decrypts the rest. Both get their 32-byte key from CreateAes, which
 * derives it with Rfc2898DeriveBytes from the two constants, so a stored value decrypts only while
 * those constants stay unchanged. Null and empty strings pass through both methods unchanged.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Encrypts the secrets the settings keep (the workbook security code, the proxy settings, passwords of the AppConf):
    /// AES over UTF-8 text, the result in Base64 with the random IV in front.
    /// </summary>
    public static class EncryptDecrypt
    {
        #region Attributes

        private const string PassPhrase = "braroMex.IXVIVEL.Settings";
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("braroMex.MiriNia");

        #endregion

        #region Methods

        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return plainText;
            using (Aes aes = CreateAes())
            {
                // Because every call makes a new IV, the same text encrypts to a different string
                // each time, so two encryptions of one value never match as strings.
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plainText);
                        cs.Write(data, 0, data.Length);
                    }
                    // ToArray runs only after the CryptoStream is disposed, because disposing
                    // writes the final padded block. For example, 3 bytes of text give 16 IV bytes
                    // plus one 16-byte block, which is 32 bytes or 44 Base64 characters.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes())
            {
                // BlockSize is 128 bits, so the first 16 bytes are taken as the IV. Input shorter
                // than that makes Array.Copy throw.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (MemoryStream ms = new MemoryStream(data, iv.Length, data.Length - iv.Length))
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(cs, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(PassPhrase, Salt, 1000))
            {
                aes.Key = key.GetBytes(32);
            }
            return aes;
        }

        #endregion
    }
}
