/*
 * Turns text into Base64 cipher text and back with one AES setup built from a key string. It
 * catches every exception, so callers only test for null.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace HAUtility.Encryption
{
    /// <summary>
    /// AES-256 in CBC mode with the key's first 16 bytes as the IV, so the same text and key always
    /// give the same cipher text. Both calls return null on failure.
    /// </summary>
    public static class AES256Cipher
    {
        public static string Encrypt(string text, string key)
        {
            try
            {
                using (Aes aes = Create(key))
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            try
            {
                using (Aes aes = Create(key))
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    // Text that is not Base64, or that decrypts to bad padding, throws here and so
                    // yields null.
                    byte[] cipher = Convert.FromBase64String(cipherText);
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Aes Create(string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // Setting Key accepts only a legal AES length and resets the key size to match. A key
            // string whose UTF-8 bytes are not 16, 24 or 32 long makes this throw, and the caller
            // gets null.
            aes.Key = keyBytes;
            aes.IV = keyBytes.Take(16).ToArray();
            return aes;
        }
    }
}
