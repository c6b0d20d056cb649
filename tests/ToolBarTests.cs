using Caliburn.Micro;
using System.Threading;
using Xunit;
using ZaldeTix.GroupTeaching.Models.CommandModels;
using ZaldeTix.GroupTeaching.ViewModels.ToolBars;

namespace ZaldeTix.GroupTeaching.Tests
{
    /// <summary>
    /// The toolbar rules that run without WPF: the lesson countdown and the broadcast/compare toggles.
    /// </summary>
    public class ToolBarTests
    {
        [Fact]
        public void TimeSyncDrivesTheCountdown()
        {
            var events = TestSetup.Events;
            var toolbar = new SystemToolbarViewModel();

            // P pauses on the given time; hours show only when present.
            events.PublishOnCurrentThread(new ScreenSyncTimeModel { minute = 62, second = 5, status = "P" });
            Assert.True(toolbar.IsTimeVisible);
            Assert.Equal("1:02:05", toolbar.Timer);

            // S counts down once a second and stops at zero instead of going negative.
            events.PublishOnCurrentThread(new ScreenSyncTimeModel { minute = 0, second = 1, status = "S" });
            Assert.True(SpinWait.SpinUntil(() => toolbar.Timer == "00:00", 5000));
            Thread.Sleep(1500);
            Assert.Equal("00:00", toolbar.Timer);

            events.PublishOnCurrentThread(new ScreenSyncTimeModel { status = "C" });
            Assert.False(toolbar.IsTimeVisible);
        }

        [Fact]
        public void BroadcastAndCompareExcludeEachOther()
        {
            _ = TestSetup.Events;
            var tools = new AdditionToolViewModel();

            tools.GroupBoardcast();
            tools.Compare();
            Assert.True(tools.IsBroadcasting);
            Assert.False(tools.IsComparing);

            tools.GroupBoardcast();
            tools.Compare();
            tools.GroupBoardcast();
            Assert.True(tools.IsComparing);
            Assert.False(tools.IsBroadcasting);
        }
    }
}
