using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.Whiteboard
{
    /// <summary>
    /// WhiteboardControlView.xaml 的交互逻辑
    /// </summary>
    public partial class WhiteboardControlView : UserControl
    {
        public WhiteboardControlView()
        {
            InitializeComponent();
        }
    }
}
