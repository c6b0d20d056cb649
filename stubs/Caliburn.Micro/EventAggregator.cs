// Stand-in for Caliburn.Micro 3 (the registry does not serve it): the event aggregator, IoC and the UI-thread marshal.
// Nothing here touches a WPF type, so the app's managers can run on it without WPF.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public interface IHandle<TMessage>
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(object subscriber);
        void Unsubscribe(object subscriber);
        void Publish(object message, Action<Action> marshal);
    }

    /// <summary>
    /// Delivers a message to every subscriber's IHandle&lt;T&gt; whose T the message is assignable to.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly List<object> _subscribers = new List<object>();

        public void Subscribe(object subscriber)
        {
            lock (_subscribers)
            {
                if (!_subscribers.Contains(subscriber))
                    _subscribers.Add(subscriber);
            }
        }

        public void Unsubscribe(object subscriber)
        {
            lock (_subscribers)
            {
                _subscribers.Remove(subscriber);
            }
        }

        public void Publish(object message, Action<Action> marshal)
        {
            object[] subscribers;
            lock (_subscribers)
            {
                subscribers = _subscribers.ToArray();
            }
            var messageType = message.GetType();
            foreach (var subscriber in subscribers)
            {
                var handlers = subscriber.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>)
                                && i.GetGenericArguments()[0].IsAssignableFrom(messageType));
                foreach (var handler in handlers)
                {
                    var method = handler.GetMethod("Handle");
                    marshal(() => method.Invoke(subscriber, new[] { message }));
                }
            }
        }
    }

    public static class EventAggregatorExtensions
    {
        public static void PublishOnCurrentThread(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.Publish(message, action => action());
        }
    }

    public static class IoC
    {
        public static Func<Type, string, object> GetInstance = (service, key) => null;
        public static Func<Type, IEnumerable<object>> GetAllInstances = service => new object[0];
        public static Action<object> BuildUp = instance => { };

        public static T Get<T>(string key = null)
        {
            return (T)GetInstance(typeof(T), key);
        }
    }

    public static class Execute
    {
        private static Action<Action> _marshal = action => action();

        /// <summary>
        /// The bootstrapper hands in the dispatcher's marshal; until then actions run on the calling thread.
        /// </summary>
        public static void SetUIThreadMarshaller(Action<Action> marshal)
        {
            _marshal = marshal;
        }

        public static void OnUIThread(Action action)
        {
            _marshal(action);
        }
    }
}
