/*
 * Whiteboard pen picker identical to the base: widths 12 to 4, with 6 preselected.
 */
namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public class WhiteboardPenSelectViewModel : PenSelectViewModel
    {
        public WhiteboardPenSelectViewModel()
        {

        }
    }
}
