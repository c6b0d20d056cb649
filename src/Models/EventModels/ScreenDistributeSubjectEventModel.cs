/*
 * Event payload carrying only the file name of a distributed subject.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels
{
    public class ScreenDistributeSubjectEventModel
    {
        public string FileName { get; set; }
    }
}
