/*
 * A single cell in the combine grid, filled by the layout through TryRefreshUI. ItemDataChange
 * compares the old and new data so that the 3D item prefab and the star background are reloaded
 * only when they change. A cell with null info is an empty placeholder that opens the atlas
 * category panel. Otherwise it shows the name, the owned amount and a selection highlight.
 * Selection is shared through the proxy's selectItemId and the UICombine_SelectOneItem event,
 * which every cell receives. Data may arrive before GameAwake, so TryFillData waits for both.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 物品单元格
    /// </summary>
    public class UI_CombineItem : JLayoutItem
    {
        public class ItemDataChange
        {
            bool emptyChange = false;
            public bool itemChanged = false;
            public bool starChanged = false;
            /// <summary>
            /// Treats a first fill, or a switch between placeholder and real item, as a full change
            /// that sets both flags. Otherwise it compares the resource id and the star only when
            /// the new data has info. It returns newD so the caller can store it.
            /// </summary>
            public CombineItemInitData Diff(CombineItemInitData oriD, CombineItemInitData newD) {
                emptyChange = false;
                if (oriD == null) {
                    emptyChange = true;
                }else {
                    if(oriD._info == null && newD._info != null) {
                        emptyChange = true;
                    }else if(oriD._info != null && newD._info == null) {
                        emptyChange = true;
                    }
                }
                if (emptyChange) {
                    itemChanged = starChanged = true;
                }else {
                    if (newD._info != null) {
                        itemChanged = ValDiff(oriD._resVO.id, newD._resVO.id);
                        starChanged = ValDiff(oriD.GetStar(), newD.GetStar());
                    }
                }
                return newD;
            }
        }

        public class CombineItemInitData: IJLayoutItemData
        {
            public ResVO _resVO;

            public UI_CombineProxy.CombineType _combineType;
            public FurnitureVO _furnVO;
            public FeedVO _feedVO;
            public ClothVO _clothVO;
            public int _tabID;
            public UI_CombineProxy.CombineData _info;
            /// <summary>
            /// Null info builds a placeholder with only the type and tab set. Otherwise the ResVO
            /// and one type-specific VO are looked up under the same id string.
            /// </summary>
            public CombineItemInitData(UI_CombineProxy.CombineData info, UI_CombineProxy.CombineType ctype,int tabID)
            {
                _combineType = ctype;
                _info = info;
                _tabID = tabID;
                if (_info == null)
                    return;
                this._resVO = DataBase.GetData<ResVO>(_info.id.ToString());
                switch (_combineType)
                {
                    case UI_CombineProxy.CombineType.Cloth:
                        this._clothVO = DataBase.GetData<ClothVO>(_info.id.ToString());
                        break;
                    case UI_CombineProxy.CombineType.Furniture:
                        this._furnVO = DataBase.GetData<FurnitureVO>(_info.id.ToString());
                        break;
                    case UI_CombineProxy.CombineType.Food:
                    case UI_CombineProxy.CombineType.Water:
                    case UI_CombineProxy.CombineType.MoodClean:
                        this._feedVO = DataBase.GetData<FeedVO>(_info.id.ToString());
                        break;
                }
            }
            
            /// <summary>
            /// Returns 0 for a placeholder, the star field of the matching VO, or 1 when that VO
            /// was not found.
            /// </summary>
            public int GetStar()
            {
                if (_info == null) return 0;
                switch (_combineType)
                {
                    case UI_CombineProxy.CombineType.Cloth:
                        if (_clothVO != null) { 
                            return this._clothVO.star;
                        }
                        break;
                    case UI_CombineProxy.CombineType.Furniture:
                        if (_furnVO != null) { 
                            return this._furnVO.starLev;
                        }
                        break;
                    case UI_CombineProxy.CombineType.Food:
                    case UI_CombineProxy.CombineType.Water:
                    case UI_CombineProxy.CombineType.MoodClean:
                        if (_feedVO != null) { 
                            return this._feedVO.starLevel;
                        }
                        break;
                }
                return 1;
            }
            private int GetLev()
            {
                if (_info == null) return 0;
                switch (_combineType)
                {
                    case UI_CombineProxy.CombineType.Cloth:
                    case UI_CombineProxy.CombineType.Furniture:
                        return this._info.atlas.lev;
                }
                return 0;
            }
            /// <summary>
            /// Furniture scales its level score by the atlas rate and truncates it with an int
            /// cast; for example, 101 × 1.5 = 151.5 becomes 151. Other types call GetLevelNum with
            /// 2 in place of 1 and use no rate.
            /// </summary>
            public int GetScore() {
                if (_info == null) return 0;
                if (_combineType == UI_CombineProxy.CombineType.Furniture)
                {
                    int score = ConvertDataMgr.GetLevelNum(GetStar(), 1, 1, Enum_LevelDataType.Score);
                    // Uses _furnVO without a null check, unlike GetStar.
                    var fav = DataBase.GetData<FurnitureAtlasVO>(_furnVO.type.ToString());
                    score = (int)(score * System.Convert.ToDouble(fav.rate));
                    return score;
                }
                else {
                    return ConvertDataMgr.GetLevelNum(GetStar(), 1, 2, Enum_LevelDataType.Score);
                }
            }
        }
        Transform notEmpty;
        Transform bgParent;
        Transform itemParent;
        Text tname;
        Text tword;
        Transform select;
        Transform empty;


        bool _awaked;
        CombineItemInitData _data;
        

        /// <summary>
        /// Set by TryRefreshUI and cleared at the end of TryFillData, so a fill happens once per
        /// data update.
        /// </summary>
        bool isDataDirty;
        
        ItemDataChange _change = new ItemDataChange();

        protected override void GameAwake()
        {
            notEmpty = this.transform.FindChild("notEmpty");
            bgParent = notEmpty.FindChild("bgParent");
            itemParent = notEmpty.FindChild("itemParent");
            tname = notEmpty.FindChild("name").GetComponent<Text>();
            tword = notEmpty.FindChild("word").GetComponent<Text>();
            select = notEmpty.FindChild("Select");
            select.gameObject.SetActive(false);

            empty = this.transform.FindChild("empty");
            UGUIBtnListener.Get(this.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked += OnClickItem;
            facade.AddEvent(Event_Enum.UICombine_SelectOneItem.ToString(), EventSelectOneItem);
            facade.AddEvent(Event_Enum.GameGuider_OnReplacementOnClick.ToString(), EventOnReplacementOnClick);
            facade.AddEvent(Event_Enum.UICombine_AutoClickCombineItem.ToString(), EventAutoClickCombineItem);
            

            _awaked = true;
            // Handles data that arrived before awake; if none has arrived, isDataDirty is still
            // false and nothing is filled.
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
            facade.RemoveEvent(Event_Enum.UICombine_SelectOneItem.ToString(), EventSelectOneItem);
            facade.RemoveEvent(Event_Enum.GameGuider_OnReplacementOnClick.ToString(), EventOnReplacementOnClick);
            facade.RemoveEvent(Event_Enum.UICombine_AutoClickCombineItem.ToString(), EventAutoClickCombineItem);
        }
        
        public override void TryRefreshUI(IJLayoutItemData data) {
            var d = data as CombineItemInitData;
            _data = _change.Diff(_data, d);
            isDataDirty = true;
            TryFillData();
        }

        private void TryFillData() {
            if (!_awaked) return;
            if (!isDataDirty) return;
            // Reads _data._info directly, so this depends on TryRefreshUI having passed a non-null
            // CombineItemInitData.
            if (_data._info == null)
            {
                empty.gameObject.SetActive(true);
                notEmpty.gameObject.SetActive(false);
            }
            else
            {
                empty.gameObject.SetActive(false);
                notEmpty.gameObject.SetActive(true);
                select.gameObject.SetActive(TUICombineProxy.selectItemId == _data._info.id);
                this.name = this._data._resVO.id;
                if (_change.itemChanged) {
                    // Loaded asynchronously; the callback checks itemParent because the cell may
                    // be gone by the time the asset arrives.
                    UGUItools.LoadAssetByAssetBundle<GameObject>(this._data._resVO.bundle, this._data._resVO.prefab1,
                        (obj) =>
                        {
                            if (itemParent != null) {
                                var go = UIHelper.CloneGo(itemParent, obj, isParentDestroy: true);
                            }
                        }
                        );
                }
                if (_change.starChanged) {
                    // 背景 
                    var res = string.Format("UI_Item_ArchiveBG_0{0}_prf", this._data.GetStar());
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), res,
                        (obj) =>
                        {
                            if (bgParent != null) {
                                var go = UIHelper.CloneGo(bgParent, obj, isParentDestroy: true);
                                if (go != null) {
                                    var rt = go.transform as UnityEngine.RectTransform;
                                    rt.sizeDelta = new Vector2(178, 230);
                                }
                            }
                        }
                    );
                }
                tname.text = ConvertDataMgr.GetTextByID(_data._resVO.name.ToString());
                RefreshChangeData();
            }
            isDataDirty = false;
        }
        private void RefreshChangeData()
        {
            tword.text = string.Format("已拥有：{0}", _data._info.amt);
        }

        // 自动点击要合成的物品
        private bool EventAutoClickCombineItem(params object[] args) {
            // Placeholder cells ignore auto-click; a real cell clicks itself only when the id
            // matches its own.
            if (_data._info == null) return true;
            if (args == null || args.Length != 1) return true;
            var autoClickID = (uint)args[0];
            if (_data._info.id == autoClickID) {
                OnClickItem(null);
            }
            return true;
        }

        private bool EventOnReplacementOnClick(params object[] args) {
            if (_data._info == null) return true;
            // Reacts only for the cell with this exact resource id while the named guide is
            // active, then moves the guide on.
            if (_data._resVO.id.Equals("602401") && GameGuiderMgr.IsUIGameGuider("1007004")) {
                OnClickItem(null);
                UI_GameGuider.CheckUIGameGuider("10060");
            }
            return true;
        }

        private void OnClickItem(GameObject go)
        {
            if (_data == null) return;
            // Placeholder cells open the atlas category for their tab; types other than Furniture
            // and Cloth do nothing here.
            if (_data._info == null)
            {
                switch (_data._combineType)
                {
                    case UI_CombineProxy.CombineType.Furniture:
                        var cid = new RegisterCateInitData();
                        cid.atlasType = 1; // 装饰品
                        cid.tabID = _data._tabID;
                        cid.enterType = Enum_EnterAtlasType.FromMake;
                        UI_HouseAtlasCategoryMediator.ShowAtlasCategoryPanel(cid);
                        break;
                    case UI_CombineProxy.CombineType.Cloth:
                        var rcid = new RegisterCateInitData();
                        rcid.atlasType = 2; // 服装
                        rcid.tabID = _data._tabID;
                        rcid.enterType = Enum_EnterAtlasType.FromMake;
                        UI_HouseAtlasCategoryMediator.ShowAtlasCategoryPanel(rcid);
                        break;
                }
            }
            else
            {
                // Clicking the item that is already selected does nothing, so the tip is not
                // re-sent.
                if (TUICombineProxy.selectItemId == _data._info.id) return;
                facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_ShowOrHideTip.ToString(), true, _data));
                // Broadcast to every cell, each of which updates its own highlight.
                facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_SelectOneItem.ToString(), this._data._info.id));
            }
        }
        private bool EventSelectOneItem(params object[] args)
        {
            // Placeholder cells return before storing the id. Every other cell writes the same id
            // into the proxy, and an id of 0 clears all highlights.
            if (_data._info == null) return true;
            if (args == null || args.Length != 1) return true;
            TUICombineProxy.selectItemId = (uint)args[0];
            select.gameObject.SetActive(TUICombineProxy.selectItemId == _data._info.id);
            return true;
        }

        private UI_CombineProxy _uiCombineProxy = null;
        private UI_CombineProxy TUICombineProxy
        {
            get
            {
                if (_uiCombineProxy == null)
                {
                    _uiCombineProxy = (UI_CombineProxy)facade.GetProxy(UI_CombineCommand.NAME);
                }
                return _uiCombineProxy;
            }
        }
    }
}
