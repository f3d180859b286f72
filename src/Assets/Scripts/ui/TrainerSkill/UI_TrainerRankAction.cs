/// <summary>
/// UI_TrainerRankAction.cs
/// Description:周冠军界面UI行为类
/// </summary>

using System;
using UnityEngine;
using UnityEngine.Events;
using proto;
using melbeVo;
using UnityEngine.UI;
using LitJson;

public class UI_TrainerRankCommand : CommandBasic {

	/// <summary>
	/// Cached screen instance. It stays null until the bundle prefab callback has run.
	/// </summary>
	private UI_TrainerRank _uiTrainer = null;

	public static string NAME { get { return CMD_Enum.UI_TrainerRank.ToString(); } }

	/// <summary>
	/// The proxy is created here under NAME, and UI_TrainerRank looks it up through GetProxy with
	/// the same name.
	/// </summary>
	public override void OnCreate() {
		proxy = new UI_TrainerRankProxy(NAME);
	}

	/// <summary>
	/// The first execution loads the prefab through a callback, creates the screen under the root
	/// Canvas, wraps it in a mediator and sends the ranking query. Later executions only reactivate
	/// the existing screen and play the open sound.
	/// </summary>
	protected override void OnExecute(IEvent evt) {
		if (_uiTrainer == null) {
			var _bundle = Enum_Bundle.ui_bundle.ToString();
			CommonDataMgr.GetBundlePrefab(_bundle, "UI_TrainerRank", (x) => {
				_uiTrainer = x.createCompByPrefab<UI_TrainerRank>(UGUItools.RootCanvasGo("Canvas"),true,true);
				mediator = new UI_TrainerRankMediator(_uiTrainer, NAME);
				// The ranking query is sent only after the mediator has been created.
				new C2S_TRAINER_QUERY_RANKING_REQ().execute();
				_uiTrainer.transform.localRotation = Quaternion.Euler(Vector3.zero);
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            });
			
		}
		else {
			UIHelper.SetActive(true, _uiTrainer.gameObject);
		    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        }
	}

	protected override void OnDispose() {

	}
}

/// <summary>
/// One ranking row. It is used both by the recycling layout and as the standalone self row.
/// </summary>
public class UI_TrainerRankItem : JLayoutItem {

	//排名数字
	private Text m_rankTex = null;

	//玩家头像
	private Transform m_playerTrans = null;

	//玩家名字
	private Text m_playerNameTex = null;

	//提示文字
	private Text m_tipTex = null;

	//分数文字
	private Text m_scoreTex = null;

	//分数背景
	private Image m_scorebg = null;

	//排名节点
	private Transform m_rankParentTrans = null;

	private RankItemDataUI rankData = new RankItemDataUI();

	/// <summary>
	/// The data instance last drawn. Comparison is by reference, so passing the same instance again
	/// skips the redraw; setting this to null forces a redraw.
	/// </summary>
	private RankItemDataUI m_lastRankData = new RankItemDataUI();

