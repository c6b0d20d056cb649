namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// Property names stay in lower snake_case as the JSON keys; renaming one changes its key
    /// unless a JsonProperty attribute is added. mandatory is an int flag, not a bool.
    /// </summary>
    public class UpdateResultInfo
    {
        /// <summary>
        /// 更新包标识
        /// </summary>
        public int app_id { get; set; }
        /// <summary>
        /// 类型/App ID
        /// </summary>
        public string type_name { get; set; }
        /// <summary>
        /// 子类型/App 名
        /// </summary>
        public string sub_type_name { get; set; }
        /// <summary>
        /// version
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// number
        /// </summary>
        public int number { get; set; }
        /// <summary>
        /// 强制更新
        /// </summary>
        public int mandatory { get; set; }
        /// <summary>
        /// 更新描述
        /// </summary>
        public string thum { get; set; }
        /// <summary>
        /// 下载地址
        /// </summary>
        public string download { get; set; }
    }
}
