namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// 平台激活结果
    /// </summary>
    public class PlatformActivateModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsValid { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg { get; set; }
        /// <summary>
        /// 授权数据
        /// </summary>
        public ActivateData Data { get; set; }

        /// <summary>
        /// 授权数据
        /// </summary>
        public class ActivateData
        {
            /// <summary>
            /// 学校编码
            /// </summary>
            public string SchoolCode { get; set; }
            /// <summary>
            /// 过期时间（Unix时间戳，秒）
            /// </summary>
            public string ExpiredDate { get; set; }
            /// <summary>
            /// 产品级别
            /// </summary>
            public int Mode { get; set; }
        }
    }
}
