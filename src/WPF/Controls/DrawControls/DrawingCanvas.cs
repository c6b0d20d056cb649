using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ZaldeTix.WPF.Controls.DrawControls.DrawModels;

namespace ZaldeTix.WPF.Controls.DrawControls
{
    /// <summary>
    /// Canvas the teacher draws on with the mouse. Every finished element is kept in Records under a
    /// rising id; undo moves the newest one onto RevokeStackRecord and redo puts it back.
    /// </summary>
    public class DrawingCanvas : Canvas
    {
        #region 字段

        private bool _canDraw;
        private Color _penColor = Colors.Black;
        // Widths below 1 keep the current value.
        private double _thickness = 6;
        private int _id;
        private Point _start;
        private Shape _current;

        #endregion

        /// <summary>
        /// 开始绘制
        /// </summary>
        public event Action OnDrawStart;

        /// <summary>
        /// 绘制完成
        /// </summary>
        public event Action OnDrawCompleted;

        public DrawingCanvas()
        {
            // A background is needed for the mouse to hit the empty parts of the canvas.
            Background = Brushes.Transparent;
            ClipToBounds = true;
        }

        #region 属性

        /// <summary>
        /// 已绘制的元素，按编号
        /// </summary>
        public Dictionary<int, UIElement> Records { get; private set; } = new Dictionary<int, UIElement>();

        /// <summary>
        /// 撤销的元素，最后撤销的在顶上
        /// </summary>
        public Stack<KeyValuePair<int, UIElement>> RevokeStackRecord { get; private set; } = new Stack<KeyValuePair<int, UIElement>>();

        /// <summary>
        /// 当前图形
        /// </summary>
        public ShapeType ShapeType { get; private set; } = ShapeType.Pencil;

        /// <summary>
        /// 有可撤销的元素
        /// </summary>
        public bool CanUndo
        {
            get { return Records.Count > 0; }
        }

        /// <summary>
        /// 有可恢复的元素
        /// </summary>
        public bool CanRestore
        {
            get { return RevokeStackRecord.Count > 0; }
        }

        #endregion

        #region 设置

        public void SetCanDraw(bool canDraw)
        {
            _canDraw = canDraw;
        }

        public void SetPenColor(Color color)
        {
            _penColor = color;
        }

        public Color GetBrushColor()
        {
            return _penColor;
        }

        public void SetThicness(int thickness)
        {
            if (thickness >= 1)
                _thickness = thickness;
        }

        public void SetShape(ShapeType shapeType)
        {
            ShapeType = shapeType;
        }

        #endregion

        #region 记录

        public int GetMaxId()
        {
            return Records.Count == 0 ? 0 : Records.Keys.Max();
        }

        /// <summary>
        /// 撤销：把元素移到撤销栈
        /// </summary>
        public void Remove(int id)
        {
            if (!Records.ContainsKey(id))
                return;
            var element = Records[id];
            Records.Remove(id);
            Children.Remove(element);
            RevokeStackRecord.Push(new KeyValuePair<int, UIElement>(id, element));
        }

