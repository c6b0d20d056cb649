/*
 * Whiteboard palette that replaces the inherited colours with black, yellow, blue and red, with
 * black preselected. The base constructor runs first, so Clear removes whatever it added before
 * the new items go in.
 */
using Caliburn.Micro;
using System.Linq.Expressions;
using System.Windows.Media;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public class WhiteboardColorSelectViewModel : ColorSelectViewModel
    {
        public WhiteboardColorSelectViewModel()
        {
            Items.Clear();
            Items.Add(new ColorItemViewModel(Colors.Black, true));
            Items.Add(new ColorItemViewModel(Colors.Yellow));
            Items.Add(new ColorItemViewModel(Colors.Blue));
            Items.Add(new ColorItemViewModel(Colors.Red));

            SelectedItem = Items[0];
        }
    }
}
