// Stand-in for Caliburn.Micro 3 (the registry does not serve it): hooks the application's start, exit and errors.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public class BootstrapperBase
    {
        private bool _isInitialized;

        public void Initialize()
        {
            if (_isInitialized) return;
            _isInitialized = true;
            var application = Application.Current;
            var dispatcher = application.Dispatcher;
            Execute.SetUIThreadMarshaller(action =>
            {
                if (dispatcher.CheckAccess())
                    action();
                else
                    dispatcher.Invoke(action);
            });
            application.Startup += (s, e) => OnStartup(s, e);
            application.Exit += (s, e) => OnExit(s, e);
            application.DispatcherUnhandledException += (s, e) => OnUnhandledException(s, e);
            Configure();
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
        }

        protected virtual void Configure()
        {
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return null;
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new object[0];
        }

        protected virtual void BuildUp(object instance)
        {
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual void OnExit(object sender, EventArgs e)
        {
        }

        protected virtual void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }

        protected void DisplayRootViewFor<TViewModel>()
        {
            IoC.Get<IWindowManager>().ShowWindow(IoC.Get<TViewModel>());
        }
    }
}
