using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.ToolBars
{
    /// <summary>
    /// DrawFullScreenToolBarExtensionView.xaml 的交互逻辑
    /// </summary>
    public partial class DrawFullScreenToolBarExtensionView : UserControl
    {
        public DrawFullScreenToolBarExtensionView()
        {
            InitializeComponent();
        }
    }
}
