/*
 * Connects the house atlas category view to its proxy through facade events, which it subscribes
 * to in OnCreate and unsubscribes from in OnDispose. ShowAtlasCategoryPanel writes the starting
 * atlas type, entry type and tab into static fields on UI_HouseAtlasCategoryProxy, then runs the
 * category command, registering it first if needed. A tab click or HouseCate_ShowByType makes the
 * proxy send an atlas query. The HouseCate_CateRsp response fills the proxy and initialises the
 * view. Marking an item as viewed is a request followed by a response, and curNewMarkData carries
 * the clicked item between the two.
 */
using System;
using melbeVo;
using UnityEngine;
using proto;
using UnityEngine.UI;
using CoreGameLib;

public class UI_HouseAtlasCategoryMediator : MediatorBasic {
    private UI_HouseAtlasCategory _view;
    /// <summary>
    /// The item from the latest HouseCate_ClickMark; HouseCate_MarkRsp clears its new flag, since
    /// the response handler reads this field rather than its args.
    /// </summary>
    private HouseAtlasCateItemDataUI curNewMarkData;

    public UI_HouseAtlasCategoryMediator(ViewBasic view, string name) :
        base(view, name) {
        _view = view as UI_HouseAtlasCategory;
    }

    /// <summary>
    /// Every event added here is removed in OnDispose with the same handler, so the handlers stop
    /// firing once the mediator is disposed.
    /// </summary>
    protected override void OnCreate() {
        facade.AddEvent(Event_Enum.HouseCate_ClickToggleItem.ToString(), HouseCate_ClickToggleItem);
        facade.AddEvent(Event_Enum.HouseCate_ClickCateItem.ToString(), HouseCate_ClickCateItem);
        facade.AddEvent(Event_Enum.HouseCate_ShowByType.ToString(), HouseCate_ShowByType);
        facade.AddEvent(Event_Enum.HouseCate_CateRsp.ToString(), HouseCate_CateRsp);
        facade.AddEvent(Event_Enum.HouseCate_UpdateUI.ToString(), HouseCate_UpdateUI);
        facade.AddEvent(Event_Enum.HouseCate_UpdateAfterBuyGold.ToString(), HouseCate_UpdateAfterBuyGold);
        facade.AddEvent(Event_Enum.HouseCate_ToMake.ToString(), HouseCate_ToMake);

        facade.AddEvent(Event_Enum.UICombine_Return.ToString(), UICombine_Return);

        facade.AddEvent(Event_Enum.HouseCate_MarkRsp.ToString(), HouseCate_MarkRsp);
        facade.AddEvent(Event_Enum.HouseCate_ClickMark.ToString(), HouseCate_ClickMark);
    }

    protected override void OnDispose() {
        facade.RemoveEvent(Event_Enum.HouseCate_ClickToggleItem.ToString(), HouseCate_ClickToggleItem);
        facade.RemoveEvent(Event_Enum.HouseCate_ClickCateItem.ToString(), HouseCate_ClickCateItem);
        facade.RemoveEvent(Event_Enum.HouseCate_ShowByType.ToString(), HouseCate_ShowByType);
        facade.RemoveEvent(Event_Enum.HouseCate_CateRsp.ToString(), HouseCate_CateRsp);
        facade.RemoveEvent(Event_Enum.HouseCate_UpdateUI.ToString(), HouseCate_UpdateUI);
        facade.RemoveEvent(Event_Enum.HouseCate_UpdateAfterBuyGold.ToString(), HouseCate_UpdateAfterBuyGold);
        facade.RemoveEvent(Event_Enum.HouseCate_ToMake.ToString(), HouseCate_ToMake);

        facade.RemoveEvent(Event_Enum.UICombine_Return.ToString(), UICombine_Return);

        facade.RemoveEvent(Event_Enum.HouseCate_MarkRsp.ToString(), HouseCate_MarkRsp);
        facade.RemoveEvent(Event_Enum.HouseCate_ClickMark.ToString(), HouseCate_ClickMark);

        // The selection ids are static, so they outlive this mediator; resetting them to -1 and -2
        // keeps them unequal, so the first tab click after reopening is never skipped as a repeat.
        UI_HouseAtlasCategoryProxy.curSelectSelfTypeID = -1;
        UI_HouseAtlasCategoryProxy.lastSelectSelfTypeID = -2;
        UI_HouseAtlasCategoryProxy.enterType = Enum_EnterAtlasType.FromAtlas;
    }

