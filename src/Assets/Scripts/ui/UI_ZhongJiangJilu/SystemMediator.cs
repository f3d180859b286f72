/*
 * Mediator for a SystemMessageBoxPanel view. The constructor casts the view. Show calls the base
 * Show and activates the panel object, while Hide only deactivates the object without calling the
 * base Hide.
 */
using UnityEngine;

namespace melbeVo
{
    public class SystemMediator : MediatorBasic
    {
        private SystemMessageBoxPanel panel;


        public SystemMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
            panel = (SystemMessageBoxPanel)view;
        }

        protected override void OnCreate()
        {

        }
        #region handler 

        protected override void OnDispose()
        {

        }
        #endregion

        public override void Show()
        {
            base.Show();

            if (panel != null)
            {
                panel.gameObject.SetActive(true);
            }
        }

        public override void Hide()
        {
            panel.gameObject.SetActive(false);
        }
    }
}
