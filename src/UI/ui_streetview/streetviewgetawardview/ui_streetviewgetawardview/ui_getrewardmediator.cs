/*
 * Mediator for a reward popup that keeps the view and destroys its GameObject when disposed.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using melbeVo;

namespace melbeVo
{
    public class UI_GetRewardMediator : MediatorBasic
    {
        UI_GetReward m_view;

        public UI_GetRewardMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
            // The as cast leaves m_view null for a view that is not a UI_GetReward, and dispose
            // then destroys nothing.
            m_view = view as UI_GetReward;
        }

        protected override void OnCreate()
        {
            
        }

        protected override void OnDispose()
        {
            if (m_view != null)
            {
                GameObject.Destroy(m_view.gameObject);
            }
        }
    }
}
