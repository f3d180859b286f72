/*
 * Dispatches the CollectGuider_ReachedTar event through the game facade with no payload, then
 * finishes in the same frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class ToCollectTimeOutReached : FsmStateAction
	{
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			Facade.instance.DispatchEvent(new GameEvent(Event_Enum.CollectGuider_ReachedTar.ToString(), null));

			Finish();
		}

	}
}
