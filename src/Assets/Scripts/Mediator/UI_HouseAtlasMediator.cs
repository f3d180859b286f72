/*
 * Connects the atlas view to events. OnCreate subscribes four handlers and OnDispose removes the
 * same four. The query response fills the proxy, the proxy raises HouseAtlas_UpdateUI, and that
 * handler redraws the view. A tile click raises HouseAtlas_ShowByType, which opens a category or
 * stage panel and hides this view. ShowAtlasPanel is the static entry point: it registers and runs
 * the command, or reruns it if it is already registered.
 */
using melbeVo;
using proto;
using UnityEngine;



public class UI_HouseAtlasMediator : MediatorBasic 
{
    UI_HouseAtlas _view=null;
    public UI_HouseAtlasMediator(ViewBasic view,string name):base(view,name)
    {
        _view = view as UI_HouseAtlas;
     }

    protected override void OnCreate()
    {
        facade.AddEvent(Event_Enum.HouseAtlas_ShowByType.ToString(),HouseAtlas_ShowByType);
        facade.AddEvent(Event_Enum.HouseAtlas_ShowHouseAtlasUI.ToString(), HouseAtlas_ShowHouseAtlasUI);
        facade.AddEvent(Event_Enum.HouseAtlas_QueryRsp.ToString(), HouseAtlas_QueryRsp);
        facade.AddEvent(Event_Enum.HouseAtlas_UpdateUI.ToString(), HouseAtlas_UpdateUI);
    }
    protected override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.HouseAtlas_ShowByType.ToString(), HouseAtlas_ShowByType);
        facade.RemoveEvent(Event_Enum.HouseAtlas_ShowHouseAtlasUI.ToString(), HouseAtlas_ShowHouseAtlasUI);
        facade.RemoveEvent(Event_Enum.HouseAtlas_QueryRsp.ToString(), HouseAtlas_QueryRsp);
        facade.RemoveEvent(Event_Enum.HouseAtlas_UpdateUI.ToString(), HouseAtlas_UpdateUI);
    }
    private bool HouseAtlas_UpdateUI(params object[] args)
    {
        if (_view != null)
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian, null);
            _view.InitData(_proxy().atlasData);
        }
        return true;
    }
    UI_HouseAtlasProxy _proxy()
    {
        return (UI_HouseAtlasProxy)Facade.instance.GetProxy(UI_HouseAtlasCommand.NAME);
    }
    private bool HouseAtlas_QueryRsp(params object[] args)
    {
        // args[0] is cast straight to ATLAS_QUERY_MENU_RSP, so any other payload throws here.
        ATLAS_QUERY_MENU_RSP rsp = (ATLAS_QUERY_MENU_RSP)args[0];
        _proxy().InitAtlasData(rsp.menu);
        return true;
    }

    private bool HouseAtlas_ShowHouseAtlasUI(params object[] args)
    {
        // Only entry from the atlas itself reshows the panel; any other enter type removes both
        // the atlas and category commands instead.
        if (UI_HouseAtlasCategoryProxy.enterType == Enum_EnterAtlasType.FromAtlas)
        {
            //每次进入Atlas主界面，底部页签都是处于未选中状态
            UI_HouseAtlasCategoryProxy.curSelectSelfTypeID = -1;
            // The last selection is set to -2, a value distinct from the current -1.
            UI_HouseAtlasCategoryProxy.lastSelectSelfTypeID = -2;
            // If the command still exists, the view is only reshown and no new query is sent;
            // otherwise ShowAtlasPanel builds it from scratch.
            if (Facade.instance.HasCmd(UI_HouseAtlasCommand.NAME))
            {
                UIHelper.SetActive(true, _view.gameObject);
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian, null);
            }
            else
            {
                ShowAtlasPanel();
            }
        }
        else
        {
            Facade.instance.RemoveCmd(UI_HouseAtlasCommand.NAME);
            Facade.instance.RemoveCmd(UI_HouseAtlasCategoryCommand.NAME);
        }
        return true;
    }

    private bool HouseAtlas_ShowByType(params object[] args)
    {
        // args[0] must be a boxed int, as sent by UI_HouseAtlasItem with the converted atlas id.
        int type = (int)args[0];

        switch (type)
        {
            //食谱
            case (int)Enum_AtlasUIType.cookbookAtlasUI:
                RegisterCateInitData data = new RegisterCateInitData();
                data.atlasType = type;
                data.tabID = 0;
                data.enterType = Enum_EnterAtlasType.FromAtlas;
                UI_HouseAtlasCategoryMediator.ShowAtlasCategoryPanel(data);
                break;
            //四大法宝
            case (int)Enum_AtlasUIType.stageAtlasUI:
                UI_StageAtlasMediator.RegisterAtlas();
                break;
            // otherAtlasUI (4) opens nothing, but the view is still hidden below.
            case (int)Enum_AtlasUIType.otherAtlasUI:
                break;
            //家具类型
            case (int)Enum_AtlasUIType.furnitureAtlasUI:
                //厨房类型
            case (int)Enum_AtlasUIType.kitchenAtlasUI:
                //学习类型
            case (int)Enum_AtlasUIType.studyAtlasUI:
            // Furniture, kitchen, study and any unlisted id, such as 7 or 8, take the same
            // category panel setup as the cookbook case.
            default:
                RegisterCateInitData data2 = new RegisterCateInitData();
                data2.atlasType = type;
                data2.tabID = 0;
                data2.enterType = Enum_EnterAtlasType.FromAtlas;
                UI_HouseAtlasCategoryMediator.ShowAtlasCategoryPanel(data2);
                break;
        }
        // Runs for every type, so this view is hidden once any tile is handled.
        UIHelper.SetActive(false, _view.gameObject);
        return true;
    }
    #region Mehod
    public static void ShowAtlasPanel()
    {
        // If the command is already registered, it is executed again, which reshows its cached
        // view.
        if (Facade.instance.HasCmd(UI_HouseAtlasCommand.NAME))
        {
            (Facade.instance.GetCmd(UI_HouseAtlasCommand.NAME) as UI_HouseAtlasCommand).execute(new GameEvent(UI_HouseAtlasCommand.NAME));
        }
        else
        {
            Facade.instance.RegisterCmd(typeof(UI_HouseAtlasCommand), UI_HouseAtlasCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_HouseAtlasCommand.NAME));
        }
    }
    #endregion
}
