/*
 * Mediator that adds only one behaviour: when it is disposed, it destroys its view's GameObject.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_GetPetMediator : MediatorBasic
    {
        public UI_GetPetMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            //每次获得宠物都新建界面, 旧的随命令移除
            if (view != null)
            {
                GameObject.Destroy(view.gameObject);
            }
        }
    }
}
