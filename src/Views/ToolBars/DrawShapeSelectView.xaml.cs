using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.ToolBars
{
    /// <summary>
    /// DrawShapeSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class DrawShapeSelectView : UserControl
    {
        public DrawShapeSelectView()
        {
            InitializeComponent();
        }
    }
}
