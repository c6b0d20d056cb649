using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZaldeTix.GroupTeaching.Manager
{
    /// <summary>
    /// 会话服务连接（WebSocket），每条文本消息为2位通道码加JSON
    /// </summary>
    public class SessionManager
    {
        private readonly IEventAggregator _event;

        private static SessionManager _instance;

        private readonly object _sendLock = new object();

        private ClientWebSocket _client;

        public static SessionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SessionManager();
                }
                return _instance;
            }
        }

        private SessionManager()
        {
            _event = IoC.Get<IEventAggregator>();
        }

        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnected
        {
            get
            {
                var client = _client;
                return client != null && client.State == WebSocketState.Open;
            }
        }

        /// <summary>
        /// Returns once the link is open or has failed (waiting at most a few seconds), so a
        /// message sent right after goes out; messages are then read in the background until the
        /// link drops. Only the opening is waited for: the connected event goes through the UI
        /// thread, which may be the one waiting here.
        /// </summary>
        public void Connect(string ip, int port)
        {
            var client = new ClientWebSocket();
            _client = client;
            var uri = new Uri("ws://" + ip + ":" + port + "/");
            var connecting = Task.Run(() => client.ConnectAsync(uri, CancellationToken.None));
            Task.Run(() => Receive(client, uri, connecting));
            try
            {
                connecting.Wait(TimeSpan.FromSeconds(3));
            }
            catch (AggregateException)
            {
                // Receive logs the failure and publishes the disconnection.
            }
        }

        private async Task Receive(ClientWebSocket client, Uri uri, Task connecting)
        {
            try
            {
                await connecting;
                _event.Publish(new SessionConnectedEventModel());
                var buffer = new byte[8192];
                var message = new MemoryStream();
                while (true)
                {
                    var result = await client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;
                    // One bad message (or a handler failing on it) does not drop the link.
                    try
                    {
                        var text = Encoding.UTF8.GetString(message.ToArray());
                        _event.Publish(new SessionReceviedDataEventModel(text.Substring(0, 2), text.Substring(2)));
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.LogInstance.Error("会话消息处理失败", ex);
                    }
                    message.SetLength(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogInstance.Error("会话连接失败:" + uri, ex);
            }
            client.Dispose();
            // Disconnected() has already published when it closed this link itself.
            if (_client == client)
            {
                _client = null;
                _event.Publish(new SessionDisconnectedEventModel());
            }
        }

        /// <summary>
        /// 发送消息：通道码 + JSON
        /// </summary>
        public void SendMessage(string cmd, object model)
        {
            var client = _client;
            if (client == null || client.State != WebSocketState.Open)
                return;
            var bytes = Encoding.UTF8.GetBytes(cmd + JsonConvert.SerializeObject(model));
            lock (_sendLock)
            {
                try
                {
                    client.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    LoggerManager.LogInstance.Error("会话发送失败:" + cmd, ex);
                }
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        public void Disconnected()
        {
            var client = _client;
            _client = null;
            if (client != null && client.State == WebSocketState.Open)
            {
                try
                {
                    client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    LoggerManager.LogInstance.Error("会话关闭失败", ex);
                }
            }
            _event.Publish(new SessionDisconnectedEventModel());
        }
    }
}
