/*
 * Runs the client side of a PVP arena battle. It loads the battle camera and battle UI from asset
 * bundles, places the two pet models, and reacts to the server's prepare, perform and finish sync
 * notices. Each handler is registered on the facade event bus in GameStart and removed in
 * GameOnDestroy, takes its payload from args, and updates the shared BattleProxy. GameUpdate runs
 * a clock that starts once the background audio has loaded. A phase notice that arrives when the
 * clock's value is not accepted by UIHelper.CheckIsInt is held back and started on a later frame
 * whose value is accepted. A per-phase countdown then drives the per-second score jumps, the
 * card-drag states and, after 12 seconds of perform, the upload of the player's score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using proto;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// Scene behaviour for the arena battle. InitData must be called to start loading the camera
    /// and UI, and the sync handlers only run once GameStart has registered them.
    /// </summary>
    public class BattleSceneForPVP : SceneBasic
    {
        private Transform battleSceneTrans;//场景对象
        private Transform leftDog;
        private Transform rightDog;
        /// <summary>
        /// Last phase announced by the server. GetRsp and GameUpdate branch on it to decide which
        /// phase start to run.
        /// </summary>
        public ARENA_BATTLE_SYNC_NOTICE.PHASE curSyncPhase;
        /// <summary>
        /// Counts prepare notices. From the second one on, the gold cup for the previous round's
        /// winner is shown.
        /// </summary>
        int prepare_index = 0;
        
        private GameObject _Canvas;
        private GameObject _battle;
        private UI_Battle ui_battle;
        private GameObject fireEffect;

        /// <summary>
        /// True while the phase countdown in GameUpdate is running. It is set by resetCdTimeForPVP
        /// and cleared when the finish notice arrives.
        /// </summary>
        private bool is_start_cd;
        /// <summary>
        /// Seconds since the countdown was last reset. A value of exactly 0 marks the first counted
        /// frame of a phase.
        /// </summary>
        private float cd_delta_time;
        /// <summary>
        /// Sub-second accumulator, reset to 0 each time it reaches one second.
        /// </summary>
        private float cd_test_time;
        /// <summary>
        /// Whole seconds counted since the countdown was reset, compared against 12 in perform and
        /// against prepareTime in prepare.
        /// </summary>
        private float cd_test_total_time;
        /// <summary>
        /// Set only by the audio-load callback in HideABloading. Until then the clock never
        /// advances and is_int stays false.
        /// </summary>
        private bool is_start_count;
        private float count_time;
        /// <summary>
        /// Whether the last GameUpdate frame's rounded clock value passed UIHelper.CheckIsInt.
        /// Phase starts wait for this.
        /// </summary>
        private bool is_int;
        private double cur_count_time;
        /// <summary>
        /// True when a phase notice arrived on a frame without that tick. GameUpdate then performs
        /// the deferred start on the next tick frame.
        /// </summary>
        private bool is_need_check_time;

        protected override void GameAwake()
        {
            
        }

        /// <summary>
        /// Lets the first prepare notice skip the left-camera move, because waitForSetOppoIdle
        /// already ends on that same move.
        /// </summary>
        private bool is_first_start = true;
        /// <summary>
        /// Entry point for scene setup. Everything camera- and UI-related follows from the LoadUI
        /// coroutine.
        /// </summary>
        public void InitData()
        {
            StartCoroutine(LoadUI());
        }

        /// <summary>
        /// Latest totals reported by the server for self and opponent. Each prepare and finish
        /// notice replaces them, and they may become null if the notice carries none.
        /// </summary>
        private FightScore _selfData = new FightScore();
        private FightScore _oppoData = new FightScore();

        /// <summary>
        /// Must remove exactly the handlers GameStart added, so that no callback can reach this
        /// destroyed scene.
        /// </summary>
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.DragCardToCanReleaseArea.ToString(), DragCardToCanReleaseArea);
            facade.RemoveEvent(Event_Enum.SetDogPos.ToString(), SetDogPos);
            facade.RemoveEvent(Event_Enum.ResetDogRotation.ToString(), ResetDogRotation);
            facade.RemoveEvent(Event_Enum.ShowDogEffect.ToString(), ShowDogEffect);
            facade.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            facade.RemoveEvent(Event_Enum.Arena_Prepare_rsp.ToString(), Arena_Prepare_rsp);
            facade.RemoveEvent(Event_Enum.Arena_Perform_rsp.ToString(), Arena_Perform_rsp);
            facade.RemoveEvent(Event_Enum.Arena_Finish_rsp.ToString(), Arena_Finish_rsp);
            facade.RemoveEvent(Event_Enum.HideUIBattle.ToString(), HideUIBattle);
            facade.RemoveEvent(Event_Enum.Battle_ResetScoreFromServer.ToString(), ResetScoreFromServer);
        }

        /// <summary>
        /// Registers the sync and pet handlers first, then starts the music load whose callback
        /// starts the clock.
        /// </summary>
        protected override void GameStart()
        {
            base.GameStart();
            facade.AddEvent(Event_Enum.DragCardToCanReleaseArea.ToString(), DragCardToCanReleaseArea);
            facade.AddEvent(Event_Enum.SetDogPos.ToString(), SetDogPos);
            facade.AddEvent(Event_Enum.ResetDogRotation.ToString(), ResetDogRotation);
            facade.AddEvent(Event_Enum.ShowDogEffect.ToString(), ShowDogEffect);
            facade.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            facade.AddEvent(Event_Enum.Arena_Prepare_rsp.ToString(), Arena_Prepare_rsp);
            facade.AddEvent(Event_Enum.Arena_Perform_rsp.ToString(), Arena_Perform_rsp);
            facade.AddEvent(Event_Enum.Arena_Finish_rsp.ToString(), Arena_Finish_rsp);
            facade.AddEvent(Event_Enum.HideUIBattle.ToString(), HideUIBattle);
            facade.AddEvent(Event_Enum.Battle_ResetScoreFromServer.ToString(), ResetScoreFromServer);
            HideABloading();
        }

        /// <summary>
        /// Restores the server totals only when the stored self total is above the locally shown
        /// total. For example, server 120 and local 100 resets both pets to the server totals;
        /// server 90 and local 100 changes nothing. is_to_end is not passed here.
        /// </summary>
        private bool ResetScoreFromServer(object[] args)
        {
            if (_selfData != null && _oppoData != null&&_selfData.total>battleProxy().PlayerPetAttr.battleScoreData.newCurTotalScore)
            {
                ResetScore(true, _selfData.total, _oppoData.total);
            }

            return true;
        }

        private bool HideUIBattle(object[] args)
        {
            UIHelper.SetActive(false, ui_battle.gameObject);
            return true;
        }

        /// <summary>
        /// args[0] must be a PREPARE notice. Cards become draggable, the fire is hidden and the
        /// scores are reset to the server totals. GetRsp then either starts the round now or defers
        /// it to GameUpdate.
        /// </summary>
        private bool Arena_Prepare_rsp(object[] args)
        {
            battleProxy().SetCardState = Enum_DragTimeState.Normal;
            if (fireEffect != null)
            {
                UIHelper.SetActive(false, fireEffect.gameObject);
            }

            ARENA_BATTLE_SYNC_NOTICE.PREPARE _rsp = (ARENA_BATTLE_SYNC_NOTICE.PREPARE) args[0];
            curSyncPhase = ARENA_BATTLE_SYNC_NOTICE.PHASE.PREPARE;
            _selfData = _rsp.self;
            _oppoData = _rsp.oppo;
            if (_selfData != null && _oppoData != null)
            {
                ResetScore(true, _selfData.total, _oppoData.total, true);
            }

            GetRsp();
            // A deferred start leaves the line paused; GameUpdate sends the matching unpause when
            // the tick arrives.
            if (is_need_check_time)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(),
                    true, battleProxy().prepareTime));
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(),
                    false, battleProxy().prepareTime));
            }

            if (!is_first_start)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(),
                    Enum_BattleCameraType.LeftQuickly,
                    battleProxy().posL, battleProxy().posR, false, battleProxy().GetCameraArgs()));
            }

            is_first_start = false;

            facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideBottom.ToString(), true));
            facade.DispatchEvent(new GameEvent(Event_Enum.StartOneRound.ToString(),
                battleProxy().curRoundNum, battleProxy().totalRoundNum));
            // On the first prepare prepare_index is 0, so no cup is shown; from the second notice
            // on, _rsp.is_winner decides the cup for the round just played.
            if (prepare_index > 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ShowGoldCup.ToString(), _rsp.is_winner));
            }

            prepare_index++;
            return true;
        }

        /// <summary>
        /// Does nothing unless is_reset is true. It then overwrites both pets' displayed totals and
        /// broadcasts ResetScore with is_to_end.
        /// </summary>
        void ResetScore(bool is_reset = false, int left_score = 0, int right_score = 0, bool is_to_end = false)
        {
            if (is_reset)
            {
                battleProxy().PlayerPetAttr.battleScoreData.newCurTotalScore = left_score;
                battleProxy().EnemyPetAttr.battleScoreData.newCurTotalScore = right_score;
                facade.DispatchEvent(new GameEvent(Event_Enum.ResetScore.ToString(), is_to_end));
            }
        }

        /// <summary>
        /// Starts the current phase only on a frame where is_int holds, and restarts the countdown
        /// with it running. Otherwise it flags a deferred start and zeroes the countdown in the
        /// stopped state. is_int comes from the previous GameUpdate frame, so before the music has
        /// loaded every notice is deferred.
        /// </summary>
        void GetRsp()
        {
            if (is_int)
            {
                if (curSyncPhase == ARENA_BATTLE_SYNC_NOTICE.PHASE.PREPARE)
                {
                    ReadyToPrepare();
                }
                else if (curSyncPhase == ARENA_BATTLE_SYNC_NOTICE.PHASE.PERFORM)
                {
                    ReadyToPerform();
                }

                resetCdTimeForPVP();
            }
            else
            {
                is_need_check_time = true;
                resetCdTimeForPVP(false);
            }
        }

        /// <summary>
        /// Effects are fetched with the round number before it is incremented, so round n uses n
        /// and the counter then moves to n + 1 before the round UI refreshes.
        /// </summary>
        void ReadyToPrepare()
        {
            int[] _effects = battleProxy().GetRandomEffect(battleProxy().curRoundNum);
            battleProxy().curRoundNum++;
            facade.DispatchEvent(new GameEvent(Event_Enum.Battle_UpdateRoundUI.ToString()));
            if (_effects != null)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Battle_SetEffectToBottomUI.ToString(), _effects));
            }
        }

        void ReadyToPerform()
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.StartPlayActionGroup.ToString()));
        }

        /// <summary>
        /// args[0] must be a PERFORM notice. Errors while building the action groups are only
        /// logged, so the phase still starts. The value 12 sent with the line pause matches the
        /// 12-second perform countdown in GameUpdate.
        /// </summary>
        private bool Arena_Perform_rsp(object[] args)
        {
            Debug.LogWarning("----------------------------------------接收到播放动作协议回包-------------------------------------------------");
            if (fireEffect != null)
            {
                UIHelper.SetActive(true, fireEffect.gameObject);
            }

            curSyncPhase = ARENA_BATTLE_SYNC_NOTICE.PHASE.PERFORM;
            ARENA_BATTLE_SYNC_NOTICE.PERFORM _rsp = (ARENA_BATTLE_SYNC_NOTICE.PERFORM) args[0];

            try
            {
                battleProxy().GetCurActionGroups(_rsp.self, _rsp.oppo);
            }
            catch (Exception e)
            {
                DebugTool.LogError(e.Message);
            }


            GetRsp();
            // Set after GetRsp so cards stay locked for the whole perform phase, whether it
            // started now or was deferred.
            battleProxy().SetCardState = Enum_DragTimeState.OutTime;
            if (is_need_check_time)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(),
                    true, 12));
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(),
                    false, 12));
            }

            facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(),
                                      Enum_BattleCameraType.MiddleQuickly,
                                      battleProxy().posL, battleProxy().posR, false, battleProxy().GetCameraArgs(false)));
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideBottom.ToString(), false));
            return true;
        }

        /// <summary>
        /// args[0] must be a FINISH notice. The arena grade is stored before the result coroutine
        /// reads it. The first entry of result_list chooses the cup, and stopping the countdown
        /// here ends the per-second score jumps.
        /// </summary>
        private bool Arena_Finish_rsp(object[] args)
        {
            curSyncPhase = ARENA_BATTLE_SYNC_NOTICE.PHASE.SETTLE;
            ARENA_BATTLE_SYNC_NOTICE.FINISH _rewardRsp = (ARENA_BATTLE_SYNC_NOTICE.FINISH) args[0];
            gameproxy().me.playervo.arena_grade = _rewardRsp.grade;

            _selfData = _rewardRsp.self;
            _oppoData = _rewardRsp.oppo;
            if (_selfData != null && _oppoData != null)
            {
                ResetScore(true, _selfData.total, _oppoData.total, true);
            }

            bool _reuslt = _rewardRsp.result_list[0];
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowGoldCup.ToString(), _reuslt));
            facade.DispatchEvent(new GameEvent(Event_Enum.BattleOver.ToString()));
            StartCoroutine(waitForShowResult(_rewardRsp));
            is_start_cd = false;
            return true;
        }

        /// <summary>
        /// args[1] names which pet was created. The model is looked up as a direct child of the
        /// scene root by that name, so battleSceneTrans must already be set by delayToPlayBattling.
        /// </summary>
        bool CreatePetOver(object[] args)
        {
            string _key = args[1].ToString();
            if (_key.Equals(CMD_Enum.BattlePet_mine.ToString()))
            {
                leftDog = battleSceneTrans.FindChild(CMD_Enum.BattlePet_mine.ToString());
                leftDog.transform.position = battleProxy().posL;
            }
            else if (_key.Equals(CMD_Enum.BattlePet_enemy.ToString()))
            {
                rightDog = battleSceneTrans.FindChild(CMD_Enum.BattlePet_enemy.ToString());
                rightDog.transform.position = battleProxy().posR;
            }

            return true;
        }


        /// <summary>
        /// args[0] selects the side and args[1] is the effect data. The effect id comes from that
        /// side's pet, but the tag ids are read from the player's score data for both sides.
        /// </summary>
        bool ShowDogEffect(object[] args)
        {
            bool _IsLeft = Convert.ToBoolean(args[0]);
            DogBattleData _data = (DogBattleData) args[1];
            GameObject _hand;
            GameObject _hand2;
            string _eId = string.Empty;
            GameObject _parent;
            if (_IsLeft)
            {
                _eId = battleProxy().PlayerPetAttr.petAttr.id.ToString();
                _parent = leftDog.gameObject;
            }
            else
            {
                _eId = battleProxy().EnemyPetAttr.petAttr.id.ToString();
                _parent = rightDog.gameObject;
            }
            int[] _randomTagIds = battleProxy().PlayerPetAttr.battleScoreData.petTagIds;

            battleProxy().m_battleMgr.GetHand(_IsLeft, _eId, _parent, out _hand, out _hand2);
            battleProxy().m_battleMgr.CreateDogEffect(_IsLeft, _data, _parent, _hand, _hand2, _randomTagIds);

            return true;
        }

        /// <summary>
        /// Turns the chosen pet to a 180-degree yaw. The right pet is only touched through
        /// rightDog.gameObject, so rightDog must already be assigned.
        /// </summary>
        bool ResetDogRotation(object[] args)
        {
            bool _IsLeft = Convert.ToBoolean(args[0]);
            if (_IsLeft)
            {
                leftDog.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                leftDog.transform.eulerAngles = new Vector3(0f, 180f, 0f);
            }
            else
            {
                if (rightDog.gameObject != null)
                {
                    rightDog.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                    rightDog.transform.eulerAngles = new Vector3(0f, 180f, 0f);
                }
            }

            return true;
        }

        /// <summary>
        /// args[0] and args[1] are the left and right positions. The right pet is only moved when
        /// the battle type is not Single.
        /// </summary>
        bool SetDogPos(object[] args)
        {
            Vector3 _Lpos = (Vector3) args[0];
            Vector3 _Rpos = (Vector3) args[1];

            if (leftDog != null&&leftDog.gameObject!=null)
            {
                leftDog.position = _Lpos;
                leftDog.transform.eulerAngles = new Vector3(0f, 180f, 0f);
            }

            if (gameproxy().curBattleType != Enum_BattleType.Single )
            {
                if(rightDog != null&&rightDog.gameObject!=null)
                {
                    rightDog.position = _Rpos;
                    rightDog.transform.eulerAngles = new Vector3(0f, 180f, 0f);
                }
            }

            return true;
        }

        GameProxy gameproxy()
        {
            return (GameProxy) facade.GetProxy(GameCommand.NAME);
        }

        /// <summary>
        /// Returns null when BattleCommand is not registered. Every caller here dereferences the
        /// result directly, so the command must be registered for the whole life of the scene.
        /// </summary>
        BattleProxy battleProxy()
        {
            if (Facade.instance.HasCmd(BattleCommand.NAME))
            {
                return (BattleProxy) Facade.instance.GetProxy(BattleCommand.NAME);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// ResetPos runs first so the camera controller is initialised with current posL/posR. The
        /// intro sequence then starts.
        /// </summary>
        public void initCamera()
        {
            battleProxy().ResetPos();
            Camera.main.gameObject.AddComponent<BattleCamera>();
            battleProxy().battleCameraCtr = Camera.main.gameObject.gameObject.AddComponent<BattleCameraCtr>();
            battleProxy().battleCameraCtr.initData(battleProxy().posL, battleProxy().posR, gameproxy().curBattleType);

            StartCoroutine(waitForSetOppoIdle());
        }

        /// <summary>
        /// Intro timeline: after 2.5 s the camera swings right, 0.2 s later the opponent plays its
        /// idle, after 2 s more the camera returns left, and after another 0.2 s
        /// BattleReadyStartOver fires, about 4.9 s in all.
        /// </summary>
        IEnumerator waitForSetOppoIdle()
        {
            yield return new WaitForSeconds(2.5f);
            facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(),
                Enum_BattleCameraType.RightQuickly,
                battleProxy().posL, battleProxy().posR, false, battleProxy().GetEnemyCameraArgs(true)));
            yield return new WaitForSeconds(0.2f);

            facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(),
                new DogBattleData(4, CMD_Enum.BattlePet_enemy.ToString()),
                false));
            yield return new WaitForSeconds(2f);
            facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(),
                Enum_BattleCameraType.LeftQuickly,
                battleProxy().posL, battleProxy().posR, false, battleProxy().GetCameraArgs()));
            yield return new WaitForSeconds(0.2f);
            facade.DispatchEvent(new GameEvent(Event_Enum.BattleReadyStartOver.ToString()));
        }

        private bool PlayOverOneAction(object[] args)
        {
            return true;
        }

        /// <summary>
        /// Called from LoadUI after UI_Battle has been created, so ui_battle is normally already
        /// set here and is only shown again. If it were null, _battle would have to hold the UI
        /// object.
        /// </summary>
        IEnumerator delayToPlayBattling()
        {
            battleSceneTrans = transform;

            _Canvas = GameObject.Find("Canvas");
            // Yielding a non-instruction value only waits one frame before the null check.
            yield return _Canvas;

            if (_Canvas != null)
            {
                if (ui_battle == null)
                {
                    ui_battle = _battle.addCompTo<UI_Battle>();
                }

                ui_battle.Show();
                yield return 1;
                facade.DispatchEvent(new GameEvent(Event_Enum.InitBattleDogModels.ToString(),
                    battleSceneTrans.gameObject));
            }

            // The fire effect is searched for after 4 s, presumably once the pet models exist.
            // While it is missing, the perform and prepare handlers simply skip it.
            yield return new WaitForSeconds(4f);
            fireEffect = GameObject.Find("E_Fire");
            if (fireEffect != null)
            {
                UIHelper.SetActive(false, fireEffect.gameObject);
            }
        }

        /// <summary>
        /// Locks cards to Ready, then loads the dance audio for the player's arena grade. Only the
        /// load callback starts background music and the GameUpdate clock.
        /// </summary>
        void HideABloading()
        {
            StartCoroutine(waitForStart());
            CommonDataMgr.LoadDanceAudio(Enum_BgMusicType.PVP, gameproxy().me.playervo.arena_grade.ToString(),
                (AudioClip clip) =>
                {
                    BackGroundMusic.instance.PlayBgSound(ResMgr.battleBGMusic, true);
                    is_start_count = true;
                });
        }

        IEnumerator waitForStart()
        {
            battleProxy().SetCardState = Enum_DragTimeState.Ready;
            yield return new WaitForSeconds(2f);
        }

        /// <summary>
        /// Ignored while there are no release slots. args are the dropped card data, the slot index
        /// (which must be within PlayerCanReleaseDogList) and the effect type. Floating action
        /// items are removed, the slot is rewritten and regrouped, the list is sent to the server,
        /// and the group's special effect is spawned.
        /// </summary>
        private bool DragCardToCanReleaseArea(object[] args)
        {
            if (battleProxy().PlayerCanReleaseDogList.Count == 0)
            {
                return true;
            }

            ActionItemData _data = (ActionItemData) args[0];
            int _index = Convert.ToInt32(args[1]);
            Enum_FunEffectType _type = (Enum_FunEffectType) args[2];
            UI_BattleActionItem[] items = UIHelper.FindComsInDirectChilren<UI_BattleActionItem>(GameConfig.CANVAS.transform);
            if (items != null && items.Length > 0)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    GameObject.Destroy(items[i].gameObject);
                }
            }

            battleProxy().PlayerCanReleaseDogList[_index].funType = _type;
            battleProxy().PlayerCanReleaseDogList[_index].ResetDogData(_data.petMotion, _data.curLevel);
            battleProxy().PlayerCanReleaseDogList = CommonDataMgr.UpdateGroup(battleProxy().PlayerCanReleaseDogList);
            battleProxy().SetCardListToServer();
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowCardTypeEffectToUI.ToString(),
                battleProxy().PlayerCanReleaseDogList, false, true, _index));
            int _dogPos;
            List<DogBattleData> _bDatas =
                battleProxy()
                    .GetGroupDatas(
                        battleProxy().PlayerCanReleaseDogList, _index,
                        out _dogPos);
            battleProxy().CreateSpecialEffect(_bDatas, _dogPos);
            return true;
        }

        /// <summary>
        /// Opens the result UI, waits 1 s before the bottom bar fly-out, then 1.3 s more before
        /// filling the result data. ShowCalculate therefore fires about 2.3 s after the finish
        /// notice.
        /// </summary>
        private IEnumerator waitForShowResult(ARENA_BATTLE_SYNC_NOTICE.FINISH finish_data)
        {
            facade.RegisterCmd(typeof(UI_BattleResultCommand), UI_BattleResultCommand.NAME);
            facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_BattleResult.ToString()));
            float wait_time = 1.3f;
            yield return new WaitForSeconds(1f);
            ui_battle.PlayFlyBottom();
            yield return new WaitForSeconds(wait_time);
            bool _reuslt = finish_data.result_list[0];
            int _cur_grade = finish_data.grade;
            int _total_medal = finish_data.score;
            battleProxy().CheckBattleResult(_reuslt);
            battleProxy()
                .InitBattleResultData(battleProxy().curBattleResult, finish_data.result_list, _cur_grade, _total_medal);
            battleProxy().battleResultData.InitResultDatas(finish_data.reward_list, gameproxy().me.playervo, true);
            battleProxy().battleResultData.InitResultScoreList(battleProxy().PlayerPetAttr.battleScoreData.GetCurScoreList(),
                battleProxy().EnemyPetAttr.battleScoreData.GetCurScoreList());
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowCalculate.ToString()));
        }

        /// <summary>
        /// Three stages per frame: advance the clock, run any deferred phase start on a tick frame,
        /// then advance the phase countdown.
        /// </summary>
        protected override void GameUpdate()
        {
            if (is_start_count)
            {
                count_time += Time.deltaTime;
                // The clock is rounded to one decimal by formatting and parsing. For example, 2.96
                // s becomes "3.0" and then 3.0.
                cur_count_time = Convert.ToDouble((Convert.ToDouble(count_time)).ToString("0.0"));
                is_int = UIHelper.CheckIsInt(cur_count_time);
            }

            if (is_start_count)
            {
                // Performs the start GetRsp deferred: the countdown restarts running, cards take
                // the phase's state, and the line is unpaused with the phase length.
                if (is_need_check_time)
                {
                    if (is_int)
                    {
                        resetCdTimeForPVP();
                        is_need_check_time = false;
                        if (curSyncPhase == ARENA_BATTLE_SYNC_NOTICE.PHASE.PREPARE)
                        {
                            battleProxy().SetCardState = Enum_DragTimeState.Normal;
                            ReadyToPrepare();
                            facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(),
                                false, battleProxy().prepareTime));
                        }
                        else if (curSyncPhase == ARENA_BATTLE_SYNC_NOTICE.PHASE.PERFORM)
                        {
                            battleProxy().SetCardState = Enum_DragTimeState.OutTime;
                            ReadyToPerform();
                            facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(),
                                false, 12));
                        }
                    }
                }
            }

            if (is_start_cd)
            {
                // Fires one jump on the first counted frame of perform, while cd_delta_time is
                // still 0, before any time has been added.
                if (curSyncPhase == ARENA_BATTLE_SYNC_NOTICE.PHASE.PERFORM && cd_delta_time == 0)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.JumpScoreBySecond.ToString()));
                }

                cd_delta_time += Time.deltaTime;
                cd_test_time += Time.deltaTime;
                // Locks cards shortly before prepare ends. For example, with a prepareTime of 10,
                // cards become OutTime while cd_delta_time is between 9.7 and 9.8 s.
                if (curSyncPhase == ARENA_BATTLE_SYNC_NOTICE.PHASE.PREPARE &&
                    cd_delta_time >= (battleProxy().prepareTime - 0.3) &&
                    cd_delta_time <= (battleProxy().prepareTime - 0.2f))
                {
                    battleProxy().SetCardState = Enum_DragTimeState.OutTime;
                }
                if (cd_test_time >= 1f)
                {
                    cd_test_time = 0;
                    cd_test_total_time++;
                    if (curSyncPhase == ARENA_BATTLE_SYNC_NOTICE.PHASE.PERFORM)
                    {
                        // The whole-second count reaches 1 to 11 here, giving 11 more jumps on top
                        // of the first-frame jump, so 12 jumps in all before the round-end step.
                        if (cd_test_total_time >= 0 && cd_test_total_time < 12)
                        {
                            facade.DispatchEvent(new GameEvent(Event_Enum.JumpScoreBySecond.ToString()));
                        }

                        else if (cd_test_total_time == 12)
                        {
                            // At second 12, cards are locked, equipment score is jumped, the line
                            // is paused, and the player's current score list is uploaded.
                            battleProxy().SetCardState = Enum_DragTimeState.OutTime;
                            facade.DispatchEvent(new GameEvent(Event_Enum.JumpEquipScoreByRoundEnd.ToString()));
                            facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(),
                                true, 12));
                            C2S_ARENA_SET_SCORE_rqst _req = new C2S_ARENA_SET_SCORE_rqst();

                            FightScore _score = battleProxy().PlayerPetAttr.battleScoreData.GetCurScoreList();
                            _req.execute(new C2S_ARENA_SET_SCORE_rqst.ArenaSetScoreRepData()
                                {arena_score = _score});
                        }
                    }
                    else if (curSyncPhase == ARENA_BATTLE_SYNC_NOTICE.PHASE.PREPARE)
                    {
                        cd_test_time += Time.deltaTime;
                        if (cd_test_time >= (battleProxy().prepareTime - 0.3) &&
                            cd_test_time <= (battleProxy().prepareTime - 0.2f))
                        {
                            battleProxy().SetCardState = Enum_DragTimeState.OutTime;
                        }

                        else if (cd_test_total_time == battleProxy().prepareTime)
                        {
                            battleProxy().SetCardState = Enum_DragTimeState.Normal;
                            facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(),
                                true, battleProxy().prepareTime));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes all three countdown counters. is_start chooses whether the countdown runs now or
        /// waits for a deferred start.
        /// </summary>
        void resetCdTimeForPVP(bool is_start = true)
        {
            cd_delta_time = 0;
            cd_test_time = 0;
            cd_test_total_time = 0;
            is_start_cd = is_start;
        }
        #region LoadABLoadUI

        /// <summary>
        /// Order matters. The UI camera and canvas come first, then the battle camera prefab, whose
        /// load triggers initCamera only if the asset was found, then UI_Battle under the canvas,
        /// and finally delayToPlayBattling, which needs ui_battle and _battle.
        /// </summary>
        IEnumerator LoadUI()
        {
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();
            yield return BundleKit.NeedUI_camera();
            _Canvas = GameConfig.CANVAS.gameObject;

            yield return AssetBundleManager.CoroutineLoadAsset(ui_bundle, "BattleCamera", typeof(GameObject),
                (AssetBundleOP request) =>
                {
                    GameObject asset = request.GetAsset<GameObject>();
                    if (asset != null)
                    {
                        Camera _battleCamera = UGUItools.CreateCompByPrefab(asset, null).GetComponent<Camera>();
                        initCamera();
                    }
                });

            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_Battle",
                (GameObject obj) =>
                {
                    ui_battle = UGUItools.createCompByPrefab<UI_Battle>(obj, _Canvas);
                    _battle = ui_battle.gameObject;
                    ui_battle.Show();
                }), string.Empty);

            yield return StartCoroutine(delayToPlayBattling());
        }
        #endregion
    }
}
