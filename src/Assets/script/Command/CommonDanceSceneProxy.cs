/*
 * Handles the dance square's events: showing or hiding the square scene, switching to training or
 * team dance, joining a team from a chat link, and the quiz rounds. State lives in static fields
 * shared by every instance: the dance data, the square scene and the ranking list. A quiz round
 * runs as start, then the first own chat message as the answer, then the reward response, then
 * time over with the ranking. The _isAnswering flag links those steps together.
 */
using System.Collections.Generic;
using UnityEngine;
using melbeVo;

/// <summary>
/// 舞蹈广场: 进入方式和展示数据, 广场场景, 答题排行; 切换训练/组队舞蹈 (含聊天里的组队链接), 答题的开始、回答、奖励和排行
/// </summary>
public class CommonDanceSceneProxy : ProxyBasic
{
    /// <summary>
    /// Static, so it is shared across instances. EnterTeamByLink stores the chosen link's data
    /// here.
    /// </summary>
    public static CommonDanceData _commonDanceData = new CommonDanceData();

    /// <summary>
    /// 广场场景 (组队舞台加载时隐藏)
    /// </summary>
    public static GameObject _normalScene;

    /// <summary>
    /// 最近一轮答题的排行
    /// </summary>
    public static List<proto.QuizRankingEntry> _rankingData;

    /// <summary>
    /// 题目已出, 玩家还没回答
    /// </summary>
    private bool _isAnswering;

    public CommonDanceSceneProxy(string NAME)
        : base(NAME)
    {
    }

