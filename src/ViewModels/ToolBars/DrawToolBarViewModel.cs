/*
 * Shared base for a drawing toolbar that keeps the current colour, pen width, shape and popup
 * state for one canvas, identified by _canvasType. User picks arrive from the child selectors'
 * events, are stored locally and republished on the event aggregator tagged with _canvasType. The
 * same event types come back through the Handle methods, which ignore other canvases and push the
 * value into the selectors so their highlight matches. Commands such as Undo, Restore, Clear and
 * Save only publish events and leave the canvas work to whoever handles them. The constructor
 * pulls its services from IoC, so the container must be ready first.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using ZaldeTix.GroupTeaching.ViewModels.Notifications;
using ZaldeTix.WPF.Controls.DrawControls;
using ZaldeTix.WPF.Controls.DrawControls.DrawModels;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public abstract class DrawToolBarViewModel : ViewAware, IHandle<ShapeSelectionChangedEventModel>, IHandle<ColorSelectionChangedEventModel>, IHandle<PenSelectionChangedEventModel>
    {
        protected readonly IEventAggregator _event;
        protected readonly IWindowManager _window;
        private TipNotificationViewModel _tipNotificationViewModel;
        //画布类型
        protected readonly int _canvasType;

        #region 字段

        private bool canRestore;
        private bool canUndo;
        /// <summary>
        /// Each popup flag is set true by its command method and set false again when the matching
        /// selection arrives.
        /// </summary>
        private bool isPenPopupVisible;
        private bool isColorPopupVisible;
        private bool isShapePopupVisible;

        //是否可以在画布上绘制
        private bool canDraw = false;

        #endregion 字段

        public bool CanRestore
        {
            get { return canRestore; }
            set
            {
                canRestore = value;
                NotifyOfPropertyChange(() => CanRestore);
            }
        }

        public bool CanUndo
        {
            get { return canUndo; }
            set
            {
                canUndo = value;
                NotifyOfPropertyChange(() => CanUndo);
            }
        }

        public bool IsPenPopupVisible
        {
            get { return isPenPopupVisible; }
            set
            {
                isPenPopupVisible = value;
                NotifyOfPropertyChange(() => IsPenPopupVisible);
            }
        }

        public bool IsColorPopupVisible
        {
            get { return isColorPopupVisible; }
            set
            {
                isColorPopupVisible = value;
                NotifyOfPropertyChange(() => IsColorPopupVisible);
            }
        }

        public bool IsShapePopupVisible
        {
            get { return isShapePopupVisible; }
            set
            {
                isShapePopupVisible = value;
                NotifyOfPropertyChange(() => IsShapePopupVisible);
            }
        }

        /// <summary>
        /// Setting CanDraw also notifies CannotDraw, which is computed from the same field; without
        /// the second notification, bindings on CannotDraw would keep the old value.
        /// </summary>
        public bool CanDraw
        {
            get { return canDraw; }
            set
            {
                canDraw = value;
                NotifyOfPropertyChange(() => CanDraw);
                NotifyOfPropertyChange(() => CannotDraw);
            }
        }
        public bool CannotDraw
        {
            get
            {
                return !canDraw;
            }
        }

        /// <summary>
        /// Starts true so the first Save goes through; Save clears it to block repeats.
        /// </summary>
        private bool isSaveEnabled = true;

        /// <summary>
        /// Subscribing registers all three Handle methods, which also receive this toolbar's own
        /// publications. For example, picking a colour runs
        /// ColorSelectControl_OnColorSelectionChanged, which publishes, and
        /// Handle(ColorSelectionChangedEventModel) then sets CurrentColor again and calls SetColor
        /// on the palette.
        /// </summary>
        public DrawToolBarViewModel(int canvasType)
        {
            _event = IoC.Get<IEventAggregator>();
            _window = IoC.Get<IWindowManager>();
            _event.Subscribe(this);

            _canvasType = canvasType;

            ColorSelectControl = new ColorSelectViewModel();
            ColorSelectControl.OnColorSelectionChanged += ColorSelectControl_OnColorSelectionChanged;
            // Requires the palette to come with a preselected item, since CurrentColor is read
            // from it.
            CurrentColor = ColorSelectControl.SelectedItem.Color;

            PenSelectControl = new PenSelectViewModel();
            PenSelectControl.OnPenWidthSelectionChanged += PenSelectControl_OnPenWidthSelectionChanged;
            // The initial width is the pen list's preselected item, as the colour is the palette's.
            PenThickness = PenSelectControl.SelectedItem.Width;

            ShapeSelectControl = new DrawShapeSelectViewModel(_canvasType);
        }

        /// <summary>
        /// 点击绘制
        /// </summary>
        public void DrawChoose()
        {
            // Turns drawing off and tells the canvas with the same type; the event carries the
            // field value just set, false.
            CanDraw = false;
            _event.Publish(new DrawCanDrawEventModel(canDraw, _canvasType));
        }

        /// <summary>
        /// 画笔选择
        /// </summary>
        public void PenSelect()
        {
            // Opens the pen popup and turns drawing on. The FreePen shape event also comes back to
            // this toolbar's own Handle, which sets ShapeType to FreePen and hides the shape
            // popup.
            IsPenPopupVisible = true;
            CanDraw = true;
            _event.Publish(new DrawCanDrawEventModel(canDraw, _canvasType));
            //选择画笔后切换画图形状为画笔
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.FreePen, _canvasType));
        }

        private Color currentColor;

        public Color CurrentColor
        {
            get { return currentColor; }
            set
            {
                currentColor = value;
                NotifyOfPropertyChange(() => CurrentColor);
            }
        }

        /// <summary>
        /// 颜色选择弹出界面
        /// </summary>
        public void ColorSelect()
        {
            IsColorPopupVisible = true;
        }

        private ShapeType shapeType;

        public ShapeType ShapeType
        {
            get { return shapeType; }
            set
            {
                shapeType = value;
                NotifyOfPropertyChange(() => ShapeType);
            }
        }

        public bool IsSaveEnabled
        {
            get { return isSaveEnabled; }
            set
            {
                isSaveEnabled = value;
                NotifyOfPropertyChange(() => IsSaveEnabled);
            }
        }

        private int penThickness;

        public int PenThickness
        {
            get { return penThickness; }
            set
            {
                penThickness = value;
            }
        }

        /// <summary>
        /// 图形弹出框
        /// </summary>
        public void FigureSelect()
        {
            IsShapePopupVisible = true;
        }

        /// <summary>
        /// 撤销或恢复
        /// </summary>
        public void Undo()
        {
            // Undo and Restore only publish a request for this canvas and leave CanUndo and
            // CanRestore untouched.
            _event.Publish(new DrawRevokeEventModel(_canvasType));
        }

        /// <summary>
        /// 撤销或恢复
        /// </summary>
        public void Restore()
        {
            _event.Publish(new DrawRestoreEventModel(_canvasType));
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Asks first with a modal ComfirmViewModel. Ok closes it with true and Cancel with
            // false, and any result other than true, including null, skips the clear.
            ComfirmViewModel viewModel = new ComfirmViewModel("确定要清除当前批注？");
            bool? ret = _window.ShowDialog(viewModel);
            if (ret.HasValue && ret.Value)
            {
                _event.Publish(new DrawClearEventModel(_canvasType));
            }
        }

        /// <summary>
        /// 画布图片上传至黑板
        /// </summary>
        public void Save()
        {
            // Guards against repeat clicks: two quick clicks publish one save event, because the
            // first sets IsSaveEnabled to false and the second returns here.
            if (!isSaveEnabled)
                return;

            IsSaveEnabled = false;
            _event.Publish(new DrawSaveEventModel(_canvasType));
        }

        /// <summary>
        /// Puts IsSaveEnabled back to true, marshalled to the UI thread; it takes no arguments,
        /// matching the Action of a toast's OnClosed event.
        /// </summary>
        private void TipNotificationViewModel_OnClosed()
        {
            Execute.OnUIThread(() =>
            {
                IsSaveEnabled = true;
            });
        }

        private ColorSelectViewModel colorSelectControl;

        public ColorSelectViewModel ColorSelectControl
        {
            get { return colorSelectControl; }
            set
            {
                colorSelectControl = value;
                NotifyOfPropertyChange(() => ColorSelectControl);
            }
        }

        /// <summary>
        /// 颜色选择事件
        /// </summary>
        /// <param name="color"></param>
        public void ColorSelectControl_OnColorSelectionChanged(Color color)
        {
            // Updates the local colour, closes the popup, then republishes for this canvas; the
            // echo through Handle(ColorSelectionChangedEventModel) sets the same colour again.
            CurrentColor = color;
            IsColorPopupVisible = false;
            _event.Publish(new ColorSelectionChangedEventModel(color, _canvasType));
        }

        PenSelectViewModel penSelectControl;

        public PenSelectViewModel PenSelectControl
        {
            get { return penSelectControl; }
            set
            {
                penSelectControl = value;
                NotifyOfPropertyChange(() => PenSelectControl);
            }
        }

        public void PenSelectControl_OnPenWidthSelectionChanged(int width)
        {
            // Example: choosing width 10 sets PenThickness to 10, hides the popup and publishes;
            // the echoed event reaches Handle(PenSelectionChangedEventModel), which calls
            // SetThickness(10) so the list highlights 10 instead of 6.
            PenThickness = width;
            IsPenPopupVisible = false;
            _event.Publish(new PenSelectionChangedEventModel(width, _canvasType));
        }

        DrawShapeSelectViewModel shapeSelectControl;

        public DrawShapeSelectViewModel ShapeSelectControl
        {
            get { return shapeSelectControl; }
            set
            {
                shapeSelectControl = value;
                NotifyOfPropertyChange(() => ShapeSelectControl);
            }
        }

        /// <summary>
        /// 视图加载完成的时候发布颜色和画笔宽度
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Sends the initial colour and width once the view exists so the canvas starts in step
            // with the toolbar; before any pick PenThickness is the list's default of 6.
            _event.Publish(new ColorSelectionChangedEventModel(CurrentColor, _canvasType));
            _event.Publish(new PenSelectionChangedEventModel(PenThickness, _canvasType));
        }

        public void Handle(ShapeSelectionChangedEventModel message)
        {
            // Every toolbar receives every event, and the CanvasType check keeps one canvas's
            // picks from changing another canvas's toolbar.
            if (message.CanvasType != _canvasType)
                return;
            ShapeType = message.Type;
            IsShapePopupVisible = false;
        }

        public void Handle(ColorSelectionChangedEventModel message)
        {
            if (message.CanvasType != _canvasType)
                return;
            // Also applies colour changes published by others for this canvas, then hands the
            // colour to the palette through SetColor.
            CurrentColor = message.Color;
            ColorSelectControl.SetColor(CurrentColor);
        }

        public void Handle(PenSelectionChangedEventModel message)
        {
            if (message.CanvasType != _canvasType)
                return;
            // SetThickness moves the highlight only when the width is in the list; a width such as
            // 7 leaves the selection as it was.
            PenThickness = message.Width;
            PenSelectControl.SetThickness(message.Width);
        }
    }
}
