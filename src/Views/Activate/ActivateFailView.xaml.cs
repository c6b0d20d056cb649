using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.Activate
{
    /// <summary>
    /// ActivateFailView.xaml 的交互逻辑
    /// </summary>
    public partial class ActivateFailView : UserControl
    {
        public ActivateFailView()
        {
            InitializeComponent();
        }
    }
}
