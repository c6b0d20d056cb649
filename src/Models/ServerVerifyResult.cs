namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// 服务器验证结果
    /// </summary>
    public class ServerVerifyResult
    {
        public ServerVerifyResult(ErrorType type, bool isVaild, string msg)
        {
            Type = type;
            IsVaild = isVaild;
            Msg = msg;
        }

        /// <summary>
        /// 错误类型
        /// </summary>
        public ErrorType Type { get; set; }
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsVaild { get; set; }
        /// <summary>
        /// 提示信息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 错误类型
        /// </summary>
        public enum ErrorType
        {
            None,
            Network,
            Local
        }
    }

    /// <summary>
    /// 验证结果类型：Succ 即平台已应答（ErrorType.None）
    /// </summary>
    public static class ServerVerifyResultType
    {
        public const ServerVerifyResult.ErrorType Succ = ServerVerifyResult.ErrorType.None;
    }
}
