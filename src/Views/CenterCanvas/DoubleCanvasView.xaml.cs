/*
 * Keeps two side-by-side canvases each at half the view's width and a 16:9 aspect ratio whenever
 * the view resizes.
 */
using ZaldeTix.GroupTeaching.Views;
using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.CenterCanvas
{
    /// <summary>
    /// DoubleCanvasView.xaml 的交互逻辑
    /// </summary>
    public partial class DoubleCanvasView : UserControl
    {
        public DoubleCanvasView()
        {
            InitializeComponent();
            this.SizeChanged += DoubleCanvasView_SizeChanged;
        }

        private void DoubleCanvasView_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            rightCanvas.Width = leftCanvas.Width = this.RenderSize.Width / 2;
            // For a 1920-wide view, each canvas becomes 960 wide and 960 / 16 * 9 = 540 high.
            rightCanvas.Height = leftCanvas.Height = leftCanvas.Width / 16 * 9;
        }
    }
}
