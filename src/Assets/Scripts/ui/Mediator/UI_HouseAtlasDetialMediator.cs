/*
 * Keeps the atlas detail view in step with upgrade responses and gold purchases, and offers the
 * static entry point that opens it. While the mediator lives, it listens for the upgrade response
 * and for the after-gold-purchase refresh. Both handlers work on the shared static
 * UI_HouseAtlasDetialProxy.itemData and then redraw the view. The upgrade handler also forwards
 * player changes, refreshes the atlas and category proxies and opens the level-up popup.
 */
using melbeVo;
using proto;
using UnityEngine;

public class UI_HouseAtlasDetialMediator : MediatorBasic
{
    private UI_HouseAtlasDetial _view;
    public UI_HouseAtlasDetialMediator(ViewBasic view, string name)
        : base(view, name)
    {
        _view = view as UI_HouseAtlasDetial;
    }

    protected override void OnCreate()
    {
        // Each AddEvent here has a matching RemoveEvent with the same handler in OnDispose, so the
        // listeners end with the mediator.
        facade.AddEvent(Event_Enum.HouseDetial_UpLevelRsp.ToString(), HouseDetial_UpLevelRsp);
        facade.AddEvent(Event_Enum.HouseCate_UpdateAfterBuyGold.ToString(), HouseCate_UpdateAfterBuyGold);
        
    }

    protected override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.HouseDetial_UpLevelRsp.ToString(), HouseDetial_UpLevelRsp);
        facade.RemoveEvent(Event_Enum.HouseCate_UpdateAfterBuyGold.ToString(), HouseCate_UpdateAfterBuyGold);
    }

    bool HouseCate_UpdateAfterBuyGold(params object[] args)
    {
        // Only redraws when the view is shown; a hidden view is refilled anyway the next time the
        // command runs.
        if (_view.gameObject.activeInHierarchy)
        {
            UI_HouseAtlasDetialProxy.itemData.UpdateArgs();
            _view.InitData(UI_HouseAtlasDetialProxy.itemData);
        }

        return true;
    }

    bool HouseDetial_UpLevelRsp(params object[] args)
    {
        ATLAS_UPGRADE_RSP rsp = (ATLAS_UPGRADE_RSP)args[0];

        facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), new object[] { rsp.diff_player }));

        // Only the displayed item's fields are copied from the response; a response for another
        // atlas id still redraws the view with unchanged data.
        if (rsp.atlas.id == UI_HouseAtlasDetialProxy.itemData.realID)
        {
            UI_HouseAtlasDetialProxy.itemData.lev = rsp.atlas.lev;
            UI_HouseAtlasDetialProxy.itemData.isGet = rsp.atlas.got;
            UI_HouseAtlasDetialProxy.itemData.amount = rsp.atlas.amt;
            UI_HouseAtlasDetialProxy.itemData.UpdateArgs();
        }

        if (_view.m_fxGO != null)
        {
            // Deactivating before activating makes the effect object go through enable again, even
            // when it was already active.
            UIHelper.SetActive(false, _view.m_fxGO.gameObject);
            UIHelper.SetActive(true, _view.m_fxGO.gameObject);

            GameProxy.m_scoreTipData.initPos = new Vector3(0, 400, 0);

            CommonDataMgr.OpenScoreTip();
        }

        _atlasProxy().InitAtlasData(rsp.menu);

        _atlasCateProxy().UpdateAtla(UI_HouseAtlasDetialProxy.itemData);

        _view.InitData(UI_HouseAtlasDetialProxy.itemData);
        UI_HouseAtlasLevelUpMediator.showLevelUp(UI_HouseAtlasDetialProxy.itemData);
        return true;
    }

    UI_HouseAtlasProxy _atlasProxy()
    {
        // Returns null when UI_HouseAtlasCommand is not registered.
        if (Facade.instance.HasCmd(UI_HouseAtlasCommand.NAME))
        {
            return (UI_HouseAtlasProxy)Facade.instance.GetProxy(UI_HouseAtlasCommand.NAME);
        }
        else
        {
            return null;
        }
    }

    UI_HouseAtlasCategoryProxy _atlasCateProxy()
    {
        if (Facade.instance.HasCmd(UI_HouseAtlasCategoryCommand.NAME))
        {
            return (UI_HouseAtlasCategoryProxy)Facade.instance.GetProxy(UI_HouseAtlasCategoryCommand.NAME);
        }
        else
        {
            return null;
        }
    }

    public static void ShowAtlasDetial(HouseAtlasCateItemDataUI _item_data)
    {
        // itemData is set before executing because the command reads it instead of the event
        // payload, which is null here.
        UI_HouseAtlasDetialProxy.itemData = _item_data;

        if (Facade.instance.HasCmd(UI_HouseAtlasDetialCommand.NAME))
        {
            (Facade.instance.GetCmd(UI_HouseAtlasDetialCommand.NAME) as UI_HouseAtlasDetialCommand)
                .execute(new GameEvent(UI_HouseAtlasDetialCommand.NAME, null));
        }
        else
        {
            // The first call registers the command and executes it through the facade; later calls
            // reuse the registered instance.
            Facade.instance.RegisterCmd(typeof(UI_HouseAtlasDetialCommand), UI_HouseAtlasDetialCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_HouseAtlasDetialCommand.NAME, null));
        }
    }
}
