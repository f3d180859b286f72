/*
 * Drives one furniture cell in the room-editing list. A layout passes FurnItemInitData to
 * TryRefreshUI. ItemDataChange compares that data with the previous data to decide which visuals
 * need reloading. TryFillData applies the data only once GameAwake has cached the child
 * transforms. A click checks floor, stock and placement limits, then either opens a detail panel
 * or dispatches facade events that start placing the item. Facade events registered in GameAwake
 * and removed in GameOnDestroy toggle the highlight, refresh stock after a purchase and let a
 * guide step click the cell.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_FurnItem : JLayoutItem
    {
        /// <summary>
        /// Carries the furniture config row, the owned-furniture record and the number already
        /// placed. The constructor looks up the ResVO by _furn.id, so furn must not be null.
        /// </summary>
        public class FurnItemInitData : IJLayoutItemData
        {
            public FurnitureVO _vo;
            public proto.Furniture _furn;
            public ResVO _resVO;
            /// <summary>
            /// Count already placed, compared with _vo.setCntLimit by both the click checks and the
            /// count label.
            /// </summary>
            public int _setCnt;

            public FurnItemInitData(FurnitureVO vo, proto.Furniture furn,int setCnt)
            {
                _vo = vo;
                _furn = furn;
                _setCnt = setCnt;
                _resVO = DataBase.GetData<ResVO>(_furn.id.ToString());
            }
        }

        public class ItemDataChange
        {
            public bool itemChanged;
            public bool starChanged;

            public ItemDataChange()
            {
            }

            /// <summary>
            /// On the first fill oriD is null, so both flags become true and everything loads.
            /// After that, each flag is set only when the resource id or the star level differs. It
            /// returns newD, so the caller can diff and assign in one step.
            /// </summary>
            public FurnItemInitData Diff(FurnItemInitData oriD, FurnItemInitData newD)
            {
                this.itemChanged = ((oriD == null) || JLayoutItem.ValDiff<string>(oriD._resVO.id, newD._resVO.id));
                this.starChanged = ((oriD == null) || JLayoutItem.ValDiff<int>(oriD._vo.starLev, newD._vo.starLev));
                return newD;
            }
        }

        Transform bgParent;
        Transform itemParent;
        Transform select;

        Text tnum;
        Text tname;
        Text tword;

        Transform mask;
        Text maskWord;


        bool _awaked = false;
        FurnItemInitData _data = null;
        /// <summary>
        /// Holds data that arrives before GameAwake until the child references exist to receive it.
        /// </summary>
        bool isDataDirty = false;
        ItemDataChange _change = new ItemDataChange();

        private RoomProxy _roomProxy;
        private UI_RoomCtrProxy _uiRoomCtrProxy;

        #region tools
        /// <summary>
        /// The proxy is fetched from the facade on first use and cached. The as-cast leaves it null
        /// if the registered proxy has a different type.
        /// </summary>
        private RoomProxy TRoomProxy
        {
            get
            {
                if (_roomProxy == null)
                    _roomProxy = (facade.GetProxy(RoomCommand.NAME) as RoomProxy);
                return _roomProxy;
            }
        }
        private UI_RoomCtrProxy TUIRoomCtrProxy
        {
            get
            {
                if (_uiRoomCtrProxy == null)
                    _uiRoomCtrProxy = (facade.GetProxy(UI_RoomCtrCommand.NAME) as UI_RoomCtrProxy);
                return _uiRoomCtrProxy;
            }
        }

        #endregion

        /// <summary>
        /// Every named child must exist or the lookups throw. _awaked is set before TryFillData so
        /// that data delivered earlier is applied now.
        /// </summary>
        override protected void GameAwake()
        {
            bgParent = this.transform.FindChild("bgParent");
            itemParent = this.transform.FindChild("itemParent");
            tnum = this.transform.FindChild("num").GetComponent<Text>();
            tname = this.transform.FindChild("name").GetComponent<Text>();
            tword = this.transform.FindChild("word").GetComponent<Text>();
            select = this.transform.FindChild("Select");
            select.gameObject.SetActive(false);
            mask = this.transform.FindChild("mask");
            mask.gameObject.SetActive(false);
            maskWord = this.transform.FindChild("mask/NoGet").GetComponent<Text>();

            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(),true).onClicked += OnClickItem;

            this.facade.AddEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), this.EventSelectOneFurnItem);
            this.facade.AddEvent(Event_Enum.GameGuider_OnReplacementOnClick.ToString(), this.EventOnReplacementOnClick);
            this.facade.AddEvent(Event_Enum.Room_BuyFurn.ToString(), this.EventBuyFurn);

            _awaked = true;
            TryFillData();
        }

        public override void TryRefreshUI(IJLayoutItemData data)
        {
            // Diff must run before the assignment, because it compares the held data with the
            // incoming data.
            _data = _change.Diff(_data, data as FurnItemInitData);
            isDataDirty = true;
            TryFillData();
        }





        override protected void GameStart()
        {
        }

        override protected void GameUpdate()
        {
        }

        override protected void GameOnDestroy()
        {
            this.facade.RemoveEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), this.EventSelectOneFurnItem);
            this.facade.RemoveEvent(Event_Enum.GameGuider_OnReplacementOnClick.ToString(), this.EventOnReplacementOnClick);
            this.facade.RemoveEvent(Event_Enum.Room_BuyFurn.ToString(), this.EventBuyFurn);
        }

        /// <summary>
        /// Checks run in order: already selected, then a facility off floor 0, then zero stock,
        /// then the placement limit. For example, amt 0 with setCnt 2 and limit 2 on a non-facility
        /// shows the limit message instead of opening the purchase panel.
        /// </summary>
        private void OnClickItem(GameObject go)
        {
            if (TUIRoomCtrProxy.curSelectItemID.Equals(_data._vo.id))
                return;
            if (_data._vo.type == (int)UI_RoomCtrProxy.FurnType.Facilities && RoomProxy.curFloor != 0)
            {
                MessageBox.SendSimpleMsg("设施只能在一楼摆放");
                return;
            }
            if (_data._furn.amt <= 0)
            {
                if (_data._vo.type == (int)UI_RoomCtrProxy.FurnType.Facilities)
                    MessageBox.SendSimpleMsg("拥有数量不足");
                else if (_data._setCnt >= _data._vo.setCntLimit)
                    MessageBox.SendSimpleMsg("已到达放置数量上限");
                else
                {
                    CommonDataMgr.OpenPropDetialPanel(new PropItemDataUI()
                    {
                        showFromType = Enum_ShowFromType.Room, 
                        propType = Enum_propType.Furniture,
                        resVO = DataBase.GetData<ResVO>(_data._resVO.id),
                        shopVO = DataBase.GetData<ShopVO>(_data._resVO.id),
                        haveAtlas = TRoomProxy.CalFurnAtlasCount(_data._furn.id) > 0,
                        toLimit = _data._setCnt >= _data._vo.setCntLimit,
                    });
                }
            }
            else
            {
                if (_data._setCnt >= _data._vo.setCntLimit)
                {
                    MessageBox.SendSimpleMsg("已到达放置数量上限");
                    return;
                }
                // The selection event goes first so every cell updates its highlight, then
                // temporary furniture is reverted before a new placement starts.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), _data._vo.id));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Room_BackTmpFurns.ToString()));
                if (_data._vo.type == (int)UI_RoomCtrProxy.FurnType.Decoration)
                {
                    // _vo.id is comma-separated, and only its first element, parsed as uint,
                    // becomes the temporary selection; _tmpYesCnt restarts at zero.
                    RoomScene._tmpSelectId = UIHelper.StringToTArray<uint>(_data._vo.id,',')[0];
                    RoomScene._tmpSelectData = _data;
                    RoomScene._tmpYesCnt = 0;
                    this.facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_ShowOrHideWallFloorTip.ToString(),true));
                }
                else if (_data._vo.type == (int)UI_RoomCtrProxy.FurnType.Facilities)
                {
                    this.facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_ChangeFacilities.ToString(),
                        _data._vo.id, _data._vo.flag));
                }
                else
                    this.facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurn.ToString(),
                        _data._vo.id, RoomMap.SetArenaType.None));
            }
        }

        private void TryFillData()
        {
            if (!_awaked || !isDataDirty)
                return;
            this.transform.name = _data._vo.id;
            // The highlight comes from the proxy's shared selection, so reused cells show the
            // right state.
            select.gameObject.SetActive(TUIRoomCtrProxy.curSelectItemID.Equals(_data._vo.id));


            if (_change.itemChanged)
            {
                // The load is asynchronous. The callback rechecks itemParent because the cell may
                // be destroyed before the asset arrives.
                UGUItools.LoadAssetByAssetBundle<GameObject>(_data._resVO.bundle, _data._resVO.prefab1, (go) =>
                {
                    if (itemParent != null)
                        UIHelper.CloneGo(itemParent, go);
                });

                tname.text =string.Format("{0}", ConvertDataMgr.GetTextByID(_data._resVO.name.ToString()));
            }

            if (_change.starChanged)
            {
                // A single zero is always prefixed, so starLev 3 gives "UI_Item_ArchiveBG_03_prf".
                string prefab = string.Format("UI_Item_ArchiveBG_0{0}_prf", _data._vo.starLev);
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), prefab, (go) =>
                {
                    if (bgParent != null)
                    {
                        GameObject bg = UIHelper.CloneGo(bgParent, go);
                        // The cloned background is forced to 178 by 230 regardless of the prefab's
                        // own size.
                        if (bg != null)
                            (bg.transform as RectTransform).sizeDelta = new Vector2(178,230);
                    }
                });
            }

            // Runs on every fill because stock, placed count and level lock are not covered by the
            // diff flags.
            RefreshChangeData();

            isDataDirty = false;
        }

        /// <summary>
        /// The count turns green while below the limit. For example, 1/3 is green and 3/3 is plain.
        /// The mask appears while the player's level is below limitLev.
        /// </summary>
        private void RefreshChangeData()
        {
            tword.text = string.Format("库存：{0}", _data._furn.amt);
            if (_data._setCnt < _data._vo.setCntLimit)
                tnum.text = string.Format("<color=green>{0}</color>/{1}", _data._setCnt, _data._vo.setCntLimit);
            else
                tnum.text = string.Format("{0}/{1}", _data._setCnt, _data._vo.setCntLimit);
            if (GameProxy.m_PlayerInfo.playervo.lev < _data._vo.limitLev)
            {
                maskWord.text = string.Format("需要达到{0}级", _data._vo.limitLev);
                mask.gameObject.SetActive(true);
            }
            else
                mask.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reacts only when this cell holds one of the two listed resource ids and the matching
        /// guide step is active. It clicks itself with a null object, which OnClickItem never
        /// reads, and always returns true.
        /// </summary>
        private bool EventOnReplacementOnClick(params object[] args)
        {
            if (_data != null)
            {
                if (_data._resVO.id.Equals("602401") && GameGuiderMgr.IsUIGameGuider("1007011"))
                {
                    OnClickItem(null);
                    UI_GameGuider.CheckUIGameGuider("10060");
                }
                else if (_data._resVO.id.Equals("602512") && GameGuiderMgr.IsUIGameGuider("1007013"))
                {
                    OnClickItem(null);
                    UI_GameGuider.CheckUIGameGuider("10060");
                }
            }
            return true;
        }

        private bool EventBuyFurn(params object[] args)
        {
            // The single argument must be a boxed uint, because the unboxing cast fails for other
            // numeric types.
            if (args == null || args.Length != 1)
                return true;
            uint id = (uint)args[0];
            // Only the cell whose furniture id matches the purchase reacts; the others ignore the
            // event.
            if (id != _data._furn.id)
                return true;
            GameProxy.m_scoreTipData.initPos = new Vector3(0,350,0);
            CommonDataMgr.OpenScoreTip();
            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("133"));
            // Replaces the furniture record with the proxy's current copy so the stock label shows
            // the bought amount.
            _data._furn = TRoomProxy.GetFurnByID(_data._furn.id, true);
            RefreshChangeData();
            return true;
        }

        #region Event
        /// <summary>
        /// 根据家具ID选中或隐藏对应的高亮框
        /// </summary>
        private bool EventSelectOneFurnItem(params object[] args)
        {
            if (args == null || args.Length != 1)
                return true;
            // Each cell writes the same id into the shared proxy. Comparing it with the cell's own
            // id lets the matching cell show its highlight while the others hide theirs.
            TUIRoomCtrProxy.curSelectItemID = (string)args[0];
            select.gameObject.SetActive(TUIRoomCtrProxy.curSelectItemID.Equals(_data._vo.id));
            return true;
        }

        #endregion
    }
}
