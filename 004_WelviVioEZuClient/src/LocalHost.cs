/*
 * Gathers machine-bound helpers: appending timestamped lines to a log file, reading hardware
 * identifiers through WMI, and string encryption. DES keys and IVs are derived from a caller key
 * joined with a fixed string, hashed with SHA-1 and cut out of the Base64 text. EncryptString and
 * DecryptString therefore round-trip only when they are given the same key. GetTicket ties these
 * together by encrypting the first physical-media serial number with itself as the key. RSAEncrypt
 * stands apart and works from a Base64 public-key blob.
 */
using System;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace WelviVio.EZu.Client
{
    internal class LocalHost
    {
        internal static void WriteEventLog(string msg, string strLogFilePath)
        {
            try
            {
                DateTime now = DateTime.Now;
                // Each line is the local time in yyyy-MM-dd HH:mm:ss form, then a space, then msg.
                string cMsg = now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg;

                // The true argument opens the file for appending and creates it if absent, so
                // earlier entries are kept.
                StreamWriter sw = new StreamWriter(strLogFilePath, true);
                sw.WriteLine(cMsg);
                sw.Flush();
                sw.Close();
            }
            catch (Exception ex)
            {
                // Failures are written to the console and not rethrown, so a failed write does not
                // reach the caller.
                System.Console.Write(ex.ToString());
            }
        }

        private static string GetCPUInfo()
        {
            string cpuInfo = null;
            ManagementClass mc = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = mc.GetInstances();
            // Each processor instance overwrites cpuInfo, so with several processors the last
            // one's ProcessorId is returned, and with none the result is null.
            foreach (ManagementObject mo in moc)
            {
                cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
            }
            return cpuInfo;

        }

        /// <summary>
        /// 加密用的KEY
        /// </summary>
        private static string GetEncryptKey()
        {
            try
            {
               string  aaaa = "<ENCRYPT_KEY>";
                return aaaa; //默认值
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        private static byte[] GetDESKey(string sKey)
        {
            // SHA-1 gives 20 bytes, whose Base64 text is 28 characters ending in one '='; the
            // first 8 of those characters, as ASCII bytes, form the 8-byte DES key.
            string hashKey = Encode(sKey + GetEncryptKey());
            string subkey = hashKey.Substring(0, 8);
            return System.Text.Encoding.ASCII.GetBytes(subkey);
        }
        private static byte[] GetDESIV(string sKey)
        {
            string hashKey = Encode(sKey + GetEncryptKey());
            // The IV is the last 8 of the same 28 characters, positions 20 to 27, so it includes
            // the trailing '=' and does not overlap the key.
            string subkey = hashKey.Substring(hashKey.Length - 8, 8);
            return System.Text.Encoding.ASCII.GetBytes(subkey);
        }

        private static string Encode(string input)
        {
            try
            {
                // Hashes the UTF-8 bytes of input and returns the hash as Base64; any failure is
                // rethrown as a plain Exception carrying the original's text.
                SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
                byte[] inputBytes = Encoding.UTF8.GetBytes(input);
                byte[] hashBytes = sha1.ComputeHash(inputBytes);
                sha1.Clear();
                return Convert.ToBase64String(hashBytes);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        internal static string GetTicket()
        {
            try
            {
                ManagementObjectSearcher use = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                
                string serialno = null;
                foreach(ManagementObject mo in use.Get())
                {
                    // Only the first instance's serial is used, trimmed of surrounding spaces. If
                    // the query yields no instance, serialno stays null, and the encryption call
                    // then fails and reaches the caller as an Exception.
                    serialno = mo["SerialNumber"].ToString().Trim();
                    break;
                }

                string sendData = EncryptString(serialno, serialno); //使用序列号来加密，解密时也使用序列号来解密


                return sendData;
                
            }
            catch (Exception ex)
            {

                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// 加密函数
        /// </summary>
        /// <param name="pToEncrypt"></param>
        /// <returns></returns>
        internal static string EncryptString(string pToEncrypt, string sKey)
        {
            try
            {
                // An empty input returns an empty string without touching DES. A null input does
                // not stop here; it fails in GetBytes and is rethrown as an Exception.
                if (pToEncrypt == "")
                {
                    return "";
                }

                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Text is converted with the system default code page, so DecryptString must run
                // under the same default encoding to get the text back.
                byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
                des.Key = GetDESKey(sKey);
                des.IV = GetDESIV(sKey);
                MemoryStream ms = new MemoryStream();
                // The provider's defaults of CBC mode and PKCS7 padding apply, so the output
                // always fills whole 8-byte blocks: 5 input bytes give 8 cipher bytes, and 8 give
                // 16.
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                StringBuilder ret = new StringBuilder();
                // Each cipher byte becomes two uppercase hex digits, so 16 cipher bytes give a
                // 32-character string.
                foreach (byte b in ms.ToArray())
                {
                    ret.AppendFormat("{0:X2}", b);
                }
                ret.ToString();
                return ret.ToString();
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as System.Exception whose message is the original
                // exception's full text.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// 解密函数
        /// </summary>
        /// <param name="pToDecrypt"></param>
        /// <returns></returns>
        internal static string DecryptString(string pToDecrypt, string sKey)
        {
            try
            {
                if (pToDecrypt == "")
                {
                    return "";
                }
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Reads two hex digits per byte, so a 32-character input gives 16 bytes; with an
                // odd length, the integer division ignores the last character.
                byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
                for (int x = 0; x < pToDecrypt.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }
                // Key and IV are derived exactly as in EncryptString, so the same sKey must be
                // supplied; a different key yields wrong bytes or a padding failure in
                // FlushFinalBlock.
                des.Key = GetDESKey(sKey);
                des.IV = GetDESIV(sKey);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                StringBuilder ret = new StringBuilder();
                return Encoding.Default.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        internal static string RSAEncrypt(string content, string publicKey)
        {

            try
            {
                RSACryptoServiceProvider key = new RSACryptoServiceProvider();
                // publicKey must be the Base64 text of a CSP key blob, as ImportCspBlob expects;
                // invalid Base64 throws FormatException, which the catch below does not handle.
                byte[] ra = System.Convert.FromBase64String(publicKey);
                key.ImportCspBlob(ra);

                // Passing false selects PKCS#1 v1.5 padding, which limits the content to the key
                // size in bytes minus 11, for example 117 UTF-8 bytes with a 1024-bit key.
                byte[] enBy = key.Encrypt(System.Text.Encoding.UTF8.GetBytes(content), false);

                return System.Convert.ToBase64String(enBy);
            }
            catch (CryptographicException ex)
            {

                // Only CryptographicException is absorbed here: its message goes to the console
                // and an empty string is returned.
                Console.WriteLine(ex.Message);
                return "";
            }
        }
    }
}
