using System;
using System.Diagnostics;
using System.Threading;

namespace ZaldeTix.GroupTeaching.Customize
{
    /// <summary>
    /// Periodic timer ticking on its own background thread. Each due time is the previous one
    /// plus Interval on a Stopwatch, so the ticks do not drift; handlers run on that thread.
    /// </summary>
    public class UltraHighAccurateTimer
    {
        #region 成员变量
        private volatile bool enable;
        #endregion

        /// <summary>
        /// 每次触发的事件
        /// </summary>
        public event Action tick;

        /// <summary>
        /// 间隔(毫秒)
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 是否运行; set to false, the thread ends without another tick
        /// </summary>
        public bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        public void Start()
        {
            Enable = true;
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            Enable = false;
        }

        private void Run()
        {
            var watch = Stopwatch.StartNew();
            long due = 0;
            while (enable)
            {
                due += Interval;
                // Sleeps until the due time; a late tick is not skipped but the next one is still
                // scheduled from the fixed grid.
                var wait = due - watch.ElapsedMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
                if (!enable)
                    break;
                tick?.Invoke();
            }
        }
    }
}
