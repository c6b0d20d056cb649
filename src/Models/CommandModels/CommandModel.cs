namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    /// <summary>
    /// 命令基类
    /// </summary>
    public class CommandModel
    {
        /// <summary>
        /// 执行的具体内容
        /// </summary>
        public string Json { get; set; }
    }
}
