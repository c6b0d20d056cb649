using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.Whiteboard
{
    /// <summary>
    /// WhiteboardListView.xaml 的交互逻辑
    /// </summary>
    public partial class WhiteboardListView : UserControl
    {
        public WhiteboardListView()
        {
            InitializeComponent();
        }
    }
}
