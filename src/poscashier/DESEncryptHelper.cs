/*
 * Converts text to and from Base64 strings with DES, using the provider's default CBC mode and
 * PKCS7 padding. Encrypt turns UTF-8 text into ciphertext and then Base64, and Decrypt undoes
 * these steps in reverse order, so both calls need the same key string. Each call builds its own
 * provider, so no state is shared.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace poscashier
{
    /// <summary>
    /// DES加解密
    /// </summary>
    public class DESEncryptHelper
    {
        /// <summary>
        /// 加密方法
        /// </summary>
        /// <param name="pToEncrypt">需要加密的字符串</param>
        /// <param name="sKey">密钥,8位</param>
        /// <returns>加密后的字符串</returns>
        public static string Encrypt(string pToEncrypt, string sKey)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                byte[] inputByteArray = Encoding.UTF8.GetBytes(pToEncrypt);
                // The key string must give exactly 8 ASCII bytes; other lengths make this setter
                // throw.
                des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
                // The IV reuses the key bytes, so the same text and key always give the same
                // output.
                des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    // Writes the padded last block: 5 input bytes become 8 cipher bytes (12 Base64
                    // characters), and 8 input bytes become 16.
                    cs.FlushFinalBlock();
                    cs.Close();
                }

                // ToArray still returns the bytes after the CryptoStream has closed the memory
                // stream.
                string str = Convert.ToBase64String(ms.ToArray());
                ms.Close();
                return str;
            }
        }

        /// <summary>
        /// 解密方法
        /// </summary>
        /// <param name="pToDecrypt">需要解密的字符串</param>
        /// <param name="sKey">密钥,8位</param>
        /// <returns>解密后的字符串</returns>
        public static string Decrypt(string pToDecrypt, string sKey)
        {
            // Input that is not valid Base64 throws a FormatException here, before any key is
            // used.
            byte[] inputByteArray = Convert.FromBase64String(pToDecrypt);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
                des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    // A wrong key or changed ciphertext usually fails the padding check here and
                    // throws a CryptographicException.
                    cs.FlushFinalBlock();
                    cs.Close();
                }

                string str = Encoding.UTF8.GetString(ms.ToArray());
                ms.Close();
                return str;
            }
        }
    }
}
