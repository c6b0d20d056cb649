/*
 * Holds a fixed five-colour palette for the drawing toolbar and tracks which entry is chosen. The
 * view sets SelectedItem and then calls ColorSelect, which leaves that entry as the only
 * highlighted one and raises OnColorSelectionChanged. SetColor moves the highlight from outside
 * without touching SelectedItem or raising the event.
 */
using Caliburn.Micro;
using System;
using System.Linq;
using System.Windows.Media;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public class ColorSelectViewModel : ViewAware
    {
        #region 事件
        /// <summary>
        /// Raised only by ColorSelect, with the colour of the selected item.
        /// </summary>
        public event Action<Color> OnColorSelectionChanged;
        #endregion

        #region 成员变量
        private ColorItemViewModel selectedItem;
        private BindableCollection<ColorItemViewModel> items = new BindableCollection<ColorItemViewModel>();
        #endregion

        #region 构造函数
        /// <summary>
        /// Black starts selected both as SelectedItem and through its own IsSelected flag, so the
        /// two agree before any user choice.
        /// </summary>
        public ColorSelectViewModel()
        {
            Items.Add(new ColorItemViewModel(Colors.Black, true));
            Items.Add(new ColorItemViewModel(Colors.White));
            Items.Add(new ColorItemViewModel(Colors.Yellow));
            Items.Add(new ColorItemViewModel(Colors.Blue));
            Items.Add(new ColorItemViewModel(Colors.Red));

            SelectedItem = Items[0];
        }
        #endregion


        public BindableCollection<ColorItemViewModel> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public ColorItemViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        /// <summary>
        /// Depends on SelectedItem being set first, for example by the view's binding. It clears
        /// every item's flag before setting the selected one, so exactly one item is highlighted,
        /// and then notifies subscribers.
        /// </summary>
        public void ColorSelect()
        {
            if (SelectedItem == null)
                return;

            foreach (var p in items)
            {
                p.IsSelected = false;
            }

            SelectedItem.IsSelected = true;

            OnColorSelectionChanged?.Invoke(selectedItem.Color);
        }

        /// <summary>
        /// 设置外界来改变颜色
        /// </summary>
        /// <param name="color"></param>
        public void SetColor(Color color)
        {
            // Runs on the UI thread because the highlight flags are bound to the view. A colour
            // that is not in the palette leaves everything unchanged. A match clears the first
            // highlighted item and highlights the match, while SelectedItem stays as it was and no
            // event is raised.
            Execute.OnUIThread(() =>
            {
                var findItem = Items.FirstOrDefault(p => p.Color == color);
                if (findItem != null)
                {
                    var selectedOldItem = Items.FirstOrDefault(p => p.IsSelected);
                    if (selectedOldItem != null)
                    {
                        selectedOldItem.IsSelected = false;
                    }

                    findItem.IsSelected = true;
                }
            });

        }

        /// <summary>
        /// 颜色Item 对象
        /// </summary>
        public class ColorItemViewModel : PropertyChangedBase
        {

            #region 成员变量
            private bool isSelected;
            #endregion

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="color">颜色</param>
            /// <param name="isSelected">是否已经被选中</param>
            public ColorItemViewModel(Color color, bool isSelected = false)
            {
                Color = color;
                IsSelected = isSelected;
            }

            public Color Color { get; set; }

            public bool IsSelected
            {
                get
                {
                    return isSelected;
                }
                set
                {
                    isSelected = value;
                    NotifyOfPropertyChange(() => IsSelected);
                }
            }
        }
    }
}
