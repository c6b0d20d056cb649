namespace ZaldeTix.GroupTeaching.Models.Constants
{
    /// <summary>
    /// 主路径Kid
    /// </summary>
    public class MainKidConstants
    {
        /// <summary>
        /// 多屏控制应用
        /// </summary>
        public const string MutliScreenApplication = "MutliScreenApplication";
    }
}
