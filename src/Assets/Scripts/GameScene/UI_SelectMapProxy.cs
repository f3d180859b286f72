/*
 * Drives the team-dance map picker: the mediator reacts to facade events for choosing a map,
 * creating or joining a team, challenge counts and team sync, and keeps the results in static
 * fields of UI_SelectMapProxy that both classes share. ShowMap stores optional chat-link data and
 * runs the select-map command. When challenge counts arrive, the handler either opens the map list
 * or, if link data is stored, joins the linked team directly. Choosing a map sends either a
 * create-team or a join-team request. Four of the five handlers do nothing further while
 * TeamDanceCommond is registered.
 */
using System;
using System.Collections.Generic;
using melbeVo;
using proto;

public class UI_SelectMapMediator : MediatorBasic
{
    private UI_SelectMap _view;

    public UI_SelectMapMediator(ViewBasic view, string NAME)
        : base(view, NAME)
    {
        // The `as` cast leaves _view null for any other view type, and the handlers that touch
        // _view.gameObject rely on it being a UI_SelectMap.
        _view = view as UI_SelectMap;
    }

    protected override void OnCreate()
    {
        // Each subscription here is paired with a RemoveEvent in OnDispose using the same handler,
        // so both lists must change together.
        facade.AddEvent(Event_Enum.Team_SelectMapOK.ToString(), SelectMapOK);
        facade.AddEvent(Event_Enum.Team_AddInRSP.ToString(), AddInRSP);
        facade.AddEvent(Event_Enum.Team_CreateTeamOk_rsp.ToString(), CreateTeamOK);
        facade.AddEvent(Event_Enum.Team_GetChallengeCountRsp.ToString(), GetChallengeCountRsp);
        facade.AddEvent(Event_Enum.Team_ChangeTeamSyncRSP.ToString(), ChangeTeamSyncRSP);
    }

    protected override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.Team_SelectMapOK.ToString(), SelectMapOK);
        facade.RemoveEvent(Event_Enum.Team_AddInRSP.ToString(), AddInRSP);
        facade.RemoveEvent(Event_Enum.Team_CreateTeamOk_rsp.ToString(), CreateTeamOK);
        facade.RemoveEvent(Event_Enum.Team_GetChallengeCountRsp.ToString(), GetChallengeCountRsp);
        facade.RemoveEvent(Event_Enum.Team_ChangeTeamSyncRSP.ToString(), ChangeTeamSyncRSP);
    }

    /// <summary>
    /// args[0] is read as a full flag and args[1] as the current member list.
    /// </summary>
    private bool ChangeTeamSyncRSP(object[] args)
    {
        if (Facade.instance.HasCmd(TeamDanceCommond.NAME))
        {
            return true;
        }

        bool is_full = Convert.ToBoolean(args[0]);
        List<ShowMate> showers = (List<ShowMate>)args[1];

        if (UI_SelectMapProxy.joinOKArgs != null)
        {
            // Slot 3 of the stored join response holds the member list, so a sync only refreshes
            // it after a successful join has stored joinOKArgs.
            UI_SelectMapProxy.joinOKArgs[3] = showers;
        }
        return true;
    }
    /// <summary>
    /// Clears link data in this proxy and in the common dance data, so a later challenge-count
    /// response cannot send a join request from a stale link.
    /// </summary>
    void resetData()
    {
        CommonDanceSceneProxy._commonDanceData.showData = null;
        UI_SelectMapProxy.isFromLink = false;
		UI_SelectMapProxy._showData = null;
    }
    bool CreateTeamOK(object[] args)
    {
        // Train-dance mode is sent back to common before the team-dance check, so it happens even
        // when the rest is skipped.
        if (Facade.instance.HasCmd(UI_TrainDanceCommand.NAME))
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.TrainDance_BackToCommon.ToString()));
        }
		
        if (facade.HasCmd(TeamDanceCommond.NAME))
        {
            return true;
        }
		
        UI_CommonSocialProxy.isCanBack = false;
		resetData();

		// The whole response array is kept for later readers.
		UI_SelectMapProxy.teamOKArgs = args ;

        CommonDataMgr.RegisterShow(null);

        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2218"));
        return true;
    }

    private bool AddInRSP(object[] args)
    {
        if (Facade.instance.HasCmd(UI_TrainDanceCommand.NAME))
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.TrainDance_BackToCommon.ToString()));
        }
		
        if (facade.HasCmd(TeamDanceCommond.NAME))
        {
            return true;
        }
		// resetData runs whether or not the join succeeded.
		resetData();
        bool is_add_in_ok = Convert.ToBoolean(args[0]);

        DebugTool.LogGreen("is_add_in_ok : " + is_add_in_ok);
        if (is_add_in_ok)
        {
            UI_CommonSocialProxy.isCanBack = false;
			// Only a successful join stores its response array.
			UI_SelectMapProxy.joinOKArgs = args ;
			
            CommonDataMgr.RegisterShow(null);
            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2219"));

        }
        else
        {
            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("205"));
        }

        return true;
    }

    /// <summary>
    /// args[0] is the enter type and args[1] the chosen item. The view is hidden before either
    /// request is sent.
    /// </summary>
    bool SelectMapOK(object[] args)
    {
        if (Facade.instance.HasCmd(UI_TrainDanceCommand.NAME))
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.TrainDance_BackToCommon.ToString()));
        }
        UI_SelectMapProxy.enterDanceMapType = (Enum_CheckMapEnterType)args[0];
        SelectMapItemDataUI _item_data = (SelectMapItemDataUI)args[1];
        UI_SelectMapProxy._curSeletMap = _item_data.showMap;
        UIHelper.SetActive(false, _view.gameObject);

        // FromCreate sends a create request carrying inviteType. Any other enter type sends a join
        // request with only the map id and no team id.
        if (UI_SelectMapProxy.enterDanceMapType == Enum_CheckMapEnterType.FromCreate)
        {
            // The map id string goes through Convert.ToInt32 and then to uint, so "12" becomes
            // 12u, and a non-numeric id throws FormatException.
            uint map_id = (uint)Convert.ToInt32(UI_SelectMapProxy._curSeletMap.id);
            C2S_SNS_SHOW_CREATE_TEAM_REQ _req = new C2S_SNS_SHOW_CREATE_TEAM_REQ();
            _req.execute(new TeamMapData()
            {
                mapID = map_id,
                type = UI_SelectMapProxy.inviteType
            });
        }
        else
        {
            uint map_id = (uint)Convert.ToInt32(UI_SelectMapProxy._curSeletMap.id);
            C2S_SNS_SHOW_JOIN_TEAM_REQ _req = new C2S_SNS_SHOW_JOIN_TEAM_REQ();
            _req.execute(new TeamMapData()
            {
                mapID = map_id
            });
        }
        return true;
    }

    /// <summary>
    /// 获取到组队挑战剩余次数后刷新数据
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    bool GetChallengeCountRsp(object[] args)
    {
        //更新挑战次数
        UI_SelectMapProxy.challengeCount = Convert.ToInt32(args[0]);

        // The counts are stored before the team-dance check, so they stay current even when the
        // rest is skipped.
        UI_SelectMapProxy.totalCount = Convert.ToInt32(args[1]);

        // For example, total 5 and used 3 give 2. Zero or a negative value shows text 2202's
        // neighbour message 1202 instead of opening the list.
        UI_SelectMapProxy.restCount = UI_SelectMapProxy.totalCount - UI_SelectMapProxy.challengeCount;
        if (facade.HasCmd(TeamDanceCommond.NAME))
        {
            return true;
        }

        if (UI_SelectMapProxy.restCount <= 0)
        {
            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1202"));
        }
        else
        {
            // Without link data, the list opens only when isFromLink is false. With link data, the
            // list stays hidden and the linked team is joined by its map and team ids.
            if (UI_SelectMapProxy._showData == null)
            {
                if (UI_SelectMapProxy.isFromLink == false)
                {
                    SelectMapDataUI _data = UI_SelectMapProxy.InitMapData();
                    _view.InitData(_data);
                    UIHelper.SetActive(true, _view.gameObject);
                }
            }
            else
            {
                UIHelper.SetActive(false, _view.gameObject);
                C2S_SNS_SHOW_JOIN_TEAM_REQ _req = new C2S_SNS_SHOW_JOIN_TEAM_REQ();
                _req.execute(new TeamMapData()
                {
                    mapID = UI_SelectMapProxy._showData.map_id,
                    teamID = UI_SelectMapProxy._showData.team_id
                });
            }
        }
        return true;
    }

    /// <summary>
    /// Entry point from outside. is_enter true clears isFromLink before the data is stored. The
    /// command is registered before it is executed.
    /// </summary>
    public static void ShowMap(ChatData.ShowData _data, bool is_enter = true)
    {
        if (is_enter)
        {
            UI_SelectMapProxy.isFromLink = false;
        }

        UI_SelectMapProxy._showData = _data;
        UI_SelectMapProxy._isEnter = is_enter;
        Facade.instance.RegisterCmd(typeof(UI_SelectMapCommand), UI_SelectMapCommand.NAME);
        Facade.instance.ExecuteCmd(new GameEvent(UI_SelectMapCommand.NAME));
    }
}

