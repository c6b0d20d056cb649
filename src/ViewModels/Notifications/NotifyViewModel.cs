/*
 * Notice dialog model that shows Content and offers only Ok, which closes it with a true result;
 * there is no cancel path, so it informs rather than asks.
 */
using Caliburn.Micro;
using System.Linq.Expressions;
using System.Windows;

namespace ZaldeTix.GroupTeaching.ViewModels.Notifications
{
    public class NotifyViewModel : Screen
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

        public NotifyViewModel(string content)
        {
            Content = content;
        }

        public void Ok()
        {
            TryClose(true);
        }
    }
}
