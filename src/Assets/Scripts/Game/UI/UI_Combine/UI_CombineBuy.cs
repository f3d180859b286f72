/*
 * Shows a popup listing resources with their amounts, totals their diamond price and, on
 * confirmation, sends one combine-buy request for the whole list. UI_CombineBuyCommand loads the
 * prefab on its first execution, attaches the view and a mediator, and passes each new
 * CombineBuyInitData to InitData. Later executions reuse the same view. Each show rebuilds the
 * grid and the price from that data, and hiding removes the command from the facade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using proto;
namespace melbeVo
{
    public class UI_CombineBuy : UI_AniView
    {
        #region private member
		#endregion

		private Transform closeBtn;
		private Transform buy;
		private Transform grid;
		private Transform itemPrefab;

		private CombineBuyInitData _data;
		private int buyMoney;

		public class CombineBuyInitData:IData
		{
			public List<Res> list=new List<Res>();
		}

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

			closeBtn=_ui.FindChild("CloseBtn");
			buy=_ui.FindChild("diamondBtn");
			grid=_ui.FindChild("Grid");
			itemPrefab=_ui.FindChild("CollectItem");
			// The template is kept inactive and serves only as the source that FillData clones for
			// each row.
			itemPrefab.gameObject.SetActive(false);

			PrefabInPrefab.GetChild (closeBtn, x =>
				{
					UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { clickEvent =go=>{
							TryHide(true,false);
						}});
				});
			PrefabInPrefab.GetChild (buy, x =>
				{
					// The price number is not known yet, so FillData fills it in after summing the
					// list.
					UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { iconID = "2", text = "立即获得", clickEvent =OnClickBuy});
				});

            TryShow(true,true);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
			_data=data as CombineBuyInitData;

            TryShow(true,true);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
        }

        #region override method
        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            gameObject.SetActive(true);

			// FillData reads _data.list, so InitData must have set the data before the view is
			// shown.
			FillData();
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

			facade.RemoveCmd(UI_CombineBuyCommand.NAME);
        }
		#endregion

		private void FillData()
		{
			// Resetting the total and clearing old rows keeps repeated shows from double-counting
			// or duplicating entries.
			buyMoney=0;
			UIHelper.DestroyAllChildren(grid, string.Empty);
			foreach(Res item in _data.list){
				CalMoney(item);
				GameObject go=UIHelper.CloneGo(grid,itemPrefab.gameObject,1,false);
				LoadIcon(item.id, go.transform.FindChild("Icon"));
				Text txt=go.transform.FindChild("Progress").GetComponent<Text>();
				if(txt!=null){
					txt.text=item.amount.ToString();
				}
			}
			PrefabInPrefab.GetChild (buy, x =>
				{
					UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { num = buyMoney.ToString()});
				});
		}

		private void CalMoney(Res item)
		{
			// For example, two entries with unit prices 5 and 3 and amounts 2 and 4 give 10 + 12 =
			// 22.
			buyMoney += UI_CombineProxy.CalOneFarmItemMoney(item.id) * item.amount;
		}

		private void LoadIcon(uint id,Transform icon)
		{
			if(icon==null){
				return;
			}
			ResVO vo =DataBase.GetData<ResVO>(id.ToString());
			if (vo!= null)
			{
				// The icon loads asynchronously, so the callback checks the target again. A
				// destroyed Unity object compares equal to null.
				UGUItools.LoadAssetByAssetBundle<GameObject> (vo.bundle, vo.prefab1, (GameObject obj) => {
					if(icon!=null)
						UIHelper.CloneGo(icon, obj, 1.0f, true,false);
				});
			}
		}

		private void OnClickBuy(GameObject go)
		{
			// The request is built only inside the callback passed to JudgeMoney, together with
			// the diamond type and the computed total.
			ConvertDataMgr.JudgeMoney(ConvertDataMgr.MoneyType.Diamond,buyMoney, () => 
				{
					C2S_COMBINE_BUY_REQ.CombineBuyReqData combineBuyReqData = new C2S_COMBINE_BUY_REQ.CombineBuyReqData();
					foreach(Res item in _data.list)
					{
						// Each Res maps to one protocol entry, with amount carried as amt.
						combineBuyReqData.list.Add(new global::proto.COMBINE_BUY_REQ.ENTRY(){id=item.id,amt=item.amount});
					}

					new C2S_COMBINE_BUY_REQ().execute((IData)combineBuyReqData);
					TryHide(true,false);
				});
		}
    }

	/// <summary>
	/// Creates the popup the first time it runs, then only feeds new data to it.
	/// </summary>
	public class UI_CombineBuyCommand:CommandBasic
	{
		private UI_CombineBuy _view;

		public static string NAME { get { return CMD_Enum.UI_CombineBuy.ToString(); } }

		public override void OnCreate()
		{
			proxy = new UI_CombineBuyProxy(NAME);
		}

		protected override void OnExecute(IEvent evt)
		{
			// The event value must be an object array holding exactly one element, the init data.
			// Anything else is ignored.
			if((object[])evt.GetValue()==null||((object[])evt.GetValue()).Length!=1){
				return;
			}
			UI_CombineBuy.CombineBuyInitData data=(UI_CombineBuy.CombineBuyInitData)(((object[])evt.GetValue())[0]);
			if(_view==null){
				// The view is created inactive and the mediator is attached before InitData, which
				// then shows it.
				UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(),"UI_CombineBuy",(obj)=>{
					GameObject go=UGUItools.CreateCompByPrefab(obj,GameConfig.CANVAS.gameObject,false);
					_view = UGUItools.addCompTo<UI_CombineBuy>(go);
					go.gameObject.SetActive(false);

					mediator = new UI_CombineBuyMediator(_view, NAME);

					_view.InitData(data);
				});
			}else{
				_view.InitData(data);
			}
		}

		protected override void OnDispose()
		{
			
		}
	}

	/// <summary>
	/// Holds no state of its own.
	/// </summary>
	public class UI_CombineBuyProxy : ProxyBasic
	{
		public UI_CombineBuyProxy(string NAME) : base(NAME)
		{

		}

		public override void OnCreate()
		{
		}

		public override void OnDispose()
		{
			
		}
	}
}
