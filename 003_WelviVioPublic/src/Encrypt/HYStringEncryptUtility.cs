/*
 * Converts text to and from uppercase hex strings of TripleDES ciphertext, using a key and IV
 * built into the class and UTF-16 (Encoding.Unicode) for the plain text; Encrypt's output is the
 * input Decrypt expects.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace WelviVio.Public.Encrypt
{
    public static class HYStringEncryptUtility
    {
        public static string Decrypt(string str)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            // Every two hex characters become one byte, so "0AFF" gives {0x0A, 0xFF}. An odd
            // length drops the last character.
            byte[] data = new byte[str.Length / 2];
            int index = 0;
            while (index < str.Length / 2)
            {
                string tempStr = str.Substring(Convert.ToInt32(index * 2), 2);//截取一个字节长度
                data[index] = (byte)Convert.ToInt32(tempStr, 16);//转换成一个字节
                index++;
            }
            des.Key = Convert.FromBase64String("TRIPLEDES_KEY_BASE64_PLACEHOLDER");
            des.IV = Convert.FromBase64String("TRIPLEDES_IV_BASE64_PLACEHOLDER");
            MemoryStream ms = new MemoryStream();
            CryptoStream stream = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            stream.Write(data, 0, data.Length);
            // FlushFinalBlock strips the padding and throws CryptographicException when the data
            // doesn't decrypt to valid padding.
            stream.FlushFinalBlock();
            StringBuilder sb = new StringBuilder();
            return Encoding.Unicode.GetString(ms.ToArray());
        }

        public static string Encrypt(string str)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            var Source=Encoding.Unicode.GetBytes(str);
            des.Key = Convert.FromBase64String("TRIPLEDES_KEY_BASE64_PLACEHOLDER");
            des.IV = Convert.FromBase64String("TRIPLEDES_IV_BASE64_PLACEHOLDER");
            MemoryStream ms = new MemoryStream();
            CryptoStream stream = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            stream.Write(Source, 0, Source.Length);
            stream.FlushFinalBlock();
            StringBuilder sb = new StringBuilder();
            // X2 writes each byte as two uppercase hex digits, which is the layout Decrypt reads
            // back.
            foreach (byte b in ms.ToArray()) sb.AppendFormat("{0:X2}", b);
            return sb.ToString();
            }
    }
}
