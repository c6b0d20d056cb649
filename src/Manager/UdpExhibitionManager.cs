using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Utilities;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace ZaldeTix.GroupTeaching.Manager
{
    /// <summary>
    /// 综合展示画面接收（UDP），每个数据报为一张gzip压缩的图片
    /// </summary>
    public class UdpExhibitionManager
    {
        private readonly IEventAggregator _event;

        private static UdpExhibitionManager _instance;

        private readonly List<UdpClient> _clients = new List<UdpClient>();

        private CancellationTokenSource _cancellation;

        public static UdpExhibitionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UdpExhibitionManager();
                }
                return _instance;
            }
        }

        private UdpExhibitionManager()
        {
            _event = IoC.Get<IEventAggregator>();
        }

        /// <summary>
        /// 开始接收（两个端口，所有网卡）
        /// </summary>
        public void Start()
        {
            if (_cancellation != null)
                return;
            _cancellation = new CancellationTokenSource();
            Listen(GlobalConfigConstant.DefaultUdpExhibitionPort, _cancellation.Token);
            Listen(GlobalConfigConstant.AdditionUDPExhibitionPort, _cancellation.Token);
        }

        private void Listen(int port, CancellationToken token)
        {
            var client = new UdpClient(port);
            _clients.Add(client);
            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        var result = await client.ReceiveAsync(token);
                        var image = GZipHelper.DecompressByte(result.Buffer);
                        if (image != null)
                            _event.Publish(new ExhibitionFrameReceiveEventModel(port, image));
                    }
                    catch (Exception ex)
                    {
                        if (!token.IsCancellationRequested)
                            LoggerManager.LogInstance.Error("画面接收失败:" + port, ex);
                    }
                }
            });
        }

        /// <summary>
        /// 停止接收并释放端口
        /// </summary>
        public void Stop()
        {
            if (_cancellation == null)
                return;
            _cancellation.Cancel();
            _cancellation = null;
            foreach (var client in _clients)
            {
                client.Close();
            }
            _clients.Clear();
        }
    }
}
