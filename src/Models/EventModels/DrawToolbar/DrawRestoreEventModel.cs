/*
 * Drawing event with no data beyond the inherited CanvasType.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class DrawRestoreEventModel : DrawOpertionEventModel
    {
        public DrawRestoreEventModel(int type) : base(type)
        {

        }
    }
}
