namespace ZaldeTix.WPF.Controls.DrawControls.DrawModels
{
    /// <summary>
    /// What a press-drag-release on the DrawingCanvas draws. Pencil, Pen and FreePen follow the
    /// mouse; the others are built from the press point and the current point.
    /// </summary>
    public enum ShapeType
    {
        Pencil,
        Pen,
        FreePen,
        Ellipse,
        Triangle,
        RightTriangle,
        Square,
        Trapezoid,
        Parallelogram,
        Line,
        Arrow,
        DottedLine,
        CurveLine
    }
}
