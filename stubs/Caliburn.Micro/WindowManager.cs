// Stand-in for Caliburn.Micro 3 (the registry does not serve it): shows models in windows and dialogs.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        void ShowWindow(object rootModel);
        bool? ShowDialog(object rootModel);
    }

    public class WindowManager : IWindowManager
    {
        private static readonly HashSet<Window> _dialogs = new HashSet<Window>();

        public void ShowWindow(object rootModel)
        {
            CreateWindow(rootModel).Show();
        }

        public bool? ShowDialog(object rootModel)
        {
            var window = CreateWindow(rootModel);
            var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (owner != null && owner != window)
                window.Owner = owner;
            _dialogs.Add(window);
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                _dialogs.Remove(window);
            }
        }

        internal static bool IsDialog(Window window)
        {
            return _dialogs.Contains(window);
        }

        /// <summary>
        /// A Window view is shown itself; any other view is put into a plain window.
        /// </summary>
        private static Window CreateWindow(object rootModel)
        {
            var view = ViewLocator.LocateForModel(rootModel);
            if (view is Window window) return window;
            window = new Window
            {
                Content = view,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            window.Closed += (s, e) => window.Content = null;
            return window;
        }
    }
}
