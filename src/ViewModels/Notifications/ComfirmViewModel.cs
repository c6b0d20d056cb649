/*
 * Confirmation dialog model that shows Content and closes with true from Ok or false from Cancel.
 * A ShowDialog caller, such as the toolbar's Clear, reads that result to decide whether to go
 * ahead.
 */
using Caliburn.Micro;
using System.Linq.Expressions;
using System.Windows;

namespace ZaldeTix.GroupTeaching.ViewModels.Notifications
{
    public class ComfirmViewModel : Screen
    {
        private string content;

        public string Content
        {
            get { return content; }
            set
            {
                content = value;
                NotifyOfPropertyChange(() => Content);
            }
        }

        public ComfirmViewModel(string content)
        {
            Content = content;
        }

        public void Cancel()
        {
            TryClose(false);
        }

        public void Ok()
        {
            TryClose(true);
        }
    }
}
