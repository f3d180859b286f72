/*
 * Mediator with no event handlers of its own; when disposed, it destroys the view's GameObject if
 * a view is attached.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_PetAddExpMediator : MediatorBasic
    {
        public UI_PetAddExpMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            //随主界面移除
            if (view != null)
            {
                GameObject.Destroy(view.gameObject);
            }
        }
    }
}
