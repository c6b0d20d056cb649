using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Stubs;
using Xunit;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.Utility;

namespace ZaldeTix.GroupTeaching.Tests
{
    /// <summary>
    /// Activation against the platform stand-in, and the licence rules the start rests on.
    /// </summary>
    public class ActivateManagerTests : IDisposable
    {
        private static readonly string folder = Path.Combine(Path.GetPathRoot(Environment.CurrentDirectory), ".SmartLessonConfig");
        private static readonly string dataFile = Path.Combine(folder, "GroupTeaching.Data.record");
        private static readonly string serverFile = Path.Combine(folder, "GroupTeaching.Server.record");

        public ActivateManagerTests()
        {
            DeleteRecords();
        }

        public void Dispose()
        {
            DeleteRecords();
        }

        [Fact]
        public async Task Activate_RefusedByPlatform_RecordsRefusalAndVoidsCode()
        {
            Address.BaiscAddress = "http://127.0.0.1:" + FreePort();
            await using (var platform = PlatformServer.Build(Address.BaiscAddress))
            {
                await platform.StartAsync();

                var result = await ActivateManager.Instance.Activate("TEST-CODE", "");

                Assert.Equal(ServerVerifyResult.ErrorType.None, result.Type);
                Assert.False(result.IsVaild);
                Assert.Equal(PlatformServer.RefusalMessage, result.Msg);
                var record = ActivateManager.Instance.GetServerVaild();
                Assert.NotNull(record);
                Assert.False(record.IsVaild);

                WriteActivateRecord(DateTime.Now.AddDays(100));
                var notify = ActivateManager.Instance.NofifyExpiredTime();
                Assert.False(notify.IsVaild);
                Assert.Equal("激活码已作废/已过期", notify.Msg);
            }
        }

        [Theory]
        [InlineData(null, true, "")]
        [InlineData(10.5, true, "还有10天到期")]
        [InlineData(0.5, true, "软件明天到期")]
        [InlineData(-2.0, false, "智慧课堂已到期")]
        public void NofifyExpiredTime_FollowsExpiryDate(double? days, bool isVaild, string msg)
        {
            if (days.HasValue)
            {
                WriteActivateRecord(DateTime.Now.AddDays(days.Value));
                WriteRecord(serverFile, new ServerVaildRecordModel { IsVaild = true });
            }

            var result = ActivateManager.Instance.NofifyExpiredTime();

            Assert.Equal(isVaild, result.IsVaild);
            Assert.Equal(msg, result.Msg);
        }

        [Fact]
        public async Task PlatformUnreachable_GivesNetworkError()
        {
            Address.BaiscAddress = "http://127.0.0.1:" + FreePort();

            var activate = await ActivateManager.Instance.Activate("TEST-CODE", "");
            WriteActivateRecord(DateTime.Now.AddDays(100));
            var update = await ActivateManager.Instance.UpdateActiveInfo();

            Assert.Equal(ServerVerifyResult.ErrorType.Network, activate.Type);
            Assert.False(activate.IsVaild);
            Assert.Equal(ServerVerifyResult.ErrorType.Network, update.Type);
            Assert.False(update.IsVaild);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WriteActivateRecord(DateTime expirationDate)
        {
            WriteRecord(dataFile, new ActivateModel { ActiveCode = "TEST-CODE", MachineCode = "TEST-MACHINE", ExpirationDate = expirationDate });
        }

        /// <summary>
        /// Writes a record the way ActivateManager does.
        /// </summary>
        private static void WriteRecord(string file, object model)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(file, AESHelper.EncryptAes(JsonConvert.SerializeObject(model)));
        }

        private static void DeleteRecords()
        {
            if (File.Exists(dataFile))
                File.Delete(dataFile);
            if (File.Exists(serverFile))
                File.Delete(serverFile);
        }
    }
}
