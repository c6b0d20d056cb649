/*
 * Whiteboard shape selector that passes the canvas type through to its base and adds nothing of
 * its own.
 */
using Caliburn.Micro;
using System.Linq.Expressions;
using ZaldeTix.WPF.Controls.DrawControls.DrawModels;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public class WhiteboardDrawShapeSelectViewModel : DrawShapeSelectViewModel
    {
        public WhiteboardDrawShapeSelectViewModel(int canvasType) : base(canvasType)
        {

        }
    }
}
