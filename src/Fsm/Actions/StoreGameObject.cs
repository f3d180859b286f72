/*
 * Copies the value of one GameObject variable into another on entry and finishes at once.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Transform)]
	[Tooltip("StoreGameObject")]
	public class StoreGameObject : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("exludeGameObject")]
		public FsmGameObject gameObject;
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the result in a GameObject variable.")]
		public FsmGameObject store;
	
		public override void Reset()
		{
			gameObject = null;
			store = null;
		}
		
		public override void OnEnter()
		{
			Work();
			
			Finish();
		}
		
		void Work()
		{
			// Skipped when either variable wrapper is unassigned, which leaves store unchanged;
			// the action still finishes.
			if (store == null || gameObject == null)
				return;
			
			store.Value = gameObject.Value;
		}
	}
}
