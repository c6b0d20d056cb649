/*
 * Shows the current activation code and its status, and lets the user replace the code.
 * RefreshCode reads the stored activation info and the server verification result from
 * ActivateManager and turns them into the code, a notice text and an error flag. Modify submits a
 * new code and reports the outcome through two events instead of changing views itself.
 */
using System;
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models;

namespace ZaldeTix.GroupTeaching.ViewModels.Activate
{
    public class ActivatedViewModel : ViewAware
    {
        private string notifyText;
        /// <summary>
        /// True when NotifyText should look like a warning: for a server error, or when expiry is
        /// 30 days away or less.
        /// </summary>
        private bool isErrorMsg;
        private string activateCode;
        /// <summary>
        /// Switches between viewing and editing the code; Edit sets it, a successful Modify clears
        /// it, and a failed one leaves editing on.
        /// </summary>
        private bool isEdit;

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
        /// 提示文本
        /// </summary>
        public string NotifyText
        {
            get { return notifyText; }
            set
            {
                notifyText = value;
                NotifyOfPropertyChange(() => NotifyText);
            }
        }

        /// <summary>
        /// 是否错误提示
        /// </summary>
        public bool IsErrorMsg
        {
            get { return isErrorMsg; }
            set
            {
                isErrorMsg = value;
                NotifyOfPropertyChange(() => IsErrorMsg);
            }
        }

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
        /// 是否是 编辑
        /// </summary>
        public bool IsEdit
        {
            get { return isEdit; }
            set
            {
                isEdit = value;
                NotifyOfPropertyChange(() => IsEdit);
            }
        }


        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            RefreshCode();
        }

        /// <summary>
        /// A blank or whitespace code returns at once and raises neither event. Success needs both
        /// a Succ result type and IsVaild; anything else raises the failure event.
        /// </summary>
        public async void Modify()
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
                IsEdit = false;
                if (OnActivteSuccess != null)
                {
                    OnActivteSuccess();
                }
            }
        }

        public void Edit()
        {
            IsEdit = true;
        }

        public void RefreshCode()
        {
            var activateInfo = ActivateManager.Instance.GetActivateInfo();
            var serverVaild = ActivateManager.Instance.GetServerVaild();
            DateTime expDate = DateTime.MinValue;
            if (activateInfo != null)
            {
                ActivateCode = activateInfo.ActiveCode;
                expDate = activateInfo.ExpirationDate.HasValue
                    ? activateInfo.ExpirationDate.Value
                    : DateTime.MinValue;
            }
            // With no server result, NotifyText and IsErrorMsg keep their earlier values.
            if (serverVaild != null)
            {
                if (serverVaild.IsVaild && activateInfo != null)
                {
                    NotifyText = "已激活！" + expDate.ToString("yyyy/MM/dd") + "到期";
                    // Warns when 30 days or fewer remain: an expiry on the 10th, checked on the
                    // 1st, gives about 9 days, so the flag is true. With no stored expiry, expDate
                    // stays DateTime.MinValue, which gives a large negative difference and also
                    // warns.
                    IsErrorMsg = (expDate - DateTime.Now).TotalDays <= 30;
                }
                else
                {
                    NotifyText = serverVaild.ErrorMsg;
                    IsErrorMsg = true;
                }
            }
        }

    }
}
