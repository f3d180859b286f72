/*
 * Shows one required resource as a row: its icon, the owned count against the required count, and
 * either a done mark or a buy button priced for the shortfall. GameAwake and InitData can arrive
 * in either order. Each sets a flag and calls TryWork, which runs only after both. The counts
 * refresh on the UICombine_RefreshCropData event, using the combine proxy fetched from the facade.
 * The buy button opens the combine-buy popup for the missing quantity, and tapping the row opens
 * an item tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
	public class UI_CombineUseItem : ViewBasic
	{
		private Transform itemParent;
		private Text progress;
		private Transform buyBtn;
		private Text buyBtnNum;
		private Transform ok;

		private bool _awaked = false;
		private bool _inited = false;

		private UI_CombineUseItemInitData _data;
		/// <summary>
		/// Holds the shortfall, which RefreshAmt recomputes on every refresh.
		/// </summary>
		private int buyAmt = 0;
		private int buyMoney = 0;

		private UI_CombineProxy _combineProxy;

		protected override void GameAwake ()
		{
			itemParent = transform.FindChild ("itemParent");
			progress = transform.FindChild ("Progress").GetComponent<Text> ();
			buyBtn = transform.FindChild ("BuyBtn");
			buyBtnNum = buyBtn.FindChild ("num").GetComponent<Text>();
			ok = transform.FindChild ("Ok");

			UGUIEventListener.Get (buyBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.Buy).onClick += (GameObject go) => {
				// Clicks before InitData are ignored because _data is not set yet.
				if(!_inited) return;
				List<Res> resList=new List<Res>();
				resList.Add(new Res(){id=_data.res.id,amount=buyAmt});
				UI_CombineBuyMediator.ShowCombineBuy(resList);
			};
			UGUIBtnListener.Get (gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked += (go) => {
				if(!_inited) return;
				UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData(){item_id=_data.vo.id});
			};

			// Paired with the RemoveEvent in GameOnDestroy so a destroyed row stops receiving
			// refreshes.
			facade.AddEvent(Event_Enum.UICombine_RefreshCropData.ToString(), EventRefreshCropData);

			_awaked = true;
			TryWork();
		}

		public override void InitData (IData data)
		{
			_data = data as UI_CombineUseItemInitData;
			_inited=true;
			TryWork();
		}

		protected override void GameStart ()
		{

		}

		protected override void GameUpdate ()
		{

		}

		protected override void GameOnDestroy ()
		{
			facade.RemoveEvent(Event_Enum.UICombine_RefreshCropData.ToString(), EventRefreshCropData);
		}

		private void TryWork()
		{
			// Both awake wiring and data are needed, whichever order they arrive in.
			if(!_awaked || !_inited) return;

			UGUItools.LoadAssetByAssetBundle<GameObject>(_data.vo.bundle, _data.vo.prefab1, (GameObject obj)=>{
				UIHelper.CloneGo(itemParent, obj, 1f, true, false, true);
			});

			RefreshAmt();
		}

		private void RefreshAmt()
		{
			int amt=TCombineProxy.GetItemAmt(_data.res.id);

			// The shortfall is zero or negative once enough is owned. In that case the buy button
			// is hidden.
			buyAmt=_data.res.amount-amt;
			if(amt>=_data.res.amount){
				progress.text=string.Format("<color=green>{0}</color>/{1}",amt,_data.res.amount);
				ok.gameObject.SetActive(true);
				buyBtn.gameObject.SetActive(false);
			}else{
				progress.text=string.Format("<color=#d92213>{0}</color>/{1}",amt,_data.res.amount);
				ok.gameObject.SetActive(false);
				buyBtn.gameObject.SetActive(true);
				// For example, 10 required, 4 owned and a unit price of 5 give 6 × 5 = 30.
				buyMoney=(_data.res.amount-amt)*_data.buyOneMoney;
				buyBtnNum.text=buyMoney.ToString();
			}
		}

		#region System Events

		private bool EventRefreshCropData( params object[] args )
		{
			RefreshAmt();
			return true;
		}

		#endregion

		/// <summary>
		/// Looked up from the facade on first use and then cached.
		/// </summary>
		private UI_CombineProxy TCombineProxy
		{
			get{
				if(_combineProxy==null){
					_combineProxy=(UI_CombineProxy)facade.GetProxy(UI_CombineCommand.NAME);
				}
				return _combineProxy;
			}
		}

		public class UI_CombineUseItemInitData:IData
		{
			public Res res;
			public ResVO vo;
			public int buyOneMoney=0;

			public UI_CombineUseItemInitData(Res r)
			{
				res=r;
				vo=DataBase.GetData<ResVO>(r.id.ToString());

				// The unit price is fixed when the data is built and reused on every refresh.
				CalBuyMoney();
			}

			private void CalBuyMoney()
			{
				buyOneMoney=UI_CombineProxy.CalOneFarmItemMoney(res.id);
			}
		}
	}

}
