/*
 * Copies the string GameConfig.GVoiceParam into strVariable and logs it, with no integer
 * conversion. It finishes unless everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Math)]
	[Tooltip("Sets String To the value of an Integer Variable.")]
	public class StrToIntValue : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmString strVariable;
		
		public bool everyFrame;
		
		public override void Reset()
		{
			strVariable = null;
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			strVariable.Value = GameConfig.GVoiceParam;
            Debug.Log("record voice is  :  !!"+strVariable.Value);
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		/// <summary>
		/// Empty, so with everyFrame the action stays running but the value is written only on
		/// entry.
		/// </summary>
		public override void OnUpdate()
		{
		}
	}
}
