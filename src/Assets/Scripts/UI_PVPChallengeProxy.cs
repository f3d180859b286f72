/*
 * Holds the challenge state. The constructor loads every PVPChallengeVO row into challengeDic.
 * InitChallengeData takes a query response and sets the counts and the battle floor in GameProxy.
 * It then builds the global rank list, the friend list and the player's own rows in a new
 * PVPChallengeDataUI. Finally it calls UpdateChallengeLayerData, which builds one
 * ChallengeLayerItemDataUI per floor and keeps a small window of them for display.
 * UpdateChallengeLayerData writes into challengeDataUI, so it needs InitChallengeData to have run
 * first.
 */
using UnityEngine;
using System;
using melbeVo;
using System.Collections.Generic;
using proto;

/// <summary>
/// 守卫信仰--跨服道馆 数据
/// </summary>
public class UI_PVPChallengeProxy : ProxyBasic
{
	//选择那种排行榜
	public Enum_ChallengeRankType CurSelectRankType;
	//排行榜
	public PVPChallengeDataUI challengeDataUI;
	//层数
	public Dictionary<string , PVPChallengeVO> challengeDic = new Dictionary<string, PVPChallengeVO>();
	//能领取的资源
	public List<int> CanReceiveResList = new List<int>();
	//总共的进行次数
	public int totalChallengeCount = 1;
	//当前可挑战的次数
	public int curCanChallengeCount = 0;
	//当前挑战的层数
	public int curLayer = 0;
	//得到点数次数
	public int ticketNum = 0;
	//上一次选择的排行榜
	public Enum_ChallengeRankType LastSelectRankType = Enum_ChallengeRankType.None;
	//能领取的活动
	public List<int> canGetRewardList = new List<int>();
	public UI_PVPChallengeProxy(string NAME) : base(NAME)
	{
		// The enumeration position of each entry is later compared with curLayer, so the
		// dictionary's order is used as the floor order.
		challengeDic = DataBase.GetDataDictionary<PVPChallengeVO>();
	}

	public override void OnCreate()
	{

	}
	
	public override void OnDispose()
	{

	}

	private GameProxy gameProxy()
	{
		return facade.GetProxy(GameCommand.NAME) as GameProxy;
	}

	//获取当前需要的排行版
	public List<RankItemDataUI> GetCurNeedRankList()
	{
		// Any other type, including None, returns the friend list.
		if(CurSelectRankType == Enum_ChallengeRankType.All)
		{
			return challengeDataUI.allRankLists;
		}
		else
		{
			return challengeDataUI.friendRankLists;
		}
	}

	public void InitChallengeData(CHALLENGE_QUERY_RSP _rsp)
	{
		curCanChallengeCount = _rsp.left_count;
		totalChallengeCount = 1;
		curLayer = _rsp.layer;

		SoltemexDebug.LogMsg(_rsp);

		//排行榜信息
		var rankingList = _rsp.ranking;
		//用户跳转信息
		if(curLayer == 0)
		{
			gameProxy().curBattleLayer = 1;
		}
		else
		{
			PVPChallengeVO vo = DataBase.GetData<PVPChallengeVO>(curLayer.ToString());
			//原有postid , postid指向 ->下一个战场 
			//如果下一个战场是0的话 , 那么就是最后一个  , 那么就用自己的ID
			gameProxy().curBattleLayer = vo.postId == 0 ? Convert.ToInt32(vo.id) : vo.postId;
		}
	
		challengeDataUI = new PVPChallengeDataUI();
		//排行榜放置数据 排名，头像，名称，得分
		for(int i = 0 ; i < rankingList.Count ; i++)
		{
			RankItemDataUI rankData = new RankItemDataUI();
			rankData.headIcon = ConvertDataMgr.CheckHeadUrl(rankingList[i].basic.headurl);
			rankData.layerNum = rankingList[i].challenge.layer;
			rankData.name = rankingList[i].basic.nickname;
			// Rank comes from the position in the server list, so position 0 becomes rank 1.
			rankData.rank = i + 1;
			rankData.score = rankingList[i].challenge.score;
			//是否只有自己
			rankData.isOnlySelf = false;
			rankData.isSelf = (rankingList[i].id == GameProxy.m_PlayerInfo.playervo.id) ? true : false ;
			//是否是同一层
			rankData.isSame = (rankData.isSelf ? ((rankData.layerNum == _rsp.layer) ? true : false) : false);
			rankData.sex = ConvertDataMgr.CheckSex(rankingList[i].basic.sex);
			//加入队列
			challengeDataUI.allRankLists.Add(rankData);
		}

		// isInRank is true only for my_rank from 1 to 1000. For example, 0 gives false, 57 gives
		// true and 1001 gives false.
		RankItemDataUI allSelfData = new RankItemDataUI()
		{
			rank = _rsp.my_rank ,
			headIcon = GameProxy.m_PlayerInfo.HeadUrl ,
			isSelf = true,
			layerNum = _rsp.layer,
			name = GameProxy.m_PlayerInfo.playervo.nickname,
			sex = GameProxy.m_PlayerInfo.PlayerSex,
			score = _rsp.score,
			isInRank = _rsp.my_rank == 0 ? false : (_rsp.my_rank > 1000 ? false : true),
			isOnlySelf = true,
			playerID = (int)GameProxy.m_PlayerInfo.playervo.id
		};

		challengeDataUI.selfInAllRankData = allSelfData;
		//好友排行榜只放自己
		for(int i = 0; i < 1; i++)
		{
			RankItemDataUI rankData = new RankItemDataUI();
			rankData.headIcon = GameProxy.m_PlayerInfo.HeadUrl;
			rankData.isSelf = i == 0 ? true : false ;
			rankData.layerNum = curLayer;
			rankData.rank = i + 1;
			rankData.sex = GameProxy.m_PlayerInfo.PlayerSex;
			rankData.score = _rsp.score;
			rankData.name = rankData.isSelf ? GameProxy.m_PlayerInfo.playervo.nickname : GameProxy.m_PlayerInfo.playervo.nickname + i;
			rankData.isOnlySelf = false;
			rankData.isSame = true;
			rankData.sex = GameProxy.m_PlayerInfo.PlayerSex;
			rankData.isInRank = _rsp.my_rank == 0 ? false : (_rsp.my_rank > 1000 ? false : true);
			if(rankData.isInRank)
			{
				challengeDataUI.friendRankLists.Add(rankData);
			}
			if(rankData.isSelf)
			{
				challengeDataUI.selfInFriendRankData = rankData;
			}
		}
		//处理有没有可领取
		UpdateChallengeLayerData(_rsp.layer_to_fetch);
	}

