/*
 * Shows a table of intimacy levels with their thresholds and bonuses, highlighting the level
 * passed in the init data. Awake finds the header and row template nodes, wires the close button
 * and requests a show. InitData stores the data and requests a show again. After the show
 * animation, RefreshData rebuilds the rows, one coroutine per configured level. Each coroutine
 * fills in text, waits for the end of the frame, then aligns each cell to the x of its header.
 * Hiding removes the command, so the next open builds a fresh view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	public class UI_IntimacyTip : UI_AniView
	{
		private Transform _infoPrefab;
		private Transform _info;
		private Transform _headLev;
		private Transform _headInt;
		private Transform _headHelp;
		private Transform _headMomo;
		private Transform _closeBtn;

		private IntimacyTipInitData _data;

		protected override void DoGameAwake()
		{
			base.DoGameAwake();
			_closeBtn = _ui.FindChild("BG/CloseBtn");

			_info = _ui.FindChild("BG/Info");
			_infoPrefab = _ui.FindChild("BG/InfoPrefab");
			// The row template stays hidden; visible rows are clones placed under _info.
			_infoPrefab.gameObject.SetActive(false);

			_headLev = _ui.FindChild("BG/Head/Lev");
			_headInt = _ui.FindChild("BG/Head/Int");
			_headHelp = _ui.FindChild("BG/Head/Help");
			_headMomo = _ui.FindChild("BG/Head/Momo");

			FillBtn();
			TranslateStaticLabel();
			TryShow(true, true,false,0);
		}

		protected override void GameOnDestroy()
		{ }

		public override void InitData(IData data)
		{
			base.InitData(data);
			_data = data as IntimacyTipInitData;
			TryShow(true, true,false,0);
		}

		protected override void BeforeHide(int flag)
		{
			base.BeforeHide(flag);
			// Hiding sends the home-node event with true for the side nodes, and BeforeShow sends
			// the same event with false, so the two always come in pairs.
			facade.DispatchEvent(new global::GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
			                                             UI_HomeNodeAni.NodeAniShowType.Side, true));
		}

		protected override void AfterHide(int flag)
		{
			base.AfterHide(flag);
			// Removing the command lets its next execution load a new instance, since the
			// command's cached view goes away with it.
			facade.RemoveCmd(UI_IntimacyTipCommand.NAME);
		}

		protected override bool BeforeShow(int flag)
		{
			facade.DispatchEvent(new global::GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
			                                             UI_HomeNodeAni.NodeAniShowType.Side, false));
			return base.BeforeShow(flag);
		}

		protected override void AfterShow(int flag)
		{
			base.AfterShow(flag);
			RefreshData();
		}

		private void RefreshData()
		{
			// Old rows are cleared first, because AfterShow can run again on the same view.
			UIHelper.DestroyAllChildren(_info);

			int intimacy = 0;
			Canvas can = GameConfig.CANVAS;
			IntimacyVO vo;
			// Level ids 0 through 10 are checked; ids missing from the table are skipped and leave
			// no gap row.
			for(int i = 0; i <= 10; ++i)
			{
				if (!DataBase.HasData<IntimacyVO>(i.ToString()))
					continue;
				vo = DataBase.GetData<IntimacyVO>(i.ToString());

				StartCoroutine(IE_FillOneItem(intimacy,vo,can,i));
				// Each row receives the running total before its own amount. E.g. levels worth
				// 100, 200 and 300 show 0, 100 and 300.
				intimacy += vo.intimacy;
			}
		}

		private string GetColor0(int lev)
		{
			// Only the row whose level matches _data.lev gets the color tags; every other row gets
			// empty strings, leaving its text unstyled.
			return lev == _data.lev ? "<color=#38ad66ff>" : string.Empty;
		}
		private string GetColor1(int lev)
		{
			return lev == _data.lev ? "</color>" : string.Empty;
		}

		private IEnumerator IE_FillOneItem(int intimacy,IntimacyVO vo,Canvas can,int idx)
		{
			GameObject go = UIHelper.CloneGo(_info, _infoPrefab.gameObject, 1f, false);

			Text lev = go.transform.FindChild("Lev").GetComponent<Text>();
			Text intVal = go.transform.FindChild("Int").GetComponent<Text>();
			Text help = go.transform.FindChild("Help").GetComponent<Text>();
			Text momo = go.transform.FindChild("Momo").GetComponent<Text>();

			// The level number is the first comma-separated integer of the id, e.g. an id of "3,5"
			// gives 3.
			int levVal = UIHelper.StringToTArray<int>(vo.id, ',')[0];
			lev.text = string.Format("{0}{1}{2}",GetColor0(levVal),vo.id,GetColor1(levVal) );
			intVal.text = string.Format("{0}{1}{2}", GetColor0(levVal), intimacy, GetColor1(levVal));
			help.text = string.Format("{0}+{1}%{2}", GetColor0(levVal), vo.value1, GetColor1(levVal));
			momo.text = string.Format("{0}+{1}爱心{2}", GetColor0(levVal), vo.value2, GetColor1(levVal));

			// Waiting for the end of the frame lets the clone's layout settle before its positions
			// are read and overwritten.
			yield return new WaitForEndOfFrame();
			Vector3 pos = lev.transform.position;
			pos.x = _headLev.position.x;
			lev.transform.position = pos;

			pos = intVal.transform.position;
			pos.x = _headInt.position.x;
			intVal.transform.position = pos;

			pos = help.transform.position;
			pos.x = _headHelp.position.x;
			help.transform.position = pos;

			pos = momo.transform.position;
			pos.x = _headMomo.position.x;
			momo.transform.position = pos;
		}

		private void FillBtn()
		{
			PrefabInPrefab.GetChild(_closeBtn, (x) =>
			{
				UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
				{
					clickEvent = (go) =>
					{
						// Closing goes through TryHide, so BeforeHide and AfterHide run and the
						// command is removed.
						TryHide(true, false, 0);
					}
				});
			});
		}

		private void TranslateStaticLabel()
		{ }

		/// <summary>
		/// Only lev is read, to choose the highlighted row; it defaults to 0.
		/// </summary>
		public class IntimacyTipInitData : IData
		{
			public int lev = 0;
		}
	}
}
