using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AccountingProject.DataAccess
{
    /// <summary>
    /// Encrypts a stored password (the mail account's) with AES and gives it back as Base64 text,
    /// with a random IV before the cipher text; DecryptString reverses it.
    /// </summary>
    public static class EncDec
    {
        private static readonly byte[] Key = new Rfc2898DeriveBytes("AccountingProject.EncDec", Encoding.UTF8.GetBytes("C1CompanyMail.Pwd"), 1000).GetBytes(32);

        public static string EncryptString(string text)
        {
            using (var aes = Aes.Create())
            using (var output = new MemoryStream())
            {
                aes.Key = Key;
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                    crypto.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>
        /// An empty text, as a mail account holds before a password is saved, is an empty text.
        /// </summary>
        public static string DecryptString(string encrypted)
        {
            if (string.IsNullOrEmpty(encrypted))
                return string.Empty;
            var data = Convert.FromBase64String(encrypted);
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
            }
        }
    }
}
