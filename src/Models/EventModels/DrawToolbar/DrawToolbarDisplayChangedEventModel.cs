/*
 * Drawing event telling through IsShow whether the toolbar should be shown, together with the
 * inherited CanvasType.
 */
namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class DrawToolbarDisplayChangedEventModel : DrawOpertionEventModel
    {
        public DrawToolbarDisplayChangedEventModel(bool isShow,int type):base(type)
        {
            this.IsShow = isShow;
        }
        public bool IsShow { get; set; }
    }
}
