/*
 * Pen width picker that holds five width items, keeps one marked IsSelected and reports the chosen
 * width through OnPenWidthSelectionChanged. PenSelect handles the user's pick from the view's
 * SelectedItem. SetThickness applies a width coming from elsewhere and raises no event, so updates
 * from the event aggregator do not loop back.
 */
using Caliburn.Micro;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public class PenSelectViewModel : ViewAware
    {
        public class PenItemViewModel : PropertyChangedBase
        {
            public int Width { get; set; }

            private bool isSelected;

            public bool IsSelected
            {
                get { return isSelected; }
                set
                {
                    isSelected = value;
                    NotifyOfPropertyChange(() => IsSelected);
                }
            }

            public PenItemViewModel(int width, bool isSelected = false)
            {
                this.Width = width;
                this.IsSelected = isSelected;
            }
        }

        public event Action<int> OnPenWidthSelectionChanged;

        private BindableCollection<PenItemViewModel> items = new BindableCollection<PenItemViewModel>();

        public BindableCollection<PenItemViewModel> Items
        {
            get { return items; }
            set
            {
                items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        private PenItemViewModel selectedItem;

        public PenItemViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public PenSelectViewModel()
        {
            // Listed from thickest to thinnest; the 6 item is created selected and is also set as
            // SelectedItem at index 3, so both records of the selection agree.
            Items.Add(new PenItemViewModel(12));
            Items.Add(new PenItemViewModel(10));
            Items.Add(new PenItemViewModel(8));
            Items.Add(new PenItemViewModel(6, true));
            Items.Add(new PenItemViewModel(4));

            SelectedItem = Items[3];
        }

        public void PenSelect()
        {
            // SelectedItem must already be set, which the constructor ensures; every item is
            // cleared first so only the picked one stays marked.
            foreach (var item in items)
            {
                item.IsSelected = false;
            }
            SelectedItem.IsSelected = true;
            OnPenWidthSelectionChanged?.Invoke(SelectedItem.Width);
        }

        /// <summary>
        /// 设置画笔粗细选中状态
        /// </summary>
        /// <param name="thickness"></param>
        public void SetThickness(int thickness)
        {
            // Runs on the UI thread because it changes bound properties. Example: SetThickness(4)
            // finds the last item, unmarks the 6 item, marks 4 and makes it SelectedItem, while an
            // unknown width changes nothing.
            Execute.OnUIThread(() =>
            {
                var found = Items.FirstOrDefault(p => p.Width == thickness);
                if (found != null)
                {
                    var selectedFound = Items.FirstOrDefault(p => p.IsSelected);
                    if (selectedFound != null)
                        selectedFound.IsSelected = false;
                    found.IsSelected = true;
                    SelectedItem = found;
                }
            });
        }
    }
}
