/*
 * Hosts the whiteboard: a drawing canvas with a toolbar, a page list and page controls. It
 * subscribes to the event aggregator and applies toolbar messages to the canvas, acting only on
 * messages whose CanvasType equals _canvasType. OnViewLoaded creates the child view models and
 * wires their events, so it must run before handlers that use _canvas or the children. On a page
 * switch, the strokes and undo history of the page being left are stored in AnnotationManager
 * under its ID, and those of the new page are loaded. After drawing, clearing, undo, restore or a
 * background change, the container is rendered into the selected page's thumbnail, and the page
 * counter and undo/restore buttons are refreshed.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using ZaldeTix.GroupTeaching.ViewModels.Notifications;
using ZaldeTix.GroupTeaching.ViewModels.ToolBars;
using ZaldeTix.GroupTeaching.Views.Whiteboard;
using ZaldeTix.WPF.Controls.DrawControls;
using ZaldeTix.WPF.Controls.DrawControls.DrawModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZaldeTix.GroupTeaching.Manager;
using System.IO;
using System.Linq;

namespace ZaldeTix.GroupTeaching.ViewModels.Whiteboard
{
    public class WhiteboardMainViewModel: 
        ViewScreen<WhiteboardMainView>,
        IHandle<ColorSelectionChangedEventModel>,
        IHandle<PenSelectionChangedEventModel>,
        IHandle<DrawClearEventModel>,
        IHandle<DrawRevokeEventModel>,
        IHandle<DrawRestoreEventModel>,
        IHandle<ShapeSelectionChangedEventModel>,
        IHandle<DrawSaveEventModel>,
        IHandle<DrawCanDrawEventModel>,
        IHandle<DrawToolbarDisplayChangedEventModel>,
        IHandle<BgSelectionChangedEventModel>
    {
        DrawingCanvas _canvas;
        Grid _container;
        readonly IEventAggregator _event;
        readonly IWindowManager _window;
        /// <summary>
        /// Tags this canvas in shared messages; messages with any other type are ignored here.
        /// </summary>
        const int _canvasType = 1;

        /// <summary>
        /// Kept so the previous notification's close handler can be detached before a new one is
        /// shown.
        /// </summary>
        TipNotificationViewModel _tipNotificationViewModel;

        DrawToolBarExtensionViewModel drawToolControlContent;
        WhiteboardListViewModel whiteboardListContent;
        WhiteboardControlViewModel whiteboardControlContent;
        bool isCanvasVisible;
        bool _canDraw = true;
        /// <summary>
        /// ID of the page whose strokes are on the canvas; while it is empty, a page switch stores
        /// nothing.
        /// </summary>
        string _currentBoardId = string.Empty;
        bool isToolbarVisible = true;

        /// <summary>
        /// Default background, handed to the list at load and so copied into each new page.
        /// </summary>
        Color bg = Color.FromRgb(244, 244, 244);

        public WhiteboardMainViewModel() {
            _event = IoC.Get<IEventAggregator>();
            _window = IoC.Get<IWindowManager>();
            // Subscribing here means messages can arrive before the view has loaded.
            _event.Subscribe(this);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            _container = View.container;
            _canvas = View.canvas;
            // Detaching before attaching keeps a repeated load from attaching the handlers twice.
            _canvas.OnDrawCompleted -= _canvas_OnDrawCompleted;
            _canvas.OnDrawCompleted += _canvas_OnDrawCompleted;
            _canvas.OnDrawStart -= _canvas_OnDrawStart;
            _canvas.OnDrawStart += _canvas_OnDrawStart;
            DrawToolControlContent = new DrawToolBarExtensionViewModel(_canvasType);
            drawToolControlContent.CurrentColor = _canvas.GetBrushColor();
            drawToolControlContent.ShapeType = _canvas.ShapeType;
            DrawToolControlContent.SetShowHiddenButton(true);
            // _canDraw starts true; a can-draw event that came before the load is applied here.
            drawToolControlContent.CanDraw = _canDraw;
            _canvas.SetCanDraw(_canDraw);

            // The list is wired before its view loads, so OnItemChanged for the first page it
            // creates reaches this class.
            WhiteboardListContent = new WhiteboardListViewModel();
            WhiteboardListContent.OnItemChanged -= WhiteboardListContent_OnItemChanged;
            WhiteboardListContent.OnItemChanged += WhiteboardListContent_OnItemChanged;
            WhiteboardListContent.OnItemClosed -= WhiteboardListContent_OnItemClosed;
            WhiteboardListContent.OnItemClosed += WhiteboardListContent_OnItemClosed;
            WhiteboardListContent.Bg = bg;
            WhiteboardControlContent = new WhiteboardControlViewModel();
            WhiteboardControlContent.OnAddPage += WhiteboardControlContent_OnAddPage;
            WhiteboardControlContent.OnPreviousPage += WhiteboardControlContent_OnPreviousPage;
            WhiteboardControlContent.OnNextPage += WhiteboardControlContent_OnNextPage;
            WhiteboardControlContent.OnPage += WhiteboardControlContent_OnPage;

            // Publishing on the current thread runs this object's own shape handler before
            // returning, so the canvas starts with the pen, and other subscribers can sync.
            _event.PublishOnCurrentThread(new ShapeSelectionChangedEventModel(ShapeType.Pen, _canvasType));
        }

        public DrawToolBarExtensionViewModel DrawToolControlContent
        {
            get { return drawToolControlContent; }
            set { drawToolControlContent = value; NotifyOfPropertyChange(() => DrawToolControlContent); }
        }
        public WhiteboardListViewModel WhiteboardListContent
        {
            get { return whiteboardListContent; }
            set { whiteboardListContent = value; NotifyOfPropertyChange(()=> WhiteboardListContent); }
        }
        public WhiteboardControlViewModel WhiteboardControlContent
        {
            get { return whiteboardControlContent; }
            set { whiteboardControlContent = value; NotifyOfPropertyChange(()=> WhiteboardControlContent); }
        }
        public bool IsCanvasVisible
        {
            get { return isCanvasVisible; }
            set { isCanvasVisible = value; NotifyOfPropertyChange(()=> IsCanvasVisible); }
        }

        public bool IsToolbarVisible
        {
            get { return isToolbarVisible; }
            set { isToolbarVisible = value; NotifyOfPropertyChange(()=> IsToolbarVisible); }
        }

        public Color Bg
        {
            get { return bg; }
            set { bg = value; NotifyOfPropertyChange(()=> Bg); }
        }

        public void Exit()
        {
            Hide();
        }

        /// <summary>
        /// 显示工具条
        /// </summary>
        public void ShowToolbar() {
            // The handler below moves the visibility change onto the UI thread.
            _event.Publish(new DrawToolbarDisplayChangedEventModel(true, _canvasType));
        }

        public void Handle(DrawClearEventModel message)
        {
            if (message.CanvasType == _canvasType)
            {
                _canvas.Remove();
                // Clearing the canvas also refreshes the page thumbnail.
                _canvas_OnDrawCompleted();
            }
        }

        public void Handle(ColorSelectionChangedEventModel message)
        {
            if (message.CanvasType == _canvasType)
            {
                _canvas.SetPenColor(message.Color);
            }
        }

        public void Handle(PenSelectionChangedEventModel message)
        {
            if (message.CanvasType == _canvasType)
            {
                _canvas.SetThicness(message.Width);
            }
        }

        public void Handle(DrawRevokeEventModel message)
        {
            if (message.CanvasType == _canvasType)
            {
                // Undo removes the element with the largest ID from the canvas, then the thumbnail
                // and buttons are refreshed.
                _canvas.Remove(_canvas.GetMaxId());
                _canvas_OnDrawCompleted();
                RefreshUndoRestore();
            }
        }

        public void Handle(DrawRestoreEventModel message)
        {
            if (message.CanvasType == _canvasType)
            {
                _canvas.Restore();
                RefreshUndoRestore();
                // The thumbnail is taken after a 200 ms delay on a worker thread; the refresh,
                // which reads the page list, runs back on the UI thread.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(200);
                    Execute.OnUIThread(_canvas_OnDrawCompleted);
                });
            }
        }

        public void Handle(ShapeSelectionChangedEventModel message)
        {
            if (message.CanvasType == _canvasType)
            {
                _canvas.SetShape(message.Type);
            }
        }

        public void Handle(DrawSaveEventModel ev)
        {
            if (ev.CanvasType != _canvasType)
                return;
            // The file name is the current time down to milliseconds, so saves within the same
            // second get different names.
            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "分组教学截图", DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg");
            var result = ImageHelper.CanvasToImage(_container, filePath);
            string tip = string.Empty;
            if (result)
            {
                tip = "保存成功";
            }
            else
            {
                tip = "保存失败";
            }

            // The old notification's handler is detached so only the newest notification
            // re-enables Save when it closes.
            if (_tipNotificationViewModel != null)
            {
                _tipNotificationViewModel.OnClosed -= TipNotificationViewModel_OnClosed;
                _tipNotificationViewModel = null;
            }
            _tipNotificationViewModel = new TipNotificationViewModel(result, tip);
            _tipNotificationViewModel.OnClosed += TipNotificationViewModel_OnClosed;
            _window.ShowWindow(_tipNotificationViewModel);
        }

        public void Handle(DrawCanDrawEventModel message)
        {
            if (message.CanvasType != _canvasType)
                return;
            // The flag is stored even before the canvas exists; OnViewLoaded applies it then.
            _canDraw = message.CanDraw;
            if (_canvas != null)
            {
                _canvas.SetCanDraw(_canDraw);
            }
        }

        public void Handle(DrawToolbarDisplayChangedEventModel message)
        {
            if (message.CanvasType != _canvasType)
                return;
            // Toolbar changes may be published off the UI thread, so the property is set through
            // the dispatcher.
            Execute.OnUIThread(() =>
            {
                IsToolbarVisible = message.IsShow;
            });
        }

        public void Handle(BgSelectionChangedEventModel message)
        {
            if (message.CanvasType != _canvasType)
                return;
            // Updates this view's background, the default for new pages and the selected page's
            // own color, then re-renders its thumbnail.
            Execute.OnUIThread(()=> {
                Bg = message.Color;
                whiteboardListContent.Bg = message.Color;
                var target = whiteboardListContent.Items.FirstOrDefault(p => p.IsSelected);
                if (target != null)
                {
                    target.Bg = Bg;
                }
                _canvas_OnDrawCompleted();


            });
        }

        private void TipNotificationViewModel_OnClosed()
        {
            Execute.OnUIThread(() =>
            {
                drawToolControlContent.IsSaveEnabled = true;
            });
        }

        private void WhiteboardControlContent_OnPage()
        {
            // Each time the list is shown again, the one-shot draw-start handler is re-armed, so
            // the next stroke hides it.
            WhiteboardListContent.IsListVisible = !WhiteboardListContent.IsListVisible;

            if (WhiteboardListContent.IsListVisible)
            {
                _canvas.OnDrawStart -= _canvas_OnDrawStart;
                _canvas.OnDrawStart += _canvas_OnDrawStart;
            }
           
        }

        private void WhiteboardControlContent_OnNextPage()
        {
            // With no page selected SelectedIndex is -1 and this moves to index 0; with three
            // pages and index 2 selected it returns.
            if (WhiteboardListContent.SelectedIndex + 1 >= WhiteboardListContent.Items.Count)
                return;
            var index = WhiteboardListContent.SelectedIndex + 1;
            WhiteboardListContent.SetSelected(index);
        }

        private void WhiteboardControlContent_OnPreviousPage()
        {
            // Does nothing on the first page or when no page is selected.
            if (WhiteboardListContent.SelectedIndex <= 0)
                return;
            var index = WhiteboardListContent.SelectedIndex - 1;
            WhiteboardListContent.SetSelected(index);
        }

        private void WhiteboardControlContent_OnAddPage()
        {
            WhiteboardListContent.Add();
        }

        /// <summary>
        /// Saves the page being left, loads the page being entered, then refreshes the counter,
        /// buttons and background.
        /// </summary>
        private void WhiteboardListContent_OnItemChanged(string id)
        {
            if (!string.IsNullOrWhiteSpace(_currentBoardId))
            {
                var records = new SessionCanvasRecord(_currentBoardId, 0);
                foreach (var item in _canvas.Records)
                {
                    records.Records.Add(item.Key, item.Value);
                }
                // The undo history is read in reverse and pushed, so the item read first from
                // RevokeStackRecord ends up on top of the copy.
                foreach (var item in _canvas.RevokeStackRecord.Reverse())
                {
                    records.RevokeStack.Push(item);
                }
                AnnotationManager.Instance.AddOrUpdate(_currentBoardId, records);
            }
            if (!string.IsNullOrWhiteSpace(id))
            {
                
                // A page with no stored record gets a blank canvas.
                var record = AnnotationManager.Instance.GetRecord(id);
                if (record != null)
                {

                    _canvas.SetRecord(record.Records, record.RevokeStack);
                }
                else {
                    _canvas.Remove();
                }
                
                IsCanvasVisible = whiteboardListContent.HasSelectedItem;
            }
            else {
                _canvas.Remove();
            }

            RefreshPage();
            RefreshUndoRestore();

            var target = whiteboardListContent.Items.FirstOrDefault(p => p.IsSelected);
            if(target != null)
            {
                // A Bg of transparent black, the default Color value, leaves the current
                // background unchanged.
                if(target.Bg != Color.FromArgb(0, 0, 0, 0))
                    Bg = target.Bg;
            }
            // Set last so the next switch stores this page's strokes under the right ID.
            _currentBoardId = id;
        }

        /// <summary>
        /// When the closed page was selected, the list has already raised OnItemChanged for its
        /// neighbour, so only the stored strokes remain to drop here.
        /// </summary>
        private void WhiteboardListContent_OnItemClosed(string id)
        {
            AnnotationManager.Instance.Clear(id);
            if (!whiteboardListContent.HasSelectedItem)
            {
                _canvas.Remove();
            }
            IsCanvasVisible = whiteboardListContent.HasSelectedItem;
            RefreshPage();
        }

        /// <summary>
        /// The page is picked before dispatching; if rendering returns null, its old thumbnail
        /// stays.
        /// </summary>
        private void _canvas_OnDrawCompleted()
        {
            if (!WhiteboardListContent.HasSelectedItem)
            {
                return;
            }

            var item = WhiteboardListContent.Items.FirstOrDefault(p => p.IsSelected);
            if (item == null)
            {
                return;
            }

            Execute.OnUIThread(() =>
            {
                var img = ImageHelper.CanvasToImage(_container);
                if (img == null)
                {
                    return;
                }

                item.Image = img;
                RefreshUndoRestore();
            });
        }

        private void _canvas_OnDrawStart()
        {
            // Detaches itself so only the first stroke after the list is shown hides it.
            _canvas.OnDrawStart -= _canvas_OnDrawStart;

            Execute.OnUIThread(() =>
            {
                whiteboardListContent.IsListVisible = false;
            });
        }

        private void RefreshPage() {
            whiteboardControlContent.PageCount = whiteboardListContent.Items.Count;
            // CurrentPage is 1-based and becomes 0 when no page is selected.
            whiteboardControlContent.CurrentPage = whiteboardListContent.SelectedIndex + 1;
        }

        /// <summary>
        /// Mirrors the canvas's undo and restore state onto the toolbar buttons.
        /// </summary>
        private void RefreshUndoRestore() { 
            drawToolControlContent.CanUndo = _canvas.CanUndo;
            drawToolControlContent.CanRestore = _canvas.CanRestore;
        }
    }
}
