/*
 * Event payload telling whether group broadcast is starting or stopping.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class AdditionGroupBoardcastEventModel
    {
        public bool IsStart { get; set; }
    }
}
