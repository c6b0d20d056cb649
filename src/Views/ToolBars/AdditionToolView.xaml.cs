using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.ToolBars
{
    /// <summary>
    /// AdditionToolView.xaml 的交互逻辑
    /// </summary>
    public partial class AdditionToolView : UserControl
    {
        public AdditionToolView()
        {
            InitializeComponent();
        }
    }
}
