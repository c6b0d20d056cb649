/*
 * Drives the system toolbar: an exit command guarded by a confirmation dialog, a connection
 * indicator kept in step with session events, and a countdown display fed by ScreenSyncTimeModel
 * messages. Those messages set the remaining seconds and start or stop an UltraHighAccurateTimer
 * whose ticks decrement that count. Every change is formatted into the bound Timer string on the
 * UI thread, and the count is shared by the message handler, the tick handler and the formatter.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Customize;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.CommandModels;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Utilities;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using ZaldeTix.GroupTeaching.ViewModels.Notifications;
using System;
using ZaldeTix.GroupTeaching.ViewModels.Activate;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    /// <summary>
    /// 系统工具栏的 ViewModel
    /// </summary>
    public class SystemToolbarViewModel : ViewAware, IHandle<SessionConnectedEventModel>, IHandle<SessionDisconnectedEventModel>, IHandle<ScreenSyncTimeModel>
    {
        #region 成员变量
        readonly IEventAggregator _event;
        readonly IWindowManager _window;
        /// <summary>
        /// Created by an "S" message when none is enabled, and set to null by a "P" message that
        /// finds it enabled.
        /// </summary>
        private UltraHighAccurateTimer _ultraHighAccurateTimer;
        //倒计时
        private int _remainingSeconds = 0;
        private bool isCountDown;
        bool isTimeVisible = false;
        bool isConnected = false;
        bool canExit = true;
        /// <summary>
        /// Starts as "00:00", the same mm:ss shape RefreshTime produces for counts under an hour.
        /// </summary>
        string timer = "00:00";
        #endregion


        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SystemToolbarViewModel()
        {
            _event = IoC.Get<IEventAggregator>();
            _window = IoC.Get<IWindowManager>();
            _event.Subscribe(this);
            // Reads the session's current state at construction, because connect events published
            // before this subscription do not reach this instance.
            IsConnected = SessionManager.Instance.IsConnected;
        }
        #endregion

        /// <summary>
        /// 是否可以退出
        /// </summary>
        public bool CanExit
        {
            get { return canExit; }
            set
            {
                canExit = value;
                NotifyOfPropertyChange(() => CanExit);
            }
        }
        /// <summary>
        /// 是否是倒计时
        /// </summary>
        public bool IsCountDown
        {
            get { return isCountDown; }
            set
            {
                isCountDown = value;
                NotifyOfPropertyChange(() => IsCountDown);
            }
        }

        /// <summary>
        /// 时间
        /// </summary>
        public string Timer
        {
            get { return timer; }
            set { timer = value; NotifyOfPropertyChange(() => Timer); }
        }

        /// <summary>
        /// 时间是否显示
        /// </summary>
        public bool IsTimeVisible
        {
            get { return isTimeVisible; }
            set { isTimeVisible = value; NotifyOfPropertyChange(() => IsTimeVisible); }
        }


        /// <summary>
        /// 连接状态
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set { isConnected = value; NotifyOfPropertyChange(() => IsConnected); }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }



        #region 系统按钮事件
        #region 退出系统
        /// <summary>
        /// Through Caliburn's naming convention, CanExit also guards this action, and the explicit
        /// check covers direct calls. The exit event is published only when the dialog returns
        /// true; a false or null result publishes nothing.
        /// </summary>
        public void Exit()
        {
            if (!CanExit) return;

            var view = new ComfirmViewModel("是否退出?");
            var show = IoC.Get<IWindowManager>().ShowDialog(view);
            if (show != null && (bool)show)
            {
                _event.Publish(new ToolBarExitEventModel());
            }
        }
        #endregion

        #region 链接状态

        public void ConnectStatus()
        {
            var vm = IoC.Get<ActivateContainerViewModel>();
            _window.ShowDialog(vm);
        }

        public void Handle(SessionDisconnectedEventModel message)
        {
            IsConnected = false;
        }

        public void Handle(SessionConnectedEventModel message)
        {
            IsConnected = true;
        }
        #endregion
        #endregion
        #region 广播表演-同步时间
        /// <summary>
        /// For "S" and "P", the new count is the minutes in seconds plus the seconds, so minute 2
        /// and second 5 give 125. "S" shows the clock and builds a new timer only if none is
        /// enabled, so a repeated "S" while running just resets the count for the next tick to
        /// show. "P" shows the new count at once, then stops and drops an enabled timer. "C" only
        /// hides the clock. Exceptions are logged and not rethrown.
        /// </summary>
        public void Handle(ScreenSyncTimeModel message)
        {
            try
            {
                //继续计时
                if (message.status == "S")
                {
                    _remainingSeconds = (int)(TimeSpan.FromMinutes(message.minute).TotalSeconds + message.second);
                    Execute.OnUIThread(() => { IsTimeVisible = true; });

                    if (_ultraHighAccurateTimer != null && _ultraHighAccurateTimer.Enable)
                        return;

                    // Reached when a timer exists but is not enabled, such as one that counted
                    // down to zero. Its handler is detached and it is stopped before the
                    // replacement is built, so the old timer cannot also decrement the shared
                    // count.
                    if (_ultraHighAccurateTimer != null)
                    {
                        _ultraHighAccurateTimer.tick -= _ultraHighAccurateTimer_tick;
                        _ultraHighAccurateTimer.Stop();
                    }
                    _ultraHighAccurateTimer = new UltraHighAccurateTimer();
                    _ultraHighAccurateTimer.Interval = 1000;
                    _ultraHighAccurateTimer.tick += _ultraHighAccurateTimer_tick;
                    _ultraHighAccurateTimer.Start();
                }
                else if (message.status == "P")
                {
                    _remainingSeconds = (int)(TimeSpan.FromMinutes(message.minute).TotalSeconds + message.second);
                    #region 刷新时间
                    RefreshTime();
                    #endregion

                    Execute.OnUIThread(() => { IsTimeVisible = true; });
                    if (_ultraHighAccurateTimer != null && _ultraHighAccurateTimer.Enable)
                    {
                        _ultraHighAccurateTimer.tick -= _ultraHighAccurateTimer_tick;
                        _ultraHighAccurateTimer.Stop();
                        _ultraHighAccurateTimer.Enable = false;
                        _ultraHighAccurateTimer = null;
                    }

                }
                else if (message.status == "C")//不显示
                {
                    Execute.OnUIThread(() => { IsTimeVisible = false; });
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error(ex);
            }
        }

        /// <summary>
        /// Each tick removes one second and redraws. The tick after the count reaches zero disables
        /// and stops the timer and shows "00:00". Starting from 2, the ticks show "00:01" and then
        /// "00:00", and the third tick stops the timer.
        /// </summary>
        private void _ultraHighAccurateTimer_tick()
        {
            try
            {
                if (_remainingSeconds <= 0)
                {
                    _ultraHighAccurateTimer.Enable = false;
                    _ultraHighAccurateTimer.Stop();
                    _remainingSeconds = 0;
                    RefreshTime();
                    return;
                }
                _remainingSeconds -= 1;
                RefreshTime();
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error(ex);
            }
        }

        /// <summary>
        /// Formats on the UI thread and reads the count when the dispatched action runs. Counts of
        /// an hour or more print an unpadded hour, so 3725 seconds gives "1:02:05", while smaller
        /// counts give mm:ss, so 125 gives "02:05".
        /// </summary>
        private void RefreshTime()
        {
            try
            {
                Execute.OnUIThread(() =>
                {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(_remainingSeconds);
                    var h = timeSpan.Hours;
                    var m = timeSpan.Minutes;
                    if (h > 0)
                    {
                        Timer = h.ToString() + ":" + m.ToString().PadLeft(2, '0') + ":" + timeSpan.Seconds.ToString().PadLeft(2, '0');
                    }
                    else
                    {
                        Timer = m.ToString().PadLeft(2, '0') + ":" + timeSpan.Seconds.ToString().PadLeft(2, '0');
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error(ex);
            }
        }
        #endregion



    }
}
