using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.ToolBars
{
    /// <summary>
    /// WhiteboardBgSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class WhiteboardBgSelectView : UserControl
    {
        public WhiteboardBgSelectView()
        {
            InitializeComponent();
        }
    }
}
