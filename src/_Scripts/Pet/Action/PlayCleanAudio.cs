/*
 * Requests the current clean sound, PetEnum.m_CurCleanAudioID, at full volume for the pet type in
 * PetData, then finishes. With no PetData it only finishes.
 */
using UnityEngine;

using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PlayCleanAudio : FsmStateAction
    {
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			FsmInt petData = Fsm.GetFsmInt("PetData");
			if (petData != null)
			{
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(), petData.Value, PetEnum.m_CurCleanAudioID, 1f));
			}
			Finish();
		}
	}
}
