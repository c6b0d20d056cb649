/*
 * Drawing event with no data beyond the inherited CanvasType.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class DrawRevokeEventModel : DrawOpertionEventModel
    {
        public DrawRevokeEventModel(int type) : base(type)
        {
         
        }
    }
}
