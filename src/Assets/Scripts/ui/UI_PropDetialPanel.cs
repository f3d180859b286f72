/*
 * Shows the detail popup for a shop item. InitData reads a PropItemDataUI, parses shopVO.saleCost
 * into a currency id and an amount, fills the buy button, loads a UI_PropItem preview into Parent,
 * and then shows either the clothing suit section or the prop description section, recording a buy
 * type for the types it handles. Clicks go through handleClick, which plays the closeUI animation
 * first. For the buy button the callback then sends the purchase with CommonDataMgr.Buy and
 * dispatches ShopClickBuyBtn with the same parsed price. The shape of saleCost and the order of
 * the suit's cloth ids decide what the buttons and the slots show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_PropDetialPanel : UI_CommonAni
    {
        /// <summary>
        /// 最大内容框
        /// </summary>
        private Transform m_contentTrans;
        /// <summary>
        /// 物品名称文本
        /// </summary>
        private Text m_nameTex;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        private GameObject m_closeBtn;
        /// <summary>
        /// 购买按钮游戏对象
        /// </summary>
        private Transform m_buyParentTrans;
        /// <summary>
        /// 购买按钮
        /// </summary>
        private GameObject m_buyBtn;
        /// <summary>
        /// 父容器
        /// </summary>
        private Transform m_parentTrans;

        /// <summary>
        /// 装扮标签
        /// </summary>
        private Transform m_clothDetialTrans;
        /// <summary>
        /// 套装文字
        /// </summary>
        private Text m_clothSuitTex;
        /// <summary>
        /// 加成文字
        /// </summary>
        private Text m_clothRateTex;
        /// <summary>
        /// The three slots list up to three suit pieces in the order of the suit's clothId list.
        /// </summary>
        private Text m_clothHeadTex;
        private Text m_clothFaceTex;
        private Text m_clothBodyTex;

        /// <summary>
        /// 道具标签的父容器
        /// </summary>
        private Transform m_propDetialTrans;
        /// <summary>
        /// desc1 gets the item's secondary name for Feed or fixed text for cookie, and desc2 gets
        /// the effect line.
        /// </summary>
        private Text m_propDesc1Tex;
        private Text m_propDesc2Tex;

        private PropItemDataUI m_propData;
        /// <summary>
        /// Holds the saleCost split on '^': [0] is the currency id, used as the icon and the
        /// buy_type, and [1] is the amount.
        /// </summary>
        private int[] price_data;
        /// <summary>
        /// Set in InitData only for Cloth (Cloth), Feed (Clean) and cookie (Cookie), and sent with
        /// ShopClickBuyBtn.
        /// </summary>
        Enum_BuyType _buy_type = Enum_BuyType.Null;
        protected override void GameAwake()
        {
            // The base call has to run first because it sets m_uiTrans and m_maskBtn, which the
            // lookups below use.
            base.GameAwake();

            m_contentTrans = m_uiTrans.FindChild("Content");
            m_nameTex = m_contentTrans.FindChild("Name").GetComponent<Text>();
            m_closeBtn = m_contentTrans.FindChild("CloseBtn/CloseBtn").gameObject;

            m_buyParentTrans = m_contentTrans.FindChild("Buy");
            m_parentTrans = m_contentTrans.FindChild("Parent");

            m_clothDetialTrans = m_contentTrans.FindChild("Suit");
            m_clothSuitTex = m_clothDetialTrans.FindChild("SuitDes").GetComponent<Text>();
            m_clothRateTex = m_clothDetialTrans.FindChild("SuitDes2").GetComponent<Text>();
            m_clothHeadTex = m_clothDetialTrans.FindChild("Head").GetComponent<Text>();
            m_clothFaceTex = m_clothDetialTrans.FindChild("Face").GetComponent<Text>();
            m_clothBodyTex = m_clothDetialTrans.FindChild("Body").GetComponent<Text>();

            m_propDetialTrans = m_contentTrans.FindChild("propDetial");
            m_propDesc1Tex = m_propDetialTrans.FindChild("desc1").GetComponent<Text>();
            m_propDesc2Tex = m_propDetialTrans.FindChild("desc2").GetComponent<Text>();

            // Registers clicks for the close button and the mask; InitData registers clicks again
            // for close, buy and the panel root.
            UIHelper.OnClick(handleClick, m_closeBtn, m_maskBtn);
        }
        protected override void GameStart()
        {

        }

        /// <summary>
        /// 初始化描述
        /// </summary>
        /// <returns></returns>
        private string InitDesc()
        {
            // Builds a one-line effect text by type: cookie uses text 270, Feed gives the food
            // name and value1 as a green percent, Cloth gives text 757 and attributePool as a
            // percent, and any other type gives an empty string. Example: a food name "X" with
            // value1 15 gives "X+<color=#5cc786>15%</color>".
            string _desc = string.Empty;
            if (m_propData.propType == Enum_propType.cookie)
            {
                _desc = string.Format("<color=#5cc786>{0}</color>", ConvertDataMgr.GetTextByID("270"));
            }
            else if (m_propData.propType == Enum_propType.Feed)
            {
                FeedVO _feedVO = DataBase.GetData<FeedVO>(m_propData.resVO.id);
                ResVO _foodVO = DataBase.GetData<ResVO>(_feedVO.relationId.ToString());
                _desc = string.Format("{0}+<color=#5cc786>{1}%</color>", ConvertDataMgr.GetTextByID(_foodVO.name.ToString()), _feedVO.value1);
            }
            else if (m_propData.propType == Enum_propType.Cloth)
            {
                ClothVO _clothVO = DataBase.GetData<ClothVO>(m_propData.resVO.id);
                _desc = string.Format("{0}+<color=#5cc786>{1}%</color>", ConvertDataMgr.GetTextByID("757"), _clothVO.attributePool);
            }

            return _desc;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="data"></param>
        public override void InitData(IData data)
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            // The panel is activated before it is filled; a data object that is not a
            // PropItemDataUI leaves it active but unchanged.
            UIHelper.SetActive(true, gameObject);
            m_propData = data as PropItemDataUI;
            if (m_propData != null)
            {
                m_nameTex.text = ConvertDataMgr.GetTextByID(m_propData.resVO.name.ToString());

                // Example: saleCost " 2^300 " is trimmed and split into [2, 300], so the button
                // shows icon "2" and number "300".
                price_data = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(m_propData.shopVO.saleCost), '^');
                //初始化按钮
                PrefabInPrefab.GetChild(m_buyParentTrans, (obj) =>
                {
                    // m_buyBtn is assigned inside this callback, and handleClick compares against
                    // it.
                    m_buyBtn = obj;
                    UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                    {
                        //粘贴时删除了"×"要用相应数值担当×
                        num = price_data[1].ToString(),
                        //对应文字
                        text = ConvertDataMgr.GetTextByID("266"),
                        //货币ID
                        iconID = price_data[0].ToString(),
                        clickEvent = handleClick
                    });
                });



                //父容器
                CommonDataMgr.GetBundlePrefab("ui_bundle", "UI_PropItem", (obj) =>
                {
                    // Old children are cleared before the new preview is created, so reopening the
                    // panel shows one item rather than piling them up.
                    UIHelper.DestroyAllChildren(m_parentTrans);
                    UI_PropItem _PropItemTemp = UGUItools.createCompByPrefab<UI_PropItem>(obj, m_parentTrans.gameObject, true, false);
                    _PropItemTemp.InitData(m_propData);
                });

                if (m_propData.propType == Enum_propType.Cloth)
                {
                    // For clothing the suit section replaces the prop description section.
                    _buy_type = Enum_BuyType.Cloth;
                    UIHelper.SetActive(true, m_clothDetialTrans.gameObject);
                    UIHelper.SetActive(false, m_propDetialTrans.gameObject);

                    ClothVO _clothVO = DataBase.GetData<ClothVO>(m_propData.resVO.id);
                    // suitId 0 takes the single-piece path: suit text 986, bonus "+0%", and the
                    // item's own name in the Head slot in orange (255,175,3), with the other slots
                    // blank.
                    if (_clothVO.suitId == 0)
                    {
                        m_clothSuitTex.text = ConvertDataMgr.GetTextByID("986");
                        m_clothRateTex.text = ConvertDataMgr.GetTextByID("341", "<color=#5cc786> +0%</color>");
                        m_clothHeadTex.text = ConvertDataMgr.GetTextByID(m_propData.resVO.name.ToString());
                        m_clothHeadTex.color = new Color32(255, 175, 3, 255);
                        m_clothBodyTex.text = string.Empty;
                        m_clothFaceTex.text = string.Empty;

                    }
                    else
                    {
                        SuitVO _suitVO = DataBase.GetData<SuitVO>(_clothVO.suitId.ToString());
                        // clothId is a comma list, for example "101,102,103" gives three ids for
                        // the Head, Face and Body slots.
                        int[] _clothIDs = UIHelper.StringToTArray<int>(_suitVO.clothId, ',');
                        // All slots are reset to grey (202,189,175) first, because the same Text
                        // objects are reused between calls and only the matching piece should stay
                        // orange.
                        m_clothHeadTex.color = new Color32(202, 189, 175, 255);
                        m_clothFaceTex.color = new Color32(202, 189, 175, 255);
                        m_clothBodyTex.color = new Color32(202, 189, 175, 255);

                        //部位衣服只有1件
                        if (_clothIDs.Length == 1)
                        {
                            // With a one-piece suit the slot shows the current item's name rather
                            // than looking up the id in the list.
                            m_clothHeadTex.text = ConvertDataMgr.GetTextByID(m_propData.resVO.name.ToString());
                            m_clothHeadTex.color = new Color32(255, 175, 3, 255);
                            m_clothFaceTex.text = string.Empty;
                            m_clothBodyTex.text = string.Empty;
                        }
                        //部位衣服只有2件
                        else if (_clothIDs.Length == 2)
                        {
                            m_clothHeadTex.text = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>(_clothIDs[0].ToString()).name.ToString());
                            m_clothFaceTex.text = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>(_clothIDs[1].ToString()).name.ToString());
                            m_clothBodyTex.text = string.Empty;

                            // resVO.id is converted to int for the comparison, and Convert.ToInt32
                            // throws FormatException if it is not numeric. Example: ids [101,102]
                            // with resVO.id "102" highlight the Face slot.
                            if (_clothIDs[0] == Convert.ToInt32(m_propData.resVO.id))
                            {
                                m_clothHeadTex.color = new Color32(255, 175, 3, 255);
                            }
                            else if (_clothIDs[1] == Convert.ToInt32(m_propData.resVO.id))
                            {
                                m_clothFaceTex.color = new Color32(255, 175, 3, 255);
                            }
                        }
                        //部位衣服只有3件
                        else if (_clothIDs.Length == 3)
                        {
                            m_clothHeadTex.text = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>(_clothIDs[0].ToString()).name.ToString());
                            m_clothFaceTex.text = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>(_clothIDs[1].ToString()).name.ToString());
                            m_clothBodyTex.text = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>(_clothIDs[2].ToString()).name.ToString());

                            if (_clothIDs[0] == Convert.ToInt32(m_propData.resVO.id))
                            {
                                m_clothHeadTex.color = new Color32(255, 175, 3, 255);
                            }
                            else if (_clothIDs[1] == Convert.ToInt32(m_propData.resVO.id))
                            {
                                m_clothFaceTex.color = new Color32(255, 175, 3, 255);
                            }
                            else if (_clothIDs[2] == Convert.ToInt32(m_propData.resVO.id))
                            {
                                m_clothBodyTex.color = new Color32(255, 175, 3, 255);
                            }
                        }

                        m_clothSuitTex.text = ConvertDataMgr.GetTextByID(_suitVO.name.ToString());
                        // Example: attributePool 10 fills text 341 with
                        // "<color=#5cc786>+10%</color>".
                        m_clothRateTex.text = ConvertDataMgr.GetTextByID("341", string.Format("<color=#5cc786>+{0}%</color>", _suitVO.attributePool));

                    }
                }
                else
                {
                    // Every non-clothing type shows the description section.
                    UIHelper.SetActive(true, m_propDetialTrans.gameObject);
                    UIHelper.SetActive(false, m_clothDetialTrans.gameObject);

                    if (m_propData.propType == Enum_propType.Feed)
                    {
                        // Feed items buy with Enum_BuyType.Clean.
                        _buy_type = Enum_BuyType.Clean;
                        //食物恢复效果的3种情况
                        FeedVO _feedVO = DataBase.GetData<FeedVO>(m_propData.resVO.id);
                        ResVO _foodVO = DataBase.GetData<ResVO>(_feedVO.relationId.ToString());
                        // Builds "FoodName,petExp" (for example "X,50") as the argument for text
                        // 87.
                        string _desc = string.Format("{0},{1}", ConvertDataMgr.GetTextByID(_foodVO.name.ToString()), _feedVO.petExp);
                        m_propDesc1Tex.text = ConvertDataMgr.GetTextByID(m_propData.resVO.name1.ToString());
                        m_propDesc2Tex.text = ConvertDataMgr.GetTextByID("87", _desc);
                    }
                    //饼干
                    else if (m_propData.propType == Enum_propType.cookie)
                    {
                        _buy_type = Enum_BuyType.Cookie;
                        m_propDesc1Tex.text = ConvertDataMgr.GetTextByID("35");
                        m_propDesc2Tex.text = ConvertDataMgr.GetTextByID("38");
                    }
                }

                // Clicks are registered again on every InitData, this time including the buy
                // button and the panel root itself.
                UIHelper.OnClick(handleClick, m_closeBtn.gameObject, m_buyBtn.gameObject, gameObject);
            }
        }

        private void handleClick(GameObject go)
        {
            // The clicked GameObject is matched by reference against the stored buttons and the
            // panel root.
            if (go == m_closeBtn)
            {
                closeUI(() => { UIHelper.SetActive(false, gameObject); });
            }
            else if (go == m_buyBtn)
            {
                // The purchase is sent only after the close animation's delay, inside the
                // callback.
                closeUI(() =>
                {
                    //向服务器发送购买请求
                    BuyData temp = new BuyData();
                    temp.goods_id = Convert.ToInt32(m_propData.shopVO.id);
                    // The currency id from saleCost serves as buy_type, and the amount as price;
                    // price_index is always 0 here.
                    temp.buy_type = price_data[0];
                    temp.price = price_data[1];
                    temp.price_index = 0;//价格信息索引
                    CommonDataMgr.Buy(temp);

                    // The event arguments are the goods id, currency id, amount, buy type and
                    // false, matching what was sent to CommonDataMgr.Buy.
                    facade.DispatchEvent(new GameEvent(Event_Enum.ShopClickBuyBtn.ToString(),
                        Convert.ToInt32(m_propData.shopVO.id), price_data[0], price_data[1], _buy_type, false));
                    UIHelper.SetActive(false, gameObject);
                });
            }
            else if (go == gameObject)
            {
                closeUI(() => { UIHelper.SetActive(false, gameObject); });
            }
        }


        protected override void GameOnDestroy()
        {
        }
        protected override void GameUpdate()
        {
        }
    }
}
