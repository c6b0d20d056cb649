/*
 * Drawing event carrying the chosen stroke Color, with the canvas type passed on to the inherited
 * CanvasType.
 */
using System.Windows.Media;

namespace ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar
{
    public class ColorSelectionChangedEventModel:DrawOpertionEventModel
    {
        
        public ColorSelectionChangedEventModel(Color color,int type):base(type)
        {
            this.Color = color;
        }
        public Color Color { get; set; }
    }
}
