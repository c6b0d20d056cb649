/*
 * Toast that closes itself two seconds after its view loads, like the plain tip, and also carries
 * IsSuccess, a flag the view can bind alongside Message. OnClosed fires after TryClose and on the
 * UI thread, so a handler can re-enable whatever the toast reported on.
 */
using Caliburn.Micro;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ZaldeTix.GroupTeaching.ViewModels.Notifications
{
    public class TipNotificationViewModel : Screen
    {
        public event Action OnClosed;

        private string message;

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        private bool isSuccess;

        public bool IsSuccess
        {
            get { return isSuccess; }
            set
            {
                isSuccess = value;
                NotifyOfPropertyChange(() => IsSuccess);
            }
        }


        public TipNotificationViewModel(bool isSuccess, string message)
        {
            Message = message;
            IsSuccess = isSuccess;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The timer starts when the view loads, not at construction, so the two seconds count
            // from when the toast can first be seen.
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
