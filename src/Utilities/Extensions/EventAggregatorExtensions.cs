using Caliburn.Micro;

namespace ZaldeTix.GroupTeaching.Utilities.Extensions
{
    /// <summary>
    /// 事件发布扩展
    /// </summary>
    public static class EventAggregatorExtensions
    {
        /// <summary>
        /// Publishes on the UI thread, since handlers touch windows directly.
        /// </summary>
        public static void Publish(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.Publish(message, action => Execute.OnUIThread(action));
        }
    }
}
