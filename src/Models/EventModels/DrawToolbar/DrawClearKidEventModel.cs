/*
 * Payload carrying only a Kid; unlike the drawing events, it has no CanvasType.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class DrawClearKidEventModel
    {
        public string Kid { get; set; }
    }
}
