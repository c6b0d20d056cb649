namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// 平板消息基类（JSON 键 cmd）
    /// </summary>
    public class PadBasicModel
    {
        /// <summary>
        /// 命令编号，见 CommandNames
        /// </summary>
        public int cmd;
    }

    /// <summary>
    /// 带数据的平板消息（JSON 键 cmd、data）
    /// </summary>
    public class PadBasicModel<T> : PadBasicModel
    {
        /// <summary>
        /// Newtonsoft fills cmd and data through this constructor by parameter name.
        /// </summary>
        public PadBasicModel(int cmd, T data)
        {
            this.cmd = cmd;
            this.data = data;
        }
        /// <summary>
        /// 命令数据
        /// </summary>
        public T data;
    }
}
