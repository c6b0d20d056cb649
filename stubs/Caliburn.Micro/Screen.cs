// Stand-in for Caliburn.Micro 3 (the registry does not serve it): view-aware models and screens.
using System;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>
    /// A model that is told when its view has loaded. The view is kept, so a view without a parent is reused.
    /// </summary>
    public class ViewAware : PropertyChangedBase
    {
        private object _view;
        private bool _isReady;

        public object GetView()
        {
            return _view;
        }

        internal void AttachView(object view)
        {
            _view = view;
            _isReady = false;
        }

        internal void ViewLoaded(object view)
        {
            OnViewLoaded(view);
            if (_isReady) return;
            _isReady = true;
            OnViewReady(view);
        }

        protected virtual void OnViewLoaded(object view)
        {
        }

        protected virtual void OnViewReady(object view)
        {
        }
    }

    public class Screen : ViewAware
    {
        /// <summary>
        /// Closes the window that hosts this model's view; a dialog closes with the given result.
        /// </summary>
        public virtual void TryClose(bool? dialogResult = null)
        {
            var view = GetView() as DependencyObject;
            var window = view as Window ?? (view == null ? null : Window.GetWindow(view));
            if (window == null) return;
            if (dialogResult != null && WindowManager.IsDialog(window))
                window.DialogResult = dialogResult;
            else
                window.Close();
        }
    }
}
