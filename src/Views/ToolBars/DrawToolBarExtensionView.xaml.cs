using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.ToolBars
{
    /// <summary>
    /// DrawToolBarExtensionView.xaml 的交互逻辑
    /// </summary>
    public partial class DrawToolBarExtensionView : UserControl
    {
        public DrawToolBarExtensionView()
        {
            InitializeComponent();
        }
    }
}
