/*
 * Shows the end-of-combo result screen. UI_ComboResultCommond loads the prefab and hands it the
 * ComboResultData held in UI_ComboResultProxy.comboResultData. UI_ComboResult.InitData then fills
 * the progress bar, starts the star and score animation, and builds a queue of result panels.
 * GameUpdate shows the next queued panel every delta_time seconds, and a click on the mask skips
 * ahead and restarts that wait. Each panel first hides the others through falseOther, and the
 * score breakdown, which ends every queue, brings up the back button that returns home.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using melbeVo;
using UnityEngine.UI;

namespace melbeVo{
	public class UI_ComboResult : ViewBasic {
		/// <summary>
		/// Seconds each queued result panel stays up before GameUpdate shows the next one.
		/// </summary>
		private float delta_time = 4f;

		/** 滚动条1 */
		private Scrollbar m_scrollBar;
		/// <summary>
		/// Completion percent from the result data, capped at 100 in InitData; it drives both the
		/// bar size and the percent text.
		/// </summary>
		public float m_afterLimit = 0f ; // 进度条
		/// <summary>
		/// Direct children of Basic/Star/upStar; waitForShowUI turns on the first starNum of them,
		/// one after another.
		/// </summary>
		private RectTransform[] m_starList;
		private Text levelTex;
		private Text expPercent;

		private ComboVO _voData;


		private Transform leftPlayerTrans;
		private Transform secondTrans;
		private Transform TopfTrans;
		private Transform m_starTrans;
		private Transform m_scoreTrans;
		private Transform m_scrollBarTrans;
		private Transform m_expTrans;

		private NumImageCtr m_numCtr;
		private ComboResultData resultData;

		private Transform bgTrans;
		private Transform failTrans;
		private GameObject backBtn;
		private bool isCanShowBtn;
		private GameObject m_backNormalBtn;
		private GameObject m_backTipGO;
		private int totalCount = 0;

		private Enum_BackToState m_backState;

		/// <summary>
		/// Order of result panels to show, filled by InitResultQueue and drained one entry at a
		/// time by showCurUI.
		/// </summary>
		private Queue<Enum_ShowResultType> showResultQueue = new Queue<Enum_ShowResultType> ();
		/// <summary>
		/// True while GameUpdate is counting toward the next panel; showUIByType sets it and
		/// resetQueueUI clears it.
		/// </summary>
		private bool isStart;
		/// <summary>
		/// Seconds counted since the last panel; waitForShowUI seeds it with delta_time so the
		/// first panel appears on the next update.
		/// </summary>
		private float _delta_time;
		/// <summary>
		/// Set once showCurUI finds the queue empty; from then on GameUpdate returns at once.
		/// </summary>
		private bool isEnd = false;

		private GameObject _maskBtn;
		/// <summary>
		/// Cleared for 0.5 s after each mask click, so a burst of taps within that time advances
		/// only one panel.
		/// </summary>
		private bool isCanClick = true;

		private Transform _aboutScore;
		private UI_ComboResultScore _uiComboResultScore;


		// first page



		/// <summary>
		/// 第一次达到条件。
		/// </summary>
		private Transform _firstRecordTrans;
		private Text _titleNameTex;
		private Transform _titleIconParent;


		/// <summary>
		/// 创造新纪录。
		/// </summary>
		private Transform _newRecordTrans;
		private Transform _titleRecordParent;
		private Text _recordTipTex;
		private NumImageCtr m_recordScoreCtr;
		private Transform _recordScoreTexTrans;
		private GameObject _effectGO;
		private Text _recordTip1Tex;

		/// <summary>
		/// 前端新旧对比。
		/// </summary>
		private Transform _compareTrans;
		private Transform _oldScoreTrans;
		private Transform _newScoreTrans;
		private Text _oldTipTex;
		private Text _newTipTex;
		private NumImageCtr m_oldCtr;
		private NumImageCtr m_newCtr;
		private Transform _oldScoreTexTrans;
		private Transform _newScoreTexTrans;

		private bool is_first = true;


		/// <summary>
		/// True until the first panel is shown; that panel appears in place, and each later one
		/// starts 1000 units to the right and slides back.
		/// </summary>
		private bool isFirst = true;

		/// <summary>
		/// 记录相关UI初始化
		/// </summary>
		private void recordUIInit(){

			// Looks up the first-record, new-record and compare panels under bg and adds a
			// NumImageCtr to each score node; initUI calls this once, so these fields stay null
			// until the first InitData.
			_firstRecordTrans = bgTrans.FindChild ("firstRecord");

			_titleNameTex = _firstRecordTrans.FindChild ("desc/tex").GetComponent<Text> ();
			_titleIconParent = _firstRecordTrans.FindChild ("parent");
		

			_newRecordTrans = bgTrans.FindChild ("newRecord");
			_titleRecordParent = _newRecordTrans.FindChild ("parent");
			_recordTipTex =  _newRecordTrans.FindChild ("tex").GetComponent<Text> ();
			_recordScoreTexTrans = _newRecordTrans.FindChild ("desc/score");
			_effectGO = _newRecordTrans.FindChild ("FX").gameObject;
			_recordTip1Tex = _newRecordTrans.FindChild ("tip/tex").GetComponent<Text> ();

			m_recordScoreCtr = _recordScoreTexTrans.gameObject.AddComponent<NumImageCtr> ();
			m_recordScoreCtr.InitImageList (7, 1f);

			_compareTrans = bgTrans.FindChild ("compare");
			_oldScoreTrans = _compareTrans.FindChild ("descOld");
			_newScoreTrans = _compareTrans.FindChild ("descNew");
			_oldScoreTexTrans = _oldScoreTrans.FindChild ("score");
			_newScoreTexTrans = _newScoreTrans.FindChild ("score");
			_oldTipTex = _oldScoreTrans.FindChild ("title1/tex").GetComponent <Text>();
			_newTipTex = _newScoreTrans.FindChild ("title1/tex").GetComponent <Text>();
			m_oldCtr = _oldScoreTexTrans.gameObject.AddComponent<NumImageCtr> ();
			m_oldCtr.InitImageList (6, 1f);
			m_newCtr = _newScoreTexTrans.gameObject.AddComponent<NumImageCtr> ();
			m_newCtr.InitImageList (7, 1f);
		}
			
		/// <summary>
		/// 设置UI显示。
		/// </summary>
		private void initFirstRecordPanel(){
			// Hides the other panels, then shows the first-clear panel, sliding it in from 1000
			// units right over 0.2 s unless it is the first panel shown.
			falseOther ();
			if(!isFirst){
				_firstRecordTrans.localPosition +=  new Vector3 (1000,0);
				UIHelper.SetActive (true, _firstRecordTrans.gameObject);
				UIHelper.MoveTo (_firstRecordTrans.gameObject, Vector2.zero, 0.2f, iTween.EaseType.easeOutExpo);
			}else{
				UIHelper.SetActive (true, _firstRecordTrans.gameObject);
			}
			// Title is text 2074 filled with the combo's star value and its localized name; the
			// trainer head below is keyed by the combo id.
			_titleNameTex.text = ConvertDataMgr.GetTextByID ("2074", string.Format ("{0},{1}", _voData.star, ConvertDataMgr.GetTextByID (_voData.name)));
			CommonDataMgr.CreateTrainerHead (new TrainerHead {
				parent = _titleIconParent.gameObject,
				layer = (uint)Convert.ToInt32 (_voData.id)
			});
		}

		/// <summary>
		/// 刷新新纪录界面。
		/// </summary>
		private void initNewRecordPanel(){
			falseOther ();
			if (isFirst) {
				UIHelper.SetActive (true, _newRecordTrans.gameObject);
			} else {
				_newRecordTrans.localPosition +=  new Vector3 (1000,0);
				UIHelper.SetActive (true, _newRecordTrans.gameObject);
				UIHelper.MoveTo (_newRecordTrans.gameObject, Vector2.zero, 0.2f, iTween.EaseType.easeOutExpo);
			}
			CommonDataMgr.CreateTrainerHead (new TrainerHead {
				parent = _titleRecordParent.gameObject,
				layer = (uint)Convert.ToInt32 (_voData.id)
			});
			// Shows this run's score as the new record; the effect object turns on 0.2 s later
			// through a timer named after this method.
			_recordTipTex.text = ConvertDataMgr.GetTextByID("2075");
			m_recordScoreCtr.ShowNum (resultData.score.ToString());
			_recordTip1Tex.text = ConvertDataMgr.GetTextByID ("2077");
			TimerMgr.Register ("initNewRecordPanel", 0.2f, () => {
				UIHelper.SetActive (true, _effectGO);
			});

		}

		/// <summary>
		/// 刷新全员对比界面。
		/// </summary>
		private void initComparePanel(){
			// Shows the comparison panel with the same show-or-slide rule as the other panels.
			falseOther ();

			if (isFirst) {
				UIHelper.SetActive (true, _compareTrans.gameObject);

			} else {
				_compareTrans.localPosition +=  new Vector3 (1000,0);
				UIHelper.SetActive (true, _compareTrans.gameObject);
				UIHelper.MoveTo (_compareTrans.gameObject, Vector2.zero, 0.2f, iTween.EaseType.easeOutExpo);
			}

			_oldTipTex.text = ConvertDataMgr.GetTextByID ("2078");
			_newTipTex.text = ConvertDataMgr.GetTextByID ("2079");
			// The old side shows the best score before this run, and the new side shows this run's
			// score.
			m_oldCtr.ShowNum (resultData.highestScore.ToString());
			m_newCtr.ShowNum (resultData.score.ToString());

		}




		public override void InitData(IData data)
		{
			// data must be a ComboResultData; its comboLayerID selects the ComboVO used for titles
			// and trainer heads.
			resultData = data as ComboResultData;
			_voData = DataBase.GetData<ComboVO> (resultData.comboLayerID.ToString ());
			UIHelper.SetActive (true, gameObject);

			// initUI looks up children only on the first call, so later calls reuse the same
			// references.
			initUI ();
			m_scrollBar.size = 0f;
			m_afterLimit = resultData.completePercent;
			if (m_afterLimit <= 0) {
				UIHelper.SetActive (false, m_scrollBar.handleRect.gameObject);
			}

			if (m_afterLimit >= 100) {
				m_afterLimit = 100f;
			}
			// Example: 73.6 gives size 0.736 and text "73%"; 150 is capped to 100, giving size 1
			// and "100%"; 0 hides the handle and gives "0%".
			m_scrollBar.size = (float)m_afterLimit / 100f;
			expPercent.text = string.Format ("{0}%", (int)m_afterLimit);

			UIHelper.SetActive (false, failTrans.gameObject);

			levelTex.text = ConvertDataMgr.GetTextByID ("2076"); //暂用

			// Without stars the TopF node is shown; a win leaves it as it is.
			if (resultData.starNum > 0) {
			} else {
				UIHelper.SetActive (true, TopfTrans.gameObject);
			}

			StartCoroutine (waitForShowUI ());
		}



		private void initbackBtn(){
			// Shows the back-home button and fills its inner button, reached through
			// PrefabInPrefab, with text 763 and toBackBtn as its click handler; the tip object
			// stays hidden.
			string _back_tex = ConvertDataMgr.GetTextByID("763");
			UIHelper.SetActive (false, m_backTipGO);
			UIHelper.SetActive (true, backBtn);
			PrefabInPrefab.GetChild (backBtn.transform.FindChild ("backHomeNormal"), (obj) => {
				m_backNormalBtn = obj;
				UIHelper.FillCommonBtn(m_backNormalBtn, new UIHelper.FillCommonBtnData(){
					text = _back_tex,
					clickEvent = toBackBtn
				});
			});
			UIHelper.SetActive (true, m_backNormalBtn);
		}

		// 显示result top现实列表。
		private void ShowResultScoreList(){
			// Adds UI_ComboResultScore to the score node and passes it the whole result data.
			// Score is the last entry in every queue, so waitForHide brings up the back button
			// only at the end of the sequence.
			falseOther ();

			_uiComboResultScore = _aboutScore.gameObject.addCompTo<UI_ComboResultScore> (null, false, true);
			_uiComboResultScore.InitData (resultData);
			if (isFirst) {
				UIHelper.SetActive (true, _aboutScore.gameObject);
			} else {
				_aboutScore.localPosition +=  new Vector3 (1000,0);
				UIHelper.SetActive (true, _aboutScore.gameObject);
				UIHelper.MoveTo (_aboutScore.gameObject, Vector2.zero, 0.2f, iTween.EaseType.easeOutExpo);
			}
			StartCoroutine (waitForHide ());

		}


		private void initUI(){
			// bgTrans doubles as the already-initialized flag; every lookup here, plus the record
			// panels and the mask click handler, is set up once.
			if (bgTrans == null) {

				bgTrans = this.transform.FindChild ("bg");
				secondTrans = bgTrans.FindChild ("second");
				leftPlayerTrans = secondTrans.transform.FindChild ("leftPlayer");
				TopfTrans = this.transform.FindChild ("Basic/TopF");
				m_starTrans = this.transform.FindChild ("Basic/Star");
				m_scoreTrans = this.transform.FindChild ("Basic/score");
				m_numCtr = m_scoreTrans.gameObject.AddComponent<NumImageCtr> ();
				m_numCtr.InitImageList (4, 1f);
				m_starList = m_starTrans.FindChild ("upStar").FindComsInDirectChilren<RectTransform> ();
				failTrans =this.transform.FindChild ("bg/PVEFail");
				backBtn = failTrans.FindChild ("backHome").gameObject;
				_maskBtn = this.transform.FindChild ("mask").gameObject;
				m_backTipGO = backBtn.transform.FindChild ("tips").gameObject;
				m_expTrans = secondTrans.transform.FindChild ("PVEexp");
				levelTex = secondTrans.transform.FindChild ("PVEexp/level").GetComponent<Text> ();
				expPercent = secondTrans.transform.FindChild ("PVEexp/percent").GetComponent<Text> ();
				m_scrollBarTrans = secondTrans.FindChild ("PVEexp/progressbg");
				_aboutScore = bgTrans.FindChild ("score");

				m_scrollBar = m_scrollBarTrans.FindChild ("progress").GetComponent<Scrollbar> ();

				recordUIInit ();

				UIHelper.SetActive (true, m_scoreTrans.gameObject);
				// The second section and bg stay hidden until waitForShowUI turns them on.
				UIHelper.SetActive (false, secondTrans.gameObject, bgTrans.gameObject);
				// 点击事件
				UIHelper.OnClick (handleClick, _maskBtn);
			}
		}

		private void handleClick(GameObject go){
			// A mask click stops the timer, shows the next panel at once and locks clicks for 0.5
			// s. showUIByType restarts the timer, so the next automatic step comes delta_time
			// seconds after the click. Once the queue is empty, a click sets isEnd and stops
			// GameUpdate.
			if (go == _maskBtn) {
				DebugTool.LogGreen ("click   mask  ");
				// 跳到下个界面。
				if (isCanClick) {
					resetQueueUI ();
					showCurUI ();
					isCanClick = false;
					TimerMgr.Register ("isCanClick", 0.5f, () => {
						isCanClick = true;
					});
				}
			}
		}

		private void initSecond(){
			UIHelper.SetActive (true, secondTrans.gameObject);
			InitPlayers ();
			UIHelper.SetActive (true, m_expTrans.gameObject);
		}

		/// <summary>
		/// Reads the game proxy for the local player's head picture and sex.
		/// </summary>
		private GameProxy gameproxy(){
			return (GameProxy)facade.GetProxy (GameCommand.NAME);
		}

		/// <summary>
		/// Coroutine started by InitData. It builds the panel queue, shows the player section and
		/// arms the timer so the first panel appears on the next update. With stars it plays the
		/// win sound, lights one star every 0.2 s and then rolls the score; without stars it hides
		/// the star row and plays the lose sound. The panel timer runs alongside the star
		/// animation.
		/// </summary>
		IEnumerator waitForShowUI(){
			UIHelper.SetActive (true, bgTrans.gameObject);
			int star_num = resultData.starNum;
			InitResultQueue ();
			initSecond();
			// Seeding with the full interval makes GameUpdate's first check pass, e.g. 4 plus one
			// frame's delta is at least 4.
			_delta_time = delta_time;
			isStart = true;
			if (star_num > 0) {
				UIHelper.GetAudioClipByName ("battle_win", (clip) => {
					BackGroundMusic.PlayEffectSound (GameApp.instance.gameObject, clip, 1f,true);
				}, Enum_Bundle.audio_bundle.ToString());
				UIHelper.SetActive (true, m_starTrans.gameObject);

				for (int i = 0; i < star_num; i++) {
					UIHelper.SetActive (true, m_starList [i].gameObject);
					GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.shengli);
					yield return new WaitForSeconds (0.2f);
				}
					
				UIHelper.SetActive (true, m_scoreTrans.gameObject);

				RollNumber.Get (m_scoreTrans.gameObject).DoRoll (0, resultData.score, 2, iTween.EaseType.easeOutExpo, false, "{0}", 0, false, 3);
				GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.pingfen);
			}else{
				UIHelper.SetActive (false, m_starTrans.gameObject);
				UIHelper.GetAudioClipByName ("battle_lose", (clip) => {
					BackGroundMusic.PlayEffectSound (GameApp.instance.gameObject, clip, 1f,true);
				}, Enum_Bundle.audio_bundle.ToString());
			}
		}

		/// <summary>
		/// Hides all four result panels so that only the one about to be shown stays visible.
		/// </summary>
		private void falseOther(){
			UIHelper.SetActive (false, _aboutScore.gameObject,_firstRecordTrans.gameObject ,_newRecordTrans.gameObject,_compareTrans.gameObject);

		}

		/// <summary>
		/// Tells listeners where to go after the battle (the trainer screen on a win, the tip
		/// screen on a loss) before returning home.
		/// </summary>
		private void toBackBtn(GameObject go){
			//返回养成界面
			if (resultData.starNum > 0) {
				facade.DispatchEvent (new GameEvent (Event_Enum.BackFromBattle.ToString (),Enum_BackToState.Trainer));
			}else{
				facade.DispatchEvent (new GameEvent (Event_Enum.BackFromBattle.ToString (),Enum_BackToState.GetTip));

			}
			CommonDataMgr.BackHome ();
		}

		private void showBtnState(){
			initbackBtn();
		}

		/// <summary>
		/// Waits 0.1 s after the score breakdown appears, then shows the PVEFail node that holds
		/// the back button and fills that button.
		/// </summary>
		IEnumerator waitForHide(){
			yield return new WaitForSeconds (0.1f);
			UIHelper.SetActive (true, failTrans.gameObject);

			showBtnState();
		}

		#region Player

		public void InitPlayers ()
		{
			// Adds a UI_TrainerHead to the left player slot with the local player's head URL and
			// sex, using the combo id as its layer.
			PrefabInPrefab.GetChild (leftPlayerTrans, x => {
				//玩家头像
				UI_TrainerHead head = x.addCompTo<UI_TrainerHead> ();
				head.InitData (new TrainerHead {
					isShowHead = true,
					headIcon = gameproxy().me.HeadUrl,
					sex = gameproxy().me.PlayerSex,
					layer = (uint)Convert.ToInt32 (_voData.id),
				});
			});
		}
		#endregion

		protected override void GameAwake ()
		{

		}

		protected override void GameStart ()
		{
			
		}

		private void resetQueueUI(){
			// Stops the panel timer and clears elapsed time; the caller then shows the next panel
			// itself.
			isStart = false;
			_delta_time = 0;
		}

		protected override void GameUpdate ()
		{
			if (isEnd) {
				return;
			}
			if (isStart) {
				// Every delta_time seconds the next panel is shown. An empty queue only stops
				// counting here; isEnd is set later, when showCurUI runs on an empty queue.
				_delta_time += Time.deltaTime;
				if (_delta_time >= delta_time) {
					_delta_time = 0;
					if (showResultQueue.Count > 0) {
						//下个界面展示
						showCurUI ();
					} else {
						isStart = false;
					}
				}
			}
		}

		protected override void GameOnDestroy ()
		{

		}

		//********************************************************
		/// <summary>
		/// 初始化展示结果UI队列,
		/// </summary>
		private void InitResultQueue(){
			// Loss: score only. First clear: firstRecord, newRecord, score. Repeat clear: compare,
			// then newRecord only when this score beats highestScore (900 over 850 yes, 850 over
			// 850 no), then score.
			if (resultData.starNum <= 0) {
				showResultQueue.Enqueue (Enum_ShowResultType.score);
			} else {
				if (resultData.isFirst) {
					showResultQueue.Enqueue (Enum_ShowResultType.firstRecord);
					showResultQueue.Enqueue (Enum_ShowResultType.newRecord);
					showResultQueue.Enqueue (Enum_ShowResultType.score);
				} else {
					showResultQueue.Enqueue (Enum_ShowResultType.compare);
					if (resultData.highestScore < resultData.score) {
						showResultQueue.Enqueue (Enum_ShowResultType.newRecord);
					}
					showResultQueue.Enqueue (Enum_ShowResultType.score);
				}
			}
		}

		private void showUIByType(Enum_ShowResultType _type){
			switch (_type) {
			case Enum_ShowResultType.compare:
				initComparePanel ();
				break;
			case Enum_ShowResultType.firstRecord:
				initFirstRecordPanel ();
				break;
			case Enum_ShowResultType.newRecord:
				initNewRecordPanel ();
				break;
			case Enum_ShowResultType.score:
				ShowResultScoreList ();
				break;
			}
			// _delta_time is already 0 from GameUpdate or resetQueueUI, so the next panel comes a
			// full delta_time later.
			isStart = true;
		}

		private void showCurUI(){
			if (showResultQueue.Count > 0) {
				//下个界面展示
				Enum_ShowResultType _type =  showResultQueue.Dequeue ();
				showUIByType (_type);
				// Cleared after the first dequeued panel, so every later panel slides in.
				isFirst = false;
			} else {
				isEnd = true;
			}
		}
	}
}


