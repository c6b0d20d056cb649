using System.Configuration;

namespace ZaldeTix.GroupTeaching.Models.Constants
{
    /// <summary>
    /// 常用地址
    /// </summary>
    public class Address
    {
        /// <summary>
        /// 软件考勤签到秘钥
        /// </summary>
        public const string SoftwarePlatformSerectKey = "<RSAKeyValue><Modulus>YOUR_RSA_MODULUS</Modulus><Exponent>YOUR_RSA_EXPONENT</Exponent></RSAKeyValue>";
        /// <summary>
        /// 基地址
        /// </summary>
        public static string BaiscAddress { get; set; } = ConfigurationManager.AppSettings["PlatformBaseAddress"] ?? "http://api.classroom.example";
        /// <summary>
        /// 软件绑定地址
        /// </summary>
        public static string SoftwareBindUrl => BaiscAddress + "/v1/group/binding";
        /// <summary>
        /// 更新地址
        /// </summary>
        public static string UpdateUrl => BaiscAddress + "/v1/version/last?id=33&beta=0";
    }
}
