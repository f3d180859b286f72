/*
 * Drives the team dance screen. initUi looks up the child objects once, and the Change and Show
 * methods swap the bottom buttons, labels and tips as team and dance states change. They store the
 * chosen state so onClick knows what a press means. Clicks go through UI_TeamDanceProxy, which is
 * reachable only while UI_TeamDanceCommand is registered, and either send a query request or
 * remove commands and dispatch leave events. Once the proxy's isStartDance is set, GameUpdate runs
 * a per-second timeline: a ready countdown, two scoring rounds that raise score events each tick,
 * then a reset that clears isStartDance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	/// <summary>
	/// 组队跳舞界面
	/// </summary>
	public class UI_TeamDance : ViewBasic
	{
		/// <summary>
		/// 总时间 秒
		/// </summary>
		float total_time = 24;

		/// <summary>
		/// Tick at which GameUpdate's dance timeline ends and calls reset. The integer tick counter
		/// is compared against it, so a dance lasts 33 ticks.
		/// </summary>
		float _trainTotalTime = 33;

		/// <summary>
		/// 顶部
		/// </summary>
		Transform m_topsTrans;
	    /// <summary>
	    /// 底部
	    /// </summary>
		public Transform m_bottomTrans;
		Transform m_btnGroupTrans;
		Transform m_roomTrans;

		/// <summary>
		/// 时间
		/// </summary>
		Text m_roomLVTex;


		Text m_tipsTex;

		Text m_mapNameTex;
	    Text m_progressTex;
        Scrollbar m_progressBar;

        GameObject m_leaveBtn;
        GameObject m_createTeamBtn;
        GameObject m_quicklyJoinBtn;
        GameObject m_centerBtn;
        #region bottom info
        #region center

        Transform m_centerTrans;
        Text m_SelfTotalScoreTex;
        Text m_TargetTotalScoreTex;
        #region self
        Transform m_selfTrans;

        Text m_selfTitleTex;
        Text m_selfPercentTex;
        Scrollbar m_selfProgressBar;
        #endregion
        #region target
        Transform m_targetTrans;

        Text m_targetTitleTex;
        #endregion

        #endregion
        #endregion



	    public Transform m_rewardTrans;
        Transform m_roomWaitTrans;
        /// <summary>
        /// 取消组队
        /// </summary>
        int leave_index = 0;

        Text quickJoinTex;

        /// <summary>
        /// Last state passed to changeQuickJoinState; onClick reads it to decide what a quick-join
        /// press does.
        /// </summary>
        Enum_ButtonState quickJoinBtnState;

        Text createTeamTex;

        /// <summary>
        /// Last state passed to ChangeCreateTeamState; only Ready makes a press run
        /// UI_TeamInviteCommand.
        /// </summary>
        Enum_ButtonState createTeamBtnState;

		/// <summary>
		/// Must run after m_bottomTrans is assigned, since every path here is under bottom/center.
		/// </summary>
		void initTargetUI()
		{
			m_centerTrans = m_bottomTrans.FindChild("center");
			m_SelfTotalScoreTex = m_centerTrans.FindChild("totalNum").GetComponent<Text>();
			m_TargetTotalScoreTex = m_centerTrans.FindChild("totalNum2").GetComponent<Text>();

			m_selfTrans = m_centerTrans.FindChild("self");
			m_targetTrans = m_centerTrans.FindChild("target");

			m_selfTitleTex = m_selfTrans.FindChild("name").GetComponent<Text>();
			m_selfPercentTex = m_selfTrans.FindChild("score").GetComponent<Text>();
			m_selfProgressBar = m_selfTrans.FindChild("progress").GetComponent<Scrollbar>();

			m_targetTitleTex = m_targetTrans.FindChild("name").GetComponent<Text>();
		}

		/// <summary>
		/// 初始化底部目标人数
		/// </summary>
		/// <param name="_cur_score"></param>
		/// <param name="_target_score"></param>
		public void InitBottomTargetDatas(int _cur_score,int _target_score,bool is_first=false)
		{
		    // The first call only clears the self total and leaves the percentage, bar and titles
		    // as they are.
		    if (is_first)
		    {
		        m_SelfTotalScoreTex.text = string.Empty;
		    }
		    else
		    {
                // The number currently shown becomes the roll's start value, so the counter
                // animates from the last total to the new one. An empty label counts as 0, as
                // after the is_first branch or on a fresh view.
                int _init_num = string.IsNullOrEmpty(m_SelfTotalScoreTex.text) ? 0 : System.Convert.ToInt32(m_SelfTotalScoreTex.text);
                if (m_SelfTotalScoreTex == null)
                {
                    return;
                }
                // Rolls the displayed number over one second with linear easing.
                RollNumber.Get(m_SelfTotalScoreTex.gameObject).DoRoll(_init_num, _cur_score, 1.0f, iTween.EaseType.linear, false, "{0}");

                m_SelfTotalScoreTex.text = _cur_score.ToString();

                m_TargetTotalScoreTex.text = _target_score.ToString();

                m_selfTitleTex.text = ConvertDataMgr.GetTextByID("2143");
                // For example, 30 of 120 gives 0.25, shown as "25.00%" with bar size 0.25. 150 of
                // 100 is capped at 1 ("100.00%"), and a target of 0 gives 0 instead of dividing by
                // zero.
                float _percent = _target_score == 0 ? 0 : ((float)_cur_score) / ((float)_target_score);
                if (_percent >= 1)
                {
                    _percent = 1;
                }
                m_selfPercentTex.text = string.Format("{0}%", (_percent * 100).ToString("f2"));
                m_selfProgressBar.size = _percent;

                // The bar handle is hidden at 0% and shown for any positive share.
                UIHelper.SetActive(_percent > 0 ? true : false, new GameObject[] { m_selfProgressBar.handleRect.gameObject });

                m_targetTitleTex.text = ConvertDataMgr.GetTextByID("364");
		    }
		   
		}
		void initUi()
		{
			// Lookups run only on the first call, keyed on m_roomTrans, so InitData can run again
			// without repeating them.
			if(m_roomTrans==null)
			{
				m_bottomTrans = transform.FindChild("bottom");
				m_topsTrans = transform.FindChild("top");
				m_btnGroupTrans = m_bottomTrans.FindChild("btnGroup");
				m_roomTrans = m_topsTrans.FindChild("room");
			    m_roomLVTex = m_roomTrans.FindChild("lv").GetComponent<Text>();
				m_tipsTex = m_topsTrans.FindChild("tips").GetComponent<Text>();
				m_mapNameTex = m_topsTrans.FindChild("mapName").GetComponent<Text>();
				m_leaveBtn = m_bottomTrans.FindChild("backBtn/backBtn").gameObject;
				m_createTeamBtn = m_btnGroupTrans.FindChild("createTeamBtn").gameObject;
				m_quicklyJoinBtn = m_btnGroupTrans.FindChild("quicklyJoinBtn").gameObject;
                m_centerBtn = m_btnGroupTrans.FindChild("centerBtn").gameObject;
                m_rewardTrans = transform.FindChild("reward");
				initTargetUI();

                // Starting layout: the score panel and room label are hidden and the button group
                // is shown.
                UIHelper.SetActive(false, new GameObject[] { m_centerTrans.gameObject, m_roomTrans.gameObject});
                UIHelper.SetActive(true, new GameObject[] { m_btnGroupTrans.gameObject });

                // Only these three buttons get the click handler; the center button gets none
                // here.
                UIHelper.OnClick(onClick, m_quicklyJoinBtn, m_createTeamBtn, m_leaveBtn);
			}
		}


		/// <summary>
		/// 设置个人/目标界面  是不是显示目标
		/// </summary>
		/// <param name="is_show_target"></param>
		public void setTargetState(bool is_show_target = false)
		{
            // The button group and the score panel are kept mutually exclusive.
            UIHelper.SetActive(!is_show_target, new GameObject[] { m_btnGroupTrans.gameObject });

            UIHelper.SetActive(is_show_target, new GameObject[] { m_centerTrans.gameObject });
		}


		/// <summary>
		/// Resets the view to the idle layout. initUi runs first, then the scores are set to 0/0
		/// (shown as 0%) and both action buttons go back to Normal and clickable.
		/// </summary>
		public override void InitData(IData data)
		{
			base.InitData (data);
			initUi();

            SocialDanceDataUI _data = data as SocialDanceDataUI;
            
			InitBottomTargetDatas(0, 0);

            ChangeLeaveBtnState(Enum_ButtonState.Normal);
            ChangeCreateTeamState(Enum_ButtonState.Normal, true);
            changeQuickJoinState(Enum_ButtonState.Normal, true);
		}

		public void InitMapName(string map_name)
		{
			m_mapNameTex.text = map_name;
		}

		public void showTips(string _tip)
		{
			m_tipsTex.text = _tip;
		}
		void onClick(GameObject go)
		{
			if(go == m_quicklyJoinBtn)
			{
                // Only the Ready state sends anything; the other states ignore the press.
                if (quickJoinBtnState == Enum_ButtonState.Normal)
                {

                }
                else if (quickJoinBtnState == Enum_ButtonState.Ready)
                {
                    // Records StartDance as the challenge type before sending the query request.
                    // The leave path sends the same request with LeaveTeam.
                    if(danceProxy().IsInTeam)
                    {
                        danceProxy().challengeType = Enum_challengeType.StartDance;
                        new C2S_SNS_SHOW_QUERY_COUNT_REQ().execute();
                    }
				}
                else if (quickJoinBtnState == Enum_ButtonState.Start || quickJoinBtnState == Enum_ButtonState.Ready1)
                {
                    
                }
				
			}
			else if(go == m_createTeamBtn)
			{
                switch (createTeamBtnState)
                {
                    case Enum_ButtonState.Normal:
                        break;
                    case Enum_ButtonState.Ready:
                        // The invite command is registered and then executed through the facade,
                        // in that order.
                        Facade.instance.RegisterCmd(typeof(UI_TeamInviteCommand), UI_TeamInviteCommand.NAME);
                        Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_TeamInvite.ToString(), null));
                        break;
                    case Enum_ButtonState.Ready1:
                        break;
                    case Enum_ButtonState.Start:
                        break;
                    default:
                        break;
                }
				
			}
			else if(go == m_leaveBtn)
			{
			    // Once a dance has started (isHadStart is set by GameUpdate), leaving goes through
			    // the query request with LeaveTeam. Before that, the player leaves at once.
			    if (danceProxy().IsInTeam)
			    {
                    if (danceProxy().isHadStart)
			        {
                        danceProxy().challengeType = Enum_challengeType.LeaveTeam;
                        new C2S_SNS_SHOW_QUERY_COUNT_REQ().execute();
			        }
			        else
			        {
                        // Clears team membership, reports the player's own leave to the proxy,
                        // removes the team dance command and raises the leave and show-scene
                        // events.
                        danceProxy().IsInTeam = false;
			            danceProxy().OneLeave(GameProxy.m_PlayerInfo.playervo.id, false);
			            Facade.instance.RemoveCmd(TeamDanceCommond.NAME);
                        this.facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_Leave.ToString(), null));
                        facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), new object[] { true }));
			        }
			        
			    }
			    else
			    {
                    // Outside a team no proxy state changes; the command is removed and the same
                    // two events are raised.
                    Facade.instance.RemoveCmd(TeamDanceCommond.NAME);
                    this.facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_Leave.ToString(), null));
                    facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), new object[] { true }));
			    }
			}
		}

		protected override void GameAwake ()
		{

		}


		protected override void GameStart ()
		{
            // Entering this screen removes any training dance commands that are still registered.
            if (Facade.instance.HasCmd(TrainDanceSceneCommond.NAME))
            {
                Facade.instance.RemoveCmd(TrainDanceSceneCommond.NAME);
            }

            if (Facade.instance.HasCmd(UI_TrainDanceCommand.NAME))
            {
                Facade.instance.RemoveCmd(UI_TrainDanceCommand.NAME);
            }

            // When UI_SelectMapProxy holds teamOKArgs a createTeam event is sent; otherwise
            // joinOKArgs triggers a Join event. At most one of the two is dispatched.
            if (UI_SelectMapProxy.teamOKArgs != null)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.SelectMap_createTeam.ToString(), null));
            }
            else if (UI_SelectMapProxy.joinOKArgs != null)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.SelectMap_Join.ToString(), null));
            }
		}

		protected override void GameOnDestroy ()
		{
          
		}
        /// <summary>
        /// 初始化组队跳舞的时间
        /// </summary>
        public void InitDanceTimeUI(string tips)
        {
            // An empty tips string hides the room label instead of showing it blank.
            UIHelper.SetActive(string.IsNullOrEmpty(tips) ? false : true, new GameObject[] { m_roomTrans.gameObject });
            m_roomLVTex.text = tips;
        }

        public void leaveTeam(bool is_leave = true)
        {
            // isCanBack is cleared by UI_TeamDanceCommand.OnExecute, and while it stays false this
            // method does nothing.
            if (!UI_CommonSocialProxy.isCanBack) return;
            facade.DispatchEvent(new GameEvent(Event_Enum.UI_Chat_HiddenChannelBtn.ToString(), new object[] { true }));
            UIHelper.SetActive(true, new GameObject[] { m_btnGroupTrans.gameObject});
            UIHelper.SetActive(false, new GameObject[] { m_centerTrans.gameObject });

            // Resets to the idle layout: both action buttons go to Normal and are shown, and the
            // center button, room label and map name are cleared.
            ChangeCreateTeamState(Enum_ButtonState.Normal, true);
            changeQuickJoinState(Enum_ButtonState.Normal, true);
            ShowOrHideCenter(false);
            UIHelper.SetActive(false, new GameObject[] {m_roomTrans.gameObject});

            UIHelper.SetActive(true, new GameObject[] { m_createTeamBtn, m_quicklyJoinBtn });

            // With is_leave true, an in-team state of false is dispatched. With false, the leave
            // button is set to Ready, and a member who is not the header gets the center button in
            // place of create and quick join.
            if (is_leave)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_ChangeInTeamState.ToString(),
                    new object[] {false }));

                ChangeLeaveBtnState(Enum_ButtonState.Normal);
            }
            else
            {
                bool is_header = danceProxy().GetPetCtr().isSelfIsHead;
                ChangeLeaveBtnState(Enum_ButtonState.Ready);

                if (!is_header)
                {
                    ShowOrHideCenter(true);
                    UIHelper.SetActive(false, new GameObject[] { m_createTeamBtn, m_quicklyJoinBtn });
                }
            }
            InitMapName(string.Empty);
            // After 0.8 s the proxy is told to reset, and if the player is then out of a team the
            // pet name header is reset too. The null check covers the command being removed in the
            // meantime.
            TimerMgr.Register(string.Format("leave{0}", leave_index), 0.8f, () =>
            { 
                leave_index++;
                if (danceProxy() != null)
                {
                    danceProxy().IsResetToNull();
                    if (!danceProxy().IsInTeam)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.PetName_ResetHeader.ToString(), null));
                    }
                }

            });
        }

        UI_TeamDanceProxy danceProxy()
        {
            // Returns null while UI_TeamDanceCommand is not registered.
            if (Facade.instance.HasCmd(UI_TeamDanceCommand.NAME))
            {
                return facade.GetProxy(UI_TeamDanceCommand.NAME) as UI_TeamDanceProxy;
            }
            return null;
        }

        GameProxy gameproxy()
        {
            return facade.GetProxy(GameCommand.NAME) as GameProxy;
        }

        public void changeQuickJoinState(Enum_ButtonState _state, bool is_canUse)
        {
            // Quick join takes the center button's slot, so the center button is hidden first.
            UIHelper.SetActive(false, new GameObject[] {m_centerBtn.gameObject});
            UIHelper.SetActive(true, new GameObject[]{m_quicklyJoinBtn.gameObject});
            string btn_name = string.Empty;
            // Normal and Ready clear the tips, Ready1 repeats its label as a tip with an ellipsis,
            // and Start leaves the tips unchanged. Any other state gives an empty label.
            switch (_state)
            {
                case Enum_ButtonState.Normal:
                    btn_name = ConvertDataMgr.GetTextByID("192");
                    showTips(string.Empty);
                    break;
                case Enum_ButtonState.Ready:
                    btn_name = ConvertDataMgr.GetTextByID("193");
                    showTips(string.Empty);
                    break;
                case Enum_ButtonState.Ready1:
                    btn_name = ConvertDataMgr.GetTextByID("203");
                    showTips(string.Format("{0}……", btn_name));
                    break;
                case Enum_ButtonState.Start:
                    btn_name = ConvertDataMgr.GetTextByID("204");
                    break;
                default:
                    break;
            }
            // Stored so that onClick acts on this state at the next press.
            quickJoinBtnState = _state;
            GameObject not_use = m_quicklyJoinBtn.transform.FindChild("notUse").gameObject;

            // raycastTarget decides whether the button receives clicks, and the notUse child's
            // active state follows the same flag.
            m_quicklyJoinBtn.GetComponent<Image>().raycastTarget = is_canUse;

            UIHelper.SetActive(is_canUse, not_use);

            // The label component is looked up once and cached.
            if (quickJoinTex == null)
            {
                quickJoinTex = m_quicklyJoinBtn.transform.FindChild("Text").GetComponent<Text>();
            }
            quickJoinTex.text = btn_name;

        }

        public void ChangeCreateTeamState(Enum_ButtonState _state, bool is_canUse)
        {

            UIHelper.SetActive(true, new GameObject[]{m_createTeamBtn.gameObject});
            string btn_name = string.Empty;
            // Only Normal and Ready have labels; any other state leaves the button text empty.
            switch (_state)
            {
                case Enum_ButtonState.Normal:
                    btn_name = ConvertDataMgr.GetTextByID("191");
                     break;
                case Enum_ButtonState.Ready:
                    btn_name = ConvertDataMgr.GetTextByID("194");
                    break;
                default:
                    break;
            }

            createTeamBtnState = _state;

            GameObject not_use = m_createTeamBtn.transform.FindChild("notUse").gameObject;

            m_createTeamBtn.GetComponent<Image>().raycastTarget = is_canUse;

            UIHelper.SetActive(is_canUse, not_use);


            if (createTeamTex == null)
            {
                createTeamTex = m_createTeamBtn.transform.FindChild("Text").GetComponent<Text>();
            }
            createTeamTex.text = btn_name;
        }

        public void ChangeLeaveBtnState(Enum_ButtonState _state)
        {
            switch (_state)
            {
                case Enum_ButtonState.Normal:
                    break;
                case Enum_ButtonState.Ready:
                    break;
                case Enum_ButtonState.Ready1:
                     break;
                case Enum_ButtonState.Start:
                     break;
                default:
                    break;
            }
        }


        public void ChangeCenterBtn(bool is_show, string name,bool is_can_use)
        {
            // Showing the center button hides create and quick join, sets its label, clickability
            // and notUse child, and repeats the label as the tip. Hiding it restores the two
            // buttons.
            if (is_show)
            {
                UIHelper.SetActive(true, new GameObject[] { m_centerBtn });
                UIHelper.SetActive(false, new GameObject[] { m_quicklyJoinBtn, m_createTeamBtn });


                Text btn_name_tex = m_centerBtn.transform.FindChild("Text").GetComponent<Text>();
                btn_name_tex.text = name;

                m_centerBtn.GetComponent<Image>().raycastTarget = is_can_use;

                GameObject not_use = m_centerBtn.transform.FindChild("notUse").gameObject;

                UIHelper.SetActive(is_can_use, new GameObject[] { not_use });


                showTips(name);
            }
            else
            {
                UIHelper.SetActive(false, new GameObject[] { m_centerBtn });
                UIHelper.SetActive(true, new GameObject[] { m_quicklyJoinBtn, m_createTeamBtn });
            }
        }

        public void ShowOrHideCenter(bool is_show)
        {
            // Toggles only the center button; unlike ChangeCenterBtn, it leaves the other buttons
            // alone.
            UIHelper.SetActive(is_show, new GameObject[] { m_centerBtn });
        }

        /// <summary>
        /// 准备倒计时
        /// </summary>
        public void readyDanceState(bool is_center_dance_Ready = true)
        {
            // The header gets both action buttons disabled, with the Ready1 and Ready labels.
            // Other members see a disabled center button with text 203, or text 197 when the
            // argument is false.
            bool is_header = danceProxy().GetPetCtr().isSelfIsHead;
            
            if (is_header)
            {
                changeQuickJoinState(Enum_ButtonState.Ready1, false);
                ChangeCreateTeamState(Enum_ButtonState.Ready,false);
            }
            else
            {
                if (is_center_dance_Ready)
                {
                    ChangeCenterBtn(true, ConvertDataMgr.GetTextByID("203"), false);
                }
                else
                {
                    ChangeCenterBtn(true, ConvertDataMgr.GetTextByID("197"), false);
                }
          
            }
        }

        /// <summary>
        /// 跳舞状态
        /// </summary>
        void startDanceState()
        {
            // The header switches quick join to its Start label and disables it. Members get a
            // disabled center button with the same text, 204.
            bool is_header = danceProxy().GetPetCtr().isSelfIsHead;
            if (is_header)
            {
                changeQuickJoinState(Enum_ButtonState.Start, false);
            }
            else
            {
                ChangeCenterBtn(true, ConvertDataMgr.GetTextByID("204"), false);
            }
        }

        void reset()
        {
            // Restores the timeline counters and clears isStartDance, which stops GameUpdate's
            // dance branch. GameUpdate then calls this on every frame while no dance runs.
            total_time = 24;
            _trainTotalTime = 33;
            _trainDeltaTime = 0;
            _curTrainTime = 0;
            _train_delta_time = 0;

            _cdTime = 0;

            danceProxy().isStartDance = false;
        }

        float _trainDeltaTime;
        int _curTrainTime;
        int _cdTime;

        float _train_delta_time;
        bool _canAddScore;
        public void ReStartByTime()
        {
            // Only starts a dance that is not already running. _train_delta_time is left as it is,
            // because the reset GameUpdate runs on every idle frame has already zeroed it.
            if (!danceProxy().isStartDance)
            {
                danceProxy().isStartDance = false;
                _trainDeltaTime = 0;
                _curTrainTime = 0;
                danceProxy().isStartDance = true;
            }
        }

	    protected override void GameUpdate()
	    {

            #region 跳舞
            // Timeline: a tick is counted every whole second. Tick 3 starts round 1, tick 15
            // scores equipment and starts round 2, tick 27 scores equipment and stops scoring, and
            // tick 33 resets.
            if (danceProxy().isStartDance)
            {
                //准备倒计时只调用一次
                if (_train_delta_time == 0)
                {
                    UIHelper.SetActive(true, new GameObject[] { m_centerTrans.gameObject });
                    UIHelper.SetActive(false, new GameObject[] { m_btnGroupTrans.gameObject });

                    facade.DispatchEvent(new GameEvent(Event_Enum.PetName_ResetPetNameState.ToString(), null));

                    readyDanceState();

                    showTips(string.Format("{0}……", ConvertDataMgr.GetTextByID("203")));
                    // With isHadStart set, a later leave press goes through the LeaveTeam request
                    // instead of leaving at once.
                    danceProxy().isHadStart = true;
                }

                _trainDeltaTime += Time.deltaTime;
                _train_delta_time += Time.deltaTime;


                // The time past one second is dropped, not carried over, so each tick takes at
                // least a full second of frame time.
                if (_trainDeltaTime >= 1)
                {
                    _curTrainTime++;
                    _trainDeltaTime = 0;

                    if (_curTrainTime >= 3)
                    {
                        _cdTime++;
                    }

                    if (_curTrainTime == 3)
                    {
                        // The round number is set on the pet controller before StartAll runs the
                        // round.
                        danceProxy().GetPetCtr().curRoundNum = 1;
                        startDanceState();
                        _canAddScore = true;
                        danceProxy().StartAll(true, 1);
                        showTips(string.Format("{0}……", ConvertDataMgr.GetTextByID("204")));
                    }

                    else if (_curTrainTime == 15)
                    {


                        facade.DispatchEvent(new GameEvent(Event_Enum.Dance_CalculateEquipScore.ToString(), null));
                        danceProxy().GetPetCtr().curRoundNum = 2;
                        _canAddScore = true;
                        danceProxy().StartAll(false,2);
                    }
                    else if (_curTrainTime == 27)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.Dance_CalculateEquipScore.ToString(), null));
                        //不再结算分数
                        _canAddScore = false;
                    }
                    else if (_curTrainTime == _trainTotalTime)
                    {
                        danceProxy().GetPetCtr().curRoundNum = 1;
                        reset();
                    }

                    // While scoring, each tick shows the level id and the seconds left as 30 - 4 -
                    // tick: tick 3 shows 23s, tick 15 shows 11s and tick 26 shows 0s. From tick 27
                    // on, the label is hidden.
                    if (_canAddScore)
                    {
                        string _time_p = string.Format("{0},{1}s", danceProxy().showRoomData.showVo.lvlId, 30 - 4 - _curTrainTime);
                        string content = ConvertDataMgr.GetTextByID("198", _time_p);
                        InitDanceTimeUI(content);
                        facade.DispatchEvent(new GameEvent(Event_Enum.Dance_CalculateJumpScore.ToString(), new object[] { true }));
                    }
                    else
                    {
                        InitDanceTimeUI(string.Empty);
                    }
                }
            }
                #endregion
            else
            {
                // Idle frames keep the counters at their start values, so the one-time ready block
                // runs on the first frame of the next dance.
                reset();
            }

	    }

	    public void WaitForHeaderStart()
	    {
             // Shows the same center button as a non-header member's readyDanceState(false): text
             // 197, disabled.
             ChangeLeaveBtnState(Enum_ButtonState.Ready);
             ChangeCenterBtn(true, ConvertDataMgr.GetTextByID("197"), false);
	    }
	}
}
