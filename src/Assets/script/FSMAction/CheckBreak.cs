/*
 * Watches an integer parameter and finishes with sendEvent once it equals any checkValue entry.
 * Each frame, if a DoubleClickCheck is configured, only the first entry is run; when it reports a
 * double click, its storeDown value is copied into checkPara before the comparison.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Animator")]
    [Tooltip("check break")]
    public class CheckBreak : FsmStateAction
    {
		public FsmOwnerDefault gameObject; // 游戏对象
		public FsmEvent sendEvent;

		[RequiredField()]
		public FsmInt checkPara; // 检查参数
		[Tooltip("NULL is all except zero")]
		public FsmInt[] checkValue; // 检查值

		public DoubleClickCheck[] doubleClicks;
        [UIHint(UIHint.Layer)]
		public FsmInt[] layerMask;

		bool checkedDoubleClick;

        public override void Reset()
        {
			// Reset leaves empty arrays, so the Length checks in OnEnter and DoCheck have
			// something to read.
			layerMask = new FsmInt[0];
			checkPara = null;
			doubleClicks = new DoubleClickCheck[0];
			checkValue = new FsmInt[0];
        }

        public override void OnEnter()
        {
			checkedDoubleClick = false;
			if (doubleClicks.Length > 0) {
				// Init builds the raycast layer mask and clears the click state, so every entry of
				// the state starts fresh.
				doubleClicks[0].Init (layerMask);
			}
            DoCheck();
        }

        public override void OnUpdate()
        {
            DoCheck();
        }

        void DoCheck()
        {
			if (doubleClicks.Length > 0) {
				checkedDoubleClick = doubleClicks[0].OnUpdate ();
				if (checkedDoubleClick && !checkPara.IsNone) {
					checkPara.Value = doubleClicks [0].storeDown.Value;
				}
			}
			// With no checkValue entries, the action never finishes on its own. Entries are
			// compared in order and the first match ends it.
			if (checkValue != null && checkValue.Length > 0) {
				for (int j = 0, jmax = checkValue.Length; j < jmax; j++) {
					if (checkPara.Value == checkValue [j].Value) {
						FinishAction ();
						return;
					}
				}
			}
        }

        void FinishAction()
        {
            if (sendEvent != null)
				Fsm.Event(sendEvent);

            Finish();
        }
    }
}
