/*
 * Shows one shop tile in one of two modes chosen by Enum_ShopItemType: a grade-shop box filled by
 * InitBoxData from a GradeShopData, or a card offer filled by InitCardData from a ShopMotionGoods.
 * Both paths store their input and call createItemByType, which loads the matching art, sets the
 * title, derives the two-element cost and fills the nested buy button. Tapping the tile dispatches
 * either a box-click event or a card-detail event. The buy button's handleBtn dispatches either
 * the box event or, for cards still in stock, a purchase event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using proto;
namespace melbeVo
{
    public class UI_ShopItem : ViewBasic
    {
        private Text name2Tex;
        private Text boxDescTex;
        private GameObject buyBtn;
        private Transform parentTrans;
        private GameObject m_notInUseGO;//卡包不开放提示
        private Text m_notInTex;

        private ShopVO shopVO;
        private GradeShopData gradeShopData;
        private ShopMotionGoods motionGood;
        private Enum_ShopItemType shopItemType = Enum_ShopItemType.FromBox;

        /// <summary>
        /// Holds the resource type, then the amount. Box mode parses it from saleCost, card mode
        /// copies it from the goods price, and the buy button shows both values.
        /// </summary>
        private int[] cost = new int[2];//花费物质的type 数量
        /// <summary>
        /// The box model currently shown. Keeping it means showing the same box again only restarts
        /// its rotation instead of reloading it.
        /// </summary>
        private GameObject _box_go = null;
        protected override void GameAwake()
        {
            boxDescTex = transform.FindChild("bg/desc").GetComponent<Text>();
            name2Tex = transform.FindChild("bg/name2").GetComponent<Text>();
            m_notInUseGO=transform.FindChild("bg/notInUse").gameObject;
            m_notInTex = m_notInUseGO.transform.FindChild("desc").GetComponent<Text>();
            parentTrans = transform.FindChild("bg/parent");//卡包parent
            // The whole tile acts as a button; handleClick compares the sender with gameObject to
            // tell a tile tap apart from other senders.
            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked += handleClick;
        }

      

        /// <summary>
        /// Set as the buy button's click event in createItemByType. A card purchase is sent only
        /// while motionGood.count is above zero, and it carries the shop id, cost type and amount,
        /// all as ints.
        /// </summary>
        private void handleBtn(GameObject go)
        {
            if (shopItemType == Enum_ShopItemType.FromBox)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ClickShopBoxItem.ToString(), gradeShopData));
            }
            else if (shopItemType == Enum_ShopItemType.FromMotion)
            {
                if (motionGood.count > 0)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.ShopClickBuyBtn.ToString(),
                        new object[] {Convert.ToInt32(shopVO.id),Convert.ToInt32(cost[0]),Convert.ToInt32( cost[1]) }));
                }
            }
        }
        /// <summary>
        /// A tile tap in box mode forwards the GradeShopData; in any other mode it forwards the
        /// ShopMotionGoods for the detail view.
        /// </summary>
        private void handleClick(GameObject go)
        {
            if (go == gameObject)
            {
                if (shopItemType == Enum_ShopItemType.FromBox)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.ClickShopBoxItem.ToString(), gradeShopData));
                }
                else
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.ShowShopCardDetial.ToString(), motionGood));
                }
            }
            else if (go == this.buyBtn)
            {
                
            }
        }
        public void InitBoxData(Enum_ShopItemType shop_item_type, GradeShopData _shop_data)
        {
            gradeShopData = _shop_data;
            shopItemType = shop_item_type;
            shopVO = _shop_data.shopVO;
            createItemByType();
            // An entry that needs exactly the next arena grade is not claimable yet. Its buy
            // button is hidden and the lock hint shows index+1, so an entry at position 2 of the
            // grade list displays 3.
            if (_shop_data.isCanGet)
            {
                UIHelper.SetActive(true, buyBtn);
                UIHelper.SetActive(false, m_notInUseGO);
            }
            else
            {
                UIHelper.SetActive(false, buyBtn);
                UIHelper.SetActive(true, m_notInUseGO);
                m_notInTex.text = ConvertDataMgr.GetTextByID("1225",(_shop_data.index+1).ToString());
            }
        }

        public void InitCardData(Enum_ShopItemType shop_item_type, ShopMotionGoods _shop)
        {
            motionGood = _shop;
            shopItemType = shop_item_type;
            // A card offer carries only ids, so the shop record is looked up by the goods id
            // before the tile is built.
            shopVO = DataBase.GetData<ShopVO>(_shop.id.ToString());
            createItemByType();
        }
        private GameProxy gameProxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }
        /// <summary>
        /// 根据不同的Enum_ShopItemType创建Item
        /// </summary>
        private void createItemByType()
        {
            if (shopItemType == Enum_ShopItemType.FromBox)//创建卡包
            {
                ResVO res_vo = DataBase.GetData<ResVO>(shopVO.resId.ToString());
                name2Tex.text = ConvertDataMgr.GetTextByID(res_vo.name.ToString());
                // costNumber is also used as a PvpVO id, and the box description text id is read
                // from that record.
                int cost_num = shopVO.costNumber;//shopCost3102里的number 对应pvp3001的id
                boxDescTex.text = ConvertDataMgr.GetTextByID(DataBase.GetData<PvpVO>(cost_num.ToString()).boxDesc);
                UIHelper.SetActive(true, gameObject, parentTrans.gameObject);
                // Rebuilds only when there is no box yet or the current box's name differs from
                // the wanted prefab. Old children are destroyed first, so only one box sits under
                // the parent.
                if (_box_go == null || !_box_go.name.Equals(res_vo.prefab1))
                {
                    UIHelper.DestroyAllChildren(parentTrans);
                    CommonDataMgr.createPrefab(parentTrans.gameObject, res_vo.bundle, res_vo.prefab1, (obj) =>
                    {
                        _box_go = obj;
                        // The loaded box is made static and normalized: its Animator is disabled,
                        // its local scale, position and rotation are reset, and its layer becomes
                        // UIPet. RollBox then spins it about the up axis.
                        Animator animator = obj.GetComponent<Animator>();
                        if (animator != null)
                        {
                            animator.enabled = false;
                        }
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        UIHelper.ChangeLayer(Convert.ToInt32(Enum_Layer.UIPet), obj);
                        UIHelper.SetActive(true, obj.gameObject);
                        StartCoroutine(UIHelper.RollBox(obj.transform, obj.transform.localEulerAngles, Vector3.up));
                        melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(obj);
                    },true);
                }
                else
                {
                    StartCoroutine(UIHelper.RollBox(_box_go.transform, _box_go.transform.localEulerAngles, Vector3.up));
                }
                cost = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(shopVO.saleCost), '^');
            }
            else//创建卡片
            {
                // Card lookup chain: goods id to ResVO, then PetMotionVO by the same id, then
                // PetVO through type1 and ParamVO through actionStar. The title becomes the pet
                // name and the star name joined by a dot.
                ResVO res_vo = DataBase.GetData<ResVO>(motionGood.goods.ToString());
				PetMotionVO motion_vo = DataBase.GetData<PetMotionVO>(res_vo.id);//任务卡片类型表
                PetVO _pet = DataBase.GetData<PetVO>(motion_vo.type1.ToString());
                ParamVO _star = DataBase.GetData<ParamVO>(motion_vo.actionStar.ToString());
                
				name2Tex.text = string.Format("{0}.{1}", ConvertDataMgr.GetTextByID(_pet.name9.ToString()), ConvertDataMgr.GetTextByID(_star.name9));
				CommonDataMgr.createPrefab(parentTrans.gameObject, Enum_Bundle.ui_bundle.ToString(), "UI_ActionItem", (obj) =>
                {
                    UI_ActionItem _action_item = obj.AddComponent<UI_ActionItem>();
					int _motion_id = Convert.ToInt32(motion_vo.id);
                    // The action card's data is built from the motion id in the table plus the
                    // offer's amount and level.
                    ActionItemData item_data = ConvertDataMgr.InitOneActionInBattleReady((uint)_motion_id, motionGood.amount, motionGood.lev);
                    _action_item.InitDataForUpdate(item_data,Enum_enterActionDetial.FromShop);
                }
                ,true);
                Res _price = motionGood.price;
                cost[0] = (int)_price.id;
                cost[1] = _price.amount;
            }
            
            // Runs in both modes after cost is set. The lambda reads cost when the nested button
            // arrives, so the button shows cost[1] as its number and uses cost[0] as its icon id.
            PrefabInPrefab.GetChild(transform.FindChild("bg/buyBtn"), (obj)=>
            {
                this.buyBtn = obj;
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = handleBtn,
                    text = ConvertDataMgr.GetTextByID("266"),
                    num = cost[1].ToString(),
                    iconID = cost[0].ToString()
                });
            });
        }

        protected override void GameStart()
        {
            
        }

        protected override void GameOnDestroy()
        {
        }

        protected override void GameUpdate()
        { }

    }

}
