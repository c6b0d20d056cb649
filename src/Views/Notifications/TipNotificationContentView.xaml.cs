using System.Windows;

namespace ZaldeTix.GroupTeaching.Views.Notifications
{
    /// <summary>
    /// TipNotificationContentView.xaml 的交互逻辑
    /// </summary>
    public partial class TipNotificationContentView : Window
    {
        public TipNotificationContentView()
        {
            InitializeComponent();
        }
    }
}
