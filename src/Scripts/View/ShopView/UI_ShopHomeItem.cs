/*
 * Shows one entry of the home-theme shop. InitData looks up the resource record and the theme
 * record by the entry's resId, loads the card and background art, and fills the title,
 * description, sale badge and price. The theme's isOpen flag and the isGet flag then leave exactly
 * one of three buttons active: can't-buy, got or buy. GameAwake resolves the child objects and the
 * three nested button prefabs, and GameStart hooks only the buy button, whose click dispatches a
 * purchase event with the shop id and the parsed cost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace melbeVo
{
    public class UI_ShopHomeItem : ViewBasic
    {
        private Transform m_bgParentTrans;
        private Transform m_itemParentTrans;
        private Text m_titleTex;
        private GameObject m_buyBtn;
        private GameObject m_CanNotBuyBtn;
        private GameObject m_gotBtn;
        private Transform m_saleTrans;
        private Text m_saleTex;
        private Text m_tipTex;
        private Text m_descTex;
        private Text m_priceTex;

        private ShopHomeDataUI m_shopHomeData = null;
        private ShopVO m_shopVO;
        
        /// <summary>
        /// Filled from shopVO.saleCost in InitData: index 0 is the resource type spent and index 1
        /// the amount, so a saleCost of "5^300" gives cost[0]=5 and cost[1]=300.
        /// </summary>
        private int[] cost = new int[2];//花费物质的type 数量
        protected override void GameAwake()
        {
            m_bgParentTrans = transform.FindChild("BGParent");
            m_itemParentTrans = transform.FindChild("itemParent");
            m_saleTrans = transform.FindChild("title/sale");
            m_titleTex = transform.FindChild("title/titleTex").GetComponent<Text>();
            m_saleTex = transform.FindChild("title/sale/saleTex").GetComponent<Text>();
            m_tipTex = transform.FindChild("tip").GetComponent<Text>();
            m_descTex = transform.FindChild("Text").GetComponent<Text>();
            m_priceTex = transform.FindChild("Text1").GetComponent<Text>();
            // Each button is a nested prefab that arrives through a callback, so its field is set
            // only once the callback runs; GameStart relies on m_buyBtn being assigned by then.
            PrefabInPrefab.GetChild(transform.FindChild("BuyBtn"), (obj) =>
            {
                m_buyBtn = obj;
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData() {text = ConvertDataMgr.GetTextByID("266", string.Empty) });
            });
            PrefabInPrefab.GetChild(transform.FindChild("CanNotBuyBtn"), (obj) =>
            {
                m_CanNotBuyBtn = obj;
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData() {text = ConvertDataMgr.GetTextByID("266", string.Empty) });
            });
            PrefabInPrefab.GetChild(transform.FindChild("GetBtn"), (obj) =>
            {
                m_gotBtn = obj;
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData() {text = ConvertDataMgr.GetTextByID("359", string.Empty) });
            });
        }

        public override void InitData(IData data)
        {
            UIHelper.SetActive(true, gameObject);
            m_shopHomeData = data as ShopHomeDataUI;
            m_shopVO = m_shopHomeData.shopVO;
            // Both records share the same resId: ResVO gives the art and text ids, and HomeThemeVO
            // gives the isOpen flag used for graying and for choosing the button.
            ResVO res_vo = DataBase.GetData<ResVO>(m_shopVO.resId);
            HomeThemeVO theme_vo = DataBase.GetData<HomeThemeVO>(m_shopVO.resId);
            // 卡片
            CommonDataMgr.GetBundlePrefab(res_vo.bundle, res_vo.prefab1, obj =>
            {
                // This runs after the card has loaded; when the theme is closed, the new copy
                // takes the shared gray material held by UI_ShopProxy.
                if (m_itemParentTrans != null)
                {
                    GameObject copyObj = UGUItools.CreateCompByPrefab(obj, m_itemParentTrans.gameObject);
                    if (theme_vo.isOpen == 0)
                    {
                        copyObj.GetComponent<Image>().material = UI_ShopProxy._grayMat;
                    }
                }
                    
            });
            // 背景
            CommonDataMgr.createPrefab(m_bgParentTrans.gameObject, res_vo.bundle, res_vo.prefab2);
            string sale = m_shopVO.factor;
            m_saleTex.text = string.Format("<color=#FFFF00FF>SALE</color>\n<color=#FFFFFFFF>{0}%</color>", sale);
            m_titleTex.text = ConvertDataMgr.GetTextByID(res_vo.name.ToString());
            cost = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(m_shopVO.saleCost), '^');
            // The badge shows only when factor is non-empty, and the closed-theme branch below
            // hides it again.
            UIHelper.SetActive(string.IsNullOrEmpty(sale) ? false : true, m_saleTrans.gameObject);
            m_descTex.text = ConvertDataMgr.GetTextByID(res_vo.name1.ToString());
            m_priceTex.text = cost[1].ToString();
            // 是否开放 改变颜色;
            if (theme_vo.isOpen == 0)
            {
                // Closed theme: the price and sale badge are hidden, the tip is shown with a
                // recolored outline, and the can't-buy button is the only button left active.
                UIHelper.SetActive(false, m_buyBtn, m_priceTex.gameObject, m_saleTrans.gameObject);
                m_tipTex.text = ConvertDataMgr.GetTextByID("1249");
                m_tipTex.GetComponent<Outline>().effectColor = new Color32(145,184,67,255);
                UIHelper.SetActive(true, m_tipTex.gameObject);
                UIHelper.SetActive(true, m_CanNotBuyBtn);
                UIHelper.SetActive(false, m_buyBtn, m_gotBtn);
            }
            else
            {
                m_tipTex.text = string.Empty;
                UIHelper.SetActive(true, m_priceTex.gameObject);
                // Open theme: the tip is cleared, the price stays visible, and isGet chooses
                // between the got button and the buy button.
                if(m_shopHomeData.isGet)
                {
                    UIHelper.SetActive(false, m_buyBtn, m_CanNotBuyBtn);
                    UIHelper.SetActive(true, m_gotBtn);
                }
                else
                {
                    UIHelper.SetActive(false, m_CanNotBuyBtn, m_gotBtn);
                    UIHelper.SetActive(true, m_buyBtn);
                }
            }



        }

        /// <summary>
        /// Only the buy button reacts, and an owned entry sends nothing; the payload is the shop id
        /// as an int, the cost type, the cost amount and the HomeTitle buy type.
        /// </summary>
        private void handleClick(GameObject go)
        {
            if( go == m_buyBtn)
            {
                if (!m_shopHomeData.isGet)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.ShopClickBuyBtn.ToString(),
                      new object[] { Convert.ToInt32(m_shopVO.id), cost[0], cost[1], Enum_BuyType.HomeTitle }));
                }
            }
        }
        
       

        protected override void GameStart()
        {
            UIHelper.OnClick(new VoidDelegate(handleClick), m_buyBtn.gameObject);
        }

        protected override void GameOnDestroy()
        {
        }

        protected override void GameUpdate()
        { }

    }

    /// <summary>
    /// Input for InitData, built by UI_ShopProxy.initHomeShopData, which sets isSale to true for
    /// every entry and sets isGet when the entry's resId is among the owned theme ids.
    /// </summary>
    public class ShopHomeDataUI : IData
    {
        public ShopVO shopVO;
        public bool isSale;
        public bool isGet;
    }
}
