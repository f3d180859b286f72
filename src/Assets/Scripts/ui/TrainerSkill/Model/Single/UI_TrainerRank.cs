/// <summary>
/// UI_TrainerRank.cs
/// Description:周冠军界面UI
/// </summary>

using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using proto;
using melbeVo;
using UnityEngine.UI;


/**消息注释
 * Event_Trainer_Start_Req: 点击开始挑战
 * **/
public class UI_TrainerRank : UI_CommonAni {
	
	private Text m_nameTex = null;
	private GameObject m_returnBtn = null;

	private Transform m_center1Trans = null;
	private Transform m_rankGridTrans = null;
	private Transform m_selfItemTrans = null;
	private GameObject m_rankItemGO = null;

	private Toggle m_allRankToggle = null;
	private Toggle m_friendRankToggle = null;

	private GameObject m_allRankSelectGO = null;
	private GameObject m_allRankNotSelectGO = null;
	private Text m_allRankSelectTex = null;
	private Text m_allRankNotSelectTex = null;

	private GameObject m_friendRankSelectGO = null;
	private GameObject m_friendRankNotSelectGO = null;
	private Text m_friendRankSelectTex = null;
	private Text m_friendRankNotSelectTex = null;

	private Text _highestTipTex=null;
	private Text _highestTex=null;
	private Text _tip1Tex = null;

	private Transform _aboutBoxTrans=null;

	private GameObject _reTryBtn = null;
	private GameObject _startCheckBtn = null;
	private GameObject _cdBtn=null;

	private Transform m_allRankScrollTrans = null;

	private GameObject _grayBtn = null;

	/// <summary>
	/// Set by InitData and again by InitRankDataByType. It stays null until data arrives, and while
	/// it is null TryWork only resets the box and buttons.
	/// </summary>
	private TrainerRankDataUI m_trainerRankData=null;

	/// <summary>
	/// Filled by TryWork from curComboVO.postId. It stays null when postId is 0, and in that case
	/// toStart does nothing.
	/// </summary>
	private ComboVO _nextComboVO = null;

	private UI_TrainerBoxItem _boxItem = null;

	//自己的数据
	private UI_TrainerRankItem m_selfRank = null;
    /// <summary>
    /// Recycling list for the ranking rows. It is created on the first InitRankDataByType call, and
    /// later calls only pass it new data.
    /// </summary>
    private UI_TrainerLayout _rank_loop = null;

    protected override void GameAwake() {
        base.GameAwake();

        m_nameTex = m_uiTrans.FindChild("top/bg/Text").GetComponent<Text>();
		// The OnClick registration at the end of GameAwake reads m_returnBtn, so the return button
		// is only bound if this callback has already run by then.
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("top/Return"),(obj)=> {
			m_returnBtn = obj;
		});


