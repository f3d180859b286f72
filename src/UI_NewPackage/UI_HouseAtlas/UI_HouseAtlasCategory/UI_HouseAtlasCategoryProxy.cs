/*
 * Builds the data shown by the category screen for atlas type 1 (furniture) or 2 (cloth): a list
 * of tabs and a sorted list of items for the selected tab. InitDataByType picks the tab and sends
 * an atlas query. When the response reaches the mediator, InitItemDataByType merges table rows
 * with the server's per-item records and gathers flags for any item that can level, can be made or
 * is new. It then builds the tabs, whose selected tab's red point reflects those flags, and sorts
 * the items. UpdateToggle and UpdateAtla recompute the flags from the current items and dispatch
 * HouseCate_UpdateUI. The selection and type fields are static, so the mediator and the tab items
 * share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using melbeVo;
using proto;
using CoreGameLib;

public class UI_HouseAtlasCategoryProxy : ProxyBasic {
    /// <summary>
    /// The atlas type chosen by ShowAtlasCategoryPanel; InitDataByType sends a query only for 1 and
    /// 2.
    /// </summary>
    public static int curAtlasTypeID = 0;
    /// <summary>
    /// The last tab that the mediator queried for; it lets the mediator skip repeated clicks on the
    /// same tab.
    /// </summary>
    public static int lastSelectSelfTypeID;
    private Dictionary<String, FurnitureAtlasVO> _furnitureAtlasDic = new Dictionary<string, FurnitureAtlasVO>();
    /// <summary>
    /// PetVO rows of type 1, collected in OnCreate; the cloth tabs are chosen from these rows.
    /// </summary>
    private List<PetVO> _clothAtlasList = new List<PetVO>();
    private Dictionary<String, FurnitureVO> _furnitureVoDic = DataBase.GetDataDictionary<FurnitureVO>();
    private Dictionary<String, ClothVO> _clothVoDic = DataBase.GetDataDictionary<ClothVO>();
    /// <summary>
    /// Replaced by a new object on each InitDataByType; its item and tab lists are filled only when
    /// the query response arrives.
    /// </summary>
    public HouseAtlasCateDataUI atlasCateData;
    public static int totalPageNum;
    public static int curPageNum;
    /// <summary>
    /// These flags are ORed over the current items, since item builders only ever set them to true,
    /// so every rebuild must reset them first.
    /// </summary>
    private bool isCurCanLevel = false;
    private bool isCurCanMake = false;
    private bool isHasNew = false;

    /// <summary>
    /// Ids from the query response; only cloth tabs whose id appears here are shown.
    /// </summary>
    public List<UInt32> petList = new List<uint>();
    public UI_HouseAtlasCategoryProxy(String name)
        : base(name) {

    }
    public static Enum_EnterAtlasType enterType = Enum_EnterAtlasType.FromAtlas;

    /// <summary>
    /// -1 means nothing is selected; InitDataByType replaces any value of 0 or below with a default
    /// and writes the result back here.
    /// </summary>
    public static int curSelectSelfTypeID = -1;
    public override void OnCreate() {
        _furnitureAtlasDic = DataBase.GetDataDictionary<FurnitureAtlasVO>();
        Dictionary<string, PetVO> _clothAtlasDic = DataBase.GetDataDictionary<PetVO>();
        _furnitureVoDic = DataBase.GetDataDictionary<FurnitureVO>();
        foreach (KeyValuePair<String, PetVO> _typeData in _clothAtlasDic) {
            if (_typeData.Value.type == 1) {
                _clothAtlasList.Add(_typeData.Value);
            }
        }

    }

    public override void OnDispose() {
        lastSelectSelfTypeID = -1;
    }

    /// <summary>
    /// Type 1 defaults to tab 2, the tab that InitFurnitureToggleData puts first; type 2 defaults
    /// to the player's own pet id, which InitClothData puts first. Storing the chosen id lets the
    /// tab items highlight it. Types 3 and 4 leave empty data and send no query.
    /// </summary>
    public void InitDataByType(int _self_type) {
        int _atlas_type = curAtlasTypeID;
        atlasCateData = new HouseAtlasCateDataUI();
        atlasCateData.atlasType = _atlas_type;
        switch (_atlas_type) {
            case 1:
                if (_self_type <= 0)
                    _self_type = 2;
                atlasCateData.selfType = _self_type;
                curSelectSelfTypeID = _self_type;
                new C2S_ATLAS_QUERY_REQ().execute(
                              new C2S_ATLAS_QUERY_REQ.AtlasQueryData() {
                                  _type = (ATLAS_TYPE)_atlas_type,
                                  selfType = (UInt32)_self_type
                              });
                break;
            case 2:
                if (_self_type <= 0)
                    _self_type = (int)GameProxy.m_PlayerInfo.playervo.pet.id;
                atlasCateData.selfType = _self_type;
                curSelectSelfTypeID = _self_type;
                new C2S_ATLAS_QUERY_REQ().execute(
                              new C2S_ATLAS_QUERY_REQ.AtlasQueryData() {
                                  _type = (ATLAS_TYPE)_atlas_type,
                                  selfType = (UInt32)_self_type
                              });
                break;
            case 3:
                break;
            case 4:
                break;
        }
    }

    /// <summary>
    /// The flags are reset before the items are built, and the tabs are built after the items, so
    /// the red point on the selected tab uses the fresh flags; the list is sorted last.
    /// </summary>
    public void InitItemDataByType(List<Atlas> _list, List<int> _amt) {
        isCurCanLevel = false;
        isCurCanMake = false;
        isHasNew = false;

        List<HouseAtlasCateItemDataUI> _itemList = new List<HouseAtlasCateItemDataUI>();
        switch (atlasCateData.atlasType) {
            case 1:
                _itemList = InitFurntureItemList(atlasCateData.atlasType, atlasCateData.selfType, _list, _amt);
                break;
            case 2:
                _itemList = InitClothItemList(atlasCateData.atlasType, atlasCateData.selfType, _list);
                break;
        }
        InitToggleDataByType();
        atlasCateData.cateItemList = Refresh(_itemList);
    }

    public void InitToggleDataByType() {
        switch (atlasCateData.atlasType) {
            case 1:
                atlasCateData.toggleItemList = InitFurnitureToggleData(atlasCateData.atlasType);
                break;
            case 2:
                atlasCateData.toggleItemList = InitClothData(atlasCateData.atlasType, petList);
                break;
        }
    }


    /// <summary>
    /// Makes one tab per FurnitureAtlasVO row. The tab with id 2 is placed first with index 0, and
    /// the other tabs get indexes 1, 2 and so on in dictionary order. With no row of id 2, the
    /// first entry is null.
    /// </summary>
    private List<HouseAtlasToggleDataUI> InitFurnitureToggleData(int _type) {
        List<HouseAtlasToggleDataUI> _toggleList = new List<HouseAtlasToggleDataUI>();
        List<HouseAtlasToggleDataUI> _toggleList_child = new List<HouseAtlasToggleDataUI>();
        int _cateTypeIndex = 0;

        HouseAtlasToggleDataUI _toggleSelf = null;
        foreach (KeyValuePair<String, FurnitureAtlasVO> _typeData in _furnitureAtlasDic) {
            HouseAtlasToggleDataUI _toggle = new HouseAtlasToggleDataUI();
            _toggle.atlasType = _type;
            _toggle.name = ConvertDataMgr.GetTextByID(_typeData.Value.name);
            _toggle.selfType = Convert.ToInt32(_typeData.Value.id);
            if (_toggle.selfType == atlasCateData.selfType) {
                // For example, with isCurCanLevel false, isCurCanMake true and isHasNew true, the
                // result is ATLAS_NEW. A new item shows only when something can also be made.
                _toggle.redPoint = isCurCanLevel ? ATLAS_STATE.ATLAS_CAN_LVUP :
                                   isCurCanMake ? (isHasNew ? ATLAS_STATE.ATLAS_NEW : ATLAS_STATE.ATLAS_CAN_MAKE) : ATLAS_STATE.ATLAS_NONE;
            } else {
                _toggle.redPoint = ATLAS_STATE.ATLAS_NONE;
            }


            if (_toggle.selfType == 2) {
                _toggle._index = 0;
                _toggleSelf = _toggle;
                continue;
            }

            _cateTypeIndex += 1;
            _toggle._index = _cateTypeIndex;
            _toggleList_child.Add(_toggle);

        }

        _toggleList.Add(_toggleSelf);
        _toggleList.AddRange(_toggleList_child);

        return _toggleList;
    }

    /// <summary>
    /// Makes one item per FurnitureVO row whose type matches the tab. Server ids are table ids plus
    /// 1000000, so 1000123 matches row 123. Rows with no server record keep the defaults: not got,
    /// level 1, no material and not new. _amt is read by the same index as _list_server.
    /// </summary>
    private List<HouseAtlasCateItemDataUI> InitFurntureItemList(int atlas_type, int _self_type, List<Atlas> _list_server, List<int> _amt) {
        List<HouseAtlasCateItemDataUI> _itemDataList = new List<HouseAtlasCateItemDataUI>();
        foreach (KeyValuePair<string, FurnitureVO> _typeData in _furnitureVoDic) {
            if (_self_type == _typeData.Value.type) {
                uint _curID = (uint)Convert.ToInt32(_typeData.Value.id);
                bool _serverHasGet = false;
                int _serverLV = 1;
                int _serverMaterialAmt = 0;
                bool _isNEW = false;
                int curSetFurAmount = 0;

                if (_list_server != null && _list_server.Count > 0) {
                    // The loop does not break, so when several server records match, the last one
                    // wins.
                    for (int i = 0; i < _list_server.Count; i++) {
                        uint __curID = _list_server[i].id - 1000000u;
                        if (_curID == __curID) {
                            _serverHasGet = _list_server[i].got;
                            _serverLV = (int)_list_server[i].lev;
                            _serverMaterialAmt = (int)_list_server[i].amt;
                            _isNEW = !_list_server[i].viewed;
                            if (_amt != null && i < _amt.Count)
                                curSetFurAmount = _amt[i];
                        }
                    }
                }

                HouseAtlasCateItemDataUI _itemData = new HouseAtlasCateItemDataUI();
                _itemData.curAmount = curSetFurAmount;
                _itemData.limitAmount = _typeData.Value.setCntLimit;
                _itemData.realID = _curID + 1000000u;
                _itemData.resID = _curID;
                _itemData.atlasType = atlas_type;
                _itemData.cateType = _self_type;
                _itemData.isGet = _serverHasGet;
                _itemData.lev = (int)_serverLV;
                _itemData.amount = (int)_serverMaterialAmt;
                _itemData.limitLV = (int)_typeData.Value.limitLev;
                ResVO _curResVO = DataBase.GetData<ResVO>(_typeData.Value.id);
                _itemData.name = ConvertDataMgr.GetTextByID(_curResVO.name.ToString());
                _itemData.starNum = (int)_typeData.Value.starLev;
                _itemData.isNEW = _isNEW;
                // All fields are set before UpdateArgs runs, and the item flags below are read
                // only after it.
                _itemData.UpdateArgs();


                _itemDataList.Add(_itemData);


                // Each flag is only ever raised here, so after the loop it means that at least one
                // item on this tab qualifies.
                if (_itemData.isCanLevel) {
                    isCurCanLevel = _itemData.isCanLevel;
                }
                if (_itemData.isCanMake) {
                    isCurCanMake = _itemData.isCanMake;
                }

                // Only items that are new and not yet got count toward the tab's new state.
                if (_itemData.isNEW == true && _itemData.isGet == false) {
                    isHasNew = true;
                }

            }
        }
        return _itemDataList;
    }

    /// <summary>
    /// Makes tabs only for type-1 pet rows whose id is in pet_list, which stays a null array when
    /// pet_list is null. The player's own pet is placed at the front with index 0, and the others
    /// are numbered from 1 in row order. If the player's pet is missing, the front entry is a
    /// default tab with a null name and selfType 0.
    /// </summary>
    private List<HouseAtlasToggleDataUI> InitClothData(int _type, List<UInt32> pet_list = null) {
        List<HouseAtlasToggleDataUI> _toggleList = new List<HouseAtlasToggleDataUI>();
        //自身的衣服
        HouseAtlasToggleDataUI _mySelfToggleData = new HouseAtlasToggleDataUI();
        int index = 1;
        var atlasList = pet_list == null ? null : pet_list.ToArray();
        for (int i = 0; i < _clothAtlasList.Count; i++) {
            if (UIHelper.IsContains(atlasList, (UInt32)Convert.ToInt32(_clothAtlasList[i].id))) {
                HouseAtlasToggleDataUI _toggle = new HouseAtlasToggleDataUI();
                _toggle.atlasType = _type;
                _toggle.name = ConvertDataMgr.GetTextByID(_clothAtlasList[i].name9);
                _toggle.selfType = Convert.ToInt32(_clothAtlasList[i].id);
                if (_toggle.selfType == atlasCateData.selfType) {
                    _toggle.redPoint = isCurCanLevel ? ATLAS_STATE.ATLAS_CAN_LVUP :
                                       isCurCanMake ? (isHasNew ? ATLAS_STATE.ATLAS_NEW : ATLAS_STATE.ATLAS_CAN_MAKE) : ATLAS_STATE.ATLAS_NONE;
                }
                //自己的衣服显示在列表第0位
                if (Convert.ToInt32(_clothAtlasList[i].id) == (long)GameProxy.m_PlayerInfo.playervo.pet.id) {
                    _mySelfToggleData = _toggle;
                    _toggle._index = 0;
                } else {
                    _toggle._index = index;
                    _toggleList.Add(_toggle);
                    index++;
                }
            }

        }
        List<HouseAtlasToggleDataUI> _tmpClothList = new List<HouseAtlasToggleDataUI>();
        _tmpClothList.Add(_mySelfToggleData);
        _tmpClothList.AddRange(_toggleList);

        return _tmpClothList;

    }

    /// <summary>
    /// Makes one item per ClothVO row with type1 equal to the tab and isShow 1, matching server
    /// records through the same +1000000 id offset as the furniture list.
    /// </summary>
    private List<HouseAtlasCateItemDataUI> InitClothItemList(int atlas_type, int _self_type, List<Atlas> _list_server) {
        List<HouseAtlasCateItemDataUI> _itemDataList = new List<HouseAtlasCateItemDataUI>();
        foreach (KeyValuePair<string, ClothVO> _typeData in _clothVoDic) {
            if (_self_type == _typeData.Value.type1 && _typeData.Value.isShow == 1) {
                uint _curID = (uint)Convert.ToInt32(_typeData.Value.id);
                bool _serverHasGet = false;
                int _serverLV = 1;
                int _serverMaterialAmt = 0;
                bool _isNEW = false;

                if (_list_server != null && _list_server.Count > 0) {
                    for (int i = 0; i < _list_server.Count; i++) {
                        uint __curID = _list_server[i].id - 1000000u;
                        if (_curID == __curID) {
                            _serverHasGet = _list_server[i].got;
                            _serverLV = (int)_list_server[i].lev;
                            _serverMaterialAmt = (int)_list_server[i].amt;
                            _isNEW = !_list_server[i].viewed;
                        }
                    }
                }

                HouseAtlasCateItemDataUI _itemData = new HouseAtlasCateItemDataUI();
                _itemData.isNEW = _isNEW;
                _itemData.realID = _curID + 1000000u;
                _itemData.resID = _curID;
                _itemData.amount = _serverMaterialAmt;
                _itemData.atlasType = atlas_type;
                _itemData.cateType = _self_type;
                _itemData.isGet = _serverHasGet;
                _itemData.lev = _serverLV;
                _itemData.limitLV = 0;//衣服没有限制
                _itemData.curAmount = _itemData.isGet ? 1 : 0;//衣服的图谱剩余总数就是1
                _itemData.limitAmount = 1;//衣服的图谱剩余总数就是1
                ResVO _curResVO = DataBase.GetData<ResVO>(_typeData.Value.id);
                _itemData.name = ConvertDataMgr.GetTextByID(_curResVO.name.ToString());
                _itemData.starNum = _typeData.Value.star;
                _itemData.UpdateArgs();

                _itemDataList.Add(_itemData);

                if (_itemData.isCanLevel) {
                    isCurCanLevel = _itemData.isCanLevel;
                }
                if (_itemData.isCanMake) {
                    isCurCanMake = _itemData.isCanMake;
                }
                if (_itemData.isNEW == true && _itemData.isGet == false) {
                    isHasNew = _itemData.isNEW;
                }
            }
        }
        return _itemDataList;
    }

    /// <summary>
    /// The HouseCate_UpdateUI it dispatches has no args, so the mediator refreshes only the red
    /// points.
    /// </summary>
    public void UpdateCanLev() {
        UpdateToggle();
        facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_UpdateUI.ToString()));
    }

    /// <summary>
    /// Re-runs UpdateArgs on every existing item and recomputes the flags from it. isHasNew is
    /// cleared and not raised again, so the selected tab here shows CAN_LVUP, CAN_MAKE or NONE.
    /// </summary>
    private void UpdateToggle() {
        isCurCanLevel = false;
        isCurCanMake = false;
        isHasNew = false;
        for (int i = 0; i < atlasCateData.cateItemList.Count; i++) {
            atlasCateData.cateItemList[i].UpdateArgs();
            if (atlasCateData.cateItemList[i].isCanLevel) {
                isCurCanLevel = atlasCateData.cateItemList[i].isCanLevel;
            }
            if (atlasCateData.cateItemList[i].isCanMake) {
                isCurCanMake = atlasCateData.cateItemList[i].isCanMake;
            }

        }

        InitToggleDataByType();
    }

    /// <summary>
    /// Replaces the first item with the same realID; if none matches, nothing changes and no event
    /// is sent.
    /// </summary>
    public void UpdateAtla(HouseAtlasCateItemDataUI _data) {
        for (int i = 0; i < atlasCateData.cateItemList.Count; i++) {
            if (_data.realID == atlasCateData.cateItemList[i].realID) {
                atlasCateData.cateItemList[i] = _data;
                UpdateToggle();
                facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_UpdateUI.ToString(), _data));
                break;
            }
        }
    }

    /// <summary>
    /// Sorts the list in place and returns that same list. The tiers, in order, are: can level,
    /// then got, then can make with new items before the rest, then isNeedLimit, then everything
    /// else. Within a tier a higher starNum comes first, and ties go to the larger realID. For
    /// example, two got items of star 5 with realIDs 1000010 and 1000020 are ordered 1000020, then
    /// 1000010.
    /// </summary>
    private List<HouseAtlasCateItemDataUI> Refresh(List<HouseAtlasCateItemDataUI> _date) {
        List<HouseAtlasCateItemDataUI> _tmpList = _date;
        _tmpList.Sort((a, b) => {
            if (a.isCanLevel)
                if (b.isCanLevel)
                    if (a.starNum == b.starNum)
                        return b.realID.CompareTo(a.realID);
                    else
                        return a.starNum > b.starNum ? -1 : 1;
                else
                    return -1;
            else
                if (b.isCanLevel)
                    return 1;
                else {
                    // Reached only when neither item can level.
                    if (a.isGet)
                        if (b.isGet)
                            if (a.starNum == b.starNum)
                                return b.realID.CompareTo(a.realID);
                            else
                                return a.starNum > b.starNum ? -1 : 1;
                        else
                            return -1;
                    else
                        if (b.isGet)
                            return 1;
                        else {
                            // Reached only when neither item can level and neither is got.
                            if (a.isCanMake)        //是否能合成
                                if (b.isCanMake)
                                    //都可以和显示new
                                    if (a.isNEW) {
                                        if (b.isNEW)
                                            if (a.starNum == b.starNum)
                                                return b.realID.CompareTo(a.realID);
                                            else
                                                return a.starNum > b.starNum ? -1 : 1;
                                        else
                                            return -1;
                                    } else {
                                        if (b.isNEW)
                                            return 1;
                                        //new都是false
                                        if (a.starNum == b.starNum)
                                            return b.realID.CompareTo(a.realID);
                                        else
                                            return a.starNum > b.starNum ? -1 : 1;
                                    }
                                else
                                    return -1;
                            else {
                                // Neither item can be made here, so isNeedLimit decides the order
                                // before stars do.
                                if (b.isCanMake)
                                    return 1;
                                //不能合成的时候
                                if (a.isNeedLimit)
                                    //可以限时间收集
                                    if (b.isNeedLimit)
                                        //都可以
                                        if (a.starNum == b.starNum)
                                            return b.realID.CompareTo(a.realID);
                                        else
                                            return a.starNum > b.starNum ? -1 : 1;
                                    else
                                        //a can ,b can't
                                        return -1;
                                else
                                    if (b.isNeedLimit)
                                        return 1;
                                    //都不能限时间收集  正常排序就可以
                                    if (a.starNum == b.starNum)
                                        return b.realID.CompareTo(a.realID);
                                    else
                                        return a.starNum > b.starNum ? -1 : 1;
                            }
                        }
                }
        });
        return _date;

    }
}
