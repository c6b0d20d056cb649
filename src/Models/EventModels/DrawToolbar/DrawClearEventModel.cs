/*
 * Drawing event with no data beyond the inherited CanvasType.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class DrawClearEventModel : DrawOpertionEventModel
    {
        public DrawClearEventModel(int type):base(type)
        {

        }
    }
}
