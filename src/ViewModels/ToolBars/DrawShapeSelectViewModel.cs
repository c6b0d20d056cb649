/*
 * Turns each shape button into a ShapeSelectionChangedEventModel on the shared event aggregator,
 * so this view model never touches the canvas itself. Every message carries the canvas type given
 * at construction, which lets subscribers tell which canvas the choice is meant for.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using ZaldeTix.WPF.Controls.DrawControls.DrawModels;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    /// <summary>
    /// 绘制图形的工具栏的ViewModel
    /// </summary>
    public class DrawShapeSelectViewModel : ViewAware
    {
        #region 成员变量
        readonly IEventAggregator _event;
        /// <summary>
        /// Fixed per instance, so a toolbar built for one canvas type always reports that type.
        /// </summary>
        readonly int _canvasType;
        #endregion

        /// <summary>
        /// Takes the aggregator from the IoC container but never subscribes, since this class only
        /// publishes.
        /// </summary>
        public DrawShapeSelectViewModel(int canvasType)
        {
            _event = IoC.Get<IEventAggregator>();
            _canvasType = canvasType;
        }

        /// <summary>
        /// Circle maps to ShapeType.Ellipse, and each other action maps to the ShapeType of the
        /// same name.
        /// </summary>
        public void Circle()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.Ellipse, _canvasType));
        }
        public void Triangle()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.Triangle, _canvasType));
        }
        public void RightTriangle()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.RightTriangle, _canvasType));
        }

        public void Square()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.Square, _canvasType));
        }
        public void Trapezoid()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.Trapezoid, _canvasType));
        }
        public void Parallelogram()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.Parallelogram, _canvasType));
        }
        public void Line()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.Line, _canvasType));
        }
        public void Arrow()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.Arrow, _canvasType));
        }
        public void DottedLine()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.DottedLine, _canvasType));
        }
        public void CurveLine()
        {
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.CurveLine, _canvasType));
        }


    }
}
