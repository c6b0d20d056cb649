/*
 * Self-closing toast that shows Message. Once its view loads it waits two seconds off the UI
 * thread, then closes itself and raises OnClosed on the UI thread so listeners can react.
 */
using Caliburn.Micro;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ZaldeTix.GroupTeaching.ViewModels.Notifications
{
    /// <summary>
    /// 提示Toast
    /// </summary>
    public class TipNotificationContentViewModel : Screen
    {
        public event Action OnClosed;

        string message;

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        public TipNotificationContentViewModel(string message)
        {
            Message = message;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Sleeping inside Task.Run keeps the UI thread free, and the close is marshalled back
            // because TryClose touches the view. Each view load starts its own timer.
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(2000);
                Execute.OnUIThread(() =>
                {
                    TryClose();
                    OnClosed?.Invoke();
                });
            });
        }
    }
}
