using Caliburn.Micro;
using Xunit;

// The managers are singletons on one event aggregator, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZaldeTix.GroupTeaching.Tests
{
    /// <summary>
    /// Joins IoC to a container holding the event aggregator, as Bootstrapper.Configure does.
    /// </summary>
    public static class TestSetup
    {
        private static IEventAggregator _events;

        public static IEventAggregator Events
        {
            get
            {
                if (_events == null)
                {
                    var container = new SimpleContainer();
                    container.Singleton<IEventAggregator, EventAggregator>();
                    IoC.GetInstance = container.GetInstance;
                    IoC.GetAllInstances = container.GetAllInstances;
                    IoC.BuildUp = container.BuildUp;
                    _events = IoC.Get<IEventAggregator>();
                }
                return _events;
            }
        }
    }
}