    /// <summary>
    /// Returns null when the atlas command is not registered; the proxy is looked up under the
    /// command's name.
    /// </summary>
    private UI_HouseAtlasProxy _atlasProxy() {
        if (Facade.instance.HasCmd(UI_HouseAtlasCommand.NAME))
            return Facade.instance.GetProxy(UI_HouseAtlasCommand.NAME) as UI_HouseAtlasProxy;
        return null;
    }

    private UI_HouseAtlasCategoryProxy _atlasCateProxy() {
        if (Facade.instance.HasCmd(UI_HouseAtlasCategoryCommand.NAME))
            return Facade.instance.GetProxy(UI_HouseAtlasCategoryCommand.NAME) as UI_HouseAtlasCategoryProxy;
        return null;
    }

    /// <summary>
    /// args[0] is the clicked item; the request identifies it by realID, the table id plus 1000000.
    /// </summary>
    private bool HouseCate_ClickMark(object[] args) {
        curNewMarkData = args[0] as HouseAtlasCateItemDataUI;
        new C2S_ATLAS_MARK_NEW_FLAG_REQ().execute(
                       new C2S_ATLAS_MARK_NEW_FLAG_REQ.AtlasMarkData() {
                           realID = curNewMarkData.realID
                       });
        return true;
    }

    /// <summary>
    /// The proxy swaps this item into its list by realID, recomputes the tab red points and
    /// dispatches HouseCate_UpdateUI with the item, which redraws it.
    /// </summary>
    private bool HouseCate_MarkRsp(object[] args) {
        ATLAS_MARK_VIEWED_RSP _rsp = args[0] as ATLAS_MARK_VIEWED_RSP;
        curNewMarkData.isNEW = false;
        if (_atlasCateProxy() != null) {
            _atlasCateProxy().UpdateAtla(curNewMarkData);
        }
        return true;
    }

    /// <summary>
    /// Leaving the combine screen removes both atlas commands, so the atlas and category screens
    /// are rebuilt from scratch the next time they open.
    /// </summary>
    private bool UICombine_Return(object[] args) {
        Facade.instance.RemoveCmd(UI_HouseAtlasCommand.NAME);
        Facade.instance.RemoveCmd(UI_HouseAtlasCategoryCommand.NAME);
        return true;
    }

    /// <summary>
    /// Resets the selection ids as OnDispose does, then closes the view after a 0.2 delay, hides it
    /// and opens combine as Furniture for atlasType 1 or Cloth for 2; any other type only closes.
    /// </summary>
    private bool HouseCate_ToMake(object[] args) {
        UI_HouseAtlasCategoryProxy.curSelectSelfTypeID = -1;
        UI_HouseAtlasCategoryProxy.lastSelectSelfTypeID = -2;

        HouseAtlasCateItemDataUI _data = args[0] as HouseAtlasCateItemDataUI;
        _view.closeUI(() => {
            UIHelper.SetActive(false, _view.gameObject);
            if (_proxy().atlasCateData.atlasType == 1) {
                UI_CombineMediator.ShowCombine(new UI_Combine.CombineInitData() {
                    type = UI_CombineProxy.CombineType.Furniture,
                    resID = _data.realID,
                }, false);
            } else if (_proxy().atlasCateData.atlasType == 2) {
                UI_CombineMediator.ShowCombine(new UI_Combine.CombineInitData() {
                    type = UI_CombineProxy.CombineType.Cloth,
                    resID = _data.realID,
                }, false);
            }
        }, 0.2f);
        return true;
    }

    /// <summary>
    /// UpdateCanLev recomputes item flags and tab red points and dispatches an argless
    /// HouseCate_UpdateUI; the view then refreshes every item from the same list.
    /// </summary>
    private bool HouseCate_UpdateAfterBuyGold(object[] args) {
        _proxy().UpdateCanLev();

        _view.UpdateAfterBuyGold(_proxy().atlasCateData.cateItemList);
        return true;
    }

    /// <summary>
    /// With an item in args[0], only that item is redrawn; red points are refreshed in every case.
    /// </summary>
    private bool HouseCate_UpdateUI(object[] args) {
        if (args != null && args.Length > 0) {
            HouseAtlasCateItemDataUI _data = (HouseAtlasCateItemDataUI)args[0];
            _view.UpdateItem(_data);
        }
        _view.UpdateRedPoint(_proxy().atlasCateData.toggleItemList);
        return true;
    }