	protected override void GameAwake() {
	}
	protected override void GameOnDestroy () {
		facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshHead);
	}

	protected override void GameStart () {
		facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), RefreshHead);	
	}

	/// <summary>
	/// When player info refreshes and this row belongs to the local player, it copies the new head
	/// URL. It clears m_lastRankData so initHead repaints.
	/// </summary>
	bool RefreshHead(params System.Object[] args) {
		if (rankData != null && rankData.playerID == GameProxy.m_PlayerInfo.playervo.id) {
			m_lastRankData = null;
			rankData.headIcon = GameProxy.m_PlayerInfo.HeadUrl; ;
			initHead();
		}
		return true;
	}

	protected override void GameUpdate () {
		
	}

	/// <summary>
	/// Looks up the child widgets once, guarded by m_rankTex being null.
	/// </summary>
	private void initUI() {
		if (m_rankTex == null) {
			m_rankTex = base.transform.FindChild("rank").GetComponent<Text>();
			PrefabInPrefab.GetChild(base.transform.FindChild("player"), (obj) => { m_playerTrans = obj.transform; });
			m_playerNameTex = base.transform.FindChild("name").GetComponent<Text>();
            m_tipTex = base.transform.FindChild("tip").GetComponent<Text>();
			m_scoreTex = base.transform.FindChild("scorebg/Text").GetComponent<Text>();
			m_scorebg = base.transform.FindChild("scorebg").GetComponent<Image>();
			m_rankParentTrans = base.transform.FindChild("rankicon");
		}
	}

	public override void TryRefreshUI(IJLayoutItemData data) {
		UIHelper.SetActive(true,gameObject);
		this.initUI();
		rankData = data as RankItemDataUI;
		// Redraws only when the incoming data is a different instance from the one last drawn.
		if (m_lastRankData == null||m_lastRankData != rankData) {
			m_rankTex.text = rankData.rank.ToString();
			UIHelper.SetActive(false, m_rankTex.gameObject);
			// In-rank entries 1 to 3 get icon prefabs from ParamVO entries 306 to 308. Other ranks
			// show the number text and clear the icon node. Entries not in the rank get the prefab
			// from entry 309.
			if (rankData.isInRank) {
				if (rankData.rank == 1) {
					ParamVO _vor = DataBase.GetData<ParamVO>("306");
					CommonDataMgr.createPrefab(this.m_rankParentTrans.gameObject, _vor.bundle, _vor.prefab1);
				}
				else if (rankData.rank == 2) {
					ParamVO _vor = DataBase.GetData<ParamVO>("307");
					CommonDataMgr.createPrefab(this.m_rankParentTrans.gameObject, _vor.bundle, _vor.prefab1);
				}
				else if (rankData.rank == 3) {
					ParamVO _vor = DataBase.GetData<ParamVO>("308");
					CommonDataMgr.createPrefab(this.m_rankParentTrans.gameObject, _vor.bundle, _vor.prefab1);
				}
				else {
					UIHelper.SetActive(true, m_rankTex.gameObject);
					m_rankParentTrans.DestroyAllChildren();
					m_rankTex.text = rankData.rank.ToString();
				}
			}
			else {
				ParamVO _vor = DataBase.GetData<ParamVO>("309");
				CommonDataMgr.createPrefab(this.m_rankParentTrans.gameObject, _vor.bundle, _vor.prefab1);
			}
			// Highlight colours applied to rows flagged isOnlySelf.
			if (rankData.isOnlySelf) {
				base.transform.GetComponent<Image>().color = new Color32((byte)248, (byte)192, (byte)50, (byte)255);
				m_playerNameTex.color = Color.white;
				m_scoreTex.color= new Color32((byte)108, (byte)34, (byte)6, (byte)255);
				m_scorebg.color= new Color32((byte)242, (byte)170, (byte)43, (byte)255);
			}
			m_playerNameTex.text = rankData.name;
			m_scoreTex.text = rankData.score.ToString();
			initHead();

			// The tip appears only on an isSelf row that is neither isOnlySelf nor isSame.
			if (!rankData.isOnlySelf && !rankData.isSame&&rankData.isSelf) {
				UIHelper.SetActive(true,this.m_tipTex.gameObject);
			} else {
				UIHelper.SetActive(false, this.m_tipTex.gameObject);
			}
			m_tipTex.text = ConvertDataMgr.GetTextByID("1159");

			m_lastRankData = rankData;
		}
	}

	/// <summary>
	/// Repaints the head when there was no previous data or the head URL changed. The local
	/// player's row uses the current HeadUrl instead of the row's stored icon.
	/// </summary>
	private void initHead() {
		if (rankData == null) { return; }
		bool _isHeadChange = false;
		if (m_lastRankData == null) {
			_isHeadChange = true;
		} else {
			if (m_lastRankData.headIcon == rankData.headIcon) {
				_isHeadChange = false;
			}else {
				_isHeadChange = true;
			}
		}

		if (_isHeadChange) {
			// m_playerTrans is set by the PrefabInPrefab callback in initUI; until that has run,
			// the head is not drawn.
			if (m_playerTrans != null) {
                UIHelper.FillPlayerHead(this.m_playerTrans.gameObject, new UIHelper.FillPlayerHeadData { sex = rankData.sex, headurl = rankData.isSelf ? GameProxy.m_PlayerInfo.HeadUrl : rankData.headIcon });
			}
		}
	}
}
