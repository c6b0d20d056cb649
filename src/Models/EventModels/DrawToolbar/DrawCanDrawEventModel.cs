namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class DrawCanDrawEventModel : DrawOpertionEventModel
    {
        /// <summary>
        /// type goes to the base as a fixed CanvasType, while CanDraw stays settable.
        /// </summary>
        public DrawCanDrawEventModel(bool canDraw,int type):base(type)
        {
            this.CanDraw = canDraw;
        }
        public bool CanDraw { get; set; }
    }
}
