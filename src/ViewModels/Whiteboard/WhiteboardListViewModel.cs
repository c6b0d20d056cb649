/*
 * Keeps the ordered list of whiteboard pages, which one is selected and whether their close
 * buttons show, and reports page switches and closures to a listener as page IDs. Selection is
 * held twice, in SelectedItem and in each page's IsSelected flag, and SelectedIndex and
 * HasSelectedItem read only the flags. Creating a page clears the other flags, numbers the new
 * page after the existing ones, selects it and raises OnItemChanged. A page's own Close event
 * drives removal: the list renumbers the pages, may move the selection to a neighbour and raises
 * OnItemClosed. The view kept from OnViewReady is used to scroll the chosen page into sight.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Utilities;
using ZaldeTix.GroupTeaching.Views.Whiteboard;
using System;
using System.Linq;
using System.Windows.Media;

namespace ZaldeTix.GroupTeaching.ViewModels.Whiteboard
{
    public class WhiteboardListViewModel : ViewAware
    {
        /// <summary>
        /// The list panel starts shown, and Expand flips it.
        /// </summary>
        bool isListVisible = true;
        BindableCollection<WhiteboardViewModel> items = new BindableCollection<WhiteboardViewModel>();
        /// <summary>
        /// Each event carries the ID of a page: the newly selected one, or the one just removed.
        /// </summary>
        public event Action<string> OnItemChanged;
        public event Action<string> OnItemClosed;
        WhiteboardListView _whiteboardListView;

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // On first load with no pages, one page is created, so the listener gets an
            // OnItemChanged for it.
            if (Items.Count <= 0)
            {
                CreateNewWhiteboard();
            }
        }

        public Color Bg { get; set; }
        public bool IsListVisible
        {
            get { return isListVisible; }
            set { isListVisible = value; NotifyOfPropertyChange(()=> IsListVisible); }
        }
        public BindableCollection<WhiteboardViewModel> Items
        {
            get { return items; }
            set { items = value; NotifyOfPropertyChange(()=> Items); }
        }
        WhiteboardViewModel selectedItem;
        public WhiteboardViewModel SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; NotifyOfPropertyChange(()=> SelectedItem); }
        }

        public int SelectedIndex
        {
            get
            {
                // Reads the IsSelected flags, not SelectedItem, and gives -1 when no page is
                // flagged; three pages with the second flagged give 1.
                var model = items.FirstOrDefault(p => p.IsSelected);
                if (model == null)
                    return -1;
                return Items.IndexOf(model);
            }
        }

        public bool HasSelectedItem {
            get {
                if (Items.Count <= 0)
                    return false;

                return Items.FirstOrDefault(p => p.IsSelected) != null;
            }
        }

        public void Expand() {
            IsListVisible = !IsListVisible;
        }

        /// <summary>
        /// 列表切换
        /// </summary>
        public void ItemSelectionChanged()
        {
            // With nothing selected it returns without raising any event; otherwise SelectedItem
            // becomes the only flagged page.
            if (SelectedItem == null)
                return;
            foreach (var item in Items)
            {
                item.IsSelected = false;
            }
            SelectedItem.IsSelected = true;
            OnItemChanged?.Invoke(SelectedItem.ID);
            ScollToView(SelectedItem);
        }

        public void SetSelected(int index)
        {
            // Out-of-range indexes are ignored; index 3 on three pages does nothing.
            if (index < 0 || index >= items.Count)
                return;
            SelectedItem = items[index];
            ItemSelectionChanged();
        }

        /// <summary>
        /// 添加白板事件
        /// </summary>
        public void Add() {
            CreateNewWhiteboard();
        }

        void CreateNewWhiteboard() {
            var model = new WhiteboardViewModel(Guid.NewGuid().ToString());
            model.OnClosed += WhiteBoard_OnClosed;
            model.Bg = Bg;
            foreach (var item in Items)
            {
                item.IsSelected = false;
            }
            model.IsSelected = true;
            // The number is taken before the add, so with two pages the new one gets 3.
            model.Number = Items.Count + 1;
            Items.Add(model);
            SelectedItem = model;

            // Close buttons appear once there are two or more pages; the close handler hides them
            // again when one page is left.
            if (items.Count > 1)
            {
                foreach (var item in items)
                {
                    item.IsShowClose = true;
                }
            }

            OnItemChanged?.Invoke(model.ID);
            ScollToView(model);
        }

        void WhiteBoard_OnClosed(WhiteboardViewModel page)
        {
            // The last remaining page is never removed.
            if (items.Count <= 1)
                return;
            // The index is read before removal so that a neighbour can be picked afterwards.
            var oldIndex = items.IndexOf(page);
            Items.Remove(page);
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].Number = i + 1;
            }

            if (page.IsSelected)
            {
                // If the closed page was selected, the first page takes over when one page is left
                // or the first page was closed; otherwise the page before it does. For example,
                // closing the selected third of four pages (index 2) selects index 1, now numbered
                // 2.
                if (items.Count == 1 || oldIndex <= 0)
                {
                    var selectModel = Items.FirstOrDefault();
                    if (selectModel != null)
                    {
                        selectModel.IsSelected = true;
                        OnItemChanged?.Invoke(selectModel.ID);
                    }
                }
                else {
                    oldIndex = Math.Max(oldIndex - 1, 0);
                    var selectModel = Items[oldIndex];
                    selectModel.IsSelected = true;
                    OnItemChanged?.Invoke(selectModel.ID);
                }
            }

            if (items.Count <= 1)
            {
                foreach (var item in items)
                {
                    item.IsShowClose = false;
                }
            }

            // This is raised after removal, renumbering and reselection, so the listener sees the
            // updated list.
            OnItemClosed?.Invoke(page.ID);
        }

        /// <summary>
        /// One page: its ID is fixed at construction, Number is its 1-based position set by the
        /// list, and Close only raises OnClosed, leaving removal to the list.
        /// </summary>
        public class WhiteboardViewModel : PropertyChangedBase
        {
            Color bg;
            int number;
            ImageSource image;
            bool isSelected;
            bool isShowClose;

            public string ID { get; private set; }
            public event Action<WhiteboardViewModel> OnClosed;

            public WhiteboardViewModel(string id) {
                ID = id;
            }

            public Color Bg
            {
                get { return bg; }
                set { bg = value; NotifyOfPropertyChange(() => Bg); }
            }
            public int Number
            {
                get { return number; }
                set { number = value; NotifyOfPropertyChange(()=> Number); }
            }
            public ImageSource Image
            {
                get { return image; }
                set { image = value; NotifyOfPropertyChange(() => Image); }
            }

            public bool IsSelected
            {
                get { return isSelected; }
                set { isSelected = value; NotifyOfPropertyChange(()=> IsSelected); }
            }
            public bool IsShowClose
            {
                get { return isShowClose; }
                set { isShowClose = value; NotifyOfPropertyChange(()=> IsShowClose); }
            }

            public void Close() {
                OnClosed?.Invoke(this);
            }
        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
            // If the view is of another type this is null, and scrolling is skipped.
            _whiteboardListView = view as WhiteboardListView;
        }

        /// <summary>
        /// Does nothing before the view is ready; any exception from scrolling is ignored, so the
        /// selection change itself still completes.
        /// </summary>
        private void ScollToView(WhiteboardViewModel model) {
            try
            {
                if (_whiteboardListView == null || model == null)
                    return;
                _whiteboardListView.lb.ScrollIntoView(model);
            }
            catch (Exception)
            {
            }
        }
    }
}
