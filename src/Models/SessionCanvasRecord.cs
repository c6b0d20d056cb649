using System.Collections.Generic;
using System.Windows;

namespace ZaldeTix.GroupTeaching.Models
{
    /// <summary>
    /// The drawn elements and the undo stack of one pad or whiteboard page, in the types the
    /// DrawingCanvas uses, so they can be handed back to a canvas later.
    /// </summary>
    public class SessionCanvasRecord
    {
        public SessionCanvasRecord(string kid, int type)
        {
            this.Kid = kid;
            this.Type = type;
        }

        /// <summary>
        /// 设备或白板页标识
        /// </summary>
        public string Kid { get; private set; }

        /// <summary>
        /// 类型，调用方都传 0
        /// </summary>
        public int Type { get; private set; }

        /// <summary>
        /// 已绘制的元素，按编号
        /// </summary>
        public Dictionary<int, UIElement> Records { get; private set; } = new Dictionary<int, UIElement>();

        /// <summary>
        /// 撤销栈
        /// </summary>
        public Stack<KeyValuePair<int, UIElement>> RevokeStack { get; private set; } = new Stack<KeyValuePair<int, UIElement>>();
    }
}