        /// <summary>
        /// 恢复：把最后撤销的元素放回
        /// </summary>
        public void Restore()
        {
            if (RevokeStackRecord.Count == 0)
                return;
            var item = RevokeStackRecord.Pop();
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// 清空元素和撤销栈
        /// </summary>
        public void Remove()
        {
            _current = null;
            Children.Clear();
            Records.Clear();
            RevokeStackRecord.Clear();
        }

        /// <summary>
        /// Replaces the content with the given elements and undo stack. The stack is pushed in its
        /// enumeration order, which turns it over: AnnotationManager stores stacks turned over, so
        /// a stored record comes back in its original order.
        /// </summary>
        public void SetRecord(Dictionary<int, UIElement> records, Stack<KeyValuePair<int, UIElement>> revokeStack)
        {
            Remove();
            foreach (var item in records.OrderBy(p => p.Key))
            {
                Add(item.Key, item.Value);
            }
            foreach (var item in revokeStack)
            {
                RevokeStackRecord.Push(item);
            }
            // New elements must not reuse an id that is already taken.
            foreach (var id in records.Keys.Concat(revokeStack.Select(p => p.Key)))
            {
                _id = Math.Max(_id, id);
            }
        }

        /// <summary>
        /// An element may still sit in another canvas, so it is taken off its old parent first.
        /// </summary>
        private void Add(int id, UIElement element)
        {
            var parent = VisualTreeHelper.GetParent(element) as Panel;
            if (parent != null)
                parent.Children.Remove(element);
            Children.Add(element);
            Records[id] = element;
        }

        #endregion

        #region 鼠标绘制

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!_canDraw)
                return;
            _start = e.GetPosition(this);
            var brush = new SolidColorBrush(_penColor);
            brush.Freeze();
            switch (ShapeType)
            {
                case ShapeType.Pencil:
                case ShapeType.Pen:
                case ShapeType.FreePen:
                    var polyline = new Polyline();
                    polyline.Points.Add(_start);
                    _current = polyline;
                    break;
                default:
                    _current = new Path();
                    break;
            }
            _current.Stroke = brush;
            _current.StrokeThickness = _thickness;
            _current.StrokeLineJoin = PenLineJoin.Round;
            _current.StrokeStartLineCap = PenLineCap.Round;
            _current.StrokeEndLineCap = PenLineCap.Round;
            if (ShapeType == ShapeType.DottedLine)
                _current.StrokeDashArray = new DoubleCollection { 2, 2 };
            Children.Add(_current);
            CaptureMouse();
            e.Handled = true;
            OnDrawStart?.Invoke();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_current == null)
                return;
            var point = e.GetPosition(this);
            if (_current is Polyline)
                ((Polyline)_current).Points.Add(point);
            else
                ((Path)_current).Data = CreateGeometry(_start, point);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Releasing the mouse raises LostMouseCapture, which records the element.
            ReleaseMouseCapture();
            Complete();
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            Complete();
        }

        /// <summary>
        /// Records the element being drawn. A new element drops whatever could be restored.
        /// </summary>
        private void Complete()
        {
            if (_current == null)
                return;
            var element = _current;
            _current = null;
            _id++;
            Records.Add(_id, element);
            RevokeStackRecord.Clear();
            OnDrawCompleted?.Invoke();
        }

        /// <summary>
        /// Builds the selected shape in the rectangle spanned by the two points.
        /// </summary>
        private Geometry CreateGeometry(Point start, Point end)
        {
            var rect = new Rect(start, end);
            double quarter = rect.Width / 4;
            switch (ShapeType)
            {
                case ShapeType.Ellipse:
                    return new EllipseGeometry(rect);
                case ShapeType.Triangle:
                    return CreateFigures(true, new[] { rect.BottomLeft, rect.BottomRight, new Point(rect.Left + rect.Width / 2, rect.Top) });
                case ShapeType.RightTriangle:
                    return CreateFigures(true, new[] { rect.TopLeft, rect.BottomLeft, rect.BottomRight });
                case ShapeType.Square:
                    return new RectangleGeometry(rect);
                case ShapeType.Trapezoid:
                    return CreateFigures(true, new[] { new Point(rect.Left + quarter, rect.Top), new Point(rect.Right - quarter, rect.Top), rect.BottomRight, rect.BottomLeft });
                case ShapeType.Parallelogram:
                    return CreateFigures(true, new[] { new Point(rect.Left + quarter, rect.Top), rect.TopRight, new Point(rect.Right - quarter, rect.Bottom), rect.BottomLeft });
                case ShapeType.Arrow:
                    // Two strokes at 30 degrees either side of the line form the head.
                    var back = start - end;
                    double length = back.Length;
                    if (length > 0)
                        back = back / length * Math.Min(length, Math.Max(12, _thickness * 3));
                    var rotate = Matrix.Identity;
                    rotate.Rotate(30);
                    var left = rotate.Transform(back);
                    rotate.Rotate(-60);
                    var right = rotate.Transform(back);
                    return CreateFigures(false, new[] { start, end }, new[] { end + left, end, end + right });
                case ShapeType.CurveLine:
                    var figure = new PathFigure { StartPoint = start };
                    figure.Segments.Add(new QuadraticBezierSegment(new Point(end.X, start.Y), end, true));
                    var geometry = new PathGeometry();
                    geometry.Figures.Add(figure);
                    return geometry;
                default:
                    // Line and DottedLine; the dashes come from the stroke.
                    return CreateFigures(false, new[] { start, end });
            }
        }

        private static Geometry CreateFigures(bool isClosed, params Point[][] figures)
        {
            var geometry = new PathGeometry();
            foreach (var points in figures)
            {
                var figure = new PathFigure { StartPoint = points[0], IsClosed = isClosed };
                figure.Segments.Add(new PolyLineSegment(points.Skip(1), true));
                geometry.Figures.Add(figure);
            }
            return geometry;
        }

        #endregion
    }
}
