/*
 * Event payload telling whether comparison mode is on or off.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class AdditionCompareEventModel
    {
        public bool IsComparing { get; set; }
    }
}
