/*
 * Shows one feed or cookie offer in the raise shop. InitShopRaiseData takes a ShopVO, parses its
 * cost, chooses a prop type and a star count, and loads the item model and the currency icon under
 * their parents. GameStart hooks a tile click that selects the item, and a buy-button click that
 * also requests the prop detail.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace melbeVo
{
    public class UI_ShopRaiseItem : ViewBasic
    {
        private GameObject itemParent;
        private GameObject buyBtn;
        private GameObject selectGO;
        private GameObject BuyTypeParent;
        private Text num;
        private Transform StarTrans;
        /// <summary>
        /// Star count of the last background built; -1 forces a build on the first init.
        /// </summary>
        private int last_star_num = -1;
        private Enum_propType m_propType;
        public string resID;

        private ShopVO shopVO;

        //花费物质的type 数量
        private int[] cost;
        private RectTransform bgStarTrans;
        protected override void GameAwake()
        {
            initUI();
        }

        private void initUI()
        {
            itemParent = transform.FindChild("itemParent").gameObject;
            buyBtn = transform.FindChild("BuyBtn").gameObject;
            selectGO = buyBtn.transform.FindChild("select").gameObject;
            BuyTypeParent = buyBtn.transform.FindChild("iconParent").gameObject;
            num = buyBtn.transform.FindChild("num").GetComponent<Text>();
            StarTrans = transform.FindChild("bgParent");

            UIHelper.SetActive(true,gameObject);
        }

        public void IsShowSelect(bool is_select)
        {
            UIHelper.SetActive(is_select, selectGO);
        }

        /// <summary>
        /// Buy button: plays the button sound, marks the tile selected, then sends the selection
        /// event and the prop-detail event with the shop id and prop type.
        /// </summary>
        private void handleBtn(GameObject go)
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
            IsShowSelect(true);
            facade.DispatchEvent(new GameEvent(Event_Enum.ClickShopRaiseItem.ToString(),shopVO));
            facade.DispatchEvent(new GameEvent(Event_Enum.Shop_ShowPropDetial.ToString(), shopVO.id, m_propType));
        }
        /// <summary>
        /// A tile tap selects the item with a different sound and sends only the selection event.
        /// </summary>
        private void handleClick(GameObject go)
        {
            if (go == gameObject)
            {
                IsShowSelect(true);
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.xuanzhong);
                facade.DispatchEvent(new GameEvent(Event_Enum.ClickShopRaiseItem.ToString(), shopVO));
            }
        }
        public void InitShopRaiseData(ShopVO _shop_vo)
        {
            // Resolves the children again, so the references are set here even when this runs
            // ahead of GameAwake.
            initUI();
            resID = _shop_vo.resId;
            this.shopVO = _shop_vo;
            // The GameObject is renamed to the shop id.
            name = _shop_vo.id;
            cost = UIHelper.StringToTArray<int>(UIHelper.GetTrimString(shopVO.saleCost), '^');//根据^->. 分割
            // cost[0] is the spent resource's id, so its ResVO gives the currency icon prefab;
            // cost[1] becomes the price text.
            ResVO buy_res = DataBase.GetData<ResVO>(cost[0].ToString());
            

            ResVO itemRes = DataBase.GetData<ResVO>(_shop_vo.resId);
            num.text = cost[1].ToString();

            int star_num = 0;
            // Shop type 8 entries are cookies whose star count comes from factor; all other
            // entries are feeds whose star count comes from FeedVO.starLevel.
            if (_shop_vo.shopType == 8)//月饼、代销
            {
                m_propType = Enum_propType.cookie;
                star_num = Convert.ToInt32(_shop_vo.factor);
            }
            else
            {
                m_propType = Enum_propType.Feed;
                FeedVO food_vo = DataBase.GetData<FeedVO>(shopVO.resId);//取出具体的食物数据
                star_num = food_vo.starLevel;
            }
            
            //根据自己表格里的结果设置星级
            if (last_star_num != star_num)
            {
                // The star background is rebuilt only when the count changes. Otherwise the
                // existing one is just resized to 144x200, which needs an earlier build to have
                // completed.
                UIHelper.SetItemBGStars(StarTrans, star_num, Enum_StarType.Prefab1, obj =>
                {
                    last_star_num = star_num;
                    bgStarTrans = obj.GetComponent<RectTransform>();
                    bgStarTrans.sizeDelta = new Vector2(144, 200);
                });
            }
            else
            {
                bgStarTrans.sizeDelta = new Vector2(144, 200);
            }

            //道具预制
            UGUItools.LoadAssetByAssetBundle<GameObject>(itemRes.bundle, itemRes.prefab1, obj =>
            {
                   // The null checks skip cloning when the parent is gone before the asynchronous
                   // load finishes.
                   if (itemParent != null)
                   {
                       UIHelper.CloneGo(itemParent.transform, obj);
                   }
            });

            //购买物品预制
            UGUItools.LoadAssetByAssetBundle<GameObject>(buy_res.bundle, buy_res.prefab1,
                obj =>
                {
                    if (BuyTypeParent != null)
                    {
                        UIHelper.CloneGo(BuyTypeParent.transform, obj);
                    }
                }
               );
        }

        private GameProxy gameProxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }
        protected override void GameStart()
        {
            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClicked += handleClick;
            UGUIBtnListener.Get2(buyBtn, false, handleBtn);
        }

        protected override void GameOnDestroy()
        {
        }

        protected override void GameUpdate()
        { }

    }

}
