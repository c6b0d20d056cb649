using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.Activate
{
    /// <summary>
    /// ActivateSuccessView.xaml 的交互逻辑
    /// </summary>
    public partial class ActivateSuccessView : UserControl
    {
        public ActivateSuccessView()
        {
            InitializeComponent();
        }
    }
}
