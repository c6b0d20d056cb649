using System.Windows;

namespace ZaldeTix.GroupTeaching.Views.Notifications
{
    /// <summary>
    /// TipNotificationView.xaml 的交互逻辑
    /// </summary>
    public partial class TipNotificationView : Window
    {
        public TipNotificationView()
        {
            InitializeComponent();
        }
    }
}
