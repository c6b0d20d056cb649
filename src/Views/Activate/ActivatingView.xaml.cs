using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.Activate
{
    /// <summary>
    /// ActivatingView.xaml 的交互逻辑
    /// </summary>
    public partial class ActivatingView : UserControl
    {
        public ActivatingView()
        {
            InitializeComponent();
        }
    }
}
