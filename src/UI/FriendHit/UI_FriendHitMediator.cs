/*
 * Ties the hit panel to its command name and keeps a typed reference to it.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_FriendHitMediator : MediatorBasic
	{
        public new UI_FriendHit uiView;

        public UI_FriendHitMediator(UI_FriendHit _view, string name)
            : base(_view, name)
        {
			uiView = _view;
		}
	}
}
