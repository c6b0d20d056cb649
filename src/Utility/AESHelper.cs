using System;
using System.Security.Cryptography;
using System.Text;

namespace ZaldeTix.Utility
{
    /// <summary>
    /// AES加解密（记录文件的编码，Base64文本）
    /// </summary>
    public class AESHelper
    {
        private const string key = "GroupTeachingRecordEncodingKey32";

        private const string iv = "RecordEncodingIV";

        /// <summary>
        /// 加密
        /// </summary>
        public static string EncryptAes(string text)
        {
            using (var aes = CreateAes())
            {
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Encoding.UTF8.GetBytes(iv)));
            }
        }

        /// <summary>
        /// 解密
        /// </summary>
        public static string DecryptAes(string text)
        {
            using (var aes = CreateAes())
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), Encoding.UTF8.GetBytes(iv)));
            }
        }

        private static Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(key);
            return aes;
        }
    }
}
