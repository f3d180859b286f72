/*
 * Runs the cross-server challenge screen. UI_PVPChallengeCommand creates the proxy and listens for
 * the start-challenge response for its whole life; executing it shows the existing view or loads
 * the prefab, builds the view and mediator and shows them. The view fills from PVPChallengeDataUI
 * through InitData and keeps the chosen rank tab in UI_PVPChallengeProxy. Its start button sends
 * C2S_CHALLENGE_START_REQ, and the resulting ChallengePVP_ToStartRsp event makes the command set
 * up a PVP battle for the current layer and register its scene.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 守卫信仰--跨服道馆 界面数据: 全部/好友排行榜, 自己的排名, 显示的层
/// </summary>
public class PVPChallengeDataUI : IData
{
	public List<RankItemDataUI> allRankLists = new List<RankItemDataUI>();
	public List<RankItemDataUI> friendRankLists = new List<RankItemDataUI>();
	/// <summary>
	/// Either self entry may be null; the self row then keeps what it showed before.
	/// </summary>
	public RankItemDataUI selfInAllRankData;
	public RankItemDataUI selfInFriendRankData;
	public List<ChallengeLayerItemDataUI> challengeLayerLists = new List<ChallengeLayerItemDataUI>();
}

/// <summary>
/// 守卫信仰--跨服道馆: 打开界面; 开始挑战的应答到来时进入当前层的战斗场景
/// </summary>
public class UI_PVPChallengeCommand : CommandBasic
{
	public static string NAME
	{
		get { return CMD_Enum.UI_PVPChallengePanel.ToString(); }
	}

	private UI_PVPChallenge _view;

	public override void OnCreate()
	{
		proxy = new UI_PVPChallengeProxy(NAME);
		// Subscribed at creation rather than on first execute, so the response is handled even
		// while the view is hidden or not yet loaded.
		facade.AddEvent(Event_Enum.ChallengePVP_ToStartRsp.ToString(), ChallengePVP_ToStartRsp);
	}

	protected override void OnDispose()
	{
		facade.RemoveEvent(Event_Enum.ChallengePVP_ToStartRsp.ToString(), ChallengePVP_ToStartRsp);
		if (_view != null)
		{
			Object.Destroy(_view.gameObject);
		}
	}

	protected override void OnExecute(IEvent evt)
	{
		// A loaded view is only shown again; its data is not refilled here.
		if (_view != null)
		{
			_view.Show();
			return;
		}
		CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_PVPChallenge", (GameObject obj) =>
		{
			_view = UGUItools.createCompByPrefab<UI_PVPChallenge>(obj, GameConfig.CANVAS.gameObject, true, false);
			mediator = new UI_PVPChallengeMediator(_view, NAME);
			_view.Show();
		});
	}

	private bool ChallengePVP_ToStartRsp(object[] args)
	{
		GameProxy _game = (GameProxy)facade.GetProxy(GameCommand.NAME);
		_game.curBattleType = Enum_BattleType.PVPChallenge;
		_game.curSelectStageItemData = null;
		// The current layer number is the lookup key: layer 3 reads PVPChallengeVO "3", and its
		// sceneId names the battle scene to register.
		PVPChallengeVO _vo = DataBase.GetData<PVPChallengeVO>(_game.curBattleLayer.ToString());
		CommonDataMgr.RegisterBattle(_vo.sceneId.ToString());
		return true;
	}
}

/// <summary>
/// 守卫信仰--跨服道馆 界面: 各层 (领奖), 全部/好友排行榜, 自己的排名, 剩余次数, 开始挑战
/// </summary>
public class UI_PVPChallenge : ViewBasic
{
	private GameObject m_closeBtn;
	private GameObject m_startBtn;
	private Text m_countTex;
	private Transform m_layerGridTrans;
	private GameObject m_layerItemGO;
	private Toggle m_allToggle;
	private Toggle m_friendToggle;
	private UI_PVPChallengeLayout m_rankLayout;
	private GameObject m_rankItemGO;
	private UI_PVPChallengeRankItem m_selfItem;

	private PVPChallengeDataUI m_data;

	protected override void GameAwake()
	{
		Transform bg = transform.FindChild("bg");
		m_closeBtn = bg.FindChild("closeBtn").gameObject;
		m_startBtn = bg.FindChild("startBtn").gameObject;
		m_countTex = bg.FindChild("count").GetComponent<Text>();
		m_layerGridTrans = bg.FindChild("layers");
		m_layerItemGO = bg.FindChild("layerItem").gameObject;
		m_allToggle = bg.FindChild("rank/allToggle").GetComponent<Toggle>();
		m_friendToggle = bg.FindChild("rank/friendToggle").GetComponent<Toggle>();
		m_rankLayout = UGUItools.addCompTo<UI_PVPChallengeLayout>(bg.FindChild("rank/Scroll/Viewport/Content").gameObject);
		m_rankItemGO = bg.FindChild("rank/rankItem").gameObject;
		m_selfItem = UGUItools.addCompTo<UI_PVPChallengeRankItem>(bg.FindChild("rank/self").gameObject);
		UIHelper.SetActive(false, m_layerItemGO, m_rankItemGO);
		UIHelper.OnClick(handleClick, m_closeBtn, m_startBtn);
		// Only the toggle being switched on acts, so an off event triggers nothing.
		m_allToggle.onValueChanged.AddListener(is_on => { if (is_on) selectRank(Enum_ChallengeRankType.All); });
		m_friendToggle.onValueChanged.AddListener(is_on => { if (is_on) selectRank(Enum_ChallengeRankType.Friend); });
	}

	private UI_PVPChallengeProxy challengeProxy()
	{
		return facade.GetProxy(UI_PVPChallengeCommand.NAME) as UI_PVPChallengeProxy;
	}

	private void handleClick(GameObject go)
	{
		if (go == m_closeBtn)
		{
			// Hides rather than destroys, so the view and its state survive for the next execute;
			// the arena panel is asked to show again.
			UIHelper.SetActive(false, gameObject);
			facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideArenaPanel.ToString(), true));
		}
		else if (go == m_startBtn)
		{
			// With no attempts left, a message is shown and no request is sent.
			if (challengeProxy().curCanChallengeCount <= 0)
			{
				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("279"));
				return;
			}
			new C2S_CHALLENGE_START_REQ().execute();
		}
	}

	public override void InitData(IData data)
	{
		m_data = data as PVPChallengeDataUI;
		if (m_data == null)
		{
			return;
		}
		// Remaining over total attempts, e.g. 2/5.
		m_countTex.text = string.Format("{0}/{1}", challengeProxy().curCanChallengeCount, challengeProxy().totalChallengeCount);
		InitLayerData(false);
		// Reopens the tab remembered in the proxy: Friend stays Friend, any other value falls back
		// to All.
		selectRank(challengeProxy().CurSelectRankType == Enum_ChallengeRankType.Friend ? Enum_ChallengeRankType.Friend : Enum_ChallengeRankType.All);
	}

	/// <summary>
	/// 各层: is_refresh 为领奖后刷新
	/// </summary>
	public void InitLayerData(bool is_refresh)
	{
		if (m_data == null)
		{
			return;
		}
		// Rebuilds every layer item from scratch on each call, one per entry in
		// challengeLayerLists.
		UIHelper.DestroyAllChildren(m_layerGridTrans);
		for (int i = 0; i < m_data.challengeLayerLists.Count; i++)
		{
			UI_PVPChallengeLayerItem _item = UGUItools.createCompByPrefab<UI_PVPChallengeLayerItem>(m_layerItemGO, m_layerGridTrans.gameObject, true, true);
			_item.InitData(m_data.challengeLayerLists[i]);
		}
	}

	private void selectRank(Enum_ChallengeRankType type)
	{
		UI_PVPChallengeProxy _proxy = challengeProxy();
		// The tab choice is stored before the data check, so it is remembered even when no data
		// has arrived yet.
		_proxy.LastSelectRankType = _proxy.CurSelectRankType;
		_proxy.CurSelectRankType = type;
		if (m_data == null)
		{
			return;
		}
		List<RankItemDataUI> _list = _proxy.GetCurNeedRankList();
		// The layout is configured once; later switches only swap the list. With 90-pixel cells
		// plus 6 spacing, the 480-pixel view fits five rows.
		if (!m_rankLayout.Inited)
		{
			m_rankLayout.DoInit(new JLayoutConfig
			{
				prefab = m_rankItemGO.transform,
				dir = GridLayoutGroup.Axis.Vertical,
				cellSize = new Vector2(560, 90),
				spacing = new Vector2(0, 6),
				dirCellWidth = 1,
				dirViewLen = 480f,
				frameWorkCnt = 0,
				progress = 0,
				bufHalfCnt = 1,
			}, _list);
		}
		else
		{
			m_rankLayout.RefreshDatas(_list, new ModifyConfig { progress = 0 });
		}
		// The self row follows the tab: the friend ranking entry or the all ranking entry.
		RankItemDataUI _self = type == Enum_ChallengeRankType.Friend ? m_data.selfInFriendRankData : m_data.selfInAllRankData;
		if (_self != null)
		{
			m_selfItem.TryRefreshUI(_self);
		}
	}
}
