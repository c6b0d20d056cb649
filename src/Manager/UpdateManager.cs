using Caliburn.Micro;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Utilities;
using ZaldeTix.GroupTeaching.ViewModels.Notifications;

namespace ZaldeTix.GroupTeaching.Manager
{
    /// <summary>
    /// 更新管理
    /// </summary>
    public class UpdateManager
    {
        private static UpdateManager _instance;

        private UpdateManager()
        {
        }

        public static UpdateManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UpdateManager();
                return _instance;
            }
        }

        /// <summary>
        /// 后台检查更新，有新版本时询问（强制更新时不询问）并打开下载地址
        /// </summary>
        public void Update()
        {
            Task.Run(async () =>
            {
                try
                {
                    var info = JsonConvert.DeserializeObject<UpdateResultInfo>(await HttpClientHelper.Get(Address.UpdateUrl));
                    Version version;
                    if (info == null || !Version.TryParse(info.version, out version) || version <= Assembly.GetEntryAssembly().GetName().Version)
                    {
                        LoggerManager.LogInstance.Info("无可用更新:" + info?.version);
                        return;
                    }
                    Execute.OnUIThread(() =>
                    {
                        if (info.mandatory == 1 || IoC.Get<IWindowManager>().ShowDialog(new ComfirmViewModel($"发现新版本{info.version}，是否更新？\n{info.thum}")) == true)
                        {
                            Process.Start(new ProcessStartInfo(info.download) { UseShellExecute = true });
                        }
                    });
                }
                catch (Exception ex)
                {
                    LoggerManager.LogInstance.Error("UpdateManager:Update", ex);
                }
            });
        }
    }
}
