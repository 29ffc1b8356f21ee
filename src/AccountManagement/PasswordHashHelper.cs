/*
 * Encrypts strings into Base64 text with AES and decrypts such text back into strings. Both
 * directions use the static keys field, which is derived once from a passphrase and a fixed salt
 * and serves as both key and IV. Text from Encrypt is therefore only readable by Decrypt with the
 * same keys value.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Security.Cryptography;

namespace AutoFarmTiktok.AccountManagement
{
    class PasswordHashHelper
    {
        /// <summary>
        /// Computed once when the class is initialized; its 16 bytes fit AES-128 and the 16-byte
        /// block size needed for the IV.
        /// </summary>
        public static byte[] keys = GetHashKey("PLACEHOLDER_PASSPHRASE");

        public static byte[] GetHashKey(string hashKey)
        {
            UTF8Encoding encoder = new UTF8Encoding();
            Rfc2898DeriveBytes rfc2898 = new Rfc2898DeriveBytes(hashKey, encoder.GetBytes("01234567890"));
            return rfc2898.GetBytes(16);
        }

        public static string Encrypt(string dataToEncrypt)
        {
            AesManaged aes = new AesManaged
            {
                Key = keys,
                IV = keys
            };
            using (var outputStream = new MemoryStream())
            using (var cryptoStream = new CryptoStream(outputStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                var inputBytes = Encoding.UTF8.GetBytes(dataToEncrypt);
                cryptoStream.Write(inputBytes, 0, inputBytes.Length);
                // This writes the final padded block. Without it, outputStream would lack the last
                // block.
                cryptoStream.FlushFinalBlock();
                cryptoStream.Close();
                return Convert.ToBase64String(outputStream.ToArray());
            }
        }

        public static string Decrypt(string encryptedString)
        {
            AesManaged aes = new AesManaged();
            // Input that is not valid Base64 throws here, before any decryption.
            var encryptedBytes = Convert.FromBase64String(encryptedString);
            aes.Key = keys;
            aes.IV = keys;
            using (var outputStream = new MemoryStream())
            using (var cryptoStream = new CryptoStream(outputStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cryptoStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                cryptoStream.Flush();
                // Close processes the last block and removes padding. Any exception, such as a
                // padding error, is discarded, and the bytes written so far are returned.
                try { cryptoStream.Close(); } catch { }
                var decryptedBytes = outputStream.ToArray();
                return Encoding.UTF8.GetString(decryptedBytes, 0, decryptedBytes.Length);
            }
        }
    }
}
