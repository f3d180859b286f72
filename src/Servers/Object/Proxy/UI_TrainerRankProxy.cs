/*
 * Turns the trainer ranking reply into TrainerRankDataUI for the ranking screen. The data holds
 * the current stage's combo row, the reward box, the global ranking list, the player's own global
 * entry and a city list that can contain only the player. curLayer is static and is shared across
 * instances. The constructor sets it from the player's stored trainer stage, and each reply
 * overwrites it. UpdateData later patches head icons in place after the player changes their head.
 */
using System;
using System.Collections.Generic;
using proto;
using melbeVo;

public class UI_TrainerRankProxy : ProxyBasic
{
    /// <summary>
    /// Static, so any code reading curLayer sees the stage from the most recent reply or
    /// constructor.
    /// </summary>
    public static int curLayer = 0;

    public Enum_ChallengeRankType CurSelectRankType;
    public Enum_ChallengeRankType LastSelectRankType = Enum_ChallengeRankType.None;

    public TrainerRankDataUI trainerData;

    public UI_TrainerRankProxy(string name)
        : base(name)
    {
        curLayer = (int)GameProxy.m_PlayerInfo.playervo.trainer_stage;
    }

    public override void OnCreate()
    {

    }

    public override void OnDispose()
    {

    }

    public void InitChallengeData(TRAINER_QUERY_RANKING_RSP _rsp)
    {
        curLayer = (int)_rsp.stage;
        List<RankingEntry> rank = _rsp.ranking;

        // A fresh object is built on every reply, so views holding the previous trainerData keep
        // stale data until they are given the new one.
        trainerData = new TrainerRankDataUI();
        // The combo row is keyed by the stage as a string; its resid and boxID are converted to
        // int for the box.
        trainerData.curComboVO = DataBase.GetData<ComboVO>(curLayer.ToString());
        trainerData.highestScore = _rsp.score;
        trainerData.time = _rsp.cd_time;

        trainerData.boxData = new TrainerBoxItemData()
        {
            resID = Convert.ToInt32(trainerData.curComboVO.resid),
            id = Convert.ToInt32(trainerData.curComboVO.boxID),
            isGot = _rsp.awarded
        };

        // Rank comes from list position, so the first entry in the reply is rank 1.
        for (int i = 0; i < rank.Count; i++)
        {
            RankItemDataUI item = new RankItemDataUI();
            // The player's own entry uses the locally stored head URL instead of the server's, so
            // a head changed on this client shows at once.
            item.headIcon = rank[i].id == GameProxy.m_PlayerInfo.playervo.id? GameProxy.m_PlayerInfo.playervo.headurl: rank[i].basic.headurl;
            item.layerNum = (int)rank[i].trainer.stage;
            item.name = rank[i].basic.nickname;
            item.rank = i + 1;
            item.score = rank[i].trainer.score;
            item.isOnlySelf = false;
            item.isSelf = rank[i].id == GameProxy.m_PlayerInfo.playervo.id ? true : false;
            // isSame is true only for the player's entry when its stage equals the stage in the
            // reply.
            item.isSame = (item.isSelf) ? (item.layerNum == (long)_rsp.stage) ? true : false : false;
            item.sex = ConvertDataMgr.CheckSex(rank[i].basic.sex);
            trainerData.allRankLists.Add(item);
        }

        #region SelfInAllRank
        RankItemDataUI self = new RankItemDataUI()
        {
            rank = _rsp.my_rank,
            headIcon = GameProxy.m_PlayerInfo.HeadUrl,
            isSelf = true,
            layerNum = (int)_rsp.stage,
            name = GameProxy.m_PlayerInfo.playervo.nickname,
            sex = GameProxy.m_PlayerInfo.PlayerSex,
            score = _rsp.score,
            isInRank = _rsp.my_rank == 0 ? false : _rsp.my_rank > 1000 ? false : true,
            isOnlySelf = true,
            playerID = (int)GameProxy.m_PlayerInfo.playervo.id
        };
        // The player's stored rank is updated from this reply as well.
        GameProxy.m_PlayerInfo.UpdateTrainerRank(_rsp.my_rank);
        trainerData.selfInAllRankData = self;
        #endregion

        #region CityRank && SelfInCityRank
        // The loop runs once, with i = 0, so isSelf is true and the name is the plain nickname;
        // the city list holds at most the player's own entry.
        for (int i = 0; i < 1; i++)
        {
            RankItemDataUI cityItem = new RankItemDataUI();
            cityItem.headIcon = GameProxy.m_PlayerInfo.HeadUrl;
            cityItem.isSelf = i == 0 ? true : false;
            cityItem.layerNum = curLayer;
            cityItem.rank = i + 1;
            cityItem.sex = GameProxy.m_PlayerInfo.PlayerSex;
            cityItem.score = _rsp.score;
            cityItem.name = cityItem.isSelf ? GameProxy.m_PlayerInfo.playervo.nickname : GameProxy.m_PlayerInfo.playervo.nickname + i;
            cityItem.isOnlySelf = false;
            cityItem.isSame = true;
            cityItem.sex = GameProxy.m_PlayerInfo.PlayerSex;
            cityItem.isInRank = _rsp.my_rank == 0 ? false : _rsp.my_rank > 1000 ? false : true;
            if (cityItem.isInRank)
                trainerData.cityRankLists.Add(cityItem);
            // selfInCityRankData is set even when the player is not ranked and the city list stays
            // empty.
            if (cityItem.isSelf)
                trainerData.selfInCityRankData = cityItem;
        }
        #endregion
    }

    /// <summary>
    /// 当玩家修改头像之后，需要更新数据
    /// </summary>
    public void UpdateData()
    {
        // Before the first InitChallengeData there is no data, and the call does nothing.
        if (trainerData != null)
        {
            trainerData.selfInAllRankData.headIcon = GameProxy.m_PlayerInfo.HeadUrl;
            // The list entries are patched only when the player is ranked, because otherwise no
            // entry in the list is marked as self.
            if (trainerData.selfInAllRankData.isInRank && trainerData.allRankLists != null)
            {
                for (int i = 0; i < trainerData.allRankLists.Count; ++i)
                {
                    if (trainerData.allRankLists[i].isSelf)
                    {
                        trainerData.allRankLists[i].headIcon = GameProxy.m_PlayerInfo.HeadUrl;
                    }
                }
            }
            trainerData.selfInCityRankData.headIcon = GameProxy.m_PlayerInfo.HeadUrl;
            if (trainerData.selfInCityRankData.isInRank && trainerData.cityRankLists != null)
            {
                for (int i = 0; i < trainerData.cityRankLists.Count; ++i)
                {
                    if (trainerData.cityRankLists[i].isSelf)
                    {
                        trainerData.cityRankLists[i].headIcon = GameProxy.m_PlayerInfo.HeadUrl;
                    }
                }
            }
        }


    }
}
