/*
 * A mediator for the feeding view that destroys the view's GameObject on disposal. A static entry
 * point registers UI_DoRaiseCommand on first use and then executes it with the given init data.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_DoRaiseMediator : MediatorBasic
	{
		public UI_DoRaiseMediator(ViewBasic view, string NAME)
			: base(view, NAME)
		{
		}

		protected override void OnDispose()
		{
			if (view != null)
			{
				GameObject.Destroy(view.gameObject);
			}
		}

		/// <summary>
		/// 打开喂养界面 (食物, 水, 清洁, 心情)
		/// </summary>
		public static void OpenDoRaise(UI_DoRaiseProxy.DoRaiseInitData data)
		{
			if (!Facade.instance.HasCmd(UI_DoRaiseCommand.NAME))
			{
				Facade.instance.RegisterCmd(typeof(UI_DoRaiseCommand), UI_DoRaiseCommand.NAME);
			}
			Facade.instance.ExecuteCmd(new GameEvent(UI_DoRaiseCommand.NAME, data));
		}
	}
}
