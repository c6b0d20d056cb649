namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    /// <summary>
    /// 综合展示操作类
    /// </summary>
    public class ScreenFrameControlModel
    {
        /// <summary>
        /// Id, IsStart and Port are stored as given. Nothing checks that Port lies in 1 to 65535 or
        /// that Id is non-empty.
        /// </summary>
        public ScreenFrameControlModel(string id,bool isStart,int port)
        {
            this.Id = id;
            this.IsStart = isStart;
            this.Port = port;
        }
        /// <summary>
        /// screen
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// true 开始 false 结束
        /// </summary>
        public bool IsStart { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }
    }
    
}
