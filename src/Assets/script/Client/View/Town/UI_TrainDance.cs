/*
 * Drives the dance training screen. It finds its child widgets once and shows room popularity,
 * score bars and a countdown. It switches the start and check buttons between Normal, Ready and
 * Start looks. Training state lives in the shared dance proxy, which the view reads and partly
 * writes back: isStartTrain, checkState and isNextCanCheck. While isStartTrain is true, GameUpdate
 * runs a one-second clock that starts round one at second 3 and round two at second 15, settles
 * results at 27 and resets at 30, raising facade events at each step. InitData must run first,
 * because initUi fills the widgets the other methods use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

namespace melbeVo
{
    // 舞厅练舞---------------。
    public class UI_TrainDance : ViewBasic
    {
        private Transform m_topsTrans;
        private Transform m_bmTrans;
        private Transform m_btnGroupTrans;
        private Transform m_roomTrans;

        private Text m_roomLVTex;
        private Text m_tipsTex;

        private Text m_valueTipTex;
        private Text m_progressTex;
        private Scrollbar m_progressBar;

        private Image m_countDownBG;
        private Text m_countDownTex;

        private GameObject m_startTrainBtn;
        private GameObject m_checkBtn;

        private GameObject m_checkNormalGO;
        private GameObject m_checkNotUseGO;

        private Text m_checkNormalTex;
        private Text m_checkNotUseTex;

        private Text _selfTex;//自己隊長底
        private Text _targetTex;//目標對象底

        private Text _selfScoreTex;
        private Text _targetScoreTex;
        private Scrollbar _scrollBar;

        /// <summary>
        /// Localized labels, filled in GameAwake from text IDs and reused by the button-state
        /// methods to build captions and tip lines.
        /// </summary>
        private string _popular_tex = string.Empty; //人气表
        private string _start_dance_tex = string.Empty; //开始跳舞 - 开始舞会
        private string _ready_dance_tex = string.Empty; //准备跳舞- 准备跳舞
        private string _dancing_tex = string.Empty; //正在跳舞- 正在跳舞
        private string _start_check_tex = string.Empty; //开始监察 - 开始监察
        private string _ready_check_tex = string.Empty; //准备监察- 准备监察
        private string _checking_tex = string.Empty; //正在开启- 正在开启

        protected override void GameAwake()
        {
            _popular_tex = ConvertDataMgr.GetTextByID("365", string.Empty);
            _start_dance_tex = ConvertDataMgr.GetTextByID("366", string.Empty);
            _ready_dance_tex = ConvertDataMgr.GetTextByID("367", string.Empty);
            _dancing_tex = ConvertDataMgr.GetTextByID("368", string.Empty);
            _start_check_tex = ConvertDataMgr.GetTextByID("369", string.Empty);
            _ready_check_tex = ConvertDataMgr.GetTextByID("370", string.Empty);
            _checking_tex = ConvertDataMgr.GetTextByID("371", string.Empty);


        }

        // 初始化UI.
        private void initUi()
        {
            // m_roomTrans doubles as the built flag, so repeated InitData calls skip the lookups
            // and the click registration.
            if (m_roomTrans == null)
            {
                m_topsTrans = transform.FindChild("top");
                m_bmTrans = transform.FindChild("bottom");
                m_btnGroupTrans = m_bmTrans.FindChild("btnGroup");
                m_roomTrans = m_topsTrans.FindChild("room");
                m_roomLVTex = m_roomTrans.FindChild("lv").GetComponent<Text>();
                m_tipsTex = m_roomTrans.FindChild("tips").GetComponent<Text>();

                m_valueTipTex = m_roomTrans.FindChild("value").GetComponent<Text>();
                m_progressTex = m_valueTipTex.transform.FindChild("purpleValue").GetComponent<Text>();
                m_progressBar = m_valueTipTex.transform.FindChild("Scrollbar").GetComponent<Scrollbar>();

                m_countDownBG = m_topsTrans.FindChild("countDown").GetComponent<Image>();
                m_countDownTex = m_countDownBG.transform.FindChild("Text").GetComponent<Text>();

                m_startTrainBtn = m_btnGroupTrans.FindChild("startTrainBtn").gameObject;
                m_checkBtn = m_btnGroupTrans.FindChild("checkBtn").gameObject;

                m_checkNormalGO = m_checkBtn.transform.FindChild("Normal").gameObject;
                m_checkNotUseGO = m_checkBtn.transform.FindChild("grey").gameObject;

                m_checkNormalTex = m_checkNormalGO.transform.FindChild("Up/Text").GetComponent<Text>();
                m_checkNotUseTex = m_checkNotUseGO.transform.FindChild("Text").GetComponent<Text>();

                // The check button starts hidden; ChangeStartTrainState shows it once training
                // reaches Ready or Start.
                UIHelper.SetActive(false, m_checkBtn);

                m_progressTex.text = string.Empty;

                initTargetUI();

                // Both buttons share handleClick, which tells them apart by the clicked
                // GameObject.
                UIHelper.OnClick(handleClick, m_checkBtn, m_startTrainBtn);
            }
        }

        protected override void GameOnDestroy()
        {
        }

        /// <summary>
        /// total_time is the number of countdown steps before the panel hides, and _trainTotalTime
        /// is the second at which the cycle ends; reset restores both values.
        /// </summary>
        private float total_time = 24f;
        private float _trainTotalTime = 30f;
        /// <summary>
        /// Lets the isNextCanCheck branch in GameUpdate switch the check button to Ready only once
        /// per cycle; reset re-arms it.
        /// </summary>
        private bool is_can_set = true;

        /// <summary>
        /// Called only from initUi, so it runs once; it fills the self and target score widgets and
        /// zeroes them through updateScore so the bar handle starts hidden.
        /// </summary>
        private void initTargetUI() {

            _selfTex = this.transform.FindChild("bottom/center/left/leftName").GetComponent<Text>();
            _targetTex = this.transform.FindChild("bottom/center/left/rightName").GetComponent<Text>();

            _selfScoreTex = this.transform.FindChild("bottom/center/left/selfScore").GetComponent<Text>();
            _targetScoreTex = this.transform.FindChild("bottom/center/left/targetScore").GetComponent<Text>();

            _scrollBar = this.transform.FindChild("bottom/center/left/progress").GetComponent<Scrollbar>();

            _selfTex.text = ConvertDataMgr.GetTextByID("2141", string.Empty);
            _targetTex.text = ConvertDataMgr.GetTextByID("2142", string.Empty);

            _scrollBar.size = 0;

            updateScore(0, 0, true);
        }

        /// <summary>
        /// Shows the target score and the player's score, and sizes the bar to their ratio. With
        /// _is_reset the player label shows 0 and the ratio stays 0. Example: target 200 and score
        /// 50 give size 0.25.
        /// </summary>
        public void updateScore(int _target, int _curScore, bool _is_reset = false)
        {
            //重置为歸零
            float _scrollValue = 0;

            if (_is_reset) {
                _selfScoreTex.text = "0";
                _targetScoreTex.text = _target.ToString();
            }
            else
            {
                _targetScoreTex.text = _target.ToString();
                if (_curScore == 0)
                {
                    _selfScoreTex.text = "0";
                }
                else
                {
                    // Rolls from the number now shown to the new score, so the self label must
                    // hold plain integer text for Convert.ToInt32 to parse.
                    RollNumber.Get(_selfScoreTex.gameObject).DoRoll(Convert.ToInt32(_selfScoreTex.text), _curScore, 2, iTween.EaseType.linear, false, "{0}", 0, false, 3);
                }

                _scrollValue = (float)_curScore / (float)_target;
            }

            // At zero the handle is hidden so an empty bar shows no sliver; the size is left as it
            // was in that case.
            if (_scrollValue <= 0)
            {
                UIHelper.SetActive(false,_scrollBar.handleRect.gameObject);
            }
            else {
                _scrollBar.size = _scrollValue;
                UIHelper.SetActive(true, _scrollBar.handleRect.gameObject);
            }
        }

        // 初始化数据.
        public override void InitData(IData data)
        {
            // Base setup runs first, then the widgets are built, so the state calls below find
            // their labels.
            base.InitData(data);

            initUi();

            // With is_init only the check captions are written; visibility is left to the calls
            // that follow.
            ChangeCheckState(Enum_ButtonState.Normal, true);
            ChangeStartTrainState(Enum_ButtonState.Normal);

            m_valueTipTex.text = _popular_tex;

            // Opening the screen while no training runs starts one at once, with the same two
            // steps handleClick uses for the start button.
            if (danceProxy().isStartTrain == false)
            {
                danceProxy().isFromClickStart = true;
                facade.DispatchEvent(new GameEvent(Event_Enum.Dance_TotalStartTrain.ToString(), null));
            }
        }

        /// <summary>
        /// Returns both buttons to idle. ChangeCheckState(Normal) hides the start button and
        /// ChangeStartTrainState(Normal) hides the check button, so the two SetActive calls must
        /// come last to leave start visible and check hidden.
        /// </summary>
        public void ResetBtnState()
        {
            danceProxy().checkState = Enum_ButtonState.Normal;
            ChangeCheckState(Enum_ButtonState.Normal, false);
            ChangeStartTrainState(Enum_ButtonState.Normal);
            UIHelper.SetActive(true, m_startTrainBtn);
            UIHelper.SetActive(false, m_checkBtn);
        }

        /// <summary>
        /// Shows the room block with a level caption from the drill's quality and level, or an
        /// empty caption when room_data is null, then fills the popularity bar.
        /// </summary>
        public void InitRoomData(DanceRoomData room_data, int _cur_popularity, int _limit)
        {
            UIHelper.SetActive(true, m_roomTrans.gameObject);

            if (room_data != null)
            {
                // Joined with a comma, e.g. quality 2 and level 5 give "2,5", passed as the
                // argument for text 20.
                string roomID = room_data.danceDrillvo.quality + "," + room_data.danceDrillvo.level;
                m_roomLVTex.text = ConvertDataMgr.GetTextByID("20", roomID);
            }
            else
                m_roomLVTex.text = string.Empty;

            m_valueTipTex.text = _popular_tex;
            UpdateRoomData(_cur_popularity, _limit);
        }

        /// <summary>
        /// Returns early when initUi has not run. Example: 30 of 120 shows "30/120" and a bar of
        /// size 0.25; a zero count hides the handle.
        /// </summary>
        public void UpdateRoomData(int cur_num,int total_num)
        {
            if (m_roomTrans == null)
                return;

            UIHelper.SetActive(true, m_roomTrans.gameObject);

            float progress = (float)cur_num / (float)total_num;
            m_progressTex.text = cur_num + "/" + total_num;
            m_progressBar.size = progress;
            UIHelper.SetActive(progress > 0 ? true : false, m_progressBar.handleRect.gameObject); 
        }

        // 更新训练倒数.
        public void UpdateCountDown(int count_down, bool is_show = true)
        {
            // The countdown text is written even when the panel is being hidden.
            UIHelper.SetActive(is_show, m_countDownBG.gameObject);

            m_countDownTex.text = ConvertDataMgr.GetTextByID("346", count_down.ToString());
        }

        private Text _startTrainTex;//开始舞会按钮的Text
        private GameObject _startTrainNotUse;

        /// <summary>
        /// Sets the start button caption for the training phase and, outside Normal, shows the
        /// check button and a tip line. The child lookups are cached on the first call.
        /// </summary>
        public void ChangeStartTrainState(Enum_ButtonState state)
        {
            if (_startTrainTex == null)
                _startTrainTex = m_startTrainBtn.transform.FindChild("Text").GetComponent<Text>();

            if (_startTrainNotUse == null)
                _startTrainNotUse = m_startTrainBtn.transform.FindChild("notuse").gameObject;

            // canClick is true for Ready and Start, which turns the notuse overlay on; in Normal
            // it is off.
            bool canClick = state == Enum_ButtonState.Normal ? false : true;

            if (state == Enum_ButtonState.Normal)
            {
                _startTrainTex.text = _start_dance_tex;
                m_tipsTex.text = string.Empty;
                UIHelper.SetActive(false, m_checkBtn);
            }
            else if (state == Enum_ButtonState.Ready)
            {
                _startTrainTex.text = _ready_dance_tex;
                // The tip is written only when no check is active, so a check tip set by
                // ChangeCheckState is kept.
                if (danceProxy().checkState == Enum_ButtonState.Normal)
                {
                    m_tipsTex.text = _ready_dance_tex + "……";
                }
                UIHelper.SetActive(true, m_checkBtn);
            }
            else if (state == Enum_ButtonState.Start)
            {
                _startTrainTex.text = _dancing_tex;
                if (danceProxy().checkState == Enum_ButtonState.Normal)
                {
                    m_tipsTex.text = _dancing_tex + "……";
                }
                UIHelper.SetActive(true, m_checkBtn);
            }

            UIHelper.SetActive(canClick, _startTrainNotUse);
        }
        /// <summary>
        /// Sets the check button caption, the tip line and which face (Normal or grey) is shown for
        /// the check phase.
        /// </summary>
        public void ChangeCheckState(Enum_ButtonState state,bool is_init = false) {
            if (is_init) {
                m_checkNormalTex.text = m_checkNotUseTex.text = _start_check_tex;
            } else if (state == Enum_ButtonState.Normal)
            {
                m_checkNormalTex.text = m_checkNotUseTex.text = _start_check_tex;
                m_tipsTex.text = string.Empty;
                UIHelper.SetActive(false, m_checkNotUseGO);
                UIHelper.SetActive(true, m_checkNormalGO);

                // Entering Normal also hides the start button; callers that want it back, such as
                // ResetBtnState, show it afterwards.
                UIHelper.SetActive(false, m_startTrainBtn);
            }
            else if (state == Enum_ButtonState.Ready)
            {
                m_checkNormalTex.text = m_checkNotUseTex.text = _ready_check_tex;
                m_tipsTex.text = _ready_check_tex + "……";
                // Ready shows the grey face; handleClick ignores check clicks while the proxy is
                // in Ready.
                UIHelper.SetActive(true, m_checkNotUseGO);
                UIHelper.SetActive(false, m_checkNormalGO);
            }
            else if (state == Enum_ButtonState.Start)
            {
                m_checkNormalTex.text = m_checkNotUseTex.text = _checking_tex;
                m_tipsTex.text = _checking_tex + "……";
                UIHelper.SetActive(false, m_checkNotUseGO);
                UIHelper.SetActive(true, m_checkNormalGO);
            }
        }

        /// <summary>
        /// Looks up the shared proxy on each call by the command's NAME; the command creates it in
        /// OnCreate.
        /// </summary>
        private UI_TrainDanceProxy danceProxy()
        {
            return (UI_TrainDanceProxy)Facade.instance.GetProxy(UI_TrainDanceCommand.NAME);
        }

        // btn点击.
        private void handleClick(GameObject go)
        {
            if (go == m_startTrainBtn)
            {
                if (danceProxy().isStartTrain == false)
                {
                    danceProxy().isFromClickStart = true;
                    facade.DispatchEvent(new GameEvent(Event_Enum.Dance_TotalStartTrain.ToString(), null));
                }
            }
            else if (go == m_checkBtn)
            {
                // Check clicks raise an event only in Normal or Start.
                if (danceProxy().checkState == Enum_ButtonState.Normal || danceProxy().checkState == Enum_ButtonState.Start)
                    facade.DispatchEvent(new GameEvent(Event_Enum.TrainDance_CheckBtn.ToString(), null));
            }
        }

        private GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        protected override void GameStart()
        {
        }
        // 练舞结束.
        private void reset()
        {
            // Clears the timeline so the next cycle begins again from its first frame.
            total_time = 24f;
            _trainTotalTime = 30f;
            _trainDeltaTime = 0f;
            _curTrainTime = 0;
            _cdTime = 0;
            _train_delta_time=0f;

            // Clearing isStartTrain stops GameUpdate's timeline until another start is dispatched.
            danceProxy().isStartTrain = false;
            is_can_set = true;
        }

        /// <summary>
        /// _trainDeltaTime sums frame time toward the next whole second, _curTrainTime counts whole
        /// seconds, _cdTime counts countdown steps shown, and _train_delta_time counts frames, so
        /// zero marks a cycle's first frame.
        /// </summary>
        private float _trainDeltaTime = 0f;
        private int _curTrainTime = 0;
        private int _cdTime = 0;
        private float _train_delta_time = 0f;
        /// <summary>
        /// _canAddScore gates the per-second jump score event; is_win keeps the round result for
        /// the end-of-cycle event.
        /// </summary>
        private bool _canAddScore = false;
        private bool is_win = false;
        protected override void GameUpdate()
        {
            if (danceProxy().isStartTrain)
            {
                // First frame only: a pending Ready check becomes Start, the start button shows
                // Ready, and target score data is sent.
                if (_train_delta_time == 0)
                {
                    if (danceProxy().checkState == Enum_ButtonState.Ready)
                    {
                        danceProxy().checkState = Enum_ButtonState.Start;
                    }

                    ChangeStartTrainState(Enum_ButtonState.Ready);

                    facade.DispatchEvent(new GameEvent(Event_Enum.Dance_UpdateTargetScrollData.ToString(), true, true, false, danceProxy().danceRoomData.danceDrillvo.finishScore, danceProxy().danceRoomData.tagIDs, danceProxy().danceRoomData.tagScores, danceProxy().GetPetCtr().trainPetDatas));

                }

                // When the proxy allows another check, the button flips to Ready once per cycle.
                if (danceProxy().isNextCanCheck && is_can_set)
                {
                    
                    ChangeCheckState(Enum_ButtonState.Ready);

                    is_can_set = false;
                }

                _train_delta_time++;
                _trainDeltaTime += Time.deltaTime;
                // Whole-second tick. The sum is set to 0 rather than reduced by 1, so leftover
                // frame time is dropped.
                if (_trainDeltaTime >= 1f)
                {
                    _curTrainTime++;
                    _trainDeltaTime = 0f;

                    if (_curTrainTime == 3)
                    {
                        if (danceProxy().checkState == Enum_ButtonState.Start)
                        {
                            ChangeCheckState(Enum_ButtonState.Start);
                        }

                        ChangeStartTrainState(Enum_ButtonState.Start);
                    }

                    // 倒计时
                    if (_curTrainTime >= 3)
                    {
                        // Example: at second 3 _cdTime is 0 and 24 shows; at second 27 it shows 0,
                        // _cdTime becomes 25 and the check below hides the panel in the same tick.
                        int cur_num = 24 - _cdTime;
                        UpdateCountDown(cur_num);
                        _cdTime++;
                    }

                    // After second 27 the step above still shows the panel each second, and this
                    // hides it again in the same tick.
                    if (_cdTime > total_time)
                    {
                        UpdateCountDown(24, false);
                    }

                    // Second 3: round one starts with score ticks enabled.
                    if (_curTrainTime == 3)
                    {
                        //第一轮数据计算：
                          danceProxy().GetPetCtr().curRoundNum = 1;
                        _canAddScore = true;
                        danceProxy().StartAll(true, 1);
                        
                    }
                    else if (_curTrainTime == 15)
                    {
                        // Second 15: equipment score is added and round two starts.
                        facade.DispatchEvent(new GameEvent(Event_Enum.Dance_CalculateEquipScore.ToString(), null));//计算身上装备的加分
                        //第二轮数据计算：
                        danceProxy().GetPetCtr().curRoundNum = 2;
                        _canAddScore = true;
                        danceProxy().StartAll(false, 2);
                    }
                    else if (_curTrainTime == 27)
                    {

                        facade.DispatchEvent(new GameEvent(Event_Enum.Dance_CalculateEquipScore.ToString(), null));//计算身上装备的加分
                        //第三轮数据计算：
                        _canAddScore = false;
                        // Second 27 settles the round; score ticks stop and the outcome is kept in
                        // is_win.
                        is_win = danceProxy().PlayOverOneRound();

                        // If a check was active, the next check state depends on isNextCanCheck,
                        // which is then cleared, and a check result is fetched only on a win;
                        // otherwise the normal result is fetched.
                        if (danceProxy().checkState == Enum_ButtonState.Start)
                        {
                            if (danceProxy().isNextCanCheck)
                            {
                                danceProxy().checkState = Enum_ButtonState.Ready;
                            }
                            else
                            {
                                danceProxy().checkState = Enum_ButtonState.Normal;
                            }
                            ChangeCheckState(danceProxy().checkState);

                            danceProxy().isNextCanCheck = false;

                            if (is_win)
                            {
                                danceProxy().GetCheckDanceResult();
                            }
                        }
                        else
                        {
                            danceProxy().GetNormalDanceResult();
                            ChangeCheckState(danceProxy().checkState);
                        }

                        // When the proxy reports that no further start is possible, both buttons
                        // return to idle.
                        if (danceProxy().CheckIsCanStart() == false)
                        {
                            ResetBtnState();
                        }
                    }
                    else if (_curTrainTime == 29)
                    {
                    }
                    else if (_curTrainTime == _trainTotalTime)
                    {
                        // Second 30: the round count goes back to 1, timers reset and the kept
                        // outcome is sent with the end event.
                        danceProxy().GetPetCtr().curRoundNum = 1;
                        reset();
                        facade.DispatchEvent(new GameEvent(Event_Enum.TrainDance_PlayOverOne.ToString(), is_win));


                    }


                    // Because the flag is set at seconds 3 and 15 and cleared at 27, this fires
                    // every second from 3 through 26.
                    if (_canAddScore)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.Dance_CalculateJumpScore.ToString(), false));
                    }
                        
                }
            }
        }
    }

    /// <summary>
    /// Data object passed to the view's InitData; the command passes one with no fields set.
    /// </summary>
    public class SocialDanceDataUI : IData {
        public string vitStr;
        public DanceTargetScrollDataUI selfScrollUIData;
        public DanceTargetScrollDataUI targetScrollUIData;

        public SocialDanceDataUI() {
        }
    }

}
