namespace ZaldeTix.GroupTeaching.Models.Constants
{
    /// <summary>
    /// There are two string channel codes and seven integer commands numbered 1 to 7, each value
    /// distinct. Any code comparing against these depends on them staying distinct and unchanged.
    /// </summary>
    public class CommandNames
    {
        /// <summary>
        /// 主通道
        /// </summary>
        public const string LoginCommand = "01";
        /// <summary>
        /// 主命令
        /// </summary>
        public const string MainCommand = "aa";
        /// <summary>
        /// Session登录
        /// </summary>
        public const int ScreenLogin = 1;
        /// <summary>
        /// 接受屏幕图片
        /// </summary>
        public const int RecevieScreenShot = 2;
        /// <summary>
        /// 综合展示控制
        /// </summary>
        public const int MultiScreenFrameControl = 3;
        /// <summary>
        /// 课堂主题分发
        /// </summary>
        public const int DistributeSubject = 4;
        /// <summary>
        /// 小组广播
        /// </summary>
        public const int GroupBroadcast = 5;
        /// <summary>
        /// 应用关闭
        /// </summary>
        public const int AppClose = 6;
        /// <summary>
        /// 时间同步
        /// </summary>
        public const int SyncTime = 7;
    }

}