public class UI_ComboResultCommond : CommandBasic{
	#region implemented abstract members of CommandBasic
	public static string NAME
	{
		get{ 
			return CMD_Enum.UI_ComboResult.ToString ();
		}
	}
	public override void OnCreate ()
	{
		
	}
	protected override void OnDispose ()
	{

	}
	protected override void OnExecute (IEvent evt)
	{
		// Loads the UI_ComboResult prefab from the ui bundle and places it under RootCanvasGo_DOWN
		// with zero rotation. It then passes in UI_ComboResultProxy.comboResultData, which must be
		// set before this command runs.
		CommonDataMgr.GetBundlePrefab (Enum_Bundle.ui_bundle.ToString(), CMD_Enum.UI_ComboResult.ToString(), x => {
			UI_ComboResult ui = x.createCompByPrefab<UI_ComboResult> ( UGUItools.RootCanvasGo_DOWN, true);
			mediator = new UI_ComboResultMediator (ui, NAME);
			ui.transform.localRotation = Quaternion.Euler (Vector3.zero);
			ui.InitData (UI_ComboResultProxy.comboResultData);
		});
	}
	#endregion
}

public class UI_ComboResultProxy : ProxyBasic{
	/// <summary>
	/// Static handoff for the result; the command reads it when it builds the screen.
	/// </summary>
	public static ComboResultData comboResultData;
	public UI_ComboResultProxy (string name) : base (name)
	{

	}
	#region implemented abstract members of ProxyBasic
	public override void OnCreate ()
	{
	}
	public override void OnDispose ()
	{
	}
	#endregion

}

/// <summary>
/// combo result data.
/// </summary>
public class ComboResultData : IData{
	/// <summary>
	/// The star count.
	/// </summary>
	public int starNum;
	/// <summary>
	/// When starNum is above zero, picks the first-clear panel sequence instead of the comparison
	/// one.
	/// </summary>
	public bool isFirst;
	/// <summary>
	/// The combo layer ID.
	/// </summary>
	public string comboLayerID;
	/// <summary>
	/// The score.
	/// </summary>
	public int score;
	/// <summary>
	/// The highest score.
	/// </summary>
	public int highestScore;
	/// <summary>
	/// The complete percent.
	/// </summary>
	public float completePercent;
	/// <summary>
	/// Read by index by UI_ComboResultScore, one entry per row in its grid.
	/// </summary>
	public List<ComboTypeData> typeDataList;
	public int operateScore;
	public int petScore;
	public float starRate;
}

public class ComboTypeData : IData{
	public bool isEvaluate;
	public Enum_Evaluate type;
	public int num;

}
