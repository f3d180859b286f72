/*
 * Connects the trainer ranking screen to the event hub and keeps it redrawn from the ranking
 * proxy. OnCreate subscribes four handlers and OnDispose removes the same four. Each handler
 * follows one path: the event's args are read, the proxy's TrainerRankDataUI is updated or
 * rebuilt, and the view is redrawn from it. Ranking and box-reward replies arrive as protocol
 * objects in args[0]. The static ToTrainerRank opens the screen, registering its command first
 * when none exists.
 */
using proto;
using System;
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class UI_TrainerRankMediator : MediatorBasic
{
    private UI_TrainerRank _view;

    public UI_TrainerRankMediator(ViewBasic view, string NAME)
        : base(view, NAME)
    {
        // The 'as' cast yields null if the view is not a UI_TrainerRank, and every handler below
        // dereferences _view without checking.
        _view = view as UI_TrainerRank;
    }

    protected override void OnCreate()
    {
        Facade.instance.AddEvent(Event_Enum.TrainerRank_QueueRsp.ToString(), TrainerRank_QueueRsp);
        Facade.instance.AddEvent(Event_Enum.TrainerRank_BoxRewardRsp.ToString(), TrainerRank_BoxRewardRsp);
        Facade.instance.AddEvent(Event_Enum.Trainer_UpdateCdTime.ToString(), Trainer_UpdateCdTime);
        facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshHead);
    }

    protected override void OnDispose()
    {
        Facade.instance.RemoveEvent(Event_Enum.TrainerRank_QueueRsp.ToString(), TrainerRank_QueueRsp);
        Facade.instance.RemoveEvent(Event_Enum.TrainerRank_BoxRewardRsp.ToString(), TrainerRank_BoxRewardRsp);
        Facade.instance.RemoveEvent(Event_Enum.Trainer_UpdateCdTime.ToString(), Trainer_UpdateCdTime);
        facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshHead);
    }

    private bool RefreshHead(object[] args)
    {
        // The proxy first copies the current head URL into the cached ranking entries, then the
        // view is redrawn for whichever rank type is selected.
        trainerRankProxy().UpdateData();
        _view.InitRankDataByType(trainerRankProxy().CurSelectRankType, trainerRankProxy().trainerData);
        return true;
    }

    private bool Trainer_UpdateCdTime(object[] args)
    {
        // args[0] is read as the cooldown flag and args[1] as the remaining time, which is
        // converted through double to float.
        var CdTime = Convert.ToBoolean(args[0]);
        var time = (float)Convert.ToDouble(args[1]);
        _view.UpdateCD(CdTime, time);
        return true;
    }

    UI_TrainerRankProxy trainerRankProxy()
    {
        // The proxy is fetched from the facade on every call rather than cached, so each handler
        // sees the proxy registered under the command's name at that moment.
        return (UI_TrainerRankProxy)facade.GetProxy(UI_TrainerRankCommand.NAME);
    }

    bool TrainerRank_BoxRewardRsp(object[] args)
    {
        TRAINER_FETCH_AWARD_RSP rsp = (TRAINER_FETCH_AWARD_RSP)args[0];
        List<dropData> dropList = ConvertDataMgr.Res2DropData(rsp.res_list, false);
        CommonDataMgr.GetSocialReward(new GetRewardData { drop_list = dropList, title_content = ConvertDataMgr.GetTextByID("2097", string.Empty), button1Name = ConvertDataMgr.GetTextByID("178", string.Empty), isAutoQuit = true, quitTime = 3f, isFlyToUp = true });
        // The box is marked as claimed locally, so the view shows it as taken without querying the
        // ranking again.
        trainerRankProxy().trainerData.boxData.isGot = true;
        _view.updateBox(trainerRankProxy().trainerData.boxData);
        // The player changes carried by the reply are passed on for other listeners to apply.
        facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), new object[] { rsp.diff_player }));
        return true;
    }

    bool TrainerRank_QueueRsp(object[] args)
    {
        TRAINER_QUERY_RANKING_RSP rsp = (TRAINER_QUERY_RANKING_RSP)args[0];
        trainerRankProxy().InitChallengeData(rsp);
        _view.InitData(trainerRankProxy().trainerData);
        return true;
    }

    //输入TrainerRank,打开界面
    public static void ToTrainerRank()
    {
        // An existing command is executed directly; otherwise it is registered and then executed
        // through the facade with the same event name.
        if (Facade.instance.HasCmd(UI_TrainerRankCommand.NAME))
        {
            (Facade.instance.GetCmd(UI_TrainerRankCommand.NAME) as UI_TrainerRankCommand).execute(new GameEvent(UI_TrainerRankCommand.NAME, null));
        }
        else
        {
            Facade.instance.RegisterCmd(typeof(UI_TrainerRankCommand), UI_TrainerRankCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_TrainerRankCommand.NAME, null));
        }
    }

}
