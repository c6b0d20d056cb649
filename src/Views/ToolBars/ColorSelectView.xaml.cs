using System.Windows.Controls;

namespace ZaldeTix.GroupTeaching.Views.ToolBars
{
    /// <summary>
    /// ColorSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class ColorSelectView : UserControl
    {
        public ColorSelectView()
        {
            InitializeComponent();
        }
    }
}
