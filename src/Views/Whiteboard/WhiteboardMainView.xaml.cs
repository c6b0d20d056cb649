using System.Windows;

namespace ZaldeTix.GroupTeaching.Views.Whiteboard
{
    /// <summary>
    /// WhiteboardMainView.xaml 的交互逻辑
    /// </summary>
    public partial class WhiteboardMainView : Window
    {
        public WhiteboardMainView()
        {
            InitializeComponent();
        }
    }
}
