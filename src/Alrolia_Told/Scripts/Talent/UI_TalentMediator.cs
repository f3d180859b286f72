/*
 * Mediator with no event handlers of its own; when disposed, it destroys the view's GameObject if
 * a view is attached.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_TalentMediator : MediatorBasic
    {
        public UI_TalentMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        protected override void OnDispose()
        {
            //界面关闭时命令被移除, 下次打开重新创建
            if (view != null)
            {
                GameObject.Destroy(view.gameObject);
            }
        }
    }
}
