using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.CommandModels;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using Newtonsoft.Json;
using System;

namespace ZaldeTix.GroupTeaching.Manager
{
    public class CommandManager : IHandle<SessionReceviedDataEventModel>, IHandle<SessionConnectedEventModel>
    {
        private readonly IEventAggregator _event;

        private static CommandManager _instance;

        public static CommandManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CommandManager();
                }
                return _instance;
            }
        }

        private CommandManager()
        {
            _event = IoC.Get<IEventAggregator>();
            _event.Subscribe(this);
        }

        public void Handle(SessionReceviedDataEventModel message)
        {
            if (message.Cmd != CommandNames.MainCommand) return;
            var basic = JsonConvert.DeserializeObject<PadBasicModel>(message.Json);

            Console.WriteLine("收到命令.CMD:" + basic.cmd);

            if (basic.cmd == CommandNames.ScreenLogin)
            {
                var login = JsonConvert.DeserializeObject<PadBasicModel<ScreenLoginModel>>(message.Json);
                _event.Publish(new StudentLoginStatusEventModel(login.data.IsLogin, login.data.Id, login.data.Name));
                return;
            }

            //收到截图
            if (basic.cmd == CommandNames.RecevieScreenShot)
            {
                var screen = JsonConvert.DeserializeObject<PadBasicModel<ScreenShotRefreshModel>>(message.Json);
                _event.Publish(new PadScreenShotRefreshEventModel(screen.data.Kid, screen.data.Image));
                return;
            }

            //分发课件
            if (basic.cmd == CommandNames.DistributeSubject)
            {
                var subject = JsonConvert.DeserializeObject<PadBasicModel<ScreenDistributeSubjectModel>>(message.Json);
                _event.Publish(new ScreenDistributeSubjectEventModel() { FileName = subject.data.FileName });
                return;
            }

            //时间同步
            if (basic.cmd == CommandNames.SyncTime)
            {
                var sync = JsonConvert.DeserializeObject<PadBasicModel<ScreenSyncTimeModel>>(message.Json);
                _event.Publish(sync.data);
                return;
            }
        }

        public void Handle(SessionConnectedEventModel message)
        {
            SessionManager.Instance.SendMessage(CommandNames.LoginCommand, new LoginModel());
        }
    }
}
