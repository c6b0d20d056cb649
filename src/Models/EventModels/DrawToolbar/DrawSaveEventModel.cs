/*
 * Drawing event with no data beyond the inherited CanvasType.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class DrawSaveEventModel : DrawOpertionEventModel
    {
        public DrawSaveEventModel(int type) : base(type)
        {
            
        }
    }
}
