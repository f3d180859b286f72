/*
 * Connects the challenge view to UI_PVPChallengeProxy through facade events registered in OnCreate
 * and removed in OnDispose. Show sends a query request only while is_first_init is true. The query
 * response clears that flag, stores the ticket count and response data in the proxy, and
 * initialises the view. A Match_ResetInitState event sets the flag again, so the next Show queries
 * once more. A reward response updates the proxy's claimable floors, shows the reward popup and
 * redraws the floor list.
 */
using UnityEngine;
using melbeVo;
using System.Collections.Generic;
using proto;

/// <summary>
/// 守卫信仰--跨服道馆 中间者
/// </summary>
public class UI_PVPChallengeMediator : MediatorBasic
{
	private UI_PVPChallenge _view;
	public UI_PVPChallengeMediator(ViewBasic view, string NAME) : base(view, NAME)
	{
		_view = view as UI_PVPChallenge;
	}

	protected override void OnCreate()
	{
		facade.AddEvent(Event_Enum.ChallengePVP_GetQueryRsp.ToString(), GetQuery);
		facade.AddEvent(Event_Enum.ChallengePVP_ToGetRewardRsp.ToString(), ToGetRewardRsp);
		facade.AddEvent(Event_Enum.Match_ResetInitState.ToString(), Match_ResetInitState);
	}
	
	protected override void OnDispose()
	{
		facade.RemoveEvent(Event_Enum.ChallengePVP_GetQueryRsp.ToString(), GetQuery);
		facade.RemoveEvent(Event_Enum.ChallengePVP_ToGetRewardRsp.ToString(), ToGetRewardRsp);
		facade.RemoveEvent(Event_Enum.Match_ResetInitState.ToString(), Match_ResetInitState);
	}

	//初始化赋值
	private bool is_first_init = true;

	private bool Match_ResetInitState(object[] args){
		is_first_init = true;
		return true;
	}

	private UI_PVPChallengeProxy challengeProxy()
	{
		return facade.GetProxy(UI_PVPChallengeCommand.NAME) as UI_PVPChallengeProxy;
	}

	//领取奖励返回
	private bool ToGetRewardRsp(object[] args)
	{
		// Expects args[0] to be the reward list and args[1] to be the floors still claimable; any
		// other shape makes these casts throw.
		List<proto.Res> list = (List<proto.Res>)(args[0]);
		List<int> newCanRES = (List<int>)(args[1]);
		// The proxy is updated before _view.InitLayerData so the view reads the new floor list.
		challengeProxy().UpdateChallengeLayerData(newCanRES);
		List<dropData> reward_list = ConvertDataMgr.Res2DropData(list,false);
		CommonDataMgr.GetNormalReward(new GetRewardData(){drop_list=reward_list,isAutoQuit=true,quitTime=1f,isFlyToUp=true});
		_view.InitLayerData(true);
		return true;
	}

	private bool GetQuery(object[] args)
	{
		CHALLENGE_QUERY_RSP rsp = (CHALLENGE_QUERY_RSP)(args[0]);

		is_first_init = false;
		SoltemexDebug.LogMsg(rsp.ticket);
		challengeProxy().ticketNum = rsp.ticket;
		challengeProxy().InitChallengeData(rsp);
		_view.InitData(challengeProxy().challengeDataUI);
		return true;
	}

	private GameProxy gameProxy()
	{
		return facade.GetProxy(GameCommand.NAME) as GameProxy;
	}

	public override void Show ()
	{
		base.Show ();
		if(is_first_init) {
			new C2S_CHALLENGE_QUERY_REQ().execute();
		}
	}
}
