/*
 * Draws one cloth entry in the shop's layout list and keeps its selected look in step with the
 * shared selection. The layout passes a ShopClothData to TryRefreshUI. ItemDataChange compares it
 * with the previous data and flags whether the star count or the effects value changed, so the
 * star background and light effect are rebuilt only when needed. TryFillData draws only after
 * GameAwake has cached the child references and while data is pending, so data that arrives before
 * or after awake is drawn. Clicking the item or its buy button writes UI_ShopProxy.selectClothID
 * and broadcasts UIShop_ChangeClothItemSelectState, and each listening item then re-checks whether
 * it is the selected one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using proto;

namespace melbeVo
{
    /// <summary>
    /// Binds the cloth item view to its data type so the generic layout group can create and
    /// refresh these items.
    /// </summary>
    public class UI_ShopClothLayout : JLayoutGroup<UI_ShopClothItem, UI_ShopClothItem.ShopClothData> { }


    public class UI_ShopClothItem : JLayoutItem
    {
        /// <summary>
        /// Holds everything one entry needs: the shop row, the cloth row and the count passed in as
        /// has_num.
        /// </summary>
        public class ShopClothData : IJLayoutItemData
        {
            public ShopVO shopVo;
            public ClothVO clothVo;
            public int hasNum;

            public ShopClothData(ShopVO shop_vo, ClothVO cloth_vo, int has_num)
            {
                shopVo = shop_vo;
                clothVo = cloth_vo;
                hasNum = has_num;
            }
        }

        private Text name2Tex;

        private GameObject buyBtn;

        private Transform parentTrans;

        private Text buyNumTex;

        private GameObject selectBGGo;

        private Transform starTrans;

        private Transform _lightParent;

        private bool _awaked;

        private ShopClothData _data;

        private bool isDataDirty = false;

        private ItemDataChange _change = new ItemDataChange();

        /// <summary>
        /// Keeps the change flags from the last Diff call, so TryFillData can tell which costly
        /// parts to rebuild.
        /// </summary>
        public class ItemDataChange
        {
            public bool starNumChanged = false;
            public bool isEffectsChanged = false;
            public ShopClothData Diff(ShopClothData oriD, ShopClothData newD)
            {
                // On the first fill oriD is null, so both flags are true and stars and effects are
                // drawn in full. After that they are redrawn only when ValDiff reports a
                // difference.
                starNumChanged = oriD == null || ValDiff(oriD.clothVo.star, newD.clothVo.star);
                isEffectsChanged = oriD == null || ValDiff(oriD.clothVo.isEffects, newD.clothVo.isEffects);
                return newD;
            }
        }

        protected override void GameAwake()
        {
            name2Tex = transform.FindChild("name2").GetComponent<Text>();
            buyBtn = transform.FindChild("buyBtn").gameObject;
            selectBGGo = transform.FindChild("select").gameObject;
            parentTrans = transform.FindChild("parent");
            buyNumTex = buyBtn.transform.FindChild("num").GetComponent<Text>();
            starTrans = transform.Find("bgParent");
            _lightParent = transform.FindChild("lightParent");

            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClicked += handleClick;
            UnityEngine.UI.Button btn = buyBtn.GetComponent<UnityEngine.UI.Button>();
            btn.onClick.AddListener(handleBtn);

            // Every item listens for selection changes. The same handler is removed in
            // GameOnDestroy, so the two calls must stay paired.
            facade.AddEvent(Event_Enum.UIShop_ChangeClothItemSelectState.ToString(), EventChangeClothItemSelectState);

            _awaked = true;

            TryFillData();
        }

        public override void TryRefreshUI(IJLayoutItemData data)
        {
            // Diff returns the new data, so _data always becomes the latest value, while the
            // change flags stay in _change for TryFillData.
            _data = _change.Diff(_data, data as ShopClothData);
            isDataDirty = true;
            TryFillData();
        }

        protected override void GameStart()
        {


        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UIShop_ChangeClothItemSelectState.ToString(), EventChangeClothItemSelectState);
        }

        private void TryFillData()
        {
            // Skips drawing until awake has cached the children and new data has arrived.
            // Whichever of GameAwake and TryRefreshUI comes second does the draw.
            if (!_awaked || !isDataDirty) return;

            // The GameObject is renamed to the shop id.
            name = _data.shopVo.id;

            selectBGGo.gameObject.SetActive(_data.clothVo.id.Equals(TUIShopProxy.selectClothID));

            // Each star object made by the helper is resized to 144 by 224 in the callback.
            if (_change.starNumChanged)
                UIHelper.SetItemBGStars(starTrans, _data.clothVo.star, Enum_StarType.Prefab2, (obj) =>
                {
                    RectTransform objr = obj.GetComponent<RectTransform>();
                    if (objr != null)
                    {
                        objr.sizeDelta = new Vector2(144, 224);
                    }
                });

            ResVO resVO = DataBase.GetData<ResVO>(_data.shopVo.resId);

            name2Tex.text = ConvertDataMgr.GetTextByID(resVO.name.ToString(), string.Empty);

            // If saleCost does not parse to a Res, the price text is left as it was.
            Res res = UIHelper.String2Res(_data.shopVo.saleCost);

            if (res != null)
            {
                buyNumTex.text = res.amount.ToString();
            }

            // The cloth prefab arrives through a callback. The parent is checked again before the
            // clone because it is used later.
            UGUItools.LoadAssetByAssetBundle<GameObject>(resVO.bundle, resVO.prefab1,
                (obj) =>
                {
                    if (parentTrans != null)
                        UIHelper.CloneGo(parentTrans, obj, 1, true, false, true);
                });
            // An isEffects of 0 hides the light and uses a brown name colour. Any other value
            // loads the light prefab into _lightParent and uses a red name colour.
            if (_change.isEffectsChanged)
            {
                if (_data.clothVo.isEffects == 0)
                {
                    _lightParent.gameObject.SetActive(false);
                    name2Tex.color = new Color32(127, 89, 76, 255);
                }
                else
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Item_ShopCloth_Light_prf", (obj) =>
                    {
                        if (_lightParent != null)
                        {
                            UIHelper.CloneGo(_lightParent, obj, 1, true, false, true);
                            _lightParent.gameObject.SetActive(true);
                        }
                    });
                    name2Tex.color = new Color32(209, 75, 44, 255);
                }
            }
            // Clearing the flag means a later call draws nothing until TryRefreshUI supplies data
            // again.
            isDataDirty = false;
        }

        /// <summary>
        /// Returns true in every case. Items not yet awake or still without data ignore the event.
        /// </summary>
        private bool EventChangeClothItemSelectState(object[] args)
        {
            if (!_awaked || _data == null) return true;
            selectBGGo.gameObject.SetActive(_data.clothVo.id.Equals(TUIShopProxy.selectClothID));
            return true;
        }

        private UI_ShopProxy _tUIShopProxy;

        /// <summary>
        /// Looks the shop proxy up through the facade on first use and caches it.
        /// </summary>
        private UI_ShopProxy TUIShopProxy { get { if (_tUIShopProxy == null) { _tUIShopProxy = (UI_ShopProxy)facade.GetProxy(UI_ShopCommand.NAME); } return _tUIShopProxy; } }

        /// <summary>
        /// The buy button always requests the detail view and reports the click. It changes the
        /// shared selection and broadcasts only when this cloth is not already selected.
        /// </summary>
        private void handleBtn()
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu, null);
            facade.DispatchEvent(new GameEvent(Event_Enum.Shop_ShowPropDetial.ToString(), _data.shopVo.id, Enum_propType.Cloth));
            facade.DispatchEvent(new GameEvent(Event_Enum.ClickClothItem.ToString(), _data, _data.clothVo));
            if (!_data.clothVo.id.Equals(TUIShopProxy.selectClothID))
            {
                TUIShopProxy.selectClothID = _data.clothVo.id;
                facade.DispatchEvent(new GameEvent(Event_Enum.UIShop_ChangeClothItemSelectState.ToString()));
            }
        }

        private void handleClick(GameObject go)
        {
            // Reacts only when the clicked object is this item and it is not already selected, so
            // a repeated click on the selected item does nothing.
            if ((go == gameObject) && (!_data.clothVo.id.Equals(TUIShopProxy.selectClothID)))
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.xuanzhong, null);
                facade.DispatchEvent(new GameEvent(Event_Enum.ClickClothItem.ToString(), _data, _data.clothVo));
                TUIShopProxy.selectClothID = _data.clothVo.id;
                facade.DispatchEvent(new GameEvent(Event_Enum.UIShop_ChangeClothItemSelectState.ToString()));
            }
        }
    }
}