		//中间部分
		m_center1Trans = m_uiTrans.FindChild("center1");
		PrefabInPrefab.GetChild(m_center1Trans.FindChild("bg/tips"),(obj)=> { UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData { clickEvent = (o) => { toTips(o); } }); });
		m_rankGridTrans = m_center1Trans.FindChild("bg/bg1/Scroll/Viewport/Grid");
		m_selfItemTrans = m_center1Trans.FindChild("bg/bg1/self");
		m_rankItemGO = m_center1Trans.FindChild("bg/bg1/type2_item").gameObject;

		m_allRankToggle = m_center1Trans.FindChild("bg/toggle/allRank").GetComponent<Toggle>();
		m_allRankNotSelectGO = m_allRankToggle.transform.FindChild("notSelect").gameObject;
		m_allRankSelectGO = m_allRankToggle.transform.FindChild("select").gameObject;
		m_allRankNotSelectTex = m_allRankNotSelectGO.transform.FindChild("Label").GetComponent<Text>();
		m_allRankSelectTex = m_allRankSelectGO.transform.FindChild("Label").GetComponent<Text>();

		m_friendRankToggle = m_center1Trans.FindChild("bg/toggle/friendRank").GetComponent<Toggle>();
		m_friendRankNotSelectGO = m_friendRankToggle.transform.FindChild("notSelect").gameObject;
		m_friendRankSelectGO = m_friendRankToggle.transform.FindChild("select").gameObject;
		m_friendRankSelectTex = m_friendRankSelectGO.transform.FindChild("Label").GetComponent<Text>();
		m_friendRankNotSelectTex = m_friendRankNotSelectGO.transform.FindChild("Label").GetComponent<Text>();

		// Both the selected and unselected labels get the same text, so the caption reads the same
		// in either toggle state.
		m_friendRankNotSelectTex.text=m_friendRankSelectTex.text = ConvertDataMgr.GetTextByID("2085");
		m_allRankSelectTex.text=m_allRankNotSelectTex.text = ConvertDataMgr.GetTextByID("2084");


		_highestTipTex = m_uiTrans.FindChild("center2/tips1").GetComponent<Text>();
		_highestTex = m_uiTrans.FindChild("center2/hightScore").GetComponent<Text>();
		_tip1Tex = m_uiTrans.FindChild("center2/tips2").GetComponent<Text>();
		_aboutBoxTrans = m_uiTrans.FindChild("center2/Item");
		_tip1Tex.text = ConvertDataMgr.GetTextByID("2087");


		m_allRankScrollTrans= m_center1Trans.FindChild("bg/bg1/Scroll");
		//底部获取奖励区
		m_uiTrans.FindChild("Bottom/retry/tip").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("2083");
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("Bottom/retry/btn"), (obj) => { _reTryBtn = obj; UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData { text=ConvertDataMgr.GetTextByID("2093"),clickEvent = (o) => { toRetry(o); } }); });
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("Bottom/start/btn"), (obj) => { _startCheckBtn = obj; UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData { text=ConvertDataMgr.GetTextByID("2094"),clickEvent = (o) => { toStart(o); } }); });
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("Bottom/start/gray"), (obj) => { _grayBtn = obj; });
		// Placeholder countdown label that matches UpdateCD's default of 300 seconds (5 minutes).
		// UpdateCD and TryWork overwrite it with the real remaining time.
		PrefabInPrefab.GetChild(m_uiTrans.FindChild("Bottom/retry/CD"), (obj) => { _cdBtn = obj;UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData{text="00:05:00"}); });

		//注册点击事件
		UIHelper.OnClick(handleClick, m_returnBtn);
		//注册toggle事件
		m_friendRankToggle.onValueChanged.AddListener(friendRankToggle);
		m_allRankToggle.onValueChanged.AddListener(allRankToggle);
	}

	/// <summary>
	/// Swaps between the retry button and the countdown button. When is_ok is true, retry is shown.
	/// Otherwise the countdown shows _time formatted without hours, for example 300 gives five
	/// minutes.
	/// </summary>
	public void UpdateCD(bool is_ok, float _time = 300) {
		if (is_ok) {
			UIHelper.SetActive(false, _cdBtn);
			UIHelper.SetActive(true, _reTryBtn);
			// While the countdown button is hidden, its label is reset to the retry caption.
			UIHelper.FillCommonBtn(_cdBtn, new UIHelper.FillCommonBtnData { text = ConvertDataMgr.GetTextByID("2093") });
		} else {
			UIHelper.SetActive(true, _cdBtn);
			UIHelper.SetActive(false, _reTryBtn);
			UIHelper.FillCommonBtn(_cdBtn, new UIHelper.FillCommonBtnData { text = UIHelper.GetCDTimeBySecondWithoutHour(_time) });
		}
	}

	/// <summary>
	/// Undoes the Trainer_Close subscription made in GameStart.
	/// </summary>
	protected override void GameOnDestroy() {
		Facade.instance.RemoveEvent(Event_Enum.Trainer_Close.ToString(), Trainer_Close);
	}

	protected override void GameStart() {
		Facade.instance.AddEvent(Event_Enum.Trainer_Close.ToString(), Trainer_Close);
		TryWork();
	}

	/// <summary>
	/// Shows the box panel again, which toStart hid before opening the next combo.
	/// </summary>
	bool Trainer_Close(params System.Object[] args) {
		UIHelper.SetActive(true, this._aboutBoxTrans.gameObject);
		return true;
	}

	protected override void GameUpdate() {
		
	}

	// 初始化
	public override void InitData(IData data) {
		DebugTool.LogGreen("初始化");
		// The "as" cast yields null for any other IData type. TryWork then only performs its
		// resets.
		m_trainerRankData = data as TrainerRankDataUI;
		TryWork();
	}

	/// <summary>
	/// Runs from both GameStart and InitData, so the screen fills correctly whichever of them
	/// happens last. The box panel and retry button are reset before the null-data early return.
	/// </summary>
	private void TryWork() {
		this._highestTipTex.text = ConvertDataMgr.GetTextByID("2086");

		if (this._boxItem == null) {
			// The box component is added once and reused on every later call.
			this._boxItem = this._aboutBoxTrans.gameObject.addCompTo<UI_TrainerBoxItem>();
		}
		if (this.m_trainerRankData != null) {
			this._boxItem.InitData(this.m_trainerRankData.boxData);
		}
		UIHelper.SetActive(true, this._aboutBoxTrans.gameObject);
		UIHelper.SetActive(true, _reTryBtn);
		UIHelper.SetActive(false, _cdBtn);

		if (m_trainerRankData == null) { return; }
		m_nameTex.text = ConvertDataMgr.GetTextByID("2074", string.Format("{0},{1}", m_trainerRankData.curComboVO.star, ConvertDataMgr.GetTextByID(m_trainerRankData.curComboVO.name)));
		_highestTex.text = m_trainerRankData.highestScore.ToString();


		// Uses the rank type stored in the proxy, so the tab last chosen stays selected when the
		// screen is filled again.
		InitRankDataByType(trainerRankProxy().CurSelectRankType, m_trainerRankData);

		// A postId of 0 means there is no following combo. The gray button and its text replace
		// the start button, and _nextComboVO is left unchanged.
		if (m_trainerRankData.curComboVO.postId == 0) {
			UIHelper.SetActive(true, this._grayBtn);
			UIHelper.SetActive(false, this._startCheckBtn);
			UIHelper.FillCommonBtn(_grayBtn, new UIHelper.FillCommonBtnData { text = ConvertDataMgr.GetTextByID("2123") });
			m_uiTrans.FindChild("Bottom/start/tip").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("2123");
		} else {
			UIHelper.SetActive(false, this._grayBtn);
			UIHelper.SetActive(true, this._startCheckBtn);
			ComboVO _comboVO = DataBase.GetData<ComboVO>(m_trainerRankData.curComboVO.postId.ToString());
			_nextComboVO = _comboVO;
			m_uiTrans.FindChild("Bottom/start/tip").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("2088", string.Format("{0},{1}", _comboVO.star, ConvertDataMgr.GetTextByID(_comboVO.name)));
		}

		// Remaining cooldown is the stored time minus the server timestamp. For example, time 1300
		// and server 1000 give 300, so the countdown is shown and isStartCD is set to true. A
		// result of 0 or less clears isStartCD, which is what lets toRetry proceed.
		TrainerProxy._total_time = m_trainerRankData.time - GameProxy.ServerTimestamp;
		if (TrainerProxy._total_time <= 0) {
			TrainerProxy.isStartCD = false;
			UIHelper.SetActive(true, _reTryBtn);
			UIHelper.SetActive(false, _cdBtn);
		} else {
			UIHelper.SetActive(false,_reTryBtn);
			UIHelper.SetActive(true, _cdBtn);
			UIHelper.FillCommonBtn(_cdBtn, new UIHelper.FillCommonBtnData { text = UIHelper.GetCDTimeBySecondWithoutHour(TrainerProxy._total_time) });
			TrainerProxy.isStartCD = true;
		}
	}

	/// <summary>
	/// Relies on TryWork having already created _boxItem.
	/// </summary>
	public void updateBox(TrainerBoxItemData _data) {
		_boxItem.InitData(_data);
	}

	//得到周冠军UI界面所有的数据集合
	private UI_TrainerRankProxy trainerRankProxy() {
		return facade.GetProxy(UI_TrainerRankCommand.NAME) as UI_TrainerRankProxy;
	}

	//得到游戏主数据集合
	private GameProxy gameProxy() {
		return facade.GetProxy(GameCommand.NAME) as GameProxy;
	}

	/// <summary>
	/// Picks the row list and self entry by type: All uses the server-wide data, Friend uses the
	/// city data. Any other type leaves an empty list and a blank self entry. It also replaces
	/// m_trainerRankData, and returns before touching the layout when given null.
	/// </summary>
	public void InitRankDataByType(Enum_ChallengeRankType _type,TrainerRankDataUI _trainerRankData) {
		var _list = new List<RankItemDataUI>();
		RankItemDataUI _selfData = new RankItemDataUI();
		m_trainerRankData = _trainerRankData;
		if (m_trainerRankData == null) {
			return;
		}
		if (_type == Enum_ChallengeRankType.All) {
			_list = m_trainerRankData == null ? null : m_trainerRankData.allRankLists;
			_selfData = m_trainerRankData == null ? null : m_trainerRankData.selfInAllRankData;
		} else if (_type == Enum_ChallengeRankType.Friend) {
			_list = m_trainerRankData == null ? null : m_trainerRankData.cityRankLists;
			_selfData = m_trainerRankData == null ? null : m_trainerRankData.selfInCityRankData;
		}
        if (_rank_loop == null) {
            // On the first call, adds the recycling layout and clears the grid's existing children
            // before configuring it.
            _rank_loop = m_rankGridTrans.gameObject.AddComponent<UI_TrainerLayout>();
            m_rankGridTrans.DestroyAllChildren();
            // Sets up a single vertical column of 584×78 cells with 10 spacing, so rows are 88
            // apart. A 472-long viewport therefore holds about 5.4 rows.
            _rank_loop.DoInit(new JLayoutConfig {
                prefab = m_rankItemGO.transform,
                dir = UnityEngine.UI.GridLayoutGroup.Axis.Vertical,
                cellSize = new Vector2(584, 78),
                spacing = new Vector2(10, 10),

                dirCellWidth = 1,//轨道数
                dirViewLen = 472,//ScrollRect viewport的长度大小
                frameWorkCnt = 0,//框架内显示计数

                progress = 0,

                bufHalfCnt = 1
            }, _list);
        }
        else {
            _rank_loop.RefreshDatas(_list);
       }

        // The self row is built once from the same row prefab, under the self node, after that
        // node is cleared.
        if (m_selfRank == null) {
			m_selfItemTrans.DestroyAllChildren();
			m_selfRank = m_rankItemGO.createCompByPrefab<UI_TrainerRankItem>(m_selfItemTrans.gameObject, true);
		}
		m_selfRank.TryRefreshUI(_selfData);
	}

	//城市排行切换
	void friendRankToggle(bool _state) {
		// Selecting this tab rebuilds the list only when the type differs from LastSelectRankType.
		// The interactable flags are then swapped so the active tab cannot be pressed again.
		if (_state) {
			trainerRankProxy().CurSelectRankType = Enum_ChallengeRankType.Friend;
			UIHelper.SetActive(true,this.m_friendRankSelectTex.gameObject);
			if (trainerRankProxy().LastSelectRankType != trainerRankProxy().CurSelectRankType) {
				trainerRankProxy().LastSelectRankType = trainerRankProxy().CurSelectRankType;
				InitRankDataByType(trainerRankProxy().CurSelectRankType,m_trainerRankData);
				m_allRankToggle.interactable = true;
				m_friendRankToggle.interactable = false;
			}else {
				m_allRankToggle.interactable = false;
				m_friendRankToggle.interactable = true;
			}
		}
		else {
			// Runs when this toggle turns off.
			UIHelper.SetActive(true,this.m_allRankNotSelectTex.gameObject);
			UIHelper.SetActive(false,this.m_friendRankSelectTex.gameObject);
			m_allRankToggle.interactable = false;
			m_friendRankToggle.interactable = true;
		}
	}

	//全服排行切换
	void allRankToggle(bool _state) {
		if (_state) {
			trainerRankProxy().CurSelectRankType = Enum_ChallengeRankType.All;
			UIHelper.SetActive(true,this.m_allRankSelectTex.gameObject);
			if (trainerRankProxy().LastSelectRankType != trainerRankProxy().CurSelectRankType) {
				trainerRankProxy().LastSelectRankType = trainerRankProxy().CurSelectRankType;
				InitRankDataByType(trainerRankProxy().CurSelectRankType,m_trainerRankData);
				m_allRankToggle.interactable = false;
				m_friendRankToggle.interactable = true;
			}else {
				 m_allRankToggle.interactable = true;
				m_friendRankToggle.interactable = false;
			}
		}
		else {
			UIHelper.SetActive(true, this.m_allRankNotSelectTex.gameObject);
			UIHelper.SetActive(false, this.m_allRankSelectTex.gameObject);
			m_allRankToggle.interactable = true;
			m_friendRankToggle.interactable = false;
		}
	}

	void toTips(GameObject go) {
		UI_PopTipMediator.ShowTip(new UI_PopTipProxy.PopTipData{ title=ConvertDataMgr.GetTextByID("599"), content=ConvertDataMgr.GetTextByID("600"),isResetHeight=true,bgHeight=470});
	}

	/// <summary>
	/// Blocked while isStartCD is set. Otherwise it stores the current combo, the highest score and
	/// isFirst=false in TrainerProxy before sending the start request.
	/// </summary>
	void toRetry(GameObject go){
		DebugTool.LogGreen("点击了重新训练！");
		if (TrainerProxy.isStartCD) {
			MessageBox.SendSimpleMsg("恢复时间尚未到达！");
			return;
		}
		TrainerProxy.comboDate = m_trainerRankData.curComboVO;
		TrainerProxy.isFirst=false;
		TrainerProxy.lastHighestScore=m_trainerRankData.highestScore;
		new C2S_TRAINER_START_REQ().execute();
	}

	void toStart(GameObject go) {
		// Does nothing without a next combo. It hides the box panel, which Trainer_Close shows
		// again.
		if (this._nextComboVO == null) { return; }
		UIHelper.SetActive(false, this._aboutBoxTrans.gameObject);
		UI_TrainerMediator.ToTrainer(this._nextComboVO);
	}

	private void handleClick(GameObject go) {
		// Only the return button is handled here; it dispatches the leave event.
		if (go == m_returnBtn) {
			Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Trainer_LeaveTrainer.ToString()));
		}
	}
}



/// <summary>
/// Data handed to UI_TrainerRank.InitData. The lists and self entries start as empty instances.
/// time is an absolute timestamp that TryWork compares with the server timestamp.
/// </summary>
public class TrainerRankDataUI : IData{

	//当前连击配置
	public ComboVO curComboVO;

	//最高分
	public int highestScore;

	//恢复时间倒计时
	public float time;

	//星星奖励
	public TrainerBoxItemData boxData;

	//全服排行
	public List<RankItemDataUI> allRankLists = new List<RankItemDataUI>();

	//城市排行
	public List<RankItemDataUI> cityRankLists = new List<RankItemDataUI>();

	//自己的全服排行情况
	public RankItemDataUI selfInAllRankData = new RankItemDataUI();

	//自己的城市排行情况
	public RankItemDataUI selfInCityRankData = new RankItemDataUI();
}	
