using System;
using System.Security.Cryptography;
using System.Text;

namespace ZaldeTix.Utility
{
    /// <summary>
    /// RSA加密
    /// </summary>
    public class RASHelper
    {
        /// <summary>
        /// 用XML公钥加密（PKCS#1 v1.5），返回Base64
        /// </summary>
        public static string RASEncryption(string text, string xmlPublicKey)
        {
            using (var rsa = RSA.Create())
            {
                rsa.FromXmlString(xmlPublicKey);
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), RSAEncryptionPadding.Pkcs1));
            }
        }
    }
}
