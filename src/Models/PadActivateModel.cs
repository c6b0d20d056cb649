namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// 平板激活验证
    /// </summary>
    public class PadActivateModel
    {
    }
}