	//更新挑战层 , 暂且不需要更新完整数据
	public void UpdateChallengeLayerData(List<int> can_receive_list)
	{
		//更新数据
		List<ChallengeLayerItemDataUI> alllist = new List<ChallengeLayerItemDataUI>();
		// Stores the given list as is. A null or empty list marks every open floor as already
		// collected.
		CanReceiveResList = can_receive_list;
		challengeDataUI.challengeLayerLists.Clear();

		int curShowStart = 0;
		int curShowEnd = 0;

		//如果能领取就算表示开了
		int CanGetIndex = -1;
		//当前层数下标
		int curLayerIndex = 0;
		//是否相等
		bool isSameRedBox = false;
		foreach(KeyValuePair<string , PVPChallengeVO> item in challengeDic)
		{
			//数据
			ChallengeLayerItemDataUI itemData = new ChallengeLayerItemDataUI();
			// A floor is open when its position + 1 <= curLayer. For example, curLayer 3 opens
			// positions 0, 1 and 2, and curLayer 0 opens none.
			itemData.isOpen = (curLayer == 0) ? false : ((curLayerIndex + 1 <= curLayer) ? true : false);
			if(curLayer == 0)
			{
				//表示还没开始
				itemData.isGot = false;
			}
			else if(CanReceiveResList == null || CanReceiveResList.Count == 0)
			{
				itemData.isGot = true;
				itemData.isCanGet = false;
				//表示全部领取了
			}
			//表示没有领取
			else
			{
				//是否可以领取 , 如果可以领取的话就需要打开的时候不显示进度条
				itemData.isGot = !UIHelper.IsContains(CanReceiveResList.ToArray(), Convert.ToInt32(item.Value.id));
				//如果是领取了的话不能领取 
				itemData.isCanGet = !itemData.isGot;
			}
			//如果未打开表示没有领取
			itemData.isGot = (itemData.isOpen == true) ? itemData.isGot : false;
			//如果当前不能领取还有就设置不能领取
			itemData.isCanGet = (itemData.isOpen == true) ? itemData.isCanGet : false;
			
			// Remembers the position of the first claimable floor; the display window is anchored
			// on it.
			if(CanGetIndex == -1 && itemData.isCanGet)
			{
				CanGetIndex = curLayerIndex;
				isSameRedBox = true;
			}
			itemData.challengeDataVO = item.Value;
			itemData.isEnd = (item.Value.postId == 0) ? true : false;
			//是否显示进度条
			itemData.isShowProgress = (Convert.ToInt32(item.Value.id) < curLayer) ? true : false;
			alllist.Add(itemData);
			curLayerIndex++;
		}

		//判断下标
		PVPChallengeVO data = DataBase.HasData<PVPChallengeVO>(curLayer.ToString()) ? DataBase.GetData<PVPChallengeVO>(curLayer.ToString()): null;
		//0 1 2 3
		//下标过了
		if(data == null)
		{
			//表示0层
			curShowStart = 0;
			curShowEnd = 3;
		}
		else
		{
			//有可领取数据
			if(isSameRedBox)
			{
				//表示前面的没有过了
				if(CanGetIndex < 4)
				{
					curShowStart = 0;
					curShowEnd = 3;
				}
				//1 2 3 4 5
				else
				{
					curShowEnd = CanGetIndex + 1;
					curShowStart = curShowEnd - 4;
				}
					
			}
			else
			{
				//是不是最后一个
				if(data.postId == 0)
				{
					curShowEnd = challengeDic.Count - 1;
					curShowStart = curShowEnd - 4 + 1;
				}
				else
				{
					if(curLayer < 4)
					{
						curShowEnd = 3;
						curShowStart = 0;
					}
					else
					{
						curShowEnd = curLayer;
						curShowStart = curShowEnd - 4 + 1;
					}
				}
			}	
			// An end equal to the count is clamped. For example, 10 floors with an end of 10
			// becomes the window 6..9.
			if(curShowEnd == challengeDic.Count)
			{
				curShowEnd = challengeDic.Count - 1 ;
				curShowStart = curShowEnd - 4 + 1;
			}
		}
		//加入
		for(int i = curShowStart ; i<= curShowEnd ; i++)
		{
			challengeDataUI.challengeLayerLists.Add(alllist[i]);
		}
	}
}
