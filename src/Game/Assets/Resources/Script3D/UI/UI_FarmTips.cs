/*
 * Popup for unlocking a farm plot. Awake caches the tips1 child widgets and wires the close and
 * unlock buttons. InitData stores a FarmTipsInitData and shows the panel, and AfterShow fills
 * tips1 according to its type. The unlock button sends an open request for the plot and hides the
 * panel, and once hidden the panel removes its own command.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	public class UI_FarmTips : UI_AniView
	{
		public class FarmTipsInitData : IData
		{
			public TipsType type;
			public uint openFarmId;
		}

		public enum TipsType
		{
			FarmOpen,
		}

		private Transform tips1;
		private Transform closeBtn;
		private Text word;
		private Text title;
		private Transform buy;

		private FarmTipsInitData _data;

		protected override void DoGameAwake()
		{
			base.DoGameAwake();

			// tips1 stays hidden until AfterShow has filled its content.
			tips1 = _ui.FindChild("tips1");
			tips1.gameObject.SetActive(false);
			closeBtn = tips1.FindChild("CloseBtn");
			title = tips1.FindChild("title").GetComponent<Text>();
			buy = tips1.FindChild("Buy");
			word = tips1.transform.FindChild("word").GetComponent<Text>();

			PrefabInPrefab.GetChild(closeBtn, x =>
			{
				UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
				{
					clickEvent = go=>
					{
						TryHide(true);
					}
				});
			});

			PrefabInPrefab.GetChild(buy, x =>
			{
				UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
				{
					text = "解锁",
					clickEvent = OnClickBuy,
				});
			});

			// Showing is requested both here and in InitData, since either can come last.
			TryShow(true, true);
		}

		public override void InitData(IData data)
		{
			base.InitData(data);
			_data = data as FarmTipsInitData;
			TryShow(true, true);
		}

		protected override void GameOnDestroy()
		{
			base.GameOnDestroy();
		}

		protected override void AfterShow(int flag)
		{
			base.AfterShow(flag);
			this.gameObject.SetActive(true);
			tips1.gameObject.SetActive(false);
			// FarmOpen is the only type, and it alone turns tips1 back on.
			switch(_data.type)
			{
				case TipsType.FarmOpen:
					FillFarmOpen();
					break;
			}
		}

		protected override void AfterHide(int flag)
		{
			base.AfterHide(flag);
			// Removing the command after hiding lets the next execute build the popup again.
			facade.RemoveCmd(UI_FarmTipsCommand.NAME);
		}

		private void FillFarmOpen()
		{
			tips1.gameObject.SetActive(true);
			FarmVO vo = DataBase.GetData<FarmVO>(_data.openFarmId.ToString());
			title.text = ConvertDataMgr.GetTextByID("2108", ConvertDataMgr.GetTextByID(vo.name.ToString()));
			proto.Res res = null;
			// A player below the plot's open level sees a message with the required level and is
			// charged unlockCost; otherwise the charge is goldCost.
			if(GameProxy.m_PlayerInfo.playervo.lev < vo.openLev)
			{
				word.text = ConvertDataMgr.GetTextByID("2158", vo.openLev.ToString());
				res = UIHelper.String2Res(vo.unlockCost);
			}
			else
			{
				word.text = "立即解锁？";
				res = UIHelper.String2Res(vo.goldCost);
			}

			// The button's cost icon and amount change only when the cost string converts to a
			// resource.
			if (res != null)
			{
				PrefabInPrefab.GetChild(buy, x =>
				{
					UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
					{
						iconID = res.id.ToString(),
						num = res.amount.ToString(),
						iconInRes = true,
					});
				});
			}
		}

		private void OnClickBuy(GameObject go)
		{

			// The request is sent with the stored plot id, and the panel hides without waiting for
			// a response.
			C2S_FARM_OPEN_REQ.FarmOpenReqData data = new C2S_FARM_OPEN_REQ.FarmOpenReqData();
			data.land_id = _data.openFarmId;
			new C2S_FARM_OPEN_REQ().execute(data);
			TryHide(true);
		}
	}
}
