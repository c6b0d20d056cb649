/*
 * Base for screens bound to a WPF Window. On view load it keeps the window and hooks its Closed
 * event, which marks the screen disposed and calls the overridable Closed hook. Show, Hide,
 * Activate and SetLocation act on the kept window only after it has loaded and before it has
 * closed; otherwise they return without effect.
 */
using System;
using System.Windows;
using Caliburn.Micro;

namespace ZaldeTix.GroupTeaching.ViewModels
{
    public abstract class ViewScreen<TView> : Screen where TView : Window
    {
        private TView _view;
        private bool isDispose;

        public TView View
        {
            get
            {
                return _view;
            }
        }

        public bool IsDisposed { get => isDispose; set => isDispose = value; }

        protected override void OnViewLoaded(object view)
        {
            // Removing the handler before adding it leaves exactly one Closed subscription if the
            // view loads again.
            _view = view as TView;
            //释放事件
            _view.Closed -= _view_Closed;
            //注册事件
            _view.Closed += _view_Closed;
            base.OnViewLoaded(view);
        }
        protected virtual void Closed()
        {

        }
        private void _view_Closed(object sender, EventArgs e)
        {
            // Once set, IsDisposed turns the window helpers into no-ops and lets owners such as
            // the shell see that a new instance is needed.
            IsDisposed = true;
            Closed();
        }

        public void Show()
        {
            if (!VaildateWindowStatus()) return;
            _view.Show();
        }
        public void Hide()
        {
            if (!VaildateWindowStatus()) return;
            _view.Hide();
        }
        public void Activate()
        {
            if (!VaildateWindowStatus()) return;
            _view.Activate();
        }
        public void SetLocation(int left, int top)
        {
            if (!VaildateWindowStatus()) return;
            _view.Left = left;
            _view.Top = top;
        }

        private bool VaildateWindowStatus()
        {
            return _view != null && !isDispose;
        }
    }
}
