/*
 * Holds the list data behind the team invite panel and answers the panel's events through handlers
 * registered in OnCreate and removed in OnDispose. getFriendList and refreshFriend rebuild
 * dataList from the recommended friends, using the latest FriendData for in-team and countdown
 * state. They then ask the panel, reached through UI_TeamInviteCommand, to redraw. selectOneFriend
 * and updateTeamStatus patch existing entries. sendInvite turns the list into a
 * C2S_TEAM_INVITE_REQ. The cooldown fields are static, so every instance and the panel read the
 * same values.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;
using melbeVo;

public class UI_TeamInviteProxy : ProxyBasic
{
	/// <summary>
	/// Taken from the facade in OnCreate; getFriendList reads the friend and recommendation lists
	/// from it.
	/// </summary>
	private DataModle dataModle;
	public List<TeamInviteItemDataUI> dataList = new List<TeamInviteItemDataUI>();
	private List<FriendData> friendList;
	public static bool m_cdRecruitPerson = false;
	public static float m_recordCdTime = 0f;
	public static float deltaCountTime = 0f;
	public static int COUNTDOWNTIME = 30;
	/// <summary>
	/// Remaining invite-all cooldown in seconds, shown by UI_TeamInvite.UpdateAllInviteBtn.
	/// </summary>
	public static int totalCdTime = COUNTDOWNTIME;
	private List<Friend> followList,recommendList;

	public UI_TeamInviteProxy(string NAME) : base(NAME)
	{

	}

	/// <summary>
	/// Each AddEvent here has a matching RemoveEvent in OnDispose; adding a handler needs both.
	/// </summary>
	public override void OnCreate()
	{
		dataModle = (DataModle)facade.RetrieveProxy(DataModle.PROXY_NAME);

		facade.AddEvent(Event_Enum.MR_P_SYNC_HERO_RECRUIT_PERSON_TIME.ToString(), refreshCDTime);
		facade.AddEvent(Event_Enum.TeamInvite_GetFriendList.ToString(), getFriendList);
		facade.AddEvent(Event_Enum.TeamInvite_SendInvite.ToString(), sendInvite);
		facade.AddEvent(Event_Enum.TeamInvite_SelectOneFriend.ToString(), selectOneFriend);
		facade.AddEvent(Event_Enum.TeamInvite_RefreshFriend.ToString(), refreshFriend);
		facade.AddEvent(Event_Enum.FriendsUpdateTeamStatus.ToString(), updateTeamStatus);
	}

	bool updateTeamStatus(params object[] args)
	{
		// Entries are matched on platform plus userid; entries with no match keep their old
		// isInTeam.
		List<FriendData> uplist = (List<FriendData>)args[0];
		for (int i = 0; i < dataList.Count; i++)
		{
			for (int j = 0; j < uplist.Count; j++)
			{
				if (dataList[i].friend.platform == uplist[j].friend.platform && dataList[i].friend.userid == uplist[j].friend.userid)
				{
					dataList[i].isInTeam = uplist[j].isInTeam;
					break;
				}
			}
		}
		uiTeamInvite().UpdateTeamFriend();
		return true;
	}

	bool refreshFriend(params object[] args)
	{
		friendList = (List<FriendData>)args[0];
		setInvite();
		uiTeamInvite().UpdateTeamFriend();
		uiTeamInvite().UpdateAllInviteBtn();
		return true;
	}

	public void ReqNet3003ToRecord(int number)
	{
		// The remaining cooldown is COUNTDOWNTIME minus number, so 12 gives 18.
		totalCdTime = COUNTDOWNTIME - number;
	}

	bool selectOneFriend(params object[] args)
	{
		TeamInviteItemDataUI item = (TeamInviteItemDataUI)args[0];
		// The row sends its own data object, and it replaces the entry with the same userid and
		// platform.
		int index = dataList.FindIndex(a => a.friend.userid == item.friend.userid && a.friend.platform == item.friend.platform);
		if (index < 0)
		{
			DebugTool.LogGreen("invite error!!");
		}else
		{
			dataList[index] = item;
		}
		return true;
	}

	/// <summary>
	/// 按顺序排序好友
	/// </summary>
	void setInvite()
	{
		// Only recommendList feeds the list, and it stays empty while that list is null or empty.
		dataList.Clear();
		if (recommendList != null && recommendList.Count > 0)
		{
			addData(recommendList);
		}
	}

	
	/// <summary>
	/// 以Item内为标准，排除是否有添加”已邀请“和”已在队伍“状态
	/// </summary>
	void addData(List<Friend> list)
	{
		TeamInviteItemDataUI item;
		for (int i = 0; i < list.Count; i++)
		{
			// Skips friends already added, so duplicates in the input give one row each.
			if (!isInDataList(list[i]))
			{
				item = new TeamInviteItemDataUI();
				item.friend = list[i];
				checkIsInList(ref item, list[i]);
				dataList.Add(item);
			}
		}
	}

	/// <summary>
	/// 检查friendList是否存在list元素
	/// </summary>
	void checkIsInList(ref TeamInviteItemDataUI item, Friend friend)
	{
		for (int i = 0; friendList != null && i < friendList.Count; i++)
		{
			if (friend.userid == friendList[i].friend.userid && friend.platform == friendList[i].friend.platform)
			{
				item.isInTeam = friendList[i].isInTeam;
				// A non-zero lastCountTime starts a countdown. Its length is the server time minus
				// lastCountTime, divided by 1000: with a difference of 30000 the item gets 30.
				if (friendList[i].lastCountTime != 0)
				{
					item.isCountDown = true;
					item.countDownTime = (float)(GameConfig.GetCurSeverTimeSpan() - friendList[i].lastCountTime) / 1000f;
				}
				break;
			}
		}
	}

	/// <summary>
	/// 检查dataList元素是否存在
	/// </summary>
	bool isInDataList(Friend friend)
	{
		for (int i = 0; i < dataList.Count; i++)
		{
			if (dataList[i].friend.userid == friend.userid && dataList[i].friend.platform == friend.platform)
			{
				return true;
			}
		}
		return false;
	}

	bool sendInvite(params object[] args)
	{
		if (dataList == null || dataList.Count <= 0) return false;
		List<PlayerInviteInfo> inviteList = new List<PlayerInviteInfo>();
		// args[0] is the is_all flag from UI_TeamInvite.check. Only true builds a request, which
		// lists every entry and marks unsent entries as sent and selected.
		if ((bool)args[0]) {
			for (int i = 0; i < dataList.Count; i++) {
				if (!dataList[i].isSend) {
					dataList[i].isSend = true;
					dataList[i].isSelect = true;
				}
				inviteList.Add(new PlayerInviteInfo() {
					nickname = dataList[i].friend.nickname,
					userid = dataList[i].friend.userid,
					platform = dataList[i].friend.platform,
				});
			}
			if (inviteList.Count > 0) {
				C2S_TEAM_INVITE_REQ req = new C2S_TEAM_INVITE_REQ();
				req.execute(inviteList);
			}
		}
		return true;
	}

	bool getFriendList(params object[] args)
	{
		// The same fewer-than-5-pets gate as UI_TeamInvite.check; otherwise text 1251 is shown and
		// the list is left as it is.
		if(danceProxy().GetPetCtr().curPetNum < 5)
		{
			if(NetCavas.Instance.openType != 2){
				followList = dataModle.friendStatus.followsList;
			}
			recommendList = dataModle.friendStatus.recommendList;

			setInvite();
			uiTeamInvite().UpdateTeamFriend();
			uiTeamInvite().UpdateAllInviteBtn();
		}else
		{
			MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1251"));
		}
		return true;
	}

	bool refreshCDTime(params object[] args)
	{
		return true;
	}

	UI_TeamDanceProxy danceProxy()
	{
		return (UI_TeamDanceProxy)facade.GetProxy(UI_TeamDanceCommand.NAME);
	}

	UI_TeamInvite uiTeamInvite()
	{
		// Returns null until the command has finished loading the panel, so the redraw calls need
		// the panel to exist.
		return uiTeamInviteCmp().teamInvitePanel;
	}

	UI_TeamInviteCommand uiTeamInviteCmp()
	{
		return (UI_TeamInviteCommand)facade.GetCommand(UI_TeamInviteCommand.NAME);
	}

	public override void OnDispose()
	{
		facade.RemoveEvent(Event_Enum.MR_P_SYNC_HERO_RECRUIT_PERSON_TIME.ToString(), refreshCDTime);
		facade.RemoveEvent(Event_Enum.TeamInvite_GetFriendList.ToString(), getFriendList);
		facade.RemoveEvent(Event_Enum.TeamInvite_SendInvite.ToString(), sendInvite);
		facade.RemoveEvent(Event_Enum.TeamInvite_SelectOneFriend.ToString(), selectOneFriend);
		facade.RemoveEvent(Event_Enum.TeamInvite_RefreshFriend.ToString(), refreshFriend);
		facade.RemoveEvent(Event_Enum.FriendsUpdateTeamStatus.ToString(), updateTeamStatus);
	}
}
