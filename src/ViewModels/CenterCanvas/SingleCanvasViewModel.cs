using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Converters;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Views.CenterCanvas;
using ZaldeTix.WPF.Controls.DrawControls;
using ZaldeTix.WPF.Controls.DrawControls.DrawModels;
using System;
using System.Linq;
using System.Windows.Media;

namespace ZaldeTix.GroupTeaching.ViewModels.CenterCanvas
{
    /// <summary>
    /// One board of the main window: the live frames of one UDP port under a drawing canvas. The
    /// annotations of each pad shown here are kept in AnnotationManager under its kid.
    /// </summary>
    public class SingleCanvasViewModel : ViewAware,
        IHandle<ExhibitionFrameReceiveEventModel>,
        IHandle<ColorSelectionChangedEventModel>,
        IHandle<PenSelectionChangedEventModel>,
        IHandle<ShapeSelectionChangedEventModel>,
        IHandle<DrawClearEventModel>,
        IHandle<DrawRevokeEventModel>,
        IHandle<DrawRestoreEventModel>
    {
        private readonly IEventAggregator _event;

        //画布类型 分组教学主画布
        private const int _canvasType = 0;

        private DrawingCanvas _canvas;
        private ImageSource frame;

        // The toolbar settings are kept, so a canvas whose view loads later starts with them.
        private bool _canDraw;
        private Color? _penColor;
        private int _penThickness;
        private ShapeType? _shapeType;

        public event Action OnDrawCompleted;
        public event Action OnUndo;
        public event Action OnRestore;
        public event Action OnClear;

        public SingleCanvasViewModel(int port)
        {
            Port = port;
            _event = IoC.Get<IEventAggregator>();
            _event.Subscribe(this);
        }

        #region 属性

        /// <summary>
        /// 画面端口
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// 当前展示的设备，没有时为 null
        /// </summary>
        public string CurrentKid { get; private set; }

        /// <summary>
        /// 画板，视图加载前为 null
        /// </summary>
        public DrawingCanvas Canvas
        {
            get { return _canvas; }
        }

        /// <summary>
        /// 当前画面
        /// </summary>
        public ImageSource Frame
        {
            get { return frame; }
            set
            {
                frame = value;
                NotifyOfPropertyChange(() => Frame);
            }
        }

        /// <summary>
        /// Toolbar actions (clear, undo, redo) go only to a board that is on screen: the single
        /// and the double boards are subscribed at the same time, but only one of them is shown.
        /// </summary>
        internal bool IsShowing
        {
            get { return _canvas != null && _canvas.IsLoaded; }
        }

        /// <summary>
        /// A board of the comparison leaves undo and redo to DoubleCanvasViewModel, which knows
        /// which of the two boards was drawn on last.
        /// </summary>
        internal bool IsPaired { get; set; }

        #endregion

        #region 生命周期

        /// <summary>
        /// The view is cached and loads again each time it is shown, so the canvas is set up only
        /// the first time.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var canvas = ((SingleCanvasView)view).drawingCanvas;
            if (canvas == _canvas)
                return;
            _canvas = canvas;
            _canvas.OnDrawCompleted += Canvas_OnDrawCompleted;
            _canvas.SetCanDraw(_canDraw);
            if (_penColor.HasValue)
                _canvas.SetPenColor(_penColor.Value);
            _canvas.SetThicness(_penThickness);
            if (_shapeType.HasValue)
                _canvas.SetShape(_shapeType.Value);
            // A pad may have been chosen before the view existed.
            if (CurrentKid != null)
            {
                LoadAnnotation();
                OnClear?.Invoke();
            }
        }

        #endregion

        #region 方法

        public void SetCanDraw(bool canDraw)
        {
            _canDraw = canDraw;
            if (_canvas != null)
                _canvas.SetCanDraw(canDraw);
        }

        /// <summary>
        /// Shows another pad: the current pad's annotations are stored, the new pad's are loaded
        /// (or the canvas is cleared) and the old frame goes. Before the view has loaded, only the
        /// kid is kept; the annotations are loaded with the view.
        /// </summary>
        public void SetExhibition(string kid)
        {
            SaveAnnotation();
            CurrentKid = kid;
            Frame = null;
            if (_canvas == null)
                return;
            LoadAnnotation();
            OnClear?.Invoke();
        }

        /// <summary>
        /// 保存当前设备的批注
        /// </summary>
        public void SaveAnnotation()
        {
            if (_canvas == null || CurrentKid == null)
                return;
            // Built as the whiteboard builds its pages' records.
            var record = new SessionCanvasRecord(CurrentKid, 0);
            foreach (var item in _canvas.Records)
            {
                record.Records.Add(item.Key, item.Value);
            }
            foreach (var item in _canvas.RevokeStackRecord.Reverse())
            {
                record.RevokeStack.Push(item);
            }
            AnnotationManager.Instance.AddOrUpdate(CurrentKid, record);
        }

        /// <summary>
        /// 不再展示设备，清空画板和画面
        /// </summary>
        public void ClearCurrentKid()
        {
            CurrentKid = null;
            Frame = null;
            if (_canvas == null)
                return;
            _canvas.Remove();
            OnClear?.Invoke();
        }

        private void LoadAnnotation()
        {
            var record = AnnotationManager.Instance.GetRecord(CurrentKid);
            if (record != null)
                _canvas.SetRecord(record.Records, record.RevokeStack);
            else
                _canvas.Remove();
        }

        private void Canvas_OnDrawCompleted()
        {
            OnDrawCompleted?.Invoke();
        }

        #endregion

        #region Event

        /// <summary>
        /// Frames of this port are shown while a pad is on this board.
        /// </summary>
        public void Handle(ExhibitionFrameReceiveEventModel message)
        {
            if (message.Port != Port || CurrentKid == null)
                return;
            var image = BitmapConverter.ByteArrayToBitmapImage(message.Image);
            if (image == null)
                return;
            Execute.OnUIThread(() => Frame = image);
        }

        public void Handle(ColorSelectionChangedEventModel message)
        {
            if (message.CanvasType != _canvasType)
                return;
            _penColor = message.Color;
            if (_canvas != null)
                _canvas.SetPenColor(message.Color);
        }

        public void Handle(PenSelectionChangedEventModel message)
        {
            if (message.CanvasType != _canvasType)
                return;
            _penThickness = message.Width;
            if (_canvas != null)
                _canvas.SetThicness(message.Width);
        }

        public void Handle(ShapeSelectionChangedEventModel message)
        {
            if (message.CanvasType != _canvasType)
                return;
            _shapeType = message.Type;
            if (_canvas != null)
                _canvas.SetShape(message.Type);
        }

        public void Handle(DrawClearEventModel message)
        {
            if (message.CanvasType != _canvasType || !IsShowing)
                return;
            _canvas.Remove();
            OnClear?.Invoke();
        }

        public void Handle(DrawRevokeEventModel message)
        {
            if (message.CanvasType != _canvasType || !IsShowing || IsPaired)
                return;
            Undo();
        }

        /// <summary>
        /// 撤销最新的批注
        /// </summary>
        internal void Undo()
        {
            _canvas.Remove(_canvas.GetMaxId());
            OnUndo?.Invoke();
        }

        public void Handle(DrawRestoreEventModel message)
        {
            if (message.CanvasType != _canvasType || !IsShowing || IsPaired)
                return;
            Restore();
        }

        /// <summary>
        /// 恢复最后撤销的批注
        /// </summary>
        internal void Restore()
        {
            _canvas.Restore();
            OnRestore?.Invoke();
        }

        #endregion
    }
}
