/*
 * Mediator for the team invite window. It links facade events to the invite proxy and the view. A
 * friend list response rebuilds the proxy list and, if items existed before, restarts their
 * countdowns. A selection copies item state, and a state update redraws the view. Sending either
 * invites everyone under a 30 second cooldown coroutine, or messages each selected friend and
 * starts a timer for that friend's index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using melbeVo;
using proto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主要工作是发送按钮倒计时和回调
/// </summary>
public class UI_TeamInviteMediator : MediatorBasic
{
    private UI_TeamInvite _view;

    public UI_TeamInviteMediator(ViewBasic view, string NAME)
        : base(view, NAME)
    {
        _view = view as UI_TeamInvite;
    }

    UI_TeamInviteProxy inviteProxy()
    {
        return Facade.instance.GetProxy(UI_TeamInviteCommand.NAME) as UI_TeamInviteProxy;
    }

    protected override void OnCreate()
    {
        isWindow = true;

        facade.AddEvent(Event_Enum.TeamInvite_GetFriendRsp.ToString(), TeamInvite_GetFriendRsp);
        facade.AddEvent(Event_Enum.TeamInvite_SendInvite.ToString(), TeamInvite_SendInvite);
        //每当玩家选择好友时候触发本事件，设置
        facade.AddEvent(Event_Enum.TeamInvite_SelectOneFriend.ToString(), TeamInvite_SelectOneFriend);
        facade.AddEvent(Event_Enum.TeamInvite_UpdateFriendState.ToString(), this.TeamInvite_UpdateFriendState);
    }

    protected override void OnDispose()
    {

        facade.RemoveEvent(Event_Enum.TeamInvite_GetFriendRsp.ToString(), TeamInvite_GetFriendRsp);
        facade.RemoveEvent(Event_Enum.TeamInvite_SendInvite.ToString(), TeamInvite_SendInvite);
        facade.RemoveEvent(Event_Enum.TeamInvite_SelectOneFriend.ToString(), TeamInvite_SelectOneFriend);
        facade.RemoveEvent(Event_Enum.TeamInvite_UpdateFriendState.ToString(), this.TeamInvite_UpdateFriendState);
        // Unregisters one timer for each index in the current list.
        for (int i = 0; i < inviteProxy().dataList.Count; i++)
        {
            TimerMgr.UnRegister("CountDownForFriend" + i);
        }

    }

    private bool TeamInvite_UpdateFriendState(params object[] args)
    {
        // Redraws only while the window is active.
        if (_view != null && _view.gameObject.activeInHierarchy == true)
        {
            _view.InitData(null);
        }

        return true;
    }

    private bool TeamInvite_GetFriendRsp(params object[] args)
    {
        // Countdowns are restored only if items existed before this response.
        bool ifResetShowInvitedList = true;

        if (inviteProxy().dataList == null || inviteProxy().dataList.Count == 0)
        {
            ifResetShowInvitedList = false;
        }

        List<Friend> getFriendOver = (List<Friend>)args[0];
        if (getFriendOver == null || getFriendOver.Count == 0)
        {
            inviteProxy().dataList.Clear();
        }

        inviteProxy().initData(getFriendOver);
        if (ifResetShowInvitedList)
        {
            // Sorts and re-registers timers so that the names match the new positions.
            resetData();
        }

        _view.InitData(null);
        return true;
    }

    private bool TeamInvite_SelectOneFriend(params object[] args)
    {
        TeamInviteItemDataUI item = args[0] as TeamInviteItemDataUI;
        inviteProxy().UpdateTeamFriendData(item);

        _view.InitData(null);

        return true;
    }

    private bool TeamInvite_SendInvite(params object[] args)
    {
        // args[0] chooses between inviting everyone and inviting the selected friends.
        bool isToAll = Convert.ToBoolean(args[0]);
        if (isToAll)//全体
        {
            // Ignored while the invite-all cooldown is running.
            if (UI_TeamInviteProxy.m_cdRecruitPerson == false)
            {
                UI_TeamInviteProxy.m_cdRecruitPerson = true;
                danceProxy().RecruitPerson(danceProxy().teamID, danceProxy().showRoomData.showMapVo.id, Enum_ShowRecruitType.Hall);//发送全体

                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1311"));

                //邀请全体成员的倒计时
                AssetBundleManager.StartCoroutine(CountDownForAll());

            }


        }
        else //多人选定
        {
            int nowSelect = 0;
            for (int i = 0; i < inviteProxy().dataList.Count; i++)
            {
                if (inviteProxy().dataList[i].isSelect == true)
                {
                    nowSelect++;
                    PrivateChatDataMgr.SendMsgToFriend(inviteProxy().dataList[i].friend, ConvertDataMgr.GetTextByID("1313", GameProxy.m_PlayerInfo.playervo.nickname.ToString()), PrivateChatDataMgr.SendMsgType.OnlyFriend, PChat_OneChat.ChatType.GroupTeam, true, new ChatData.ShowData()
                    {
                        team_id = danceProxy().teamID,
                        map_id = (uint)Convert.ToInt32(danceProxy().showRoomData.showMapVo.id)
                    });

                    // The item becomes sent and counting down, with no longer any selection.
                    inviteProxy().dataList[i].isSelect = false;
                    inviteProxy().dataList[i].isSend = true;
                    inviteProxy().dataList[i].isCountDown = true;

                    //邀请好友倒计时
                    countDownOneFriend(i);

                }

            }

            // An empty list shows text 2017, and a list with no selection shows text 2015.
            if (inviteProxy().dataList.Count == 0)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2017"));
            }
            else if (nowSelect <= 0)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2015"));
            }

            _view.UpdateTeamFriend();

        }


        return true;
    }


    public void resetData()
    {
        // Drops every index-named timer, sorts, then registers again for each index.
        if (inviteProxy().dataList != null && inviteProxy().dataList.Count > 0)
        {
            for (int i = 0; i < inviteProxy().dataList.Count; i++)
            {
                TimerMgr.UnRegister("CountDownForFriend" + i);
            }

            inviteProxy().sort();

            for (int j = 0; j < inviteProxy().dataList.Count; j++)
            {
                countDownOneFriend(j);
            }

        }
    }

    /// <summary>
    /// Registers a timer named by index for the item's countDownTime. The callbacks capture the
    /// index rather than the item, so they act on whatever item holds that position. The bounds
    /// checks guard against a shorter list. Either callback resets the item to unselected, unsent,
    /// not counting and 60, and the second instead decrements while time remains.
    /// </summary>
    private void countDownOneFriend(int i)
    {
        if (inviteProxy().dataList[i].isCountDown)
        {
            TimerMgr.Register("CountDownForFriend" + i, inviteProxy().dataList[i].countDownTime, delegate
            {
                if (i < inviteProxy().dataList.Count)
                {
                    inviteProxy().dataList[i].isSelect = false;
                    inviteProxy().dataList[i].isCountDown = false;
                    inviteProxy().dataList[i].countDownTime = 60;
                    inviteProxy().dataList[i].isSend = false;
                }
            }, delegate
            {
                if (i < inviteProxy().dataList.Count)
                {
                    if (inviteProxy().dataList[i].countDownTime <= 0)
                    {
                        inviteProxy().dataList[i].isSelect = false;
                        inviteProxy().dataList[i].isCountDown = false;
                        inviteProxy().dataList[i].countDownTime = 60;
                        inviteProxy().dataList[i].isSend = false;
                    }
                    else
                    {
                        inviteProxy().dataList[i].countDownTime--;
                    }
                }
            }, null, 1);
        }
    }


    /// <summary>
    /// Coroutine version that ticks once a second on the item at index i, resets it at zero and
    /// stops once isCountDown is false.
    /// </summary>
    IEnumerator CountDownForFriend(int i)
    {
        while (inviteProxy().dataList[i].isCountDown)
        {
            yield return new WaitForSeconds(1);

            DebugTool.LogGreen("CountDown :　" + inviteProxy().dataList[i].countDownTime);
            if (inviteProxy().dataList[i].countDownTime <= 0)
            {
                inviteProxy().dataList[i].isSelect = false;
                inviteProxy().dataList[i].isCountDown = false;
                inviteProxy().dataList[i].countDownTime = 60;
                inviteProxy().dataList[i].isSend = false;
            }
            else
            {
                inviteProxy().dataList[i].countDownTime--;
            }





        }

    }

    /// <summary>
    /// Updates the button at once and then each second. Starting from 30, the flag clears after
    /// about 31 seconds, and totalCdTime is set back to 30.
    /// </summary>
    IEnumerator CountDownForAll()
    {
        _view.UpdateAllInviteBtn();
        while (UI_TeamInviteProxy.m_cdRecruitPerson)
        {
            yield return new WaitForSeconds(1);
            if (UI_TeamInviteProxy.totalCdTime > 0)
            {
                if (_view != null && _view.gameObject.activeInHierarchy == true)
                {
                    _view.UpdateAllInviteBtn();
                }

                UI_TeamInviteProxy.totalCdTime--;
            }
            else
            {
                UI_TeamInviteProxy.m_cdRecruitPerson = false;
                UI_TeamInviteProxy.totalCdTime = 30;
                if (_view != null && _view.gameObject.activeInHierarchy == true)
                {
                    _view.UpdateAllInviteBtn();
                }
            }
        }
    }


    UI_TeamDanceProxy danceProxy()
    {
        return Facade.instance.GetProxy(UI_TeamDanceCommand.NAME) as UI_TeamDanceProxy;
    }

}
