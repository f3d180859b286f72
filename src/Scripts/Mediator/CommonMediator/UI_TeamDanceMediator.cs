/*
 * Drives the team dance screen by reacting to facade events for creating, joining, leaving and
 * being removed from a team, and for starting a round, finishing it and re-reading the challenge
 * count. Each handler updates the shared team dance proxy, which it fetches from the facade on
 * every use, then sets the view's buttons and map name to match. The latest roster from the server
 * is kept in one list, which later handlers use to rebuild the pet slots. A finished round sets
 * the challenge type to FinishEnd before it asks for the count, so the count reply takes the
 * branch that resets the team. Several steps run on short named timers, so the view changes a
 * little after the event that caused them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using proto;
using NetBuffer.Net.Event;

namespace melbeVo
{
    /// <summary>
    /// Handlers return true after handling an event. Quick join is enabled only while the team
    /// holds at least two pets, and that check is repeated wherever the roster can change.
    /// </summary>
    public class UI_TeamDanceMediator : MediatorBasic {
        private UI_TeamDance _view;
        private UI_SelectMap _selectMap;
        /// <summary>
        /// Map record for the current team's map, looked up by map id when a team is created or
        /// joined.
        /// </summary>
        private ShowMapVO _curSeletMap;
        private Enum_CheckMapEnterType _enter_type;
        /// <summary>
        /// Stage ids used by checkPlayBgMusic; last_stage_id starts at 0, so the first call with a
        /// non-zero id loads music.
        /// </summary>
        private int cur_stage_id;
        private int last_stage_id;
        /// <summary>
        /// Set by CheckResultRSP as the negation of its second argument and set to true again at
        /// the start of TotalDanceRSP.
        /// </summary>
        private bool NextCanStart;
        /// <summary>
        /// Copies of the last round result, kept so that GetChallengeCountRsp can decide, after the
        /// count reply arrives, whether to rebuild the roster.
        /// </summary>
        private bool result_is_end;
        private bool result_is_win;
        /// <summary>
        /// Latest roster received from the server, in server order with the leader first. It is
        /// replaced on join, sync, leave and round start, and set to null when a join fails.
        /// </summary>
        private List<ShowMate> m_showMateSyncList = new List<ShowMate>();
        public UI_TeamDanceMediator(ViewBasic view, string NAME):base(view, NAME){
            _view = view as UI_TeamDance;
        }
        /// <summary>
        /// Each handler registered here is removed again in OnDispose, so the two lists must be
        /// kept in step when an event is added.
        /// </summary>
        protected override void OnCreate(){
            facade.AddEvent(Event_Enum.Team_CreateTeamOk_rsp.ToString(), CreateTeamOK);
            facade.AddEvent(Event_Enum.Team_ClickStartDance.ToString(), ClickStartDance);
            facade.AddEvent(Event_Enum.Team_TotalStartDanceNoticeRSP.ToString(), TotalDanceRSP);
            facade.AddEvent(Event_Enum.Dance_UpdateTargetScrollToUI.ToString(), UpdateTargetScrollToUI);
            facade.AddEvent(Event_Enum.Team_ResultRSP.ToString(), CheckResultRSP);
            facade.AddEvent(Event_Enum.Team_LeaveTeam.ToString(), LeaveTeam);
            facade.AddEvent(Event_Enum.Team_CleanTeamProgressRSP.ToString(), ClearTeamProgressRSP);
            facade.AddEvent(Event_Enum.Team_ChangeTeamSyncRSP.ToString(), ChangeTeamSyncRSP);
            facade.AddEvent(Event_Enum.Team_leaveRSP.ToString(), LeaveRSP);
            facade.AddEvent(Event_Enum.Team_OneLeaveTeamRSP.ToString(), OneLeaveTeam);
            facade.AddEvent(Event_Enum.Team_AddInRSP.ToString(), AddInRSP);
            facade.AddEvent(Event_Enum.Team_KickOut.ToString(), KickOut);
            facade.AddEvent(Event_Enum.Team_AddOneUpdate.ToString(), AddOneUpdate);
            facade.AddEvent(Event_Enum.Team_ShowQueryStartRSP.ToString(), ShowQueryStartRSP);
            facade.AddEvent(Event_Enum.Team_GetChallengeCountRsp.ToString(), GetChallengeCountRsp);
            facade.AddEvent(Event_Enum.SelectMap_createTeam.ToString(),SelectMap_createTeam);
            facade.AddEvent(Event_Enum.SelectMap_Join.ToString(), SelectMap_Join);
            facade.AddEvent(Enum_NetEvent.Enum_NetEvent_ConnectSuccessHandler.ToString(), WifiOn);
        }
        protected override void OnDispose() {
            facade.RemoveEvent(Event_Enum.Dance_UpdateTargetScrollToUI.ToString(), UpdateTargetScrollToUI);
            facade.RemoveEvent(Event_Enum.Team_ResultRSP.ToString(), CheckResultRSP);
            facade.RemoveEvent(Event_Enum.Team_LeaveTeam.ToString(), LeaveTeam);
            facade.RemoveEvent(Event_Enum.Team_OneLeaveTeamRSP.ToString(), OneLeaveTeam);
            facade.RemoveEvent(Event_Enum.Team_AddInRSP.ToString(), AddInRSP);
            facade.RemoveEvent(Event_Enum.Team_KickOut.ToString(), KickOut);
            facade.RemoveEvent(Event_Enum.Team_ClickStartDance.ToString(), ClickStartDance);
            facade.RemoveEvent(Event_Enum.Team_AddOneUpdate.ToString(), AddOneUpdate);
            facade.RemoveEvent(Event_Enum.Team_CreateTeamOk_rsp.ToString(), CreateTeamOK);
            facade.RemoveEvent(Event_Enum.Team_TotalStartDanceNoticeRSP.ToString(), TotalDanceRSP);
            facade.RemoveEvent(Event_Enum.Team_leaveRSP.ToString(), LeaveRSP);
            facade.RemoveEvent(Event_Enum.Team_CleanTeamProgressRSP.ToString(), ClearTeamProgressRSP);
            facade.RemoveEvent(Event_Enum.Team_ShowQueryStartRSP.ToString(), ShowQueryStartRSP);
            facade.RemoveEvent(Event_Enum.Team_ChangeTeamSyncRSP.ToString(), ChangeTeamSyncRSP);
            facade.RemoveEvent(Event_Enum.Team_GetChallengeCountRsp.ToString(), GetChallengeCountRsp);
            facade.RemoveEvent(Enum_NetEvent.Enum_NetEvent_ConnectSuccessHandler.ToString(), WifiOn);
            facade.RemoveEvent(Event_Enum.SelectMap_createTeam.ToString(),SelectMap_createTeam);
            facade.RemoveEvent(Event_Enum.SelectMap_Join.ToString(), SelectMap_Join);
            // The map selection view may never have been created, so it is destroyed only when
            // present. The shared show data is cleared so that no other screen reads data left
            // from this team.
            if (_selectMap != null)
            {
                GameObject.Destroy(_selectMap.gameObject);
            }
            CommonDanceSceneProxy._commonDanceData.showData=null;
        }
        /// <summary>
        /// Ignores its own arguments and reads the create result stored on UI_SelectMapProxy, then
        /// clears it so that a later event cannot reuse it. Self is marked as leader before teamOK
        /// runs its leader-only button logic.
        /// </summary>
        private bool SelectMap_createTeam(params object[] args) {
			DanceProxy().GetPetCtr().ChangeSelfIsHeader(true);
            teamOK(UI_SelectMapProxy.teamOKArgs);
			UI_SelectMapProxy.teamOKArgs = null;
            return true;
        }

        /// <summary>
        /// Expects args[0] to be the team id and args[1] the map id. It records team membership,
        /// loads the map record, builds the room data for that map and puts the view in the
        /// leader's ready state.
        /// </summary>
        private void teamOK(params object[] args) {
            DanceProxy().IsInTeam = true;
            DanceProxy().teamID =  (uint)Convert.ToInt32(args[0]);
            //删除聊天按钮
            facade.DispatchEvent(new GameEvent(Event_Enum.UI_Chat_HiddenChannelBtn.ToString(),false));
            int map_id = Convert.ToInt32(args[1]);
            _curSeletMap = DataBase.GetData<ShowMapVO>(map_id.ToString());
            resetShowRoomData(map_id);
            _view.ChangeLeaveBtnState(Enum_ButtonState.Ready);
            _view.ChangeCreateTeamState(Enum_ButtonState.Ready, true);
            // Fewer than two pets, such as a leader alone, means there is nobody to dance with, so
            // quick join is shown disabled.
            if (DanceProxy().GetPetCtr().curPetNum < 2) {
                _view.changeQuickJoinState(Enum_ButtonState.Ready, false);
            } else { 
                _view.changeQuickJoinState(Enum_ButtonState.Ready, true);
            }
            
            facade.DispatchEvent(new GameEvent(Event_Enum.Team_ChangeMap.ToString(), false, _curSeletMap));
			//  切换名称板
			Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetName_ResetHeader.ToString(),true));

            // Reads the name from the room data that resetShowRoomData has just built, so this
            // line must run after that call.
            _view.InitMapName(ConvertDataMgr.GetTextByID(DanceProxy().showRoomData.showMapVo.name.ToString()));
        }

        /// <summary>
        /// Replaces the incoming args with the stored join result, in which args[1] is the team id,
        /// args[2] the map id and args[3] the roster. Self is marked as a non-leader, and the
        /// stored result is cleared at the end.
        /// </summary>
        private bool SelectMap_Join(params object[] args) {
            DebugTool.LogGreen(" JOIN OK ");
            args = UI_SelectMapProxy.joinOKArgs;

            DanceProxy().GetPetCtr().ChangeSelfIsHeader(false); 

            DebugTool.LogGreen("加入成功!");
            DanceProxy().teamID = (uint)Convert.ToInt32(args[1]);
            int map_id = Convert.ToInt32(args[2]);
            DebugTool.LogGreen("map_id : " + map_id);
            List<ShowMate> mate_list = (List<ShowMate>)args[3];
            m_showMateSyncList = mate_list;
            DanceProxy().IsInTeam = true;
            //删除聊天按钮
            facade.DispatchEvent(new GameEvent(Event_Enum.UI_Chat_HiddenChannelBtn.ToString(), false));
            // Slots are built before the map lookup. A missing map record only skips the map
            // change event, while the room data is still built from the map id.
            List<DancePetSlot> _now = InitMateListSlot(mate_list);
            _curSeletMap = DataBase.GetData<ShowMapVO>(map_id.ToString());
            if (_curSeletMap != null) {
                facade.DispatchEvent(new GameEvent(Event_Enum.Team_ChangeMap.ToString(), false, _curSeletMap));
            }
            resetShowRoomData(map_id);
            
            DanceProxy().GetPetCtr().addInForTeam(null, _now, false);
            _view.WaitForHeaderStart();
            _view.InitMapName(ConvertDataMgr.GetTextByID(DanceProxy().showRoomData.showMapVo.name.ToString()));
            DanceProxy().IsResetToNull(false);

			UI_SelectMapProxy.joinOKArgs = null;
            return true;
        }
       
        /// <summary>
        /// On reconnect, asks the server whether a show is in progress; the reply is handled in
        /// ShowQueryStartRSP.
        /// </summary>
        private bool WifiOn(params object[] args)
        {
            DanceProxy().ShowQueryStartReq();
            return true;
        }

        /// <summary>
        /// Expects args[0] to say whether self was kicked, args[1] to hold the new roster and
        /// args[2] the reset flag. The kicked case and the reset case do the same teardown and
        /// differ only in the text id shown.
        /// </summary>
        private bool ChangeTeamSyncRSP(params object[] args)
        {
            if (m_showMateSyncList != null && m_showMateSyncList.Count > 0)
            {
                m_showMateSyncList.Clear();
            }
            bool isBeKickOut = Convert.ToBoolean(args[0]);
            List<ShowMate> mateList = (List<ShowMate>)args[1];
			// A join result still waiting on UI_SelectMapProxy gets the newer roster, so
			// SelectMap_Join later builds slots from current data.
			if (UI_SelectMapProxy.joinOKArgs != null) {
				UI_SelectMapProxy.joinOKArgs[3] = mateList;
			}
            bool reset = Convert.ToBoolean(args[2]);
            m_showMateSyncList = mateList;
            if (isBeKickOut)
            {
                DebugTool.LogGreen("自己被踢出");
                DanceProxy().GetPetCtr().RemoveOther();
                DanceProxy().isStartDance = false;//加用这个的原因是：踢出时有些播放协商并无sameRSP返回，所以isStartDance状态是真的，这种情况下当时又点退出的话，会返回重新初始化信息
                DanceProxy().IsInTeam = false;

                _view.leaveTeam(true);
                // The first button goes back home. The second ends the team dance command and
                // shows the common dance scene again.
                CommonDataMgr.GetRewardTips(new GetRewardData() { isChangeLayer = true, parent = GameConfig.CANVAS.gameObject, 
                    centerTips = ConvertDataMgr.GetTextByID("377"), button1Name = ConvertDataMgr.GetTextByID("137"),
                    button2Name = ConvertDataMgr.GetTextByID("183"),
                    btn1CallBack = () => {
                        CommonDataMgr.BackHome();
                    }, btn2CallBack = () => {
                        Facade.instance.RemoveCmd(TeamDanceCommond.NAME);
                        facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_Leave.ToString(), null));
                        facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), true));
                    }
                });
            }
            else if (reset)
            {
                DebugTool.LogGreen("次数不足被踢");
                DanceProxy().GetPetCtr().RemoveOther();
                DanceProxy().isStartDance = false;//加用这个的原因是：踢出时有些播放协商并无sameRSP返回，所以isStartDance状态是真的，这种情况下当时又点退出的话，会返回重新初始化信息
                DanceProxy().IsInTeam = false;
                
                _view.leaveTeam(true);
                CommonDataMgr.GetRewardTips(new GetRewardData() {
                    isChangeLayer = true,
                    parent = GameConfig.CANVAS.gameObject,
                    centerTips = ConvertDataMgr.GetTextByID("1244"),
                    button1Name = ConvertDataMgr.GetTextByID("137"),
                    button2Name = ConvertDataMgr.GetTextByID("183"),
                    btn1CallBack = () => {
                        CommonDataMgr.BackHome();
                    },
                    btn2CallBack = () => {
                        Facade.instance.RemoveCmd(TeamDanceCommond.NAME);
                        facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_Leave.ToString(), null));
                        facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), true));
                    }
                });
            }
            else if (!DanceProxy().isStartDance)
            {
                ResetToCurSyncList();
            }
            UpdateInviteData();
            return true;
        }

        /// <summary>
        /// Refreshes the invite list's team membership half a second later, and only when the
        /// invite command exists and no dance is running. The timer name is unregistered before it
        /// is registered again, so back-to-back calls go through one named timer.
        /// </summary>
        private void UpdateInviteData()
        {
            TimerMgr.UnRegister("UpdateInviteData");
            TimerMgr.Register("UpdateInviteData", 0.5f, () =>        //离开时时无监听，导致无数据
            {
                if (inviteProxy() != null && !DanceProxy().isStartDance) {
                    inviteProxy().UpdateIsInTeam(DanceProxy().GetPetCtr().GetPlayerID());
                }
            });
        }

        /// <summary>
        /// Returns null when the invite command is not registered, so callers must check before
        /// using the result.
        /// </summary>
        private UI_TeamInviteProxy inviteProxy() {
            if (Facade.instance.HasCmd(UI_TeamInviteCommand.NAME)) {
                return (UI_TeamInviteProxy)Facade.instance.GetProxy(UI_TeamInviteCommand.NAME);
            }
            return null;
        }

        private ShowMate GetLeaveOneData()
        {
            if (m_showMateSyncList != null && m_showMateSyncList.Count > 0)
            {
                List<uint> idList = new List<uint>();
                for (int i = 0; i < m_showMateSyncList.Count; ++i)
                {
                    idList.Add(m_showMateSyncList[i].id);
                }
                int index = DanceProxy().GetPetCtr().GetCurPetList(idList.ToArray());
                return m_showMateSyncList[index];
            }
            return null;
        }

        /// <summary>
        /// When is_reset is true and a roster is held, the pet slots are rebuilt from it. The
        /// button update runs 0.4 seconds later in either case: a leader gets the ready buttons,
        /// and a player no longer in the team gets the leave-team view.
        /// </summary>
        private void ResetToCurSyncList(bool is_reset = true)
        {
            if (is_reset)
            {
                if (m_showMateSyncList != null && m_showMateSyncList.Count > 0)
                {
                    List<DancePetSlot> _now = InitMateListSlot(m_showMateSyncList);
                    DanceProxy().GetPetCtr().addInForTeam(null, _now, true);
                }
            }
            TimerMgr.Register("waitForResetState", 0.4f, () => {
                if (DanceProxy().IsInTeam)
                {
                    if (DanceProxy().GetPetCtr().isSelfIsHead)
                    {
                        _view.ChangeCreateTeamState(Enum_ButtonState.Ready, true);
                        // For example, a leader left alone after a sync has one pet, so quick join
                        // is disabled.
                        if (DanceProxy().GetPetCtr().curPetNum < 2)
                        {
                            _view.changeQuickJoinState(Enum_ButtonState.Ready, false);
                        }
                        else
                        {
                            _view.changeQuickJoinState(Enum_ButtonState.Ready, true);
                        }
                    }
                }
                else
                {
                    _view.leaveTeam(true);
                }
            });
        }

        /// <summary>
        /// args[0] true means the server still has a show with two mates, so the view restarts on
        /// its timer. Otherwise the proxy is reset and all playback stops.
        /// </summary>
        private bool ShowQueryStartRSP(params object[] args)
        {
            bool isTwoMate = Convert.ToBoolean(args[0]);
            if (isTwoMate)
            {
                _view.ReStartByTime();
            }
            else
            {
                DanceProxy().IsResetToNull(true);
                DanceProxy().StopAll();
            }
            return true;
        }

        /// <summary>
        /// Stops playback and marks the dance as not running, but calls leaveTeam(false), unlike
        /// the other leave paths, which pass true.
        /// </summary>
        private bool ClearTeamProgressRSP(params object[] args)
        {
            DanceProxy().StopAll();
            DanceProxy().isStartDance = false;
            _view.leaveTeam(false);
            return true;
        }

        private bool LeaveRSP(params object[] args)
        {
            DanceProxy().GetPetCtr().RemoveOther();
            DanceProxy().isStartDance = false;
            _view.leaveTeam(true);
            return true;
        }

        /// <summary>
        /// args[0] must be a boxed uint, because the direct cast does not convert other numeric
        /// types. Only the leader acts, and never on the leader's own slot. IsKickOut set here
        /// stays true until OneLeaveTeam handles the other player's leave.
        /// </summary>
        private bool KickOut(params object[] args)
        {
            uint _playerid = (uint)args[0];

            bool is_self_is_head = DanceProxy().GetPetCtr().isSelfIsHead;
            if (is_self_is_head)
            {
                TrainPetData _data = DanceProxy().GetPetCtr().GetPetDataByPlayerID(_playerid);
                if (_data != null && !_data.isHeader)
                {
                    DanceProxy().IsKickOut = true;
                    DanceProxy().OneLeave(_data.player.id, true);
                }
            }
            UpdateInviteData();
            return true;
        }

        /// <summary>
        /// args[0] and args[1] must be boxed ints. CheckResultRSP also calls this method directly
        /// with its summed score.
        /// </summary>
        private bool UpdateTargetScrollToUI(params object[] args)
        {
            int sum_score = (int)args[0];
            int target_score = (int)args[1];
            bool is_anim = Convert.ToBoolean(args[2]);
            _view.InitBottomTargetDatas(sum_score, target_score, is_anim);
            return true;
        }

        /// <summary>
        /// Non-leaders return at once because only the leader has a quick join button to update.
        /// </summary>
        private bool AddOneUpdate(params object[] args) {
            bool is_self_is_head = DanceProxy().GetPetCtr().isSelfIsHead;
            if (!is_self_is_head)
                return true;
            int _count = DanceProxy().GetPetCtr().curPetNum;
            if (_count < 2) {
                _view.changeQuickJoinState(Enum_ButtonState.Ready, false);
            } else {
                _view.changeQuickJoinState(Enum_ButtonState.Ready, true);
            }
            return true;
        }

        /// <summary>
        /// The first entry becomes the leader slot, and a slot is marked as self when its id
        /// matches the local player. For example, a roster [10, 20] with local id 20 gives slot 0
        /// as leader and slot 1 as self. An empty list gives no slots.
        /// </summary>
        private List<DancePetSlot> InitMateListSlot(List<ShowMate> mate_list) {
            List<DancePetSlot> dataForUI = new List<DancePetSlot>();
            for (int i = 0; i < mate_list.Count; i++) {
                DancePetSlot slot = new DancePetSlot();
                slot.player = mate_list[i];
                slot.isHeader = i == 0 ? true : false;
                slot.isSelf = mate_list[i].id == gameproxy().me.playervo.id ? true : false;
                dataForUI.Add(slot);
            }
            return dataForUI;
        }

        /// <summary>
        /// args[0] is the success flag. On success args[1..3] hold the team id, map id and roster,
        /// handled as in SelectMap_Join. On failure the roster is dropped and the team dance
        /// command is closed.
        /// </summary>
        private bool AddInRSP(params object[] args)
        {
            bool isOK = Convert.ToBoolean(args[0]);
            if (isOK == true)
            {
                DebugTool.LogGreen("加入成功!");
                DanceProxy().teamID = (uint)Convert.ToInt32(args[1]);
                int map_id = Convert.ToInt32(args[2]);
                List<ShowMate> mate_list = (List<ShowMate>)args[3];
                m_showMateSyncList = mate_list;
                DanceProxy().IsInTeam = true;
                //删除聊天按钮
                facade.DispatchEvent(new GameEvent(Event_Enum.UI_Chat_HiddenChannelBtn.ToString(), false));
                List<DancePetSlot> _now = InitMateListSlot(mate_list);
                _curSeletMap = DataBase.GetData<ShowMapVO>(map_id.ToString());
                if (_curSeletMap!=null)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Team_ChangeMap.ToString(), false, _curSeletMap));
                }
                resetShowRoomData(map_id);
                DanceProxy().GetPetCtr().addInForTeam(null, _now, false);
                _view.WaitForHeaderStart();
                _view.InitMapName(ConvertDataMgr.GetTextByID(DanceProxy().showRoomData.showMapVo.name.ToString()));
                DanceProxy().IsResetToNull(false);

            }
            else
            {
                m_showMateSyncList = null;
                DebugTool.LogGreen("加入失败!");
                Facade.instance.RemoveCmd(TeamDanceCommond.NAME);
                facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_Leave.ToString(), null));
                facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), true));
            }
            return true;
        }

        /// <summary>
        /// Sends the reduced slot list so that the departed pet is removed, then the leader's quick
        /// join follows the new pet count. For example, two pets dropping to one disables it.
        /// </summary>
        private void oneLeaveDataForUI(List<DancePetSlot> _now, bool is_self_is_head)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.Dance_RemoveOne.ToString(), _now));
            if (is_self_is_head) {
                if (DanceProxy().GetPetCtr().curPetNum < 2) {
                    _view.changeQuickJoinState(Enum_ButtonState.Ready, false);
                } else { 
                    _view.changeQuickJoinState(Enum_ButtonState.Ready, true);
                }
            }
        }

        /// <summary>
        /// args[0] tells whether the leaver is self, and the optional args[1] is the remaining
        /// roster. When that roster is missing, _now stays an empty list and the stored roster is
        /// kept.
        /// </summary>
        private bool OneLeaveTeam(params object[] args)
        {
            bool is_self_leave = Convert.ToBoolean(args[0]);
            List<ShowMate> mateList = null;
            List<DancePetSlot> _now = new List<DancePetSlot>();
            if (args.Length > 1)
            {
                mateList = (List<ShowMate>)args[1];
                _now = InitMateListSlot(mateList);
                m_showMateSyncList = mateList;
            }
            bool is_self_is_head = DanceProxy().GetPetCtr().isSelfIsHead;
            if (is_self_leave == true)
            {
                DanceProxy().IsInTeam = false;
            }
            if (is_self_leave == true)
            {
                // Clears the flag that LeaveTeam sets before it asks to leave, now that the leave
                // has been confirmed.
                DanceProxy().IsSelfLeave = false;
                _view.leaveTeam(true);
            }
            else
            {
                DanceProxy().IsKickOut = false;//踢出时此为true,需手动设回假不然不可重新开始
                if (is_self_is_head == true)
                {
                    oneLeaveDataForUI(_now, is_self_is_head);
                }
            }
            return true;
        }
        private GameProxy gameproxy() {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }
        //离开
        private bool LeaveTeam(params object[] args) {
            DanceProxy().IsSelfLeave = true;
            DanceProxy().isStartDance = false;
            DanceProxy().StopAll();
            DanceProxy().OneLeave(GameProxy.m_PlayerInfo.playervo.id, false);
            DanceProxy().GetPetCtr().RemoveOther();
            facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), true));
            _view.leaveTeam(true);
            return true;
        }

        private bool CreateTeamOK(params object[] args) {
            teamOK(args);
            return true;
        }

        /// <summary>
        /// A non-zero map_id selects the show by map. With map_id 0 a non-zero show_id is looked up
        /// directly, and when both are 0 the room data is left unchanged.
        /// </summary>
        private void resetShowRoomData(int map_id, int show_id = 0) {
            if (map_id == 0) {
                if (show_id != 0) {
                    ShowVO _show = DataBase.GetData<ShowVO>(show_id.ToString());
                    DanceProxy().InitRoomData(_show);
                }
            } else {
                ShowVO _show = DanceProxy().GetShowByMapID(map_id);
                DanceProxy().InitRoomData(_show);
            }
        }
		
		/// <summary>
		/// Music loads only when the stage id changes. Two rounds on stage 3 load once, while a
		/// move to stage 4 loads again, and the callback then starts the background track.
		/// </summary>
		private bool checkPlayBgMusic(int _id) {	
			cur_stage_id = _id;
			if (cur_stage_id != last_stage_id) {
				last_stage_id = cur_stage_id;
				CommonDataMgr.LoadDanceAudio (Enum_BgMusicType.TeamDance, cur_stage_id.ToString(), (param) => {
					BackGroundMusic.instance.PlayBgSound(ResMgr.battleBGMusic, true, 0.3f);
				});
			} 
			return true;
		}

        /// <summary>
        /// Returns true when the roster differs from the pets in place, either in count or in id at
        /// any position. For example, roster [5, 7] against pets [5, 9] returns true at index 1,
        /// and equal lists return false.
        /// </summary>
        private bool checkIsNeedReCheck(List<ShowMate> _mate_list)
        {
            if (_mate_list.Count != DanceProxy().GetPetCtr().curPetNum)
            {
                return true;
            }
            List<TrainPetData> allPetData = DanceProxy().GetPetCtr().GetAllInPetData();
            for (int i = 0; i < _mate_list.Count; ++i)
            {
                if (_mate_list[i].id != allPetData[i].player.id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Round start: args[0] is an id and args[1] the roster. The id is passed to
        /// checkPlayBgMusic and, with map_id 0, to resetShowRoomData as a show id. Pets are rebuilt
        /// only when the roster differs from what is shown.
        /// </summary>
        private bool TotalDanceRSP(params object[] args)
        {
            int map_id = Convert.ToInt32(args[0]);
            List<ShowMate> mate_list = (List<ShowMate>)args[1];
            m_showMateSyncList = mate_list;
            bool _isCheck = checkIsNeedReCheck(mate_list);
            NextCanStart = true;
            if (_isCheck)
            {
                List<DancePetSlot> _now = InitMateListSlot(mate_list);
                DanceProxy().GetPetCtr().addInForTeam(null, _now, false);
                if (NextCanStart)
                {
                    DanceProxy().GetPetCtr().initDog(false);
                }
            }

            checkPlayBgMusic(map_id);
			resetShowRoomData(0, map_id);
            DanceProxy().IsInTeam = true;

            //在跳舞的时候删除掉聊天的按钮
            facade.DispatchEvent(new GameEvent(Event_Enum.UI_Chat_HiddenChannelBtn.ToString(), false));
            // Scores are reset before the local score is set. The leader's quick join goes to
            // Ready1 and disabled, and other players get the center button with text 203.
            if (NextCanStart)
            {
                DanceProxy().GetPetCtr().ResetScoreData();
                bool _isHead = DanceProxy().GetPetCtr().isSelfIsHead;
                DanceProxy().SetSelfScore();
               if (_isHead) {
                    _view.changeQuickJoinState(Enum_ButtonState.Ready1, false);
                } else {
                    _view.ChangeCenterBtn(true, ConvertDataMgr.GetTextByID("203"), false);
                }
                DanceProxy().IsResetToNull(false);
                DanceProxy().isStartDance = true;
                
            }
            else
            {
                DanceProxy().ReStartTeam();
                _view.InitMapName(string.Empty);
            }

            // Pending invites are cleared once the round has started.
            if (inviteProxy() != null && inviteProxy().dataList != null && inviteProxy().dataList.Count > 0) {
                inviteProxy().dataList.Clear();
            }
            return true;
        }

        /// <summary>
        /// args[0] holds the score entries, args[1] and args[2] are flags whose negations become
        /// NextCanStart and curIsWin, and args[3] is a boxed uint show id. Setting challengeType to
        /// FinishEnd here makes the count reply below take the reset branch.
        /// </summary>
        private bool CheckResultRSP(params object[] args)
        {
            List<SNS_SHOW_FINISH_NOTICE.ENTRY> _entry_list = (List<SNS_SHOW_FINISH_NOTICE.ENTRY>)args[0];
            NextCanStart = !Convert.ToBoolean(args[1]);
            DanceProxy().curIsWin = !Convert.ToBoolean(args[2]);
            DanceProxy().challengeType = Enum_challengeType.FinishEnd;
            result_is_end = NextCanStart;
            result_is_win = DanceProxy().curIsWin;
            uint show_id = (uint)args[3];
            resetShowRoomData(0, (int)show_id);

            // The team score is the sum of each entry's total. For example, entries of 300 and 450
            // give 750, shown against finishScore without animation.
            int _sum_score = 0;
            for (int i = 0; i < _entry_list.Count; ++i)
            {
                _sum_score += _entry_list[i].score.total;
            }
            UpdateTargetScrollToUI(_sum_score, DanceProxy().GetPetCtr().finishScore, false);
            DanceProxy().isStartDance = false;//不在跳舞状态
            // The result view is built 0.2 seconds later. A win opens the rank command with the
            // per-player scores. A loss sets the leader's buttons, which are enabled only when
            // NextCanStart is false, or gives other players the center button with text 197.
            TimerMgr.Register("CheckResultRSP", 0.2f, delegate()
            {
				if (DanceProxy().curIsWin) {
					DanceRankDataUI _data = DanceProxy().GetPetCtr().CalculateScoreByPlayer(_entry_list);
					Facade.instance.RegisterCmd(typeof(UI_DanceRankCommand), UI_DanceRankCommand.NAME);
					Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_DanceRank.ToString(), _data));
					if (NextCanStart) {
						_view.readyDanceState(true);
						_view.setTargetState(true);
					} else {
						_view.setTargetState(false);
					}
				} else {
					_view.setTargetState(false);
                    if (DanceProxy().GetPetCtr().isSelfIsHead) {
                        if (!NextCanStart)
                        {
                            _view.changeQuickJoinState(Enum_ButtonState.Ready, true);
                            _view.ChangeCreateTeamState(Enum_ButtonState.Ready, true);
                        }
                        else
                        {
                            _view.changeQuickJoinState(Enum_ButtonState.Ready, false);
                            _view.ChangeCreateTeamState(Enum_ButtonState.Ready, false);
                        }
					} else {
                        _view.ChangeCenterBtn(true, ConvertDataMgr.GetTextByID("197"), false);
					}
				}
                // Requests the challenge count, whose reply GetChallengeCountRsp handles in the
                // FinishEnd branch. The inner timer checks the proxy for null because it runs
                // later.
                new C2S_SNS_SHOW_QUERY_COUNT_REQ().execute();
                DanceProxy().PlayOverOneRound(DanceProxy().curIsWin);
                TimerMgr.Register(string.Empty, 0.2f, delegate()
                {
                    if (DanceProxy() != null)
                    {
                        DanceProxy().IsResetToNull(false);
                    }
                });
            });
            return true;
        }

        /// <summary>
        /// restCount is total minus used. For example, 5 total and 5 used gives 0. The branch taken
        /// depends on the challengeType set by whoever sent the request, and the StartDance and
        /// FinishEnd branches set it back to ShowMap.
        /// </summary>
        private bool GetChallengeCountRsp(params object[] args)
        {
            DanceProxy().challengeCount = Convert.ToInt32(args[0]);
            DanceProxy().totalCount = Convert.ToInt32(args[1]);
            DanceProxy().restCount = DanceProxy().totalCount - DanceProxy().challengeCount;

            // Leaving asks for confirmation with the remaining count. Only on confirm is the leave
            // request sent and the team dance command closed.
            if (DanceProxy().challengeType == Enum_challengeType.LeaveTeam)
            {
                MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("1082", DanceProxy().restCount.ToString()), delegate()
                {
                    C2S_SNS_SHOW_LEAVE_TEAM_REQ req = new C2S_SNS_SHOW_LEAVE_TEAM_REQ();
                    req.execute();
                    //该命令结束
                    Facade.instance.RemoveCmd(TeamDanceCommond.NAME);
                    facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_Leave.ToString(), null));
                    facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), true));
                }, null);
            }
            else if (DanceProxy().challengeType == Enum_challengeType.StartDance)
            {
                DanceProxy().challengeType = Enum_challengeType.ShowMap;
                // With no attempts left the player is told so and removed from team dance.
                // Otherwise the start event is dispatched to ClickStartDance.
                if (DanceProxy().restCount <= 0)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1202"), null);
                    Facade.instance.RemoveCmd(TeamDanceCommond.NAME);
                    facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_Leave.ToString(), null));
                    facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), true));
                }
                else
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Team_ClickStartDance.ToString(), null));
                }
            }
            else if (DanceProxy().challengeType == Enum_challengeType.FinishEnd)
            {
                // The roster is rebuilt unless no attempts remain and the last round either ended
                // or was lost. For example, restCount 0 with result_is_end true calls
                // ResetToCurSyncList(false), which only updates the buttons.
                DanceProxy().challengeType = Enum_challengeType.ShowMap;
                bool _isreset = true;
                if (DanceProxy().restCount <= 0)
                {
                    if (result_is_end||!result_is_win)
                    {
                        _isreset = false;
                    }
                }
                else
                {
                    _isreset = true;
                }
                ResetToCurSyncList(_isreset);
                UpdateInviteData();
            }
            return true;
        }

        /// <summary>
        /// Scores are reset first. Fewer than two pets sends no start request, but the event still
        /// counts as handled.
        /// </summary>
        private bool ClickStartDance(params object[] args)
        {
            DanceProxy().GetPetCtr().ResetScoreData();
            int _count = DanceProxy().GetPetCtr().curPetNum;
            if (_count < 2)
            {
                return true;
            }
            DanceProxy().StartDanceRQST();
            return true;
        }

        /// <summary>
        /// Looked up from the facade on every call rather than cached, so it returns whatever proxy
        /// is registered under the command name at that moment.
        /// </summary>
        private UI_TeamDanceProxy DanceProxy()
        {
            return (UI_TeamDanceProxy)facade.GetProxy(UI_TeamDanceCommand.NAME);
        }
    }
}
