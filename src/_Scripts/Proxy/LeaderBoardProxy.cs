/*
 * Builds leaderboard display data from the local leaderboard config table and the current player's
 * info, not from a server reply; the registered query-response handler only returns true. The
 * constructor loads the table and then builds the data right away, so rankData is ready as soon as
 * the command creates the proxy. Two static fields hold the selected and last-selected tab, which
 * the mediator reads and writes. OnDispose resets them so the next opening starts from the same
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using melbeVo;

public class LeaderBoardProxy : ProxyBasic {
	
    public LeaderBoardDataUI rankData;
    /// <summary>
    /// This initial dictionary is replaced in the constructor by the table loaded from DataBase.
    /// </summary>
    private Dictionary<string, LeaderboardVO> rankTypeDic = new Dictionary<string, LeaderboardVO>();
    public static int LastSelectType = 0;
    /// <summary>
    /// Statics shared by every instance and by the mediator. Cur starts at 1 and Last at 0, so the
    /// first toggle click on type 1 counts as a change.
    /// </summary>
    public static int CurSelectType = 1;

    public LeaderBoardProxy(string NAME) : base(NAME) {
        rankTypeDic = DataBase.GetDataDictionary<LeaderboardVO>();
        // The table must be assigned before InitRankData, which iterates it.
        InitRankData();
    }

    private void InitRankData()
    {
        rankData = new LeaderBoardDataUI();
        rankData.typeDatas = new List<LeaderBoardToggleItemDataUI>();
        rankData.rankTypeList = new List<LeaderBoardTypeData>();

        foreach(KeyValuePair<string, LeaderboardVO> type in rankTypeDic)
        {
            // Only rows whose type1 is 0 become tabs; every other row is skipped.
            if(type.Value.type1 == 0)
            {
                LeaderboardVO vo = type.Value;
                int typeInfo = type.Value.type;
                LeaderBoardTypeData ltd = new LeaderBoardTypeData();

                LeaderBoardToggleItemDataUI data = new LeaderBoardToggleItemDataUI();
                data.type = typeInfo;
                data.voData = type.Value;
                rankData.typeDatas.Add(data);

                ltd.rankType = typeInfo;
                ltd.rankList = new List<LeaderBoardItemDataUI>();

                // The loop runs once, so each tab's rank list holds a single entry: the current
                // player at rank 1.
                for(int i = 0; i < 1; ++i)
                {
                    LeaderBoardItemDataUI lid = new LeaderBoardItemDataUI();
                    lid.rankID = i + 1;
                    lid.playerID = GameProxy.m_PlayerInfo.playervo.id;
                    lid.icon = GameProxy.m_PlayerInfo.HeadUrl;  
                    lid.nickName = GameProxy.m_PlayerInfo.playervo.nickname;
                    lid.isOnlySelf = false;
                    lid.isInRank = true;
                    // The score is derived from the row's type, e.g. type 3 gives 30000.
                    lid.value = type.Value.type * 10000;
                    lid.sex = GameProxy.m_PlayerInfo.playervo.sex;
                    lid.petID = GameProxy.m_PlayerInfo.playervo.pet.id;
                    lid.rankType = typeInfo;

                    lid.isShowPet = type.Value.isShowPet==0 ? false : true;
                    // With i fixed at 0 the nickname is left unchanged; the suffix would apply
                    // only to later indices.
                    lid.nickName = i == 0 ? lid.nickName : lid.nickName + i;
                    ltd.rankList.Add(lid);
                }

                // 添加玩家自己的记录
                LeaderBoardItemDataUI selfData = new LeaderBoardItemDataUI();
                selfData.rankID = 1;
                selfData.playerID = GameProxy.m_PlayerInfo.playervo.id;
                selfData.icon = GameProxy.m_PlayerInfo.HeadUrl;
                selfData.nickName = GameProxy.m_PlayerInfo.playervo.nickname;
                selfData.isOnlySelf = true;
                selfData.isInRank = true;
                // Gives the same value as the list entry above, e.g. type 2 gives 20000.
                selfData.value = Convert.ToInt32(vo.type) * 10000;
                selfData.sex = GameProxy.m_PlayerInfo.playervo.sex;
                selfData.petID = GameProxy.m_PlayerInfo.playervo.pet.id;
                selfData.rankType = typeInfo;

                selfData.isShowPet = type.Value.isShowPet==0 ? false : true;
                ltd.selfRankData = selfData;
                ltd.selfRankData.isOnlySelf = true;

                rankData.rankTypeList.Add(ltd);
            }
        }
    }

    public override void OnCreate() {
        facade.AddEvent(Event_Enum.LeaderBoard_Query_rspn.ToString(), Leader_Board_rsp);
    }

    public override void OnDispose() {
        facade.RemoveEvent(Event_Enum.LeaderBoard_Query_rspn.ToString(), Leader_Board_rsp);
        // Resetting the statics here means reopening the board treats the first click on type 1 as
        // a change again.
        LeaderBoardProxy.CurSelectType = 1;
        LeaderBoardProxy.LastSelectType = 0;
    }

    private bool Leader_Board_rsp(object[] args)
    {
        return true;
    }
}
