using System.Windows;

namespace ZaldeTix.GroupTeaching.Views
{
    /// <summary>
    /// CenterCanvasView.xaml 的交互逻辑
    /// </summary>
    public partial class CenterCanvasView : Window
    {
        public CenterCanvasView()
        {
            InitializeComponent();
        }
    }
}
