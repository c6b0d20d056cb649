using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models.Constants;
using System;

namespace ZaldeTix.GroupTeaching.ViewModels.CenterCanvas
{
    /// <summary>
    /// The two boards of the comparison: the left one on the default UDP port, the right one on
    /// the additional port. A chosen pad goes onto a free board and streams to its port.
    /// </summary>
    public class DoubleCanvasViewModel : ViewAware
    {
        public event Action OnDrawCompleted;
        public event Action OnRedo;
        public event Action OnReovke;
        public event Action OnClear;

        public DoubleCanvasViewModel()
        {
            LeftCanvas = new SingleCanvasViewModel(GlobalConfigConstant.DefaultUdpExhibitionPort);
            RightCanvas = new SingleCanvasViewModel(GlobalConfigConstant.AdditionUDPExhibitionPort);
            foreach (var canvas in new[] { LeftCanvas, RightCanvas })
            {
                canvas.OnDrawCompleted += () => OnDrawCompleted?.Invoke();
                canvas.OnRedo += () => OnRedo?.Invoke();
                canvas.OnReovke += () => OnReovke?.Invoke();
                canvas.OnClear += () => OnClear?.Invoke();
            }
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
        public bool CanRedo
        {
            get { return HasCanvas(LeftCanvas) && LeftCanvas.Canvas.CanRedo || HasCanvas(RightCanvas) && RightCanvas.Canvas.CanRedo; }
        }

        /// <summary>
        /// 有可恢复的批注
        /// </summary>
        public bool CanRevoke
        {
            get { return HasCanvas(LeftCanvas) && LeftCanvas.Canvas.CanRevoke || HasCanvas(RightCanvas) && RightCanvas.Canvas.CanRevoke; }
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
        /// A board's canvas exists only after its view has loaded.
        /// </summary>
        private static bool HasCanvas(SingleCanvasViewModel canvas)
        {
            return canvas.Canvas != null;
        }

        #endregion
    }
}
