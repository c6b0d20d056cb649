using Caliburn.Micro;
using Xunit;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.ViewModels;

namespace ZaldeTix.GroupTeaching.Tests
{
    public class SessionListViewModelTests
    {
        [Fact]
        public void InCompareModeASelectedPadLoggingOutLeavesTheSubjectSelected()
        {
            var events = TestSetup.Events;
            var list = new SessionListViewModel();
            try
            {
                events.PublishOnCurrentThread(new AdditionCompareEventModel { IsComparing = true });
                list.SubjectClick();
                events.PublishOnCurrentThread(new StudentLoginStatusEventModel(true, "pad1", "第1组"));
                list.Items[0].Select();
                Assert.True(list.Items[0].IsSelected);

                events.PublishOnCurrentThread(new StudentLoginStatusEventModel(false, "pad1", "第1组"));
                Assert.True(list.IsSubjectSelected);
                Assert.Equal(0, list.TotalCount);
            }
            finally
            {
                events.Unsubscribe(list);
            }
        }
    }
}
