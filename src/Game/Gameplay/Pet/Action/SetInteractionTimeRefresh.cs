/*
 * Stores the chosen RefreshType as an int in intVariable and finishes. This is the flag
 * RefreshInteractionTime reads on entry; the default, None (3), makes that entry stamp nothing.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	[Tooltip("Sets the value of an Integer Variable.")]
	public class SetInteractionTimeRefresh : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		[RequiredField]
		public FsmInt intVariable;
		public RefreshInteractionTime.RefreshType type;

		public override void Reset()
		{
			intVariable = null;
			type = RefreshInteractionTime.RefreshType.None;
		}

		public override void OnEnter ()
		{
			intVariable.Value = (int)type;
			Finish();
		}
	}
}
