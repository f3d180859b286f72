/*
 * Popup view whose OK and Close buttons both just call TryHide. It shows itself on awake and on
 * every InitData call. After it hides, it removes its command from the facade.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_ActivationCode : UI_AniView
	{
		private Transform _okBtn;
		private Transform _closeBtn;

		public UI_ActivationCode() {}

		protected override void DoGameAwake()
		{
			base.DoGameAwake();
			_closeBtn = _ui.FindChild("Close");
			_okBtn = _ui.FindChild("OK");
			PrefabInPrefab.GetChild(_okBtn, x => {
				UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
					text = "确定",
					clickEvent = (go) => {
						TryHide(true,false);
					}
				});
			});
			PrefabInPrefab.GetChild(_closeBtn, x => {
				UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
					clickEvent = (go) => {
						TryHide(true,false);
					}
				});
			});
			TryShow(true,true,false);	
		}

		public override void InitData(IData data)
		{
			base.InitData(data);
			TryShow(true,true,false);
		}

		/// <summary>
		/// Removing the command after hiding means the next open goes through the command again
		/// instead of reusing this view.
		/// </summary>
		protected override void AfterHide (int flag)
		{
			base.AfterHide (flag);
			facade.RemoveCmd(UI_ActivationCodeCommand.NAME);
		}
	}
}
