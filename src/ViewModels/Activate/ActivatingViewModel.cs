/*
 * Takes a first activation code and submits it through ActivateManager. It then raises
 * OnActivteSuccess or OnActivateFailed so the container can switch views; it changes no view
 * itself.
 */
using System;
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Utilities;

namespace ZaldeTix.GroupTeaching.ViewModels.Activate
{
    public class ActivatingViewModel :ViewAware
    {

        private string activateCode;

        #region 事件
        /// <summary>
        /// 激活已成功事件
        /// </summary>
        public event Action OnActivteSuccess;

        /// <summary>
        /// 激活已失败事件
        /// </summary>
        public event Action OnActivateFailed;
        #endregion



        /// <summary>
        /// 授权码
        /// </summary>
        public string ActivateCode
        {
            get { return activateCode; }
            set
            {
                activateCode = value;
                NotifyOfPropertyChange(() => ActivateCode);
            }
        }



        /// <summary>
        /// A blank or whitespace code returns without any request or event. The code is sent with
        /// an empty second argument. Only a Succ result type that is also valid counts as success;
        /// any other type, or an invalid result, raises the failure event.
        /// </summary>
        public async void Activate()
        {
            if (string.IsNullOrWhiteSpace(activateCode))
            {
                return;
            }
            var result = await ActivateManager.Instance.Activate(activateCode, string.Empty);
            if (result.Type != ServerVerifyResultType.Succ || !result.IsVaild)
            {
                if (OnActivateFailed != null)
                {
                    OnActivateFailed();
                }
            }
            else
            {
                if (OnActivteSuccess != null)
                {
                    OnActivteSuccess();
                }
            }
        }

    }
}
