using System.Windows;

namespace ZaldeTix.GroupTeaching.Views.Notifications
{
    /// <summary>
    /// ComfirmView.xaml 的交互逻辑
    /// </summary>
    public partial class ComfirmView : Window
    {
        public ComfirmView()
        {
            InitializeComponent();
        }
    }
}
