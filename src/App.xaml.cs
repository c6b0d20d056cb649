using System.Windows;

namespace ZaldeTix.GroupTeaching
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Resources may be created on first use; the bootstrapper must hook Startup before it is raised.
            FindResource("bootstrapper");
            base.OnStartup(e);
        }
    }
}
