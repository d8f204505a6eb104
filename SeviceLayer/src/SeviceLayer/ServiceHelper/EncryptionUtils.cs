/*
 * Hashes and reversible encryption of keys: Md5 gives the lower-case hex MD5 of a UTF-8 string
 * (callers upper-case it for signatures); MD5Encrypt/MD5Decrypt encrypt a text with DES under a key
 * derived from the MD5 of the secret, as hex, and back.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SeviceLayer.ServiceHelper
{
    public static class EncryptionUtils
    {
        public static string Md5(string str)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(str)).Select(b => b.ToString("x2")));
            }
        }

        public static string MD5Encrypt(string pToEncrypt, string sKey)
        {
            using (var des = CreateDes(sKey))
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var input = Encoding.UTF8.GetBytes(pToEncrypt);
                    cs.Write(input, 0, input.Length);
                }
                return string.Concat(ms.ToArray().Select(b => b.ToString("X2")));
            }
        }

        public static string MD5Decrypt(string pToDecrypt, string sKey)
        {
            var input = new byte[pToDecrypt.Length / 2];
            for (int i = 0; i < input.Length; i++)
            {
                input[i] = Convert.ToByte(pToDecrypt.Substring(i * 2, 2), 16);
            }
            using (var des = CreateDes(sKey))
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(input, 0, input.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        private static DES CreateDes(string sKey)
        {
            byte[] hash;
            using (var md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sKey));
            }
            var des = DES.Create();
            des.Key = hash.Take(8).ToArray();
            des.IV = hash.Skip(8).Take(8).ToArray();
            return des;
        }
    }
}
