/*
 * Draws one row of the challenge rank list. TryRefreshUI first caches the child references through
 * initUI. It redraws only when it receives a data object other than the one drawn last. Ranks 1 to
 * 3 and unranked rows load a badge prefab from a ParamVO row, and other ranks show the number as
 * text. The head image reloads only when the URL changes. The item listens for
 * Home_RefreshPlayerInfo from GameStart until GameOnDestroy so the player's own head can update.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

/// <summary>
/// 守卫信仰--跨服道馆 排行榜里面的item
/// </summary>
public class UI_PVPChallengeRankItem : JLayoutItem
{
	//排名编号
	private Text m_rankTex; 
	//玩家
	private Transform m_playerTrans; 
	//玩家名称
	private Text m_playerNameTex; 
	//层数
	private Text m_layerTex; 
	//提示
	private Text m_tipTex; 
	//分数
	private Text m_scoreTex; 
	//分数背景
	private Image m_scorebg;
	//Rank背景
	private Transform m_rankParentTrans;

	private RankItemDataUI rankData = new RankItemDataUI();
	/// <summary>
	/// Last data drawn; setting it to null forces the next head check to reload.
	/// </summary>
	private RankItemDataUI m_lastRankData = new RankItemDataUI();
	protected override void GameAwake ()
	{
	}

	protected override void GameOnDestroy ()
	{
		facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshHead);
	}

	protected override void GameStart ()
	{
		facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshHead);
	}

	private bool RefreshHead( object[] args )
	{
		//如果有数据的话 && 是自己的时候才刷新
		if(rankData != null && rankData.isSelf)
		{
			//需要刷新UI
			m_lastRankData = null;
			// The head is taken from the current player info, and since m_lastRankData is now
			// null, initHead reloads it.
			rankData.headIcon = GameProxy.m_PlayerInfo.HeadUrl;
			initHead();
		}
		return true;
	}

	protected override void GameUpdate ()
	{

	}

	public override void TryRefreshUI (IJLayoutItemData data)
	{
		initUI();
		//更新UI
		rankData = data as RankItemDataUI;

		// RankItemDataUI has no operator overload, so this compares references. A new object with
		// equal contents redraws, but the same object changed in place does not.
		if(m_lastRankData == null || m_lastRankData != rankData)
		{
			//Icon
			UIHelper.SetActive(false , m_rankTex.gameObject);
			if(rankData.isInRank)
			{
				//Rank
				if(rankData.rank == 1)
				{
					ParamVO paramVO = DataBase.GetData<ParamVO>("306");
					CommonDataMgr.createPrefab(m_rankParentTrans.gameObject , paramVO.bundle , paramVO.prefab1 , null , true);
				}
				else if(rankData.rank == 2)
				{
					ParamVO paramVO = DataBase.GetData<ParamVO>("307");
					CommonDataMgr.createPrefab(m_rankParentTrans.gameObject , paramVO.bundle , paramVO.prefab1 , null , true);
				}
				else if(rankData.rank == 3)
				{
					ParamVO paramVO = DataBase.GetData<ParamVO>("308");
					CommonDataMgr.createPrefab(m_rankParentTrans.gameObject , paramVO.bundle , paramVO.prefab1 , null , true);
				}
				else 
				{
					UIHelper.SetActive(true , m_rankTex.gameObject);
					// Only the numeric branch clears the badge children before showing the text
					// rank.
					UIHelper.DestroyAllChildren(m_rankParentTrans, string.Empty);
					//显示
					m_rankTex.text = rankData.rank.ToString();
				}
			}
			else
			{
				//未上榜
				ParamVO paramVO = DataBase.GetData<ParamVO>("309");
				CommonDataMgr.createPrefab(m_rankParentTrans.gameObject , paramVO.bundle , paramVO.prefab1 , null , true);
			}

			//如果是自己是白色的
			if(rankData.isOnlySelf)
			{
				// These colours are applied only to the player's own pinned row.
				transform.GetComponent<Image>().color = new Color32(248,192,50,255);
				m_playerNameTex.color = Color.white;
				m_scoreTex.color = new Color32(108,34,6,255);
				m_layerTex.color = Color.white;
				m_scorebg.color = new Color32(242 , 170 , 43 , 255);
			}
			//名称
			m_playerNameTex.text = rankData.name;
			//层数
			m_layerTex.text = ConvertDataMgr.GetTextByID("1131" , rankData.layerNum.ToString());
			//分数
			m_scoreTex.text = rankData.score.ToString();
			// The tip shows only on the player's own row in the main list when its floor differs
			// from the response floor.
			if (!rankData.isOnlySelf && !rankData.isSame && rankData.isSelf)
			{
				UIHelper.SetActive(true , m_tipTex.gameObject);
			}
			else
			{
				UIHelper.SetActive(false , m_tipTex.gameObject);
			}
			initHead();
			m_tipTex.text = ConvertDataMgr.GetTextByID("1159" , string.Empty);
			m_lastRankData = rankData;
		}
	}

	private void initUI()
	{
        if(m_rankTex == null)
        {
            m_rankTex = transform.FindChild("rank").GetComponent<Text>();
            // m_playerTrans is assigned inside this callback, and initHead needs it to be set.
            PrefabInPrefab.GetChild(transform.FindChild("player"), (GameObject obj) => {
                m_playerTrans = obj.transform;
            });
            m_playerNameTex = transform.FindChild("name").GetComponent<Text>();
            m_layerTex = transform.FindChild("layer").GetComponent<Text>();
            m_tipTex = transform.FindChild("tip").GetComponent<Text>();
            m_scoreTex = transform.FindChild("scorebg/Text").GetComponent<Text>();
            m_scorebg = transform.FindChild("scorebg").GetComponent<Image>();
            m_rankParentTrans = transform.FindChild("rankicon");
        }
	}

	public override void InitData (IData data)
	{

	}

	//初始化头像
	private void initHead()
	{
		// Reloads when there is no previous data or the URL differs. The player's own row always
		// uses the current HeadUrl rather than the stored one.
		bool loadIcon = false;
		if(m_lastRankData == null) {
			loadIcon = true;
		} else if (m_lastRankData.headIcon == rankData.headIcon) {
			loadIcon = false;
		} else {
			loadIcon = true;
		}
		if(loadIcon) {
			UIHelper.FillPlayerHead(m_playerTrans.gameObject , new UIHelper.FillPlayerHeadData(){ headurl=rankData.isSelf ? GameProxy.m_PlayerInfo.HeadUrl : rankData.headIcon});
		}
	}
}

/// <summary>
/// Row data built by UI_PVPChallengeProxy. isInRank and isSame default to true unless they are set.
/// </summary>
public class RankItemDataUI : IJLayoutItemData
{
	public int rank;
	public string headIcon;
	public int playerID;
	public string name;
	public int layerNum;
	public int score;
	public proto.SEX sex;
	public bool isSelf;
	//是否只有自己
	public bool isOnlySelf;
	//是否上榜
	public bool isInRank = true;
	//是否是相同层级
	public bool isSame = true;
}
