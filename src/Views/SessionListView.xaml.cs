using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views
{
    /// <summary>
    /// SessionListView.xaml 的交互逻辑
    /// </summary>
    public partial class SessionListView : UserControl
    {
        public SessionListView()
        {
            InitializeComponent();
        }
    }
}
