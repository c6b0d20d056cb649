namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// 服务器验证记录
    /// </summary>
    public class ServerVaildRecordModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsVaild { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg { get; set; }
    }
}
