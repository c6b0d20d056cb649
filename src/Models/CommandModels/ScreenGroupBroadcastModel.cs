namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    /// <summary>
    /// 小组广播
    /// </summary>
    public class ScreenGroupBroadcastModel
    {
        /// <summary>
        /// 开始结束
        /// </summary>
        public bool IsStart { get; set; }
    }
}
