namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    /// <summary>
    /// Lower-case names are kept as the keys. Minute and second are separate ints and are not
    /// range-checked here.
    /// </summary>
    public class ScreenSyncTimeModel
    {
        /// <summary>
        /// 分钟
        /// </summary>
        public int minute { get; set; }
        /// <summary>
        /// 秒
        /// </summary>
        public int second { get; set; }
        /// <summary>
        /// 课程开始start 进行中sync 结束end
        /// </summary>
        public string status { get; set; }
    }
}
