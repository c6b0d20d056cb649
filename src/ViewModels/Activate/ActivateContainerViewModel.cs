/*
 * Hosts the activation window and switches its Content among four child view models, based on the
 * stored activation state and the events those children raise. On load it shows the code-entry
 * view if no activation info exists, and otherwise the status view. A success leads to the success
 * view, whose Next opens the shell. A failure leads to the fail view, which can send the user
 * back. All child events are wired in the constructor, so each child stays bound to this container
 * for its lifetime.
 */
using System;
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Views.Activate;

namespace ZaldeTix.GroupTeaching.ViewModels.Activate
{
    public class ActivateContainerViewModel : ViewScreen<ActivateContainerView>
    {
        private string header = "激活授权";//标题
        private ViewAware content;
        private ActivatedViewModel _activatedViewModel;
        private ActivateFailViewModel _activateFailViewModel;
        private ActivateSuccessViewModel _activateSuccessViewModel;
        private ActivatingViewModel _activatingViewModel;
        private ShellViewModel _shellViewModel;                                     

        public ActivateContainerViewModel()
        {
           _activatedViewModel = new ActivatedViewModel();
           _activatedViewModel.OnActivateFailed += _activatedViewModel_OnActivateFailed;
           _activatedViewModel.OnActivteSuccess += _activatedViewModel_OnActivteSuccess;

           _activateFailViewModel = new ActivateFailViewModel();
           _activateFailViewModel.OnReActivate += _activateFailViewModel_OnReActivate;
           _activateSuccessViewModel = new ActivateSuccessViewModel();
           _activateSuccessViewModel.OnNext += _activateSuccessViewModel_OnNext;
           _activatingViewModel = new ActivatingViewModel();
           _activatingViewModel.OnActivateFailed += _activatingViewModel_OnActivateFailed;
           _activatingViewModel.OnActivteSuccess += _activatingViewModel_OnActivteSuccess;

           // The shell is resolved once from the IoC container and reused each time activation
           // completes.
           _shellViewModel = IoC.Get<ShellViewModel>();
    
        }

        #region 事件

       /// <summary>
       /// Raised after the user confirms a successful activation, before the shell window is
       /// created or shown again.
       /// </summary>
       public event Action OnActivated;


       /// <summary>
       /// 激活页面关闭的事件  --目的为了退出授权校验 防止无限循环
       /// </summary>
       public event Action OnClosed;
        #endregion

        /// <summary>
        /// 主标题
        /// </summary>
        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                NotifyOfPropertyChange(() => Header);
            }
        }


        /// <summary>
        /// 内容
        /// </summary>
        public ViewAware Content
        {
            get { return content; }
            set
            {
                content = value;
                NotifyOfPropertyChange(() => Content);
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // With no stored activation info the entry form is shown; otherwise the status view
            // shows the current code.
            if (ActivateManager.Instance.GetActivateInfo() == null)
            {
                Content = _activatingViewModel;
            }
            else
            {
                Content = _activatedViewModel;
               
            }

        }


        /// <summary>
        /// 填写激活码成功
        /// </summary>
        private void _activatingViewModel_OnActivteSuccess()
        {
            Content = _activateSuccessViewModel;
        }

        /// <summary>
        /// 填写激活码失败
        /// </summary>
        private void _activatingViewModel_OnActivateFailed()
        {
            Content = _activateFailViewModel;
        }

        /// <summary>
        /// 点击修改激活码成功
        /// </summary>
        private void _activatedViewModel_OnActivteSuccess()
        {
            Content = _activateSuccessViewModel;
        }

        /// <summary>
        /// 点击修改激活码失败
        /// </summary>
        private void _activatedViewModel_OnActivateFailed()
        {
            Content = _activateFailViewModel;
        }

        private void _activateSuccessViewModel_OnNext()
        {
            // Re-reads the activation info before switching, so the status view does not keep
            // values loaded before this activation.
            _activatedViewModel.RefreshCode();
            Content = _activatedViewModel;
            
            if (OnActivated != null)
            {
                OnActivated();
            }
            // A null View means the shell window has never been opened, so it is created through
            // the window manager and this window is hidden; otherwise the existing shell is shown
            // again.
            if (_shellViewModel.View == null)
            {
                IoC
                .Get<IWindowManager>()
                .ShowWindow(_shellViewModel);
                this.Hide();
            }
            else
            {
                _shellViewModel.Show();
            }
        }

        private void _activateFailViewModel_OnReActivate()
        {
            var actInfo = ActivateManager.Instance.GetActivateInfo();
            // A retry goes to the entry form unless both the local activation info and the server
            // verification result exist; only then is the status view refreshed and shown.
            var serverVer = ActivateManager.Instance.GetServerVaild();

            if (actInfo == null || serverVer == null)
            {
                Content = _activatingViewModel;
            }
            else
            {
                _activatedViewModel.RefreshCode();
                Content = _activatedViewModel;     
               
            }
        
        }

        public void Close()
        {
            // Listeners are told before TryClose runs; after it, the whole application shuts down
            // if no activation info is stored.
            if (OnClosed != null)
            {
                OnClosed();
            }
            this.TryClose();
            if (ActivateManager.Instance.GetActivateInfo() == null)
                System.Windows.Application.Current.Shutdown();
        }

    }
  
   
}
