namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// 平台激活请求
    /// </summary>
    public class PlatformActivateRequestModel
    {
        /// <summary>
        /// 激活码
        /// </summary>
        public string ActiveCode { get; set; }
        /// <summary>
        /// 机器码
        /// </summary>
        public string MachineCode { get; set; }
        /// <summary>
        /// 学校编码
        /// </summary>
        public string SchoolCode { get; set; }
        /// <summary>
        /// 随机码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 随机码的加密值
        /// </summary>
        public string Secret { get; set; }
    }
}
