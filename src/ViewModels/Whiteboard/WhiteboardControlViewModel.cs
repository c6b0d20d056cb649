/*
 * Holds a whiteboard's page counter and forwards page commands: AddPage, PreviousPage, NextPage
 * and Page each raise a matching event for the owner, and do nothing if no handler is attached.
 */
using System;
using Caliburn.Micro;

namespace ZaldeTix.GroupTeaching.ViewModels.Whiteboard
{
    public class WhiteboardControlViewModel : ViewAware
    {
        private int currentPage;
        private int pageCount;

        public event Action OnAddPage;
        public event Action OnPreviousPage;
        public event Action OnNextPage;
        public event Action OnPage;

        public int CurrentPage
        {
            get => currentPage;
            set
            {
                currentPage = value;
                // Setting either number notifies only PageText, because no separate page
                // properties are bound; e.g. CurrentPage 2 and PageCount 5 give "2/5".
                NotifyOfPropertyChange(() => PageText);
            }
        }
        public int PageCount
        {
            get => pageCount;
            set
            {
                pageCount = value;
                NotifyOfPropertyChange(() => PageText);
            }
        }

        /// <summary>
        /// Built from the backing fields, so the order of setting them does not matter; it reads
        /// "0/0" before either is set.
        /// </summary>
        public string PageText => currentPage + "/" + pageCount;

        public void AddPage()
        {
            OnAddPage?.Invoke();
        }
        public void PreviousPage()
        {
            OnPreviousPage?.Invoke();
        }
        public void NextPage()
        {
            OnNextPage?.Invoke();
        }
        public void Page()
        {
            OnPage?.Invoke();
        }
    }
}
