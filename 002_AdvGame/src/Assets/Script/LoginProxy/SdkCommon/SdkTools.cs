/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as lowercase hexadecimal.
 */
using System.Text;
using System.Security.Cryptography;

namespace Assets.Script.LoginProxy.SdkCommon
{
    class SdkTools
    {
        public static string Encrypt_MD5_UTF8(string appKey)
        {
            MD5CryptoServiceProvider MD5Crypt = new MD5CryptoServiceProvider();
            byte[] data = Encoding.GetEncoding("utf-8").GetBytes(appKey);
            byte[] MD5Data = MD5Crypt.ComputeHash(data);
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < MD5Data.Length; i++)
            {
                // PadLeft keeps every byte at two digits, so byte 0x0a becomes "0a" and the result
                // is always 32 characters.
                sb.Append(MD5Data[i].ToString("x").PadLeft(2, '0'));
            }
            return sb.ToString();
        }
    }
}
