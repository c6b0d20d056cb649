using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeTix.GroupTeaching.ViewModels.CenterCanvas
{
    /// <summary>
    /// The two boards of the comparison: the left one on the default UDP port, the right one on
    /// the additional port. A chosen pad goes onto a free board and streams to its port.
    /// </summary>
    public class DoubleCanvasViewModel : ViewAware,
        IHandle<DrawRevokeEventModel>,
        IHandle<DrawRestoreEventModel>
    {
        //画布类型 分组教学主画布
        private const int _canvasType = 0;

        // The boards in the order their strokes were drawn or restored, and in the order strokes
        // were taken back from them, newest last: one undo or redo acts on one board only.
        private readonly List<SingleCanvasViewModel> _drawn = new List<SingleCanvasViewModel>();
        private readonly List<SingleCanvasViewModel> _undone = new List<SingleCanvasViewModel>();

        public event Action OnDrawCompleted;
        public event Action OnUndo;
        public event Action OnRestore;
        public event Action OnClear;

        public DoubleCanvasViewModel()
        {
            LeftCanvas = new SingleCanvasViewModel(GlobalConfigConstant.DefaultUdpExhibitionPort);
            RightCanvas = new SingleCanvasViewModel(GlobalConfigConstant.AdditionUDPExhibitionPort);
            foreach (var canvas in new[] { LeftCanvas, RightCanvas })
            {
                canvas.IsPaired = true;
                // A new stroke drops what the board could restore; a cleared board or another pad
                // drops the board's place in both orders.
                canvas.OnDrawCompleted += () => { _drawn.Add(canvas); _undone.RemoveAll(p => p == canvas); OnDrawCompleted?.Invoke(); };
                canvas.OnUndo += () => OnUndo?.Invoke();
                canvas.OnRestore += () => OnRestore?.Invoke();
                canvas.OnClear += () => { _drawn.RemoveAll(p => p == canvas); _undone.RemoveAll(p => p == canvas); OnClear?.Invoke(); };
            }
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        #region 属性

        /// <summary>
        /// 左画板
        /// </summary>
        public SingleCanvasViewModel LeftCanvas { get; private set; }

        /// <summary>
        /// 右画板
        /// </summary>
        public SingleCanvasViewModel RightCanvas { get; private set; }

        /// <summary>
        /// 有可撤销的批注
        /// </summary>
        public bool CanUndo
        {
            get { return HasCanvas(LeftCanvas) && LeftCanvas.Canvas.CanUndo || HasCanvas(RightCanvas) && RightCanvas.Canvas.CanUndo; }
        }

        /// <summary>
        /// 有可恢复的批注
        /// </summary>
        public bool CanRestore
        {
            get { return HasCanvas(LeftCanvas) && LeftCanvas.Canvas.CanRestore || HasCanvas(RightCanvas) && RightCanvas.Canvas.CanRestore; }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Puts a chosen pad onto a free board, or takes a deselected pad off its board. Returns
        /// that board's port, or null when no board is free or the pad is not shown.
        /// </summary>
        public int? SetCanvas(string kid, string name, bool isSelected)
        {
            if (isSelected)
            {
                var free = LeftCanvas.CurrentKid == null ? LeftCanvas : RightCanvas.CurrentKid == null ? RightCanvas : null;
                if (free == null)
                    return null;
                free.SetExhibition(kid);
                return free.Port;
            }
            var shown = LeftCanvas.CurrentKid == kid ? LeftCanvas : RightCanvas.CurrentKid == kid ? RightCanvas : null;
            if (shown == null)
                return null;
            shown.SaveAnnotation();
            shown.ClearCurrentKid();
            return shown.Port;
        }

        /// <summary>
        /// 保存两个画板的批注
        /// </summary>
        public void SaveAnnotations()
        {
            LeftCanvas.SaveAnnotation();
            RightCanvas.SaveAnnotation();
        }

        /// <summary>
        /// 清空两个画板
        /// </summary>
        public void Clear()
        {
            LeftCanvas.ClearCurrentKid();
            RightCanvas.ClearCurrentKid();
        }

        public void SetCanDraw(bool canDraw)
        {
            LeftCanvas.SetCanDraw(canDraw);
            RightCanvas.SetCanDraw(canDraw);
        }

        /// <summary>
        /// Takes the newest board of the order that can still act. Strokes loaded with a pad's
        /// stored annotations are in no order, so then any board that can act is taken.
        /// </summary>
        private SingleCanvasViewModel Take(List<SingleCanvasViewModel> order, Func<SingleCanvasViewModel, bool> canAct)
        {
            while (order.Count > 0)
            {
                var board = order[order.Count - 1];
                order.RemoveAt(order.Count - 1);
                if (canAct(board))
                    return board;
            }
            return new[] { LeftCanvas, RightCanvas }.FirstOrDefault(p => HasCanvas(p) && canAct(p));
        }

        /// <summary>
        /// A board's canvas exists only after its view has loaded.
        /// </summary>
        private static bool HasCanvas(SingleCanvasViewModel canvas)
        {
            return canvas.Canvas != null;
        }

        #endregion

        #region Event

        public void Handle(DrawRevokeEventModel message)
        {
            if (message.CanvasType != _canvasType || !LeftCanvas.IsShowing)
                return;
            var board = Take(_drawn, p => p.Canvas.CanUndo);
            if (board == null)
                return;
            board.Undo();
            _undone.Add(board);
        }

        public void Handle(DrawRestoreEventModel message)
        {
            if (message.CanvasType != _canvasType || !LeftCanvas.IsShowing)
                return;
            var board = Take(_undone, p => p.Canvas.CanRestore);
            if (board == null)
                return;
            board.Restore();
            _drawn.Add(board);
        }

        #endregion
    }
}
