using Caliburn.Micro;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Stubs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.CommandModels;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.ViewModels.ToolBars;

namespace ZaldeTix.GroupTeaching.Tests
{
    /// <summary>
    /// The app's SessionManager and CommandManager against the session server stand-in, the test playing a pad.
    /// </summary>
    public class SessionManagerTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);

        [Fact]
        public async Task PadMessagesArriveAsAppEvents()
        {
            using var recorder = new Recorder(TestSetup.Events);
            _ = CommandManager.Instance;
            await using var server = await StartServer();
            SessionManager.Instance.Connect("127.0.0.1", PortOf(server));
            recorder.Next<SessionConnectedEventModel>();
            using var pad = await ConnectPad(server);

            await Send(pad, """aa{"cmd":1,"data":{"Id":"pad1","Name":"第1组","IsLogin":true}}""");
            var login = recorder.Next<StudentLoginStatusEventModel>();
            Assert.True(login.IsLogin);
            Assert.Equal("pad1", login.Kid);
            Assert.Equal("第1组", login.Name);

            await Send(pad, "aa{\"cmd\":2,\"data\":{\"Kid\":\"pad1\",\"ImageString\":\"" + Convert.ToBase64String(new byte[] { 1, 2, 3 }) + "\"}}");
            var shot = recorder.Next<PadScreenShotRefreshEventModel>();
            Assert.Equal("pad1", shot.Kid);
            Assert.Equal(new byte[] { 1, 2, 3 }, shot.Image);

            await Send(pad, """aa{"cmd":2,"data":{"Kid":"pad1","ImageString":"not base64!"}}""");
            Assert.Null(recorder.Next<PadScreenShotRefreshEventModel>().Image);

            // Another channel is ignored: the next event is the subject sent after it.
            await Send(pad, """01{"cmd":1,"data":{"Id":"pad2","Name":"第2组","IsLogin":true}}""");
            await Send(pad, """aa{"cmd":4,"data":{"FileName":"subject.jpg"}}""");
            Assert.Equal("subject.jpg", recorder.Next<ScreenDistributeSubjectEventModel>().FileName);

            await Send(pad, """aa{"cmd":7,"data":{"minute":5,"second":30,"status":"start"}}""");
            var sync = recorder.Next<ScreenSyncTimeModel>();
            Assert.Equal(5, sync.minute);
            Assert.Equal(30, sync.second);
            Assert.Equal("start", sync.status);

            SessionManager.Instance.Disconnected();
            recorder.Next<SessionDisconnectedEventModel>();
            Assert.False(SessionManager.Instance.IsConnected);
        }

        [Fact]
        public async Task AppLogsInAndItsFrameControlReachesThePad()
        {
            using var recorder = new Recorder(TestSetup.Events);
            _ = CommandManager.Instance;
            await using var server = await StartServer();
            SessionManager.Instance.Connect("127.0.0.1", PortOf(server));
            recorder.Next<SessionConnectedEventModel>();
            using var pad = await ConnectPad(server);
            // Once the pad's own message has come through, the stand-in relays to the pad too.
            await Send(pad, """aa{"cmd":1,"data":{"Id":"pad1","Name":"第1组","IsLogin":true}}""");
            recorder.Next<StudentLoginStatusEventModel>();
            SessionManager.Instance.Disconnected();
            recorder.Next<SessionDisconnectedEventModel>();

            // Connect returns with the link open, so the frame control sent at once goes out, as at the app's start.
            SessionManager.Instance.Connect("127.0.0.1", PortOf(server));
            Assert.True(SessionManager.Instance.IsConnected);
            SessionManager.Instance.SendMessage(CommandNames.MainCommand,
                new PadBasicModel<ScreenFrameControlModel>(CommandNames.MultiScreenFrameControl, new ScreenFrameControlModel("pad1", true, 8091)));
            recorder.Next<SessionConnectedEventModel>();
            // The login follows the connected event, before or after the frame control; one of the first connection may come late.
            var received = new List<string>();
            while (!received.Any(p => p.StartsWith(CommandNames.LoginCommand)) || !received.Any(p => p.StartsWith(CommandNames.MainCommand)))
                received.Add(await Receive(pad));
            var login = received.First(p => p.StartsWith(CommandNames.LoginCommand));
            Assert.Equal(MainKidConstants.MutliScreenApplication, JsonConvert.DeserializeObject<LoginModel>(login.Substring(2)).Kid);
            var frame = received.Single(p => p.StartsWith(CommandNames.MainCommand));
            var control = JsonConvert.DeserializeObject<PadBasicModel<ScreenFrameControlModel>>(frame.Substring(2));
            Assert.Equal(CommandNames.MultiScreenFrameControl, control.cmd);
            Assert.Equal("pad1", control.data.Id);
            Assert.True(control.data.IsStart);
            Assert.Equal(8091, control.data.Port);

            // The addition toolbar's group broadcast (cmd 5) reaches the pad.
            new AdditionToolViewModel().GroupBoardcast();
            string text;
            do text = await Receive(pad); while (text.StartsWith(CommandNames.LoginCommand));
            var broadcast = JsonConvert.DeserializeObject<PadBasicModel<ScreenGroupBroadcastModel>>(text.Substring(2));
            Assert.Equal(CommandNames.GroupBroadcast, broadcast.cmd);
            Assert.True(broadcast.data.IsStart);

            SessionManager.Instance.Disconnected();
            recorder.Next<SessionDisconnectedEventModel>();
        }

        [Fact]
        public void ConnectWithNoServerReturnsNotConnected()
        {
            using var recorder = new Recorder(TestSetup.Events);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            SessionManager.Instance.Connect("127.0.0.1", port);
            Assert.False(SessionManager.Instance.IsConnected);
            recorder.Next<SessionDisconnectedEventModel>();
        }

        private static async Task<WebApplication> StartServer()
        {
            var server = SessionServer.Build("http://127.0.0.1:0");
            await server.StartAsync();
            return server;
        }

        private static int PortOf(WebApplication server)
        {
            return new Uri(server.Urls.First()).Port;
        }

        private static async Task<ClientWebSocket> ConnectPad(WebApplication server)
        {
            var pad = new ClientWebSocket();
            using var cancel = new CancellationTokenSource(Timeout);
            await pad.ConnectAsync(new Uri("ws://127.0.0.1:" + PortOf(server) + "/"), cancel.Token);
            return pad;
        }

        private static async Task Send(ClientWebSocket pad, string text)
        {
            using var cancel = new CancellationTokenSource(Timeout);
            await pad.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, cancel.Token);
        }

        private static async Task<string> Receive(ClientWebSocket pad)
        {
            using var cancel = new CancellationTokenSource(Timeout);
            var buffer = new byte[8192];
            var message = new MemoryStream();
            WebSocketReceiveResult result;
            do
            {
                result = await pad.ReceiveAsync(new ArraySegment<byte>(buffer), cancel.Token);
                message.Write(buffer, 0, result.Count);
            }
            while (!result.EndOfMessage);
            return Encoding.UTF8.GetString(message.ToArray());
        }

        /// <summary>
        /// Captures the app's events in the order they are published.
        /// </summary>
        private class Recorder : IHandle<SessionConnectedEventModel>, IHandle<SessionDisconnectedEventModel>, IHandle<StudentLoginStatusEventModel>,
            IHandle<PadScreenShotRefreshEventModel>, IHandle<ScreenDistributeSubjectEventModel>, IHandle<ScreenSyncTimeModel>, IDisposable
        {
            private readonly IEventAggregator _events;
            private readonly BlockingCollection<object> _received = new BlockingCollection<object>();

            public Recorder(IEventAggregator events)
            {
                _events = events;
                _events.Subscribe(this);
            }

            public T Next<T>()
            {
                Assert.True(_received.TryTake(out var message, Timeout), "no event within the timeout");
                return Assert.IsType<T>(message);
            }

            public void Handle(SessionConnectedEventModel message) => _received.Add(message);
            public void Handle(SessionDisconnectedEventModel message) => _received.Add(message);
            public void Handle(StudentLoginStatusEventModel message) => _received.Add(message);
            public void Handle(PadScreenShotRefreshEventModel message) => _received.Add(message);
            public void Handle(ScreenDistributeSubjectEventModel message) => _received.Add(message);
            public void Handle(ScreenSyncTimeModel message) => _received.Add(message);

            public void Dispose()
            {
                _events.Unsubscribe(this);
            }
        }
    }
}
