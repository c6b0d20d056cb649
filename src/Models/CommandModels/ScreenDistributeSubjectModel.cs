/*
 * Payload carrying only the file name of a distributed subject.
 */
namespace ZaldeTix.GroupTeaching.Models.CommandModels
{
    public class ScreenDistributeSubjectModel
    {
        /// <summary>
        /// 文件名字
        /// </summary>
        public string FileName { get; set; }
    }
}
