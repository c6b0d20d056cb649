/*
 * Background colour picker with six fixed colours, the first marked selected. Unlike the pen
 * picker, the constructor leaves SelectedItem null, so it gets a value only from the view.
 * BgSelect then moves the IsSelected mark to that item and reports its colour through
 * OnColorSelectionChanged.
 */
using Caliburn.Micro;
using System;
using System.Linq.Expressions;
using System.Windows.Media;

namespace ZaldeTix.GroupTeaching.ViewModels.ToolBars
{
    public class WhiteboardBgSelectViewModel : ViewAware
    {
        public class BgItemViewModel : PropertyChangedBase
        {
            private Color color;

            public Color BgColor
            {
                get { return color; }
                set
                {
                    color = value;
                    NotifyOfPropertyChange(() => BgColor);
                }
            }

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

            public BgItemViewModel(Color color, bool isSelected = false)
            {
                BgColor = color;
                IsSelected = isSelected;
            }
        }

        public event Action<Color> OnColorSelectionChanged;

        private BindableCollection<BgItemViewModel> items = new BindableCollection<BgItemViewModel>();

        public BindableCollection<BgItemViewModel> Items
        {
            get { return items; }
            set
            {
                items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        private BgItemViewModel selectedItem;

        public BgItemViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public WhiteboardBgSelectViewModel()
        {
            // Only the first entry starts marked, and SelectedItem is not assigned here, which is
            // why BgSelect checks for null.
            Items.Add(new BgItemViewModel(Color.FromRgb(244, 244, 245), true));
            Items.Add(new BgItemViewModel(Color.FromRgb(210, 210, 214), false));
            Items.Add(new BgItemViewModel(Color.FromRgb(188, 184, 126), false));
            Items.Add(new BgItemViewModel(Color.FromRgb(1, 118, 108), false));
            Items.Add(new BgItemViewModel(Color.FromRgb(0, 121, 182), false));
            Items.Add(new BgItemViewModel(Color.FromRgb(49, 49, 49), false));
        }

        public void BgSelect()
        {
            // With nothing selected yet it returns before touching any mark or raising the event.
            if (selectedItem == null)
                return;

            // Example: selecting the fifth item (0, 121, 182) clears all six marks, marks that
            // item and raises OnColorSelectionChanged with its colour.
            foreach (var item in items)
            {
                item.IsSelected = false;
            }
            SelectedItem.IsSelected = true;
            OnColorSelectionChanged?.Invoke(selectedItem.BgColor);
        }
    }
}
