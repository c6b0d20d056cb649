/*
 * Sets up a Caliburn.Micro WPF application whose SimpleContainer holds the window manager, event
 * aggregator and the activation and shell view models as singletons, with the framework's resolve
 * and build-up overrides forwarding to it. On startup it configures logging, records the
 * executable path in the registry and ends other copies of the process. It then shows either the
 * activation screen or the shell as the root view. A background task refreshes activation data and
 * can later hide the shell in favour of activation. On exit it disconnects the session and stops
 * the UDP exhibition manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.ViewModels;
using ZaldeTix.GroupTeaching.ViewModels.Activate;
using ZaldeTix.GroupTeaching.ViewModels.Notifications;
using log4net.Config;
using Microsoft.Win32;

namespace ZaldeTix.GroupTeaching
{
    public class Bootstrapper:BootstrapperBase
    {
        private SimpleContainer container;
        private CommandManager _commandManager;
        public Bootstrapper()
        {
            // Initialize runs the framework's startup sequence, which calls Configure, so the
            // container exists before any GetInstance call.
            Initialize();
        }

        protected override void Configure()
        {
            container=new SimpleContainer();
            container.Singleton<IWindowManager, WindowManager>();
            container.Singleton<IEventAggregator, EventAggregator>();
            // Because these are singletons, IoC.Get in the background task returns the same
            // instances that were displayed as root, so Hide and the View check act on the visible
            // windows.
            container.Singleton<ActivateContainerViewModel>();
            //登录ViewModel是单例
            container.Singleton<ShellViewModel>();
        }
        protected override object GetInstance(Type service, string key)
        {
            return container.GetInstance(service, key);
        }
        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return container.GetAllInstances(service);
        }
        protected override void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            LoggerManager.LogInstance.Error("===OnUnhandledException===");
            LoggerManager.LogInstance.Error(e.Exception);
            base.OnUnhandledException(sender, e);
        }
        protected override void BuildUp(object instance)
        {
            container.BuildUp(instance);
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // log4net is configured before the registry write, so an error logged there is kept.
            XmlConfigurator.Configure();
            this.WriteInstallLocationToReg();
            // The instance is kept in a field for the bootstrapper's lifetime.
            _commandManager = CommandManager.Instance;
            // Kills every other process with the same name, so a newly launched copy replaces the
            // running one. Failures such as access denied are logged and startup continues.
            ClearProcess();
            // Both values are read synchronously so the background task and the root-view choice
            // below start from the same data.
            var activateInfo = ActivateManager.Instance.GetActivateInfo();
            var serverInfo = ActivateManager.Instance.GetServerVaild();
            //校验信息
            Task.Run(async () =>
            {
                if (activateInfo != null)
                {
                    var result = await ActivateManager.Instance.UpdateActiveInfo();
                    var notifyExpiredTime = ActivateManager.Instance.NofifyExpiredTime();
                    if (!string.IsNullOrWhiteSpace(notifyExpiredTime.Msg))
                    {
                        Execute.OnUIThread(() =>
                        {
                            IoC.Get<IWindowManager>().ShowWindow(new TipNotificationContentViewModel(notifyExpiredTime.Msg));
                        });
                    }

                    // For example, if the refreshed data is no longer valid after the shell was
                    // shown, the shell is hidden and activation takes over.
                    if (!notifyExpiredTime.IsVaild)
                    {
                        Execute.OnUIThread(() =>
                        {
                            IoC.Get<ShellViewModel>().Hide();
                            // The activation root view is displayed here when it has not been shown yet.
                            if (IoC.Get<ActivateContainerViewModel>().View == null)
                            {
                                this.DisplayRootViewFor<ActivateContainerViewModel>();
                            }
                        });
                    }
                }
            });
            UpdateManager.Instance.Update();
            // This check runs on the startup thread, separately from the one the background task
            // makes after UpdateActiveInfo.
            var notifyExpired = ActivateManager.Instance.NofifyExpiredTime();
            // Any one failing condition selects activation; for instance, server info that is
            // present but has IsVaild false still leads there.
            if (activateInfo == null || serverInfo == null || !serverInfo.IsVaild || !notifyExpired.IsVaild)
            {
                this.DisplayRootViewFor<ActivateContainerViewModel>();
            }
            else
            {
                this.DisplayRootViewFor<ShellViewModel>();
            }

            FixPopupBug();
        }
        protected override void OnExit(object sender, EventArgs e)
        {
            // Framework shutdown runs first, then the session and UDP manager are stopped.
            base.OnExit(sender,e);
            SessionManager.Instance.Disconnected();
            UdpExhibitionManager.Instance.Stop();
        }
        /// <summary>
        /// 修复MenuItem下拉问题
        /// </summary>
        static void FixPopupBug()
        {
            // When this setting is true, WPF aligns menu drop-downs to the other side. Setting the
            // private static backing field to false changes that for the whole process; if the
            // field is not found, nothing changes.
            if (SystemParameters.MenuDropAlignment)
            {
                var t = typeof(SystemParameters);
                var field = t.GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
                field?.SetValue(null, false);
            }
        }
        /// <summary>
        /// 清除重复进程
        /// </summary>
        static void ClearProcess()
        {
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                // Matching is by process name only, so any process with the same executable name
                // counts, wherever it was started from.
                List<Process> lstSames = Process.GetProcessesByName(currentProcess.ProcessName).ToList();
                foreach (var p in lstSames)
                {
                    if (p.Id != currentProcess.Id)
                    {
                        try
                        {
                            p.Kill();
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.LogInstance.Error("结束重复进程失败", ex);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 写入注册表 存当前执行文件地址
        /// </summary>
        void WriteInstallLocationToReg()
        {
            try { 
                using RegistryKey software = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE");
                using RegistryKey rk = software.CreateSubKey("K12");
                // MainModule.FileName is already a full path, so Path.Combine returns it unchanged
                // and the stored value is just the executable path.
                rk.SetValue("GroupTeachingPath", System.IO.Path.Combine(Environment.CurrentDirectory, Process.GetCurrentProcess().MainModule.FileName));
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("写入注册表失败",ex);
            }
        }
    }
}
