/*
 * Exposes the addition toolbar's commands: the plain actions publish an event-model message
 * through the shared event aggregator, while group broadcast and compare toggle bindable flags
 * that lock each other out. The broadcast toggle also sends its new state through the session so
 * the other side can follow it.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models.CommandModels;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using System;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Utilities;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public class AdditionToolViewModel : ViewAware
    {
        readonly IEventAggregator _event;
        string ip;
        int port;
        bool isComparing;
        bool isBroadcasting;
        /// <summary>
        /// Takes the shared aggregator from the IoC container and registers this instance on it.
        /// </summary>
        public AdditionToolViewModel()
        {
            _event = IoC.Get<IEventAggregator>();
            _event.Subscribe(this);
        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }

        public string IP
        {
            get { return ip; }
            set { ip = value; NotifyOfPropertyChange(() => IP); }
        }

        public int Port
        {
            get { return port; }
            set { port = value; NotifyOfPropertyChange(() => Port); }
        }

        public bool IsComparing
        {
            get { return isComparing; }
            set { isComparing = value; NotifyOfPropertyChange(() => IsComparing); }
        }

        public bool IsBroadcasting
        {
            get { return isBroadcasting; }
            set { isBroadcasting = value; NotifyOfPropertyChange(() => IsBroadcasting); }
        }

        public void WhiteBoard()
        {
            _event.Publish(new AdditionWhiteBoradEventModel());
        }

        public void FullScreen()
        {
            _event.Publish(new AdditionFullScreenEventModel());
        }
        public void MinScreen()
        {
            _event.Publish(new AdditionMinEventModel());
        }

        /// <summary>
        /// Does nothing while comparing. Otherwise it flips IsBroadcasting (false becomes true, for
        /// example), publishes that value synchronously on the calling thread, and then sends a
        /// GroupBroadcast command carrying the same value under the main command name.
        /// </summary>
        public void GroupBoardcast()
        {
            if (isComparing)
                return;

            IsBroadcasting = !IsBroadcasting;
            _event.PublishOnCurrentThread(new AdditionGroupBoardcastEventModel() { IsStart = isBroadcasting });
            #region 广播状态同步
            SessionManager.Instance.SendMessage(CommandNames.MainCommand,
                    new PadBasicModel<ScreenGroupBroadcastModel>(CommandNames.GroupBroadcast, new ScreenGroupBroadcastModel() { IsStart = IsBroadcasting }));
            #endregion
        }

        /// <summary>
        /// Mirror of GroupBoardcast: it is ignored while broadcasting, and otherwise flips
        /// IsComparing and publishes the new value. Unlike the broadcast toggle, it sends nothing
        /// through the session.
        /// </summary>
        public void Compare()
        {
            if (isBroadcasting)
                return;

            IsComparing = !IsComparing;
            _event.Publish(new AdditionCompareEventModel { IsComparing = isComparing });
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }
    }
}
