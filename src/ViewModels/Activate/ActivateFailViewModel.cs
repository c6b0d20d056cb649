/*
 * Shows the activation failure view; ReActivate only raises OnReActivate and leaves the choice of
 * the next view to the container.
 */
using System;
using Caliburn.Micro;

namespace ZaldeTix.GroupTeaching.ViewModels.Activate
{
    public class ActivateFailViewModel : ViewAware
    {
        /// <summary>
        /// 重新激活
        /// </summary>
        public event Action OnReActivate;

        /// <summary>
        /// 重新激活
        /// </summary>
        public void ReActivate()
        {
            if (OnReActivate != null)
            {
                OnReActivate();
            }
        }

    }
}
