namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    /// <summary>
    /// 空语句
    /// </summary>
    public class EmptyModel
    {
    }
}
