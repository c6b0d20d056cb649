/*
 * Abstract base for drawing events, where CanvasType is set once by the constructor and stays
 * read-only afterwards.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public  abstract class DrawOpertionEventModel
    {
        public DrawOpertionEventModel(int type)
        {
            this.CanvasType = type;
        }
        public int CanvasType { get; private set; }
    }
}
