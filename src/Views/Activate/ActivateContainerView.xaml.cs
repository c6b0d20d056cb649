using System.Windows;

namespace ZaldeTix.GroupTeaching.Views.Activate
{
    /// <summary>
    /// ActivateContainerView.xaml 的交互逻辑
    /// </summary>
    public partial class ActivateContainerView : Window
    {
        public ActivateContainerView()
        {
            InitializeComponent();
        }
    }
}
