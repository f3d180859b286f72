/*
 * Dispatches the floor click-effect event through the game facade with the XuanZhong type and a
 * false flag, then finishes immediately.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class StopClickEffect : FsmStateAction
	{
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), SceneClickAndEffectProxy.ClickFloorEffectType.XuanZhong, false));

			Finish();
		}
	}
}
