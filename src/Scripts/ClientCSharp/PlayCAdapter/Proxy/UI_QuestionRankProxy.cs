/*
 * Turns CommonDanceSceneProxy._rankingData into the ranking view's data, using list order as each
 * player's rank. isShow is static state that the command reads to decide visibility, and it is
 * reset to true when the proxy is disposed.
 */
using System.Collections.Generic;
using proto;
using melbeVo;

public class UI_QuestionRankProxy : ProxyBasic{
	public UI_QuestionRankProxy(string name) : base(name){}

	public override void OnCreate(){}
	public override void OnDispose(){
		isShow = true;
	}

	public static bool isShow = true;

	public QuestionRankingDataUI InitChallengeData()
	{
		DebugTool.LogGreen ("-------------------------------------");
		SoltemexDebug.LogMsg (CommonDanceSceneProxy._rankingData);
		DebugTool.LogGreen ("-------------------------------------");
		List<proto.QuizRankingEntry> _entry = CommonDanceSceneProxy._rankingData;
		QuestionRankingDataUI _rankData = new QuestionRankingDataUI ();

		int self_rank = 0;

		int self_score=0;

		int rank_count = 0;
		DebugTool.LogGreen ("_entry.Count : " + _entry.Count);
		// Every entry is scanned so the local player's rank and score are found even below the
		// cutoff, but only the first five go into rankingData. Example: with 8 entries and the
		// player eighth, the list holds ranks 1–5 and self_rank becomes 8.
		for (int i = 0; i < _entry.Count; i++)
		{
			RankItemDataUI _rankItem=new RankItemDataUI();
			_rankItem.playerID=(int)_entry[i].id;
			// The local player's row uses the player's own HeadUrl; other rows pass their server
			// head URL through CheckHeadUrl.
			_rankItem.headIcon=_entry[i].id==GameProxy.m_PlayerInfo.playervo.id ? GameProxy.m_PlayerInfo.HeadUrl : ConvertDataMgr.CheckHeadUrl (_entry[i].headurl);
			_rankItem.name=_entry[i].nickname;
			_rankItem.rank=i+1;
			_rankItem.score=_entry[i].score;
			_rankItem.isOnlySelf=false;
			_rankItem.isSelf = _entry [i].id == GameProxy.m_PlayerInfo.playervo.id ? true : false;
			if (_rankItem.isSelf) {
				self_rank = _rankItem.rank;
				self_score = _rankItem.score;
			}
			_rankItem.sex=ConvertDataMgr.CheckSex (_entry[i].sex);
			if (rank_count < 5) {
				rank_count++;
				_rankData.rankingData.Add(_rankItem);
			}
		}

		// When the player is not among the entries, self_rank stays 0, so isInRank is false and
		// score is 0.
		RankItemDataUI _self=new RankItemDataUI{
			rank=self_rank,headIcon=GameProxy.m_PlayerInfo.HeadUrl,isSelf=true,name=GameProxy.m_PlayerInfo.playervo.nickname,sex=GameProxy.m_PlayerInfo.PlayerSex,
			score=self_score,
			isInRank=self_rank>0 && self_rank<=_entry.Count ? true : false,
			isOnlySelf=true,
			playerID=(int)GameProxy.m_PlayerInfo.playervo.id
		};
		_rankData.selfData = _self;
		DebugTool.LogGreen ("self_rank : " + self_rank + "   _self.isInRank : " + _self.isInRank);
		return _rankData;
	}
}

public class QuestionRankingDataUI:IData{
	public List<RankItemDataUI> rankingData=new List<RankItemDataUI>();

	public RankItemDataUI selfData = new RankItemDataUI();
}