/// <summary>
/// 跳转地图
/// </summary>
public class UI_SelectMapProxy : ProxyBasic
{

    /// <summary>
    /// These statics outlive any mediator or proxy instance. They are shared between the two
    /// classes through direct field access.
    /// </summary>
    public static ChatData.ShowData _showData;
    public static int challengeCount;
    public static int totalCount;
    public static int restCount;
    public static Enum_CheckMapEnterType enterDanceMapType;
    public static bool _isEnter = true;
    public static ShowMapVO _curSeletMap;

    public static object[] teamOKArgs;

    public static object[] joinOKArgs;
    public static bool isFromLink = true;
    public static Enum_InviteType inviteType = Enum_InviteType.AllPeople;
    public UI_SelectMapProxy(string NAME)
        : base(NAME)
    {
        // The constructor replaces the static dictionary with the database table. Until a proxy is
        // built, InitMapData sees an empty map set.
        showMapDic = DataBase.GetDataDictionary<ShowMapVO>();
    }

    private static Dictionary<string, ShowMapVO> showMapDic = new Dictionary<string, ShowMapVO>();

    void reset()
    {
        _showData = null;
        _isEnter = true;
        isFromLink = true;
    }

    /// <summary>
    /// Builds one item per map entry, each carrying the same restCount. Item order follows the
    /// dictionary's enumeration.
    /// </summary>
    public static SelectMapDataUI InitMapData()
    {
        SelectMapDataUI data = new SelectMapDataUI();
        data.restCount = restCount;
        data.totalCount = totalCount;
        List<SelectMapItemDataUI> items = new List<SelectMapItemDataUI>();
        foreach (KeyValuePair<string, ShowMapVO> pair in showMapDic)
        {
            SelectMapItemDataUI _data = new SelectMapItemDataUI();
            _data.showMap = pair.Value;
            _data.restCount = restCount;
            items.Add(_data);
        }
        data.items = items;
        return data;
    }

    public override void OnCreate()
    {

    }

    public override void OnDispose()
    {
        // Restores only the link fields to their defaults. Counts and the stored response arrays
        // keep their values.
        reset();
    }
}
