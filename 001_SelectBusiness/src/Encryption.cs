using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelectBusiness {
    public class Encryption {

        /// <summary>
        /// Setting the key throws unless its UTF-8 encoding is 16, 24 or 32 bytes long.
        /// </summary>
        public static string AesDecryptStringFromBytes(string cypherText, string key) {
            string plaintext = null;
            using (AesManaged rijAlg = new AesManaged()) {
                
                // Set the mode, padding and key.
                rijAlg.Key = Encoding.UTF8.GetBytes(key);
                rijAlg.Mode = CipherMode.ECB;
                rijAlg.Padding = PaddingMode.None;

                // ISO-8859-1 maps each char from 0 to 255 to exactly one byte. With no padding,
                // the byte count must be a multiple of 16.
                byte[] cypherBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(cypherText);

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cypherBytes)) {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read)) {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt)) {

                            // Read the decrypted bytes from the decrypting stream and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }
    }
}
