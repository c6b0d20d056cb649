/*
 * Full-screen variant of the drawing toolbar. It adds a hide command and a bindable flag for the
 * button that brings the toolbar back, using the aggregator and canvas type kept by
 * DrawToolBarViewModel.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities.Extensions;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public class DrawFullScreenToolBarExtensionViewModel : DrawToolBarViewModel
    {
        private bool isShowHiddenButton;

        public DrawFullScreenToolBarExtensionViewModel(int canvasType)
            : base(canvasType)
        {
        }

        public void HiddenToolBar()
        {
            _event.Publish(new DrawToolbarDisplayChangedEventModel(false, _canvasType));
        }

        public bool IsShowHiddenButton
        {
            get { return isShowHiddenButton; }
            set
            {
                isShowHiddenButton = value;
                NotifyOfPropertyChange(() => IsShowHiddenButton);
            }
        }

        /// <summary>
        /// Marshals to the UI thread so callers on other threads can update the bound flag.
        /// </summary>
        public void SetShowHiddenButton(bool isShow)
        {
            Execute.OnUIThread(() => { IsShowHiddenButton = isShow; });
        }
    }
}
