/*
 * Destroys the pet-info view's game object on dispose, using the view held by the base class.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_PetInfoMediator : MediatorBasic
    {
        public UI_PetInfoMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            //随家园场景移除
            if (view != null)
            {
                GameObject.Destroy(view.gameObject);
            }
        }
    }
}
