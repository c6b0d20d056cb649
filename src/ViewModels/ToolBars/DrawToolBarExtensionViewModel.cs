/*
 * Whiteboard drawing toolbar that builds child selectors for colour, pen width, shape and
 * background and reacts to their selection events. A background choice goes through a popup:
 * BgChange opens it, and the background selector's callback closes it and publishes the chosen
 * colour tagged with this toolbar's canvas type. The toolbar can also hide itself and holds a
 * bindable flag for the button that shows it again.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities.Extensions;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    /// <summary>
    /// 白板扩展工具栏的 ViewModel
    /// </summary>
    public class DrawToolBarExtensionViewModel : DrawToolBarViewModel
    {
        #region 成员变量
        private bool isShowHiddenButton;
        private bool isBgChangePopupVisible;
        WhiteboardBgSelectViewModel bgSelectControl;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="canvasType">画布的类型</param>
        public DrawToolBarExtensionViewModel(int canvasType)
            : base(canvasType)
        {
            ColorSelectControl = new WhiteboardColorSelectViewModel();
            ColorSelectControl.OnColorSelectionChanged += ColorSelectControl_OnColorSelectionChanged;
            // Reads the colour selector's initial selection, so that selector must already have a
            // SelectedItem when it is constructed.
            CurrentColor = ColorSelectControl.SelectedItem.Color;
            PenSelectControl = new WhiteboardPenSelectViewModel();
            PenSelectControl.OnPenWidthSelectionChanged += PenSelectControl_OnPenWidthSelectionChanged;
            // The shape selector gets this toolbar's canvas type, so its shape events target the
            // same canvas.
            ShapeSelectControl = new WhiteboardDrawShapeSelectViewModel(_canvasType);
            // The handler is attached only to this instance. Assigning a different BgSelectControl
            // later leaves the new one unsubscribed.
            BgSelectControl = new WhiteboardBgSelectViewModel();
            BgSelectControl.OnColorSelectionChanged += BgSelectControl_OnColorSelectionChanged;
        }
        #endregion


        /// <summary>
        /// 隐藏工具栏
        /// </summary>
        public void HiddenToolBar()
        {
            _event.Publish(new DrawToolbarDisplayChangedEventModel(false, _canvasType));
        }

        /// <summary>
        /// 是否显示出现工具栏按钮
        /// </summary>
        public bool IsShowHiddenButton
        {
            get { return isShowHiddenButton; }
            set
            {
                isShowHiddenButton = value;
                NotifyOfPropertyChange(() => IsShowHiddenButton);
            }
        }
        /// <summary>
        /// 是否显示背景色切换弹出窗口
        /// </summary>
        public bool IsBgChangePopupVisible
        {
            get { return isBgChangePopupVisible; }
            set
            {
                isBgChangePopupVisible = value;
                NotifyOfPropertyChange(() => IsBgChangePopupVisible);
            }
        }
        /// <summary>
        /// 背景选中color 
        /// </summary>
        public WhiteboardBgSelectViewModel BgSelectControl
        {
            get { return bgSelectControl; }
            set
            {
                bgSelectControl = value;
                NotifyOfPropertyChange(() => BgSelectControl);
            }
        }

        public void BgChange()
        {
            IsBgChangePopupVisible = true;
        }

        /// <summary>
        /// Closes the popup before publishing, so the popup is hidden whatever the subscribers then
        /// do.
        /// </summary>
        private void BgSelectControl_OnColorSelectionChanged(System.Windows.Media.Color color)
        {
            IsBgChangePopupVisible = false;
            _event.Publish(new BgSelectionChangedEventModel(color, _canvasType));
        }

        /// <summary>
        /// 设置出现工具栏按钮是否隐藏
        /// </summary>
        /// <param name="isShow"></param>
        public void SetShowHiddenButton(bool isShow)
        {
            // Marshals to the UI thread because the flag is bound to the view.
            Execute.OnUIThread(() => { IsShowHiddenButton = isShow; });
        }
    }
}
