using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.CenterCanvas
{
    /// <summary>
    /// SingleCanvasView.xaml 的交互逻辑
    /// </summary>
    public partial class SingleCanvasView : UserControl
    {
        public SingleCanvasView()
        {
            InitializeComponent();
        }
    }
}
