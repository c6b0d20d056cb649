using Caliburn.Micro;
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using Xunit;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Utilities;

namespace ZaldeTix.GroupTeaching.Tests
{
    public class UdpExhibitionManagerTests
    {
        [Fact]
        public void CompressedDatagramIsPublishedAsFrameAndStopFreesThePorts()
        {
            var frames = new FrameRecorder(TestSetup.Events);
            try
            {
                var port = GlobalConfigConstant.DefaultUdpExhibitionPort;
                UdpExhibitionManager.Instance.Start();
                using (var pad = new UdpClient())
                {
                    var datagram = GZipHelper.CompressByte(new byte[] { 1, 2, 3, 4 });
                    pad.Send(datagram, datagram.Length, "127.0.0.1", port);
                }
                Assert.True(frames.Received.TryTake(out var frame, TimeSpan.FromSeconds(5)), "no frame within the timeout");
                Assert.Equal(port, frame.Port);
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, frame.Image);
            }
            finally
            {
                UdpExhibitionManager.Instance.Stop();
                TestSetup.Events.Unsubscribe(frames);
            }

            // After Stop both ports can be bound again.
            using (new UdpClient(GlobalConfigConstant.DefaultUdpExhibitionPort))
            using (new UdpClient(GlobalConfigConstant.AdditionUDPExhibitionPort))
            {
            }
        }

        private class FrameRecorder : IHandle<ExhibitionFrameReceiveEventModel>
        {
            public readonly BlockingCollection<ExhibitionFrameReceiveEventModel> Received = new BlockingCollection<ExhibitionFrameReceiveEventModel>();

            public FrameRecorder(IEventAggregator events)
            {
                events.Subscribe(this);
            }

            public void Handle(ExhibitionFrameReceiveEventModel message) => Received.Add(message);
        }
    }
}
