/*
 * Data for the friend invite list. initData compares each new friend list with dataList: friends
 * no longer present are dropped, new friends are appended with default state, and all selections
 * are cleared. Other methods copy the state of a selected item, mark friends already in the team
 * and sort the list. Timers are named "CountDownForFriend" plus a list index, and the mediator
 * uses the same names, so positions and timer names must agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using melbeVo;
using proto;
using UnityEngine;



/// <summary>
/// 好友组队界面
/// </summary>
public class UI_TeamInviteProxy : ProxyBasic
{
    public bool isToAll = false;
    /// <summary>
    /// Cooldown flag for inviting everyone. The mediator sets it and its coroutine clears it.
    /// </summary>
    public static bool m_cdRecruitPerson = false;

    /// <summary>
    /// IDs of the latest friend list, read by removeOldFriend.
    /// </summary>
    private uint[] _new;//邀请列表

    public List<TeamInviteItemDataUI> dataList = new List<TeamInviteItemDataUI>();

    public List<Friend> lastFriendList = new List<Friend>();

    public UI_TeamInviteProxy(string NAME)
        : base(NAME) { }

    /// <summary>
    /// Seconds left in the invite-all cooldown. The mediator counts it down and resets it to 30.
    /// </summary>
    public static int totalCdTime = 30;


    /// <summary>
    /// A new item holds the friend, is not counting down, and ends with countDownTime at 60.
    /// </summary>
    TeamInviteItemDataUI initOne(Friend _friend)
    {
        TeamInviteItemDataUI _item = new TeamInviteItemDataUI();

        _item.friend = _friend;
        _item.countDownTime = 0;
        _item.isCountDown = false;
        _item.countDownTime = 60;


        return _item;
    }

    public void initData(List<Friend> _list)//进入时调用一次
    {
        // A null or empty list clears every item and stores that list as the last one.
        if (_list == null || _list.Count == 0)
        {
            dataList.Clear();
            lastFriendList = _list;
            return;
        }

        _new = GetFriendIDs(_list);

        // removeOldFriend changes dataList in place and returns only the friends that are new.
        // Kept items keep their countdown state.
        List<Friend> _ack = removeOldFriend(_list);

        if (_ack != null && _ack.Count > 0)
        {
            for (int j = 0; j < _ack.Count; j++)
            {
                TeamInviteItemDataUI _item = initOne(_ack[j]);
                dataList.Add(_item);
            }
        }

        // Selection is cleared on every call, including for items that were kept.
        for (int i = 0; i < dataList.Count; i++)
        {
            dataList[i].isSelect = false;
        }



        lastFriendList = _list;
    }


    uint[] GetFriendIDs(List<Friend> _list)
    {
        List<uint> ids = new List<uint>();
        for (int i = 0; i < _list.Count; i++)
        {
            ids.Add(_list[i].id);
        }
        return ids.ToArray();
    }
    uint[] GetCurFriendArray()
    {
        List<uint> ids = new List<uint>();
        if (dataList.Count == 0)
        {
            // Returns null rather than an empty array when nothing is listed.
            return null;
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            ids.Add(dataList[i].friend.id);
        }
        return ids.ToArray();
    }



    /// <summary>
    /// 找出旧的列表和新的列表的不同，移除不同的，添加新增的好友
    /// </summary>
    /// <param name="_new_list">新邀请好友列表</param>
    /// <returns> 找出新的好友 </returns>
    List<Friend> removeOldFriend(List<Friend> _new_list)
    {
        List<Friend> _ack = new List<Friend>();

        if (dataList != null || dataList.Count > 0)
        {
            // Walks backwards so removing an item does not skip the next one. For example,
            // dataList {1,2,3} against new {2,3,4} drops 1, and 4 is then returned as new.
            for (int i = dataList.Count - 1; i >= 0; i--)
            {
                bool _be = UIHelper.IsContains(_new, dataList[i].friend.id);
                if (!_be)
                {
                    //_new_list的不包含原列表中元素，则移除原始元素
                    dataList.Remove(dataList[i]);
                }
            }

            uint[] _old = GetCurFriendArray();

            for (int j = 0; j < _new_list.Count; j++)
            {
                bool _be = UIHelper.IsContains(_old, _new_list[j].id);
                if (!_be)
                {
                    //dataList中不包含原_new列表中元素，则增添该元素
                    _ack.Add(_new_list[j]);
                }
            }

        }

        return _ack;
    }


    /// <summary>
    /// 玩家选择好友后，同步该好友的倒计时、选择和发送状态
    /// </summary>
    /// <param name="_data"></param>
    public void UpdateTeamFriendData(TeamInviteItemDataUI _data)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            // Matches by friend id and copies four state fields. An id with no match changes
            // nothing.
            if (_data.friend.id.Equals(dataList[i].friend.id))
            {
                dataList[i].isCountDown = _data.isCountDown;
                dataList[i].countDownTime = _data.countDownTime;
                dataList[i].isSelect = _data.isSelect;
                dataList[i].isSend = _data.isSend;
            }
        }
    }



    UI_TeamDanceProxy danceProxy()
    {
        return facade.GetProxy(UI_TeamDanceCommand.NAME) as UI_TeamDanceProxy;
    }

    public void UpdateIsInTeam(uint[] _team_array)
    {
        // Skipped while the dance proxy is absent or the dance has started.
        if (danceProxy() == null || danceProxy().isStartDance == true)
        {
            return;
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            bool _have = UIHelper.IsContains(_team_array, dataList[i].friend.id);
            if (_have)
            {
                dataList[i].isInTeam = true;
                dataList[i].isSelect = false;
                // The timer name uses the list index, matching the mediator's timer names.
                TimerMgr.UnRegister("CountDownForFriend" + i);
                dataList[i].isCountDown = false;
                dataList[i].countDownTime = 60;
                dataList[i].isSend = true;
            }
            else
            {
                dataList[i].isInTeam = false;
            }
        }

        // The mediator redraws the view on this event.
        facade.DispatchEvent(new GameEvent(Event_Enum.TeamInvite_UpdateFriendState.ToString()));
    }



    /// <summary>
    /// 倒计时中的好友在前，其余按好友ID排序
    /// </summary>
    public void sort()
    {
        // For example, ids 5 (idle), 3 (counting) and 2 (idle) sort to 3, 2, 5.
        dataList.Sort(delegate(TeamInviteItemDataUI a, TeamInviteItemDataUI b)
        {
            if (a.isCountDown && !b.isCountDown)
            {
                return -1;
            }
            else if (!a.isCountDown && b.isCountDown)
            {
                return 1;
            }
            else
            {
                return a.friend.id.CompareTo(b.friend.id);
            }
        });
    }

    public override void OnCreate() { }

    public override void OnDispose() { }
}
