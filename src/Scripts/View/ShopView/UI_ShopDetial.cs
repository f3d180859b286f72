/*
 * Pop-up detail panel for one box in the shop. InitData, given a GradeShopData, brings the panel
 * to the front canvas and reads the box's ResVO, its price and its ChestVO card list. It builds
 * one UI_ShopBoxCardItem for each card entry: entries with id 263 fill the card already placed in
 * the bottom section, and all others are cloned into the top grid. The price is kept in cost so
 * the buy click can report the currency and the amount. handleClick raises the buy or back event
 * and closes the panel with closeUI before hiding it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
	
namespace melbeVo {
	public class UI_ShopBoxDetial : UI_CommonAni
	{
        private GameObject cardItem;

        private Transform bgTrans;
		private Transform centerTrans;
        private Transform center_top_grid;

        private Transform centerBottomTrans;
        private Transform center_bottom_grid;
        private Transform center_bottom_card;
        private Text bottomTipsTex;

		private Text boxNameTex;
		private GameObject buyBtn;
		private GameObject backBtn;
        private Transform frontCanvas;
        
        private GameObject m_notInUseGO;
        private Text m_notInTex;

        private ShopVO shopVO;
		private int[] cost;
        protected override void GameAwake()
        {
            base.GameAwake();

            cardItem = m_uiTrans.FindChild("cardItem").gameObject;
			bgTrans = m_uiTrans.FindChild("bg");
            centerTrans = bgTrans.FindChild("center");
            center_top_grid = centerTrans.FindChild("center_top/Grid");

            centerBottomTrans = centerTrans.FindChild("center_bottom");
            center_bottom_grid = centerTrans.FindChild("center_bottom/cardScroll/Grid");
            center_bottom_card = center_bottom_grid.FindChild("cardItem");
            bottomTipsTex = centerTrans.FindChild("center_bottom/tips").GetComponent<Text>();

			boxNameTex = bgTrans.FindChild("boxName").GetComponent<Text>();
			
            PrefabInPrefab.GetChild(bgTrans.FindChild("buyBtn"), obj =>
            {
                buyBtn = obj;
            });
			
            m_notInUseGO = bgTrans.FindChild("notInUse").gameObject;
            m_notInTex = m_notInUseGO.transform.FindChild("desc").GetComponent<Text>();

            backBtn = bgTrans.FindChild("close/close").gameObject;

            UIHelper.OnClick(handleClick, new GameObject[] { buyBtn,backBtn,m_maskBtn });

            // The front canvas is cached here. InitData moves the panel onto it, and the close
            // path puts the panel back under GameConfig.CANVAS.
            frontCanvas = UGUItools.RootCanvasGo_DOWN.transform;
        }

        
        private void handleClick(GameObject go)
        {
            if (go == buyBtn)
            {
                // Sends the shop id as an int, cost[0] as the currency id, cost[1] as the amount,
                // and the Box buy type.
                facade.DispatchEvent(new GameEvent(Event_Enum.ShopClickBuyBtn.ToString(), Convert.ToInt32(shopVO.id), cost[0], cost[1], Enum_BuyType.Box));
                closeUI(() =>
                {
                    UIHelper.SetActive(false, gameObject);
                }
                , 0.2f);
            }
            else if (go == backBtn || gameObject)
            {
                closeUI(() =>
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.ShopBoxDetialBack.ToString()));
					UIHelper.ResetForFrontPos(transform, GameConfig.CANVAS.transform);
                    UIHelper.SetActive(false, gameObject);
                }
                , 0.2f);
            }
        }

        public void InitData(GradeShopData shop,int grade)
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian, null);
			UIHelper.ResetForFrontPos(transform, frontCanvas);
            UIHelper.SetActive(true, gameObject);
            shopVO = shop.shopVO;
            ResVO resVO = DataBase.GetData<ResVO>(shopVO.resId);

			// saleCost is trimmed and split on '^'. For example, "1^200" gives cost {1, 200}:
			// currency ResVO "1" and a price of 200.
			cost = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(shopVO.saleCost), '^');

            ResVO moneyResVO = DataBase.GetData<ResVO>(cost[0].ToString());
			bottomTipsTex.text = ConvertDataMgr.GetTextByID("85",string.Empty);
            boxNameTex.text = ConvertDataMgr.GetTextByID(resVO.name.ToString(), string.Empty);

            ChestVO chestVO = DataBase.GetData<ChestVO>(shop.shopVO.resId);

            string cardStr = chestVO.card;

            // This is a plain substring test on the raw card string, and it decides whether the
            // bottom section is shown.
            bool contain263 = cardStr.Contains("263");
            
            UIHelper.SetActive(contain263, centerBottomTrans.gameObject);

            // Entries are separated by '|' and each entry is split on '^' into an id and a count.
            // For example, "263^5|12^3" fills the bottom card with 263 x5 and adds a top card 12
            // x3.
            string[] tmepStr = UIHelper.StringToTArray<string>(cardStr, '|');

            // The top grid is emptied first so that opening the panel again does not stack the
            // earlier cards.
            UIHelper.DestroyAllChildren(center_top_grid);

            UIHelper.FillCommonBtn(buyBtn, new UIHelper.FillCommonBtnData() { 
                num = cost[1].ToString(), 
                iconID = moneyResVO.id, 
                text = ConvertDataMgr.GetTextByID("283") });

            for (int i = 0; i < tmepStr.Length; i++)
            {
                int[] temp_a = UIHelper.StringToTArray<int>(tmepStr[i], '^');

                if (temp_a[0] == 263)
                {
                    //场景中已经存在
                    UI_ShopBoxCardItem comp = center_bottom_card.gameObject.AddComponent<UI_ShopBoxCardItem>();
                    comp.InitData(temp_a[0],temp_a[1]);
                    UIHelper.SetActive(true, comp.gameObject);
                }
                else
                {
                    GameObject parentGo = center_top_grid.gameObject;
                    UI_ShopBoxCardItem card = UIHelper.CreateOnePrefab<UI_ShopBoxCardItem>(cardItem, parentGo);
                    card.InitData(temp_a[0], temp_a[1]);
                    UIHelper.SetActive(true, card.gameObject);
                }
            }


            // isCanGet chooses between the buy button and the notInUse message. The message is
            // filled with index + 1, so index 0 shows 1.
            if (shop.isCanGet)
            {
                UIHelper.SetActive(true, buyBtn);
                UIHelper.SetActive(false, m_notInUseGO);
            }
            else
            {
                UIHelper.SetActive(false, buyBtn);
                UIHelper.SetActive(true, m_notInUseGO);
                m_notInTex.text = ConvertDataMgr.GetTextByID("1225", (shop.index + 1).ToString());
            }


        }

        private GameProxy gameProxy() { return (GameProxy)facade.GetProxy(GameCommand.NAME); }

        protected override void GameStart()
        {

        }

        protected override void GameOnDestroy()
        {


        }

        protected override void GameUpdate()
        {

        }
	}
}
