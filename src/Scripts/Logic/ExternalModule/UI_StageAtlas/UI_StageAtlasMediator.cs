/*
 * Connects the stage atlas view to its proxy through three facade events. The query reply stores
 * the current stage and claimed chapters in the proxy, rebuilds the chapter list and refreshes the
 * view. A card click lazily creates the detail panel and feeds it the chosen chapter. A claim
 * reply shows the rewards, updates the stage proxy when one is registered, rebuilds the data and
 * reopens the detail for the same chapter. RegisterAtlas is the entry point that creates or reruns
 * the command.
 */
using melbeVo;
using proto;
using System.Collections.Generic;
using UnityEngine;

public class UI_StageAtlasMediator : MediatorBasic
{
    private UI_StageAtlas _view;
    private UI_StageAtlasDetial _atlasDetial;

    private StageAtlasDataUI curSelectAtlaData, lastSelectAtlaData;

    public UI_StageAtlasMediator(ViewBasic view,string NAME) :base(view,NAME) {
        _view = view as UI_StageAtlas;

        
    }
    protected override void OnCreate() {
        facade.AddEvent(Event_Enum.StageAtlas_GetAtlasQueryRsp.ToString(), StageAtlas_GetAtlasQueryRsp);
        facade.AddEvent(Event_Enum.StageAtlas_ClickItem.ToString(), StageAtlas_ClickItem);
        facade.AddEvent(Event_Enum.StageAtlas_GetResRsp.ToString(), StageAtlas_GetResRsp);
        
    }
    protected override void OnDispose() {
        facade.RemoveEvent(Event_Enum.StageAtlas_GetAtlasQueryRsp.ToString(), StageAtlas_GetAtlasQueryRsp);
        facade.RemoveEvent(Event_Enum.StageAtlas_ClickItem.ToString(), StageAtlas_ClickItem);
        facade.RemoveEvent(Event_Enum.StageAtlas_GetResRsp.ToString(), StageAtlas_GetResRsp);
        // Events are removed first, then the detail panel this mediator created is destroyed.
        if (_atlasDetial != null)
        {
            Object.Destroy(_atlasDetial.gameObject);
        }
    }

    //查询拼图的回复
    bool StageAtlas_GetAtlasQueryRsp(object[] args) {
        var msg = (proto.QUERY_STAGE_ATLAS_RSP)args[0];
        // stage_id sets the proxy's curStage, which UpdateAtlasData needs: with curStage 0 it
        // computes no claimable chapters.
        atalsProxy().curStage = (int)msg.stage_id;//当前关卡
        atalsProxy().hasGotAtlasList = msg.awarded_chapters;//已经获得的拼图
        atalsProxy().UpdateAtlasData();
        _view.InitData(null);
        return true;
    }

    bool StageAtlas_GetResRsp(object[] args) {
        // args[0] holds the rewarded resources and args[1] the updated list of claimed chapters.
        List<Res> _res_list = (List<Res>)args[0];
        List<dropData> _itemData = ConvertDataMgr.Res2DropData(_res_list,false);
        GetRewardData _petData = new GetRewardData();
        _petData.drop_list = _itemData;
        _petData.title_content = ConvertDataMgr.GetTextByID("2064", string.Empty);
        _petData.button1Name = ConvertDataMgr.GetTextByID("178", string.Empty);
        _petData.isAutoQuit = false;
        _petData.quitTime = 3.0f;
        _petData.isFlyToUp = true;
        CommonDataMgr.GetSocialReward(_petData);
        if (stageProxy() != null)
        {
            stageProxy().hasGotAtlasList = (List < uint >)args[1];
            stageProxy().checkAtlasState(false);
        }
        
        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.pic_levup, null);
        atalsProxy().UpdateAtlasData();
        _view.InitData(null);
        //重新点击该图标
        curSelectAtlaData = atalsProxy().GetDataByID(curSelectAtlaData.atlasVO.id);
        StageAtlas_ClickItem(new object[] { curSelectAtlaData });
        return true;
    }

    private StageProxy stageProxy() {
        if (Facade.instance.HasCmd(StageCommand.NAME))
        {
            return (StageProxy)Facade.instance.GetProxy(StageCommand.NAME);
        }
        return null;
    }

    private UI_StageAtlasProxy atalsProxy() {
        return (UI_StageAtlasProxy)Facade.instance.GetProxy(UI_StageAtlasCommand.NAME);
    }

    //点击Item
    bool StageAtlas_ClickItem(object[] args) {
      
        curSelectAtlaData = (StageAtlasDataUI)args[0];
        // is_need_init never changes, so StartInitPrf always runs after InitData; it needs that
        // order because the load coroutine reads the stored data.
        bool is_need_init = true;
        if (_atlasDetial == null)
        {
            CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_StageAtlasDetial", (obj) =>
            {
                // The callback reads the field curSelectAtlaData, so if more clicks arrive before
                // loading ends, the latest selection is shown.
                _atlasDetial = UGUItools.createCompByPrefab<UI_StageAtlasDetial>(obj, UGUItools.RootCanvasGo_DOWN, true, true);
                _atlasDetial.InitData(curSelectAtlaData);
                if (is_need_init)
                {
                    _atlasDetial.StartInitPrf();
                }
            });
           
        } else
        {
            UIHelper.SetActive(true, _atlasDetial.gameObject);
            _atlasDetial.InitData(curSelectAtlaData);
            if (is_need_init)
            {
                _atlasDetial.StartInitPrf();
            }
        }
        return true;
    }

   


    /// <summary>
    /// Reruns an existing command by executing it; otherwise registers UI_StageAtlasCommand and
    /// executes it through the facade.
    /// </summary>
    public static void RegisterAtlas() {
        if (Facade.instance.HasCmd(UI_StageAtlasCommand.NAME))
        {
            (Facade.instance.GetCmd(UI_StageAtlasCommand.NAME) as UI_StageAtlasCommand).execute(new GameEvent(UI_StageAtlasCommand.NAME));
        }
        else
        {
            Facade.instance.RegisterCmd(typeof(UI_StageAtlasCommand), UI_StageAtlasCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_StageAtlasCommand.NAME));
        }
    }
}
