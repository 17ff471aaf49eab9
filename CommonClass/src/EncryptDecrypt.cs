using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CommonClass
{
    /// <summary>
    /// Reads text that was encrypted with a pass phrase: base64 of a 16-byte salt, a 16-byte IV and
    /// the AES cipher text, with the key derived from the pass phrase and the salt (PBKDF2).
    /// </summary>
    public class EncryptDecrypt
    {
        /// <summary>
        /// Throws on text that is not base64, too short, or does not decrypt with this pass phrase.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            if (data.Length < 48)
                throw new CryptographicException("Encrypted text is too short");
            byte[] salt = new byte[16];
            byte[] iv = new byte[16];
            Array.Copy(data, 0, salt, 0, 16);
            Array.Copy(data, 16, iv, 0, 16);
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(passPhrase, salt, 10000))
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(key.GetBytes(32), iv))
            using (MemoryStream plain = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(plain, decryptor, CryptoStreamMode.Write))
                {
                    crypto.Write(data, 32, data.Length - 32);
                }
                return Encoding.UTF8.GetString(plain.ToArray());
            }
        }
    }
}