    public override void OnCreate()
    {
        // Each handler added here is removed in OnDispose with the same event name and delegate,
        // so the two lists must stay matched.
        facade.AddEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), ShowOrHideScene);
        facade.AddEvent(Event_Enum.Social_ToDanceModelByType.ToString(), ToDanceModelByType);
        facade.AddEvent(Event_Enum.TrainDance_BackToCommon.ToString(), BackToCommon);
        facade.AddEvent(Event_Enum.TeamDance_EnterTeamByLink.ToString(), EnterTeamByLink);
        facade.AddEvent(Event_Enum.TrainDance_StartQuestionRSP.ToString(), StartQuestionRSP);
        facade.AddEvent(Event_Enum.MyChatMsg.ToString(), MyChatMsg);
        facade.AddEvent(Event_Enum.TrainDance_AnswerRSP.ToString(), AnswerRSP);
        facade.AddEvent(Event_Enum.TrainDance_QuesTimeOverRsp.ToString(), QuesTimeOverRsp);
    }

    public override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), ShowOrHideScene);
        facade.RemoveEvent(Event_Enum.Social_ToDanceModelByType.ToString(), ToDanceModelByType);
        facade.RemoveEvent(Event_Enum.TrainDance_BackToCommon.ToString(), BackToCommon);
        facade.RemoveEvent(Event_Enum.TeamDance_EnterTeamByLink.ToString(), EnterTeamByLink);
        facade.RemoveEvent(Event_Enum.TrainDance_StartQuestionRSP.ToString(), StartQuestionRSP);
        facade.RemoveEvent(Event_Enum.MyChatMsg.ToString(), MyChatMsg);
        facade.RemoveEvent(Event_Enum.TrainDance_AnswerRSP.ToString(), AnswerRSP);
        facade.RemoveEvent(Event_Enum.TrainDance_QuesTimeOverRsp.ToString(), QuesTimeOverRsp);
        // The scene reference is cleared so that a disposed proxy stops pointing at the old square
        // scene.
        _normalScene = null;
    }

    private bool ShowOrHideScene(params object[] args)
    {
        // args[0] is converted to bool: true shows the square scene and false hides it.
        UIHelper.SetActive(System.Convert.ToBoolean(args[0]), _normalScene);
        return true;
    }

    /// <summary>
    /// 跳转舞蹈系统: 训练舞蹈进入练舞场景, 组队舞蹈打开选地图
    /// </summary>
    private bool ToDanceModelByType(params object[] args)
    {
        Enum_PetOutType type = (Enum_PetOutType)args[0];
        if (type == Enum_PetOutType.TrainDance)
        {
            // The training scene command is registered and run only when it is absent; a repeated
            // request while it exists does nothing.
            if (!facade.HasCmd(TrainDanceSceneCommond.NAME))
            {
                facade.RegisterCmd(typeof(TrainDanceSceneCommond), TrainDanceSceneCommond.NAME);
                facade.ExecuteCmd(new GameEvent(TrainDanceSceneCommond.NAME));
            }
        }
        else if (type == Enum_PetOutType.TeamDance)
        {
            UI_SelectMapMediator.ShowMap(null);
        }
        return true;
    }

    /// <summary>
    /// 训练结束回到广场
    /// </summary>
    private bool BackToCommon(params object[] args)
    {
        // Both training commands are removed before the square scene is shown again.
        facade.RemoveCmd(UI_TrainDanceCommand.NAME);
        facade.RemoveCmd(TrainDanceSceneCommond.NAME);
        UIHelper.SetActive(true, _normalScene);
        return true;
    }

    /// <summary>
    /// 在舞蹈广场点了组队邀请的链接: 按链接的地图和队伍加入 (已在队伍里时不处理)
    /// </summary>
    private bool EnterTeamByLink(params object[] args)
    {
        if (facade.HasCmd(TeamDanceCommond.NAME))
        {
            return true;
        }
        proto.ChatData.ShowData show_data = (proto.ChatData.ShowData)args[0];
        // The link data are kept in the shared dance data, and the same data are passed to
        // ShowMap.
        _commonDanceData.showData = show_data;
        UI_SelectMapMediator.ShowMap(show_data);
        return true;
    }

    /// <summary>
    /// 新一轮答题开始 (题目显示在聊天里): 收起上一轮的排行, 等玩家回答
    /// </summary>
    private bool StartQuestionRSP(params object[] args)
    {
        _isAnswering = true;
        UI_QuestionRankMediator.ShowQuestionRank(false);
        return true;
    }

    /// <summary>
    /// 出题后玩家在聊天里说的话作为回答
    /// </summary>
    private bool MyChatMsg(params object[] args)
    {
        // The flag is cleared before sending, so only the first chat message after a question
        // becomes an answer. Later messages stay plain chat until the next question starts.
        if (_isAnswering)
        {
            _isAnswering = false;
            new C2S_SNS_DANCE_QUIZ_ANSWER_REQ().execute();
        }
        return true;
    }

    /// <summary>
    /// 答对的奖励
    /// </summary>
    private bool AnswerRSP(params object[] args)
    {
        List<proto.Res> res_list = (List<proto.Res>)args[0];
        // With no rewards there is nothing to show and no award event is sent.
        if (res_list == null || res_list.Count == 0)
        {
            return true;
        }
        List<dropData> drop_list = ConvertDataMgr.Res2DropData(res_list, false);
        // The reward popup closes by itself after 3 seconds, because isAutoQuit is set with
        // quitTime 3.
        CommonDataMgr.GetSocialReward(new GetRewardData()
        {
            isChangeLayer = true,
            parent = GameConfig.CANVAS.gameObject,
            drop_list = drop_list,
            title_content = ConvertDataMgr.GetTextByID("179"),
            button1Name = ConvertDataMgr.GetTextByID("178"),
            isAutoQuit = true,
            quitTime = 3f,
            target = UI_CommonSocialProxy.targetTrans
        });
        // The same drop list is then broadcast in the Social_AddAward event.
        facade.DispatchEvent(new GameEvent(Event_Enum.Social_AddAward.ToString(), new object[] { drop_list }));
        return true;
    }

    /// <summary>
    /// 答题时间到: 显示本轮排行 (_rankingData 已由回包设置)
    /// </summary>
    private bool QuesTimeOverRsp(params object[] args)
    {
        // Clearing the flag here stops a chat message sent after time is up from going out as an
        // answer.
        _isAnswering = false;
        UI_QuestionRankMediator.ShowQuestionRank(true);
        return true;
    }
}