    /// <summary>
    /// petList must be stored before InitItemDataByType, because the cloth tabs built inside it are
    /// filtered by this list.
    /// </summary>
    private bool HouseCate_CateRsp(object[] args) {
        ATLAS_QUERY_RSP _rsp = args[0] as ATLAS_QUERY_RSP;
        _proxy().petList = _rsp.pet_list;
        _proxy().InitItemDataByType(_rsp.list, _rsp.amt_list);

        _view.InitData(_proxy().atlasCateData);
        return true;
    }

    private UI_HouseAtlasCategoryProxy _proxy() {
        if (Facade.instance.HasCmd(UI_HouseAtlasCategoryCommand.NAME))
            return (UI_HouseAtlasCategoryProxy)facade.GetProxy(UI_HouseAtlasCategoryCommand.NAME);
        return null;
    }

    /// <summary>
    /// args[0] optionally sets a new tab id; without it the current static id is reused. Here only
    /// a query is sent; the view is drawn later, when HouseCate_CateRsp arrives.
    /// </summary>
    private bool HouseCate_ShowByType(object[] args) {
        if (args != null && args.Length > 0)
            UI_HouseAtlasCategoryProxy.curSelectSelfTypeID = Convert.ToInt32(args[0]);
        _proxy().InitDataByType(UI_HouseAtlasCategoryProxy.curSelectSelfTypeID);
        if (_view != null)
            _view.transform.SetAsLastSibling();

        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        return true;
    }

    private bool HouseCate_ClickCateItem(object[] args) {
        HouseAtlasCateItemDataUI _data = args[0] as HouseAtlasCateItemDataUI;
        UI_HouseAtlasDetialMediator.ShowAtlasDetial(_data);
        return true;
    }

    /// <summary>
    /// Only a different id starts a query. For example, with last = 3, clicking 3 does nothing,
    /// while clicking 5 sets last to 5 and calls ShowByType(null), which reads the id just stored.
    /// </summary>
    private bool HouseCate_ClickToggleItem(object[] args) {
        UI_HouseAtlasCategoryProxy.curSelectSelfTypeID = (int)args[0];
        if (UI_HouseAtlasCategoryProxy.lastSelectSelfTypeID != UI_HouseAtlasCategoryProxy.curSelectSelfTypeID) {
            UI_HouseAtlasCategoryProxy.lastSelectSelfTypeID = UI_HouseAtlasCategoryProxy.curSelectSelfTypeID;
            HouseCate_ShowByType(null);
        }
        return true;
    }

    #region static UI&Call Function
    /// <summary>
    /// A tabID of 0 or below keeps the current selection; after dispose that is -1, which
    /// InitDataByType replaces with a default tab. An existing command is re-executed instead of
    /// being registered again.
    /// </summary>
    public static void ShowAtlasCategoryPanel(RegisterCateInitData _data) {
        UI_HouseAtlasCategoryProxy.curAtlasTypeID = _data.atlasType;
        UI_HouseAtlasCategoryProxy.enterType = _data.enterType;
        if (_data.tabID > 0) {
            UI_HouseAtlasCategoryProxy.curSelectSelfTypeID = _data.tabID;
        }
        if (Facade.instance.HasCmd(UI_HouseAtlasCategoryCommand.NAME)) {
            (Facade.instance.GetCmd(UI_HouseAtlasCategoryCommand.NAME) as UI_HouseAtlasCategoryCommand).execute(
                new GameEvent(UI_HouseAtlasCategoryCommand.NAME));
        } else {
            Facade.instance.RegisterCmd(typeof(UI_HouseAtlasCategoryCommand), UI_HouseAtlasCategoryCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_HouseAtlasCategoryCommand.NAME));
        }

    }
    #endregion
}

/// <summary>
/// Opening data for the category panel. The defaults are atlasType 1, taken as the furniture
/// branch, entry FromAtlas, and tabID 0, which keeps the current tab.
/// </summary>
public class RegisterCateInitData : IData {
    public int tabID;
    public Enum_EnterAtlasType enterType = Enum_EnterAtlasType.FromAtlas;
    public int atlasType = 1;
    public RegisterCateInitData() {

    }
}
