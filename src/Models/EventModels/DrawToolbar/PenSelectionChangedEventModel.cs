/*
 * Drawing event carrying the chosen pen Width as an integer, plus the inherited CanvasType.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class PenSelectionChangedEventModel : DrawOpertionEventModel
    {
        public PenSelectionChangedEventModel(int width,int type):base(type)
        {
            this.Width = width;
        }
        public int Width { get; set; }
    }
}
