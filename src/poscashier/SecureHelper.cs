/*
 * Provides static helpers for string encryption, hashing and input checks. Encrypt/Decrypt and the
 * ConnectionString pair all run DES with key and IV both taken from the first 8 hex characters of
 * the key's uppercase MD5 digest, and carry ciphertext as uppercase hex. The two pairs differ only
 * in how text becomes bytes, so each ciphertext must be decrypted by its own pair. The hash
 * helpers return hex digests of different lengths and cases, the regex helpers screen strings, and
 * AddSecurityControllFile widens a file's access list.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Security.AccessControl;

namespace poscashier
{
    public class SecureHelper
    {
        /// <summary>
        /// Default encryption key，默认密匙，用在Encrypt和Decrypt不带key参数的重载版本中
        /// </summary>
        private static readonly string deskey = "CHANGE_ME_DES_KEY";

        /// <summary>
        /// Default encryption method, DES encryption with a key derived from MD5，默认的加密方法，使用MD5派生密匙的DES加密方法
        /// </summary>
        /// <param name="source">Clear text need to be encrypted，需要加密的明文</param>
        /// <returns>Result of the encryption</returns>
        public static string Encrypt(string source)
        {
            return Encrypt(source, deskey); // 调用带密匙参数的Encrypt方法。
        }

        /// <summary>
        /// Encrypt by DES with the MD5 of given key and return a hex string result，对明文进行MD5派生密匙的DES方式加密，并返回加密后的密文字符串
        /// </summary>
        /// <param name="source">Clear text need to be encrypted，需要加密的明文</param>
        /// <param name="key">Encryption key，加密密匙</param>
        /// <returns>Result of the encryption</returns>
        public static string Encrypt(string source, string key)
        {
            // Text goes in as UTF-8. Key and IV are the same 8 bytes, so Decrypt must derive them
            // identically from the same key string.
            using (var des = new DESCryptoServiceProvider())
            {
                byte[] inputByteArray;
                inputByteArray = Encoding.UTF8.GetBytes(source);
                // MD532 returns 32 ASCII hex characters; taking 8 gives exactly the 8 bytes DES
                // requires.
                des.Key = ASCIIEncoding.ASCII.GetBytes(MD532(key).Substring(0, 8));
                des.IV = ASCIIEncoding.ASCII.GetBytes(MD532(key).Substring(0, 8));
                var ms = new MemoryStream();
                using (var cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    // FlushFinalBlock writes the padded last block; with the default PKCS7 padding
                    // the output is a whole number of 8-byte blocks, e.g. 5 input bytes give 8 and
                    // 8 input bytes give 16.
                    cs.FlushFinalBlock();
                    cs.Close();
                }
                var str = new StringBuilder();
                foreach (byte b in ms.ToArray())
                {
                    // Two uppercase hex digits per byte, so 8 cipher bytes become 16 characters.
                    str.AppendFormat("{0:X2}", b);
                }
                string rst = str.ToString();
                ms.Close();
                return rst;
            }
        }

        /// <summary>
        /// Default decryption method, DES decryption with a key derived from MD5，默认的解密方法，使用MD5派生密匙的DES方式解密
        /// </summary>
        /// <exception cref="System.FormatException">This exception will be thrown when a char of the cipher text is out of range of 0-9 and A-F</exception>
        /// <param name="source">Cipher text need to be decrypted，需要解密的密文</param>
        /// <returns>Result of the decryption</returns>
        public static string Decrypt(string source)
        {
            return Decrypt(source, deskey); // 调用带密匙参数的Decrypt方法。
        }

        /// <summary>
        /// Decrypt by DES with MD5 of given key and return a string type decryption result|对密文进行MD5派生密匙的DES方式解密，并返回解密后的数据
        /// </summary>
        /// <exception cref="System.FormatException">This exception will be thrown when a char of the cipher text is out of range of 0-9 and A-F</exception>
        /// <param name="source">Cipher text need to be decrypted，需要解密的密文</param>
        /// <param name="key">Decryption key，解密密匙</param>
        /// <returns>Result of the decryption</returns>

        public static string Decrypt(string source, string key)
        {
            // Reads hex pairs; an odd trailing character is ignored, and a non-hex pair throws
            // FormatException from Convert.ToInt32.
            int len = source.Length / 2;
            byte[] inputByteArray = new byte[len];
            int x;
            for (x = 0; x < len; x++)
            {
                int i = Convert.ToInt32(source.Substring(x * 2, 2), 16);
                inputByteArray[x] = (byte)i;
            }
            using (var des = new DESCryptoServiceProvider())
            {
                des.Key = ASCIIEncoding.ASCII.GetBytes(MD532(key).Substring(0, 8));
                des.IV = ASCIIEncoding.ASCII.GetBytes(MD532(key).Substring(0, 8));
                var ms = new MemoryStream();
                using (var cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    // A wrong key or damaged input usually fails the padding check here with a
                    // CryptographicException.
                    cs.FlushFinalBlock();
                    cs.Close();
                }
                // Bytes are read back as UTF-8 to match Encrypt.
                string str = Encoding.UTF8.GetString(ms.ToArray());
                ms.Close();
                return str;
            }
        }

        /// <summary>
        /// Encrypt connection string using default method and key|对连接字符串使用默认密匙的方式加密
        /// </summary>
        /// <param name="Text">Clear text need to be encrypted，需要加密的明文</param>
        /// <returns></returns>
        public static string EncryptConnectionString(string Text)
        {
            return EncryptConnectionString(Text, deskey);
        }

        /// <summary>
        /// Encrypt connection string using DES with MD5	|对连接字符串使用指定密匙的方式加密
        /// </summary>
        /// <param name="Text">Clear text need to be encrypted，需要加密的明文</param>
        /// <param name="sKey">Encryption key，加密密匙</param>
        /// <returns></returns>
        public static string EncryptConnectionString(string Text, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Uses Encoding.Default instead of UTF-8, so for non-ASCII text this ciphertext
            // differs from Encrypt's and only DecryptConnectionString restores it.
            byte[] inputByteArray = Encoding.Default.GetBytes(Text);
            des.Key = ASCIIEncoding.ASCII.GetBytes(MD532(sKey).Substring(0, 8));
            des.IV = ASCIIEncoding.ASCII.GetBytes(MD532(sKey).Substring(0, 8));
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();

        }

        /// <summary>
        /// Decrytp connection string using default method and key|对连接字符串使用默认密匙的方式解密
        /// </summary>
        /// <exception cref="System.FormatException">This exception will be thrown when a char of the cipher text is out of range of 0-9 and A-F</exception>
        /// <param name="Text">Cipher text need to be decrypted，需要解密的密文</param>
        /// <returns></returns>
        public static string DecryptConnectionString(string Text)
        {
            return DecryptConnectionString(Text, deskey);
        }

        /// <summary>
        /// Decrypt connection string using DES with MD5	|对连接字符串使用指定密匙的方式解密
        /// </summary>
        /// <exception cref="System.FormatException">This exception will be thrown when a char of the cipher text is out of range of 0-9 and A-F</exception>
        /// <param name="Text">Cipher text need to be decrypted，需要解密的密文</param>
        /// <param name="sKey">Decryption key，解密密匙</param>
        /// <returns></returns>
        public static string DecryptConnectionString(string Text, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Same hex parsing as Decrypt: an odd trailing character is dropped and a non-hex pair
            // throws FormatException.
            int len = Text.Length / 2;
            byte[] inputByteArray = new byte[len];
            int x, i;
            for (x = 0; x < len; x++)
            {
                i = Convert.ToInt32(Text.Substring(x * 2, 2), 16);
                inputByteArray[x] = (byte)i;
            }
            des.Key = ASCIIEncoding.ASCII.GetBytes(MD532(sKey).Substring(0, 8));
            des.IV = ASCIIEncoding.ASCII.GetBytes(MD532(sKey).Substring(0, 8));
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            // Decodes with Encoding.Default to mirror EncryptConnectionString.
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

        /// <summary>
        /// Compute MD5 digest and return the middle 8 bytes as a 16-char string without '-'|计算MD5摘要，取中间8个字节并去掉'-'，返回16位字符串。
        /// </summary>
        /// <param name="ConvertString"></param>
        /// <returns></returns>
        public static string MD5(string ConvertString)
        {
            // Null is hashed as the empty string.
            if (ConvertString == null)
            {
                ConvertString = string.Empty;
            }
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // BitConverter.ToString with start 4 and length 8 formats digest bytes 4 through 11 as
            // "XX-XX-..."; removing the dashes leaves 16 uppercase hex characters.
            string t2 = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(ConvertString)), 4, 8);
            t2 = t2.Replace("-", "");
            return t2;
        }
        /// <summary>
        /// Compute MD5 and return the digest as a string (length = 32)
        /// </summary>
        /// <param name="ConvertString"></param>
        /// <returns></returns>
        public static string MD532(string ConvertString)
        {
            // Unlike MD5, there is no null check: a null input throws ArgumentNullException from
            // GetBytes.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // The full 16-byte digest becomes 32 uppercase hex characters; key derivation in the
            // DES methods depends on this exact form.
            string t2 = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(ConvertString)));
            t2 = t2.Replace("-", "");
            return t2;
        }

        public static string MD5DD(string str)
        {
            // The 40-character uppercase SHA-1 hex string is itself MD5-hashed, giving 32
            // uppercase hex characters.
            str = Sha1(str);
            str = MD532(str);
            return str;
        }
        /// <summary>
        /// Compute Sha1 and return the digest as a string with length = 40
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string Sha1(string source)
        {
            // Bytes come from Encoding.Default rather than UTF-8 as in MD532, so non-ASCII input
            // may give different bytes on machines with different default encodings.
            Byte[] clearByte = Encoding.Default.GetBytes(source);
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            String NewPassword = BitConverter.ToString(sha1.ComputeHash(clearByte));
            NewPassword = NewPassword.Replace("-", "");
            return NewPassword;
        }

        /// <summary>
        /// Compute MD5 and return the digest as a lowercase string (length = 32) for PHP|为了匹配PHP中的MD5算法
        /// </summary>
        /// <param name="ConvertString"></param>
        /// <returns></returns>
        public static string MD532ForPHP(string ConvertString)
        {

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Uses Encoding.Default bytes and lowercase "x2" formatting; for ASCII input the
            // result equals MD532 lowercased.
            byte[] o = md5.ComputeHash(Encoding.Default.GetBytes(ConvertString));
            StringBuilder sb = new StringBuilder();
            foreach (byte data in o)
                sb.Append(data.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>
        /// Checks only the character set, not length or '=' placement, so "abc" matches; the +
        /// quantifier makes an empty string fail.
        /// </summary>
        static Regex _base64regex = new Regex(@"^[A-Za-z0-9\=\/\+]+$");

        /// <summary>
        /// 判断一个字符串是不是一个Base64的字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsBase64String(string str)
        {
            // Null counts as Base64 here.
            if (str != null)
                return _base64regex.IsMatch(str);
            else
                return true;
        }

        /// <summary>
        /// Both patterns match, case-insensitively, whole-word keywords such as select, drop, exec,
        /// or and and, plus common punctuation; the second also matches '@'. Because of \b, "salt
        /// and pepper" matches but "android" does not, and any apostrophe, hyphen or comma matches.
        /// </summary>
        static Regex _sqlkeywordregex1 = new Regex(@"(\b(?:select|insert|delete|from)\b|count\(|\b(?:drop|table|update|truncate)\b|asc\(|mid\(|char\(|\b(?:xp_cmdshell|exec|master|net|local|group|administrators|user|or|and)\b|-|;|,|\(|\)|\[|\]|\{|\}|%|\*|!|\')", RegexOptions.IgnoreCase);
        static Regex _sqlkeywordregex2 = new Regex(@"(\b(?:select|insert|delete|from)\b|count\(|\b(?:drop|table|update|truncate)\b|asc\(|mid\(|char\(|\b(?:xp_cmdshell|exec|master|net|local|group|administrators|user|or|and)\b|-|;|,|\(|\)|\[|\]|\{|\}|%|@|\*|!|\')", RegexOptions.IgnoreCase);

        /// <summary>
        /// 判断一个字符串是不是安全的Sql字符串，可以用于防Sql注入，默认是严格的判断
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsSafeSqlString(string s)
        {
            return IsSafeSqlString(s, true);
        }

        /// <summary>
        /// 判断一个字符串是不是安全的Sql字符串，可以用于防Sql注入
        /// </summary>
        /// <param name="s"></param>
        /// <param name="isStrict">是不是严格的判断，严格的判断会把@也进行匹配</param>
        /// <returns></returns>
        public static bool IsSafeSqlString(string s, bool isStrict)
        {
            // Returns true for null and whenever the chosen pattern finds nothing; any match, e.g.
            // the apostrophe in "O'Brien", returns false.
            if (s != null)
            {
                if (isStrict)
                    return !_sqlkeywordregex2.IsMatch(s);
                else
                    return !_sqlkeywordregex1.IsMatch(s);
            }
            else
                return true;
        }
        /// <summary>
        /// 添加文件安全控制权限
        /// </summary>
        /// <param name="filePath"></param>
        public static void AddSecurityControllFile(string filePath)
        {
            // Only PlatformNotSupportedException is swallowed; a missing file or denied access
            // throws to the caller.
            try
            {
                FileInfo file = new FileInfo(filePath);
                //获取该文件的访问控制权限
                FileSecurity fileSecurity = file.GetAccessControl();
                //添加用户及权限到访问控制权限
                fileSecurity.AddAccessRule(new FileSystemAccessRule("Everyone", FileSystemRights.FullControl, AccessControlType.Allow));
                // Adds Allow rules for full control under the account names Everyone and Users;
                // nothing takes effect until SetAccessControl writes the modified descriptor back.
                fileSecurity.AddAccessRule(new FileSystemAccessRule("Users", FileSystemRights.FullControl, AccessControlType.Allow));
                //重新为文件赋予新的访问控制权限
                file.SetAccessControl(fileSecurity);
            }
            catch (PlatformNotSupportedException)
            {
                //Mono 下没有 Windows 的访问控制列表，文件夹沿用系统的读写权限
            }
        }
    }
}
