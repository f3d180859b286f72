/*
 * Sends a Pet_ClickHomeUI game event carrying the chosen UI value through the Facade on state
 * entry, then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetFSMClickUI : FsmStateAction
    {
	public PetEnum.FSMClickUI val;

	#region Public

	public override void Reset()
	{
	    val = PetEnum.FSMClickUI.Feed;
	}

	public override void OnEnter()
	{
	    melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_ClickHomeUI.ToString(), val));
	    Finish();
	}

	#endregion
    }
}
