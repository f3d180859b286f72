/*
 * Holds the data for the team invite list: one entry per friend, with its selection, sent,
 * countdown and in-team flags.
 */
using System.Collections.Generic;
using proto;

public class TeamInviteDataUI : IData
{
	public List<TeamInviteItemDataUI> inviteList = new List<TeamInviteItemDataUI>();
}

public class TeamInviteItemDataUI : IData
{
	public Friend friend;
	public bool isCountDown = false;
	public float countDownTime = 0f;
	public bool isSelect = false;
	public bool isSend = false;
	public bool isInTeam = false;
}
