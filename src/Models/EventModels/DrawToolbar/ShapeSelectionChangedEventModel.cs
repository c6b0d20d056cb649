/*
 * Drawing event carrying the chosen ShapeType in Type. Type is kept apart from the inherited
 * CanvasType, which is passed as the second constructor argument.
 */
using System;
using ZaldeTix.WPF.Controls.DrawControls.DrawModels;

namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class ShapeSelectionChangedEventModel : DrawOpertionEventModel
    {
        public ShapeSelectionChangedEventModel(ShapeType type,int canvasType) :base(canvasType)
        {
            this.Type = type;
        }

        public ShapeType Type { get; set; }
    }
}
