using System;

namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// 授权数据
    /// </summary>
    public class ActivateModel
    {
        /// <summary>
        /// 学校编码
        /// </summary>
        public string SchoolCode { get; set; }
        /// <summary>
        /// 机器码
        /// </summary>
        public string MachineCode { get; set; }
        /// <summary>
        /// 激活码
        /// </summary>
        public string ActiveCode { get; set; }
        /// <summary>
        /// 产品级别
        /// </summary>
        public ProductLevel Level { get; set; }
        /// <summary>
        /// 过期时间
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// 产品级别，由平台返回的 Mode 转换
        /// </summary>
        public enum ProductLevel
        {
            Standard,
            Professional
        }
    }
}
