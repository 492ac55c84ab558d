/*
 * Encrypts and decrypts short settings texts with AES, storing each result as Base64 of the IV
 * followed by the cipher text. Both directions get their key from CreateAes, which derives it from
 * the same fixed passphrase and salt, so only the IV differs from call to call.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UNI_Config
{
    /// <summary>
    /// AES for the user names and passwords in the settings files: text in, Base64 text out (a
    /// fresh IV in front of the cipher text) and back. Null and empty text stay as they are.
    /// </summary>
    public static class AESEncryption
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("UNI_Config.cfg_Database");
        private const string Passphrase = "UNI_Config settings";

        /// <summary>
        /// Derives a 32-byte (AES-256) key with 1000 PBKDF2 iterations. The Aes defaults (CBC with
        /// PKCS7 padding) are left as they are, so the encryptor and decryptor agree on mode and
        /// padding.
        /// </summary>
        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(Passphrase, Salt, 1000))
            {
                aes.Key = derive.GetBytes(32);
            }
            return aes;
        }

        public static string EasyEncrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
                return plainText;
            using (Aes aes = CreateAes())
            using (MemoryStream output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(aes.IV, 0, aes.IV.Length);
                // Disposing the CryptoStream writes the last padded block, so output is read only
                // after this block closes. ToArray still works on the closed MemoryStream.
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string EasyDecrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = CreateAes())
            {
                // The IV is one block, 128 bits or 16 bytes. A 5-character ASCII text gives 16 IV
                // bytes plus 16 cipher bytes, 32 in all, which is 44 Base64 characters.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
