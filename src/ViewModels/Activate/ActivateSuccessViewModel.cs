/*
 * Shows the activation success view; Next only raises OnNext, and the container does the refresh
 * and the shell navigation.
 */
using System;
using Caliburn.Micro;

namespace ZaldeTix.GroupTeaching.ViewModels.Activate
{
    public class ActivateSuccessViewModel :ViewAware
    {
        /// <summary>
        /// 下一步 事件
        /// </summary>
        public event Action OnNext;

        public void Next()
        {
            if (OnNext != null)
            {
                OnNext();
            }
        }
    }
}
