using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace ZaldeTix.Utility.Tools
{
    /// <summary>
    /// 机器码
    /// </summary>
    public class MachineCodeHelper
    {
        private static MachineCodeHelper _instance;

        private MachineCodeHelper()
        {
        }

        public static MachineCodeHelper Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new MachineCodeHelper();
                return _instance;
            }
        }

        /// <summary>
        /// 由机器名、系统平台、系统架构和处理器数生成的哈希
        /// </summary>
        public string GetMachineCode()
        {
            var facts = string.Join("|", Environment.MachineName, Environment.OSVersion.Platform, RuntimeInformation.OSArchitecture, Environment.ProcessorCount);
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(facts)));
        }
    }
}
