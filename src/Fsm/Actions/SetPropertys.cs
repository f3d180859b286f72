/*
 * Applies every configured property assignment in array order, then sends sendEvent if it is set
 * and finishes within the entering frame.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	[Tooltip("set properties")]
	public class SetPropertys : FsmStateAction
	{
		public FsmProperty[] targetProperty;

		public FsmEvent sendEvent;

		public override void Reset()
		{
			// Reset starts the inspector with three property slots, each already in set mode.
			targetProperty = new FsmProperty[]{
				new FsmProperty() { setProperty = true },
				new FsmProperty() { setProperty = true },
				new FsmProperty() { setProperty = true }
			};
			sendEvent = null;
		}

		public override void OnEnter()
		{
			SetProperty();
		}

		void SetProperty()
		{
			for (int i = 0, iMax = targetProperty.Length; i < iMax; i++)
			{
				targetProperty[i].SetValue();
			}

			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}
			
			Finish();
		}
	}
}
