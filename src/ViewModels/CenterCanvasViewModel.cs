/*
 * Wraps a single-board or double-board drawing control together with a full-screen draw toolbar,
 * and keeps the toolbar's visibility and undo/redo state in step with events from the shared event
 * aggregator. The constructor subscribes this screen to the aggregator and keeps a typed reference
 * to whichever canvas kind it was given. Toolbar display events are filtered by canvas type, while
 * undo and restore events re-read the canvas's undo state on the UI thread. Exit raises OnClosed
 * before closing the screen, so listeners still see the open screen.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.ViewModels.CenterCanvas;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using System;
using ZaldeTix.GroupTeaching.ViewModels.ToolBars;
using ZaldeTix.GroupTeaching.Views;

namespace ZaldeTix.GroupTeaching.ViewModels
{
    /// <summary>
    /// 画板中心区域基础类
    /// </summary>
    public class CenterCanvasViewModel : ViewScreen<CenterCanvasView>,
        IHandle<DrawToolbarDisplayChangedEventModel>,
        IHandle<DrawRevokeEventModel>,
        IHandle<DrawRestoreEventModel>
    {
        private readonly IEventAggregator _event;

        //画板类型，0是老师端只有单板的画板 1是老师端有双板画板
        private const int _canvasType = 0;
        /// <summary>
        /// Only one of these two references gets set, chosen by the constructor's type test; if the
        /// control is neither kind, both stay null and RefreshUndoRestore changes nothing.
        /// </summary>
        private SingleCanvasViewModel _singleCanvasViewModel;
        private DoubleCanvasViewModel _doubleCanvasViewModel;
        private ViewAware centerControl;
        private DrawFullScreenToolBarExtensionViewModel drawToolControlContent;
        //上课界面按发送当前视图时调用 退出 后的svg回传
        public event Action<CenterCanvasViewModel> OnClosed;

        public CenterCanvasViewModel(ViewAware centerControl, DrawFullScreenToolBarExtensionViewModel drawToolControlContent)
        {
            _event = IoC.Get<IEventAggregator>();
            CenterControl = centerControl;
            DrawToolControlContent = drawToolControlContent;
            DrawToolControlContent.SetShowHiddenButton(true);
            // After this call the Handle methods can run for any matching message, possibly off
            // the UI thread, which is why they marshal their updates with Execute.OnUIThread.
            _event.Subscribe(this);
            if (centerControl is SingleCanvasViewModel)
            {
                _singleCanvasViewModel = centerControl as SingleCanvasViewModel;
            }
            else if (centerControl is DoubleCanvasViewModel)
            {
                _doubleCanvasViewModel = centerControl as DoubleCanvasViewModel;
            }
        }

        #region 属性

        public ViewAware CenterControl
        {
            get
            {
                return centerControl;
            }
            set
            {
                centerControl = value;
                NotifyOfPropertyChange(() => CenterControl);
            }
        }

        public DrawFullScreenToolBarExtensionViewModel DrawToolControlContent
        {
            get
            {
                return drawToolControlContent;
            }
            set
            {
                drawToolControlContent = value;
                NotifyOfPropertyChange(() => DrawToolControlContent);
            }
        }

        private bool isToolbarVisible = true;

        public bool IsToolbarVisible
        {
            get
            {
                return isToolbarVisible;
            }
            set
            {
                isToolbarVisible = value;
                NotifyOfPropertyChange(() => IsToolbarVisible);
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 退出当前的画板操作
        /// </summary>
        public void Exit()
        {
            OnClosed?.Invoke(this);
            // Runs after OnClosed so handlers can read this screen's state before it closes.
            TryClose(null);
        }

        public void ShowToolbar()
        {
            // Carries this screen's own canvas type, so its Handle below accepts it and shows the
            // toolbar, while receivers using another type ignore it.
            _event.Publish(new DrawToolbarDisplayChangedEventModel(true, _canvasType));
        }

        #endregion

        #region Event

        public void Handle(DrawToolbarDisplayChangedEventModel message)
        {
            // A message for the other board type, such as CanvasType 1 while this screen uses 0,
            // is dropped without touching visibility.
            if (message.CanvasType != _canvasType)
            {
                return;
            }
            Execute.OnUIThread(() =>
            {
                IsToolbarVisible = message.IsShow;
            });
        }

        public void Handle(DrawRevokeEventModel message)
        {
            RefreshUndoRestore();
        }

        public void Handle(DrawRestoreEventModel message)
        {
            RefreshUndoRestore();
        }

        private void RefreshUndoRestore()
        {
            Execute.OnUIThread(() =>
            {
                // The single board exposes undo state through its Canvas, while the double board
                // exposes it directly on its view model.
                if (_singleCanvasViewModel != null)
                {
                    drawToolControlContent.CanUndo = _singleCanvasViewModel.Canvas.CanUndo;
                    drawToolControlContent.CanRestore = _singleCanvasViewModel.Canvas.CanRestore;

                }
                else if (_doubleCanvasViewModel != null)
                {
                    drawToolControlContent.CanUndo = _doubleCanvasViewModel.CanUndo;
                    drawToolControlContent.CanRestore = _doubleCanvasViewModel.CanRestore;
                }
            });
        }
        #endregion
    }
}
