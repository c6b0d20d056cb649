using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.ToolBars
{
    /// <summary>
    /// SystemToolbarView.xaml 的交互逻辑
    /// </summary>
    public partial class SystemToolbarView : UserControl
    {
        public SystemToolbarView()
        {
            InitializeComponent();
        }
    }
}
