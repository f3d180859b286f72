/*
 * Runs a PVP challenge battle scene. It loads the camera and battle UI from the ui bundle and
 * subscribes its handlers to facade events. It then drives rounds in which random cards fly in one
 * per pass until the battle proxy reports no further fly index. When flying stops, the scene plays
 * special-effect groups, plays matched action groups through UpdateCard, offers a card removal
 * while steps remain, or starts settlement through CheckIsNeedShowResult. Settlement is one-shot:
 * waitForShowResult checks the result and sends the finish request with the arena score, and
 * ToFinishRsp or ChallengePVP_Pass then open the calculation view. Every handler added in
 * GameStart is removed in GameOnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Debug = UnityEngine.Debug;
using proto;
using AssetBundles;

namespace melbeVo
{
    /// <summary>
    /// Scene controller for one PVP challenge battle, overriding SceneBasic's GameAwake, GameStart,
    /// GameUpdate and GameOnDestroy hooks and running its flow as coroutines.
    /// </summary>
    public class BattleSceneForPVPChallenge : SceneBasic
    {

        #region 属性
        /// <summary>
        /// Set to this component's own transform in delayToPlayBattling; InitBattleDogsData
        /// searches it for the player's pet, so it is null until that coroutine passes its first
        /// frame.
        /// </summary>
        Transform battleSceneTrans;
        /// <summary>
        /// Transform of the player's pet, assigned by CreatePetOver or InitBattleDogsData;
        /// ShowDogEffect and ResetDogRotation need it set, while SetDogPos checks it first.
        /// </summary>
        Transform leftDog;
        /// <summary>
        /// Mirrors the last value given to pauseGame; PauseBattle reads it to choose
        /// Time.timeScale.
        /// </summary>
        bool isPause;
        /// <summary>
        /// Set when ChallengePVP_Pass arrives; WifiOn reacts to a lost connection only while this
        /// is still false.
        /// </summary>
        bool isGotResult = false;
        /// <summary>
        /// Config row for the current battle layer; EnqueueBgMusic reads its backGoundMusic range.
        /// </summary>
        PVPChallengeVO _pvpChallengeVO;

        /// <summary>
        /// Pause panel, built on the first PauseBattle from leaveBattleGO and destroyed in
        /// GameOnDestroy.
        /// </summary>
        private UI_LeaveBattle ui_leaveBattle;
        private GameObject m_CanvasDown;
        private GameObject _Canvas;
        private GameObject _battle;           //关卡打怪界面
        /// <summary>
        /// Main battle UI; created in LoadUI, then replaced by delayToPlayBattling with a UI_Battle
        /// component added to _battle.
        /// </summary>
        private UI_Battle ui_battle;

        /// <summary>
        /// Target tips component, created once by inittargetTips and reinitialised on each
        /// ShowBattleTargetTips.
        /// </summary>
        private UI_PVPChallengeTargetTips ui_battleTargetTips;

        /// <summary>
        /// Scene object named E_Fire; hidden after the dogs are set up and between rounds, shown
        /// while action groups play.
        /// </summary>
        private GameObject fireEffect;
        #endregion 属性

        /// <summary>
        /// Looks up the challenge config whose key is the current battle layer as a string, e.g.
        /// layer 3 reads key "3".
        /// </summary>
        protected override void GameAwake()
        {
            _pvpChallengeVO = DataBase.GetData<PVPChallengeVO>(gameproxy().curBattleLayer.ToString());
        }

        /// <summary>
        /// Unsubscribes each handler added in GameStart so the facade stops calling into this
        /// destroyed object, drops the cached prefabs, destroys the pause panel and unregisters
        /// both named timers.
        /// </summary>
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.SetDogPos.ToString(), SetDogPos);
            facade.RemoveEvent(Event_Enum.ResetDogRotation.ToString(), ResetDogRotation);
            facade.RemoveEvent(Event_Enum.ShowDogEffect.ToString(), ShowDogEffect);
            facade.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            facade.RemoveEvent(Event_Enum.HideUIBattle.ToString(), HideUIBattle);
            facade.RemoveEvent(NetBuffer.Net.Event.Enum_NetEvent.DataNotConnect.ToString(), WifiOn);
            //挑战页面结算相关
            facade.RemoveEvent(Event_Enum.ChallengePVP_Pass.ToString(), ChallengePVP_Pass);
            facade.RemoveEvent(Event_Enum.ChallengePVP_ClickRemoveBtn.ToString(), ChallengePVP_RemoveCardData);
            facade.RemoveEvent(Event_Enum.ChallengePVP_RandomFlyCard.ToString(), ChallengePVP_RandomFlyCard);
            facade.RemoveEvent(Event_Enum.ChallengePVP_ToFinishRsp.ToString(), ToFinishRsp);
            facade.RemoveEvent(Event_Enum.PauseBattle.ToString(), PauseBattle);
            //点击快速离开结算
            facade.RemoveEvent(Event_Enum.ChallengePVP_Over.ToString(), ChallengePVP_Over);
            leaveBattleGO = null;
            battleTargetTips = null;
            if (ui_leaveBattle != null)
            {
                Destroy(ui_leaveBattle.gameObject);
            }
            TimerMgr.UnRegister("EnqueueBgMusic");
            TimerMgr.UnRegister("CheckIsNeedShowResult");
        }

        /// <summary>
        /// LoadUI runs synchronously only up to its first yield, so every subscription below is in
        /// place before the camera, UI and card flow it starts can raise events.
        /// </summary>
        protected override void GameStart()
        {
            base.GameStart();
            StartCoroutine(LoadUI());
            facade.AddEvent(Event_Enum.SetDogPos.ToString(), SetDogPos);
            facade.AddEvent(Event_Enum.ResetDogRotation.ToString(), ResetDogRotation);
            facade.AddEvent(Event_Enum.ShowDogEffect.ToString(), ShowDogEffect);
            facade.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);

            //挑战页面结算相关
            facade.AddEvent(Event_Enum.ChallengePVP_Pass.ToString(), ChallengePVP_Pass);
            facade.AddEvent(Event_Enum.HideUIBattle.ToString(), HideUIBattle);
            facade.AddEvent(Event_Enum.ChallengePVP_ClickRemoveBtn.ToString(), ChallengePVP_RemoveCardData);
            facade.AddEvent(Event_Enum.ChallengePVP_RandomFlyCard.ToString(), ChallengePVP_RandomFlyCard);
            facade.AddEvent(Event_Enum.ChallengePVP_ToFinishRsp.ToString(), ToFinishRsp);
            facade.AddEvent(NetBuffer.Net.Event.Enum_NetEvent.DataNotConnect.ToString(), WifiOn);
            facade.AddEvent(Event_Enum.PauseBattle.ToString(), PauseBattle);
            //点击快速离开结算
            facade.AddEvent(Event_Enum.ChallengePVP_Over.ToString(), ChallengePVP_Over);

            HideABloading();
        }

        /// <summary>
        /// 点击快速离开，需要做的操作
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool ChallengePVP_Over(params object[] args)
        {
            // Ignored once CheckIsNeedShowResult has set toEnd, since settlement is already under
            // way.
            if (toEnd)
            {
                return true;
            }
            // Setting IsQuickToEnd makes randomFlyAction stop at its next check and keeps it from
            // scheduling another pass.
            battleProxy().IsQuickToEnd = true;
            StopCoroutine("randomFlyAction");
            is_can_start_play = false;
            // waitForShowResult guards itself with isToGetResult, so starting it here cannot send
            // the finish request twice even if the result timer also starts it.
            StartCoroutine(waitForShowResult());
            return true;
        }

        /// <summary>
        /// 暂停
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool PauseBattle(params object[] args)
        {
            if (m_CanvasDown == null)
            {
                m_CanvasDown = UGUItools.RootCanvasGo_DOWN;
            }
            // args[0] is true to pause and show the leave panel, false to resume and hide it.
            bool is_active = Convert.ToBoolean(args[0]);
            if (ui_leaveBattle == null)
            {
                // The first pause builds the panel under the lower root canvas from the prefab
                // LoadUI cached in leaveBattleGO, so that prefab has to be loaded by then.
                ui_leaveBattle = UGUItools.createCompByPrefab<UI_LeaveBattle>(leaveBattleGO, m_CanvasDown.gameObject, true);
                _battle = ui_battle.gameObject;
            }
            pauseGame(is_active);

            UIHelper.SetActive(is_active, ui_leaveBattle.gameObject);
            // pauseGame has just copied is_active into isPause; time scale 0 freezes every
            // WaitForSeconds in the card flow, and randomFlyAction returns early while it is 0.
            if (isPause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }

            return true;
        }

        private bool WifiOn(params object[] args)
        {
            // Only between sending the finish request and receiving its result does a lost
            // connection send the player back to the challenge state; earlier disconnects are
            // ignored here.
            if (isStartGetResult && !isGotResult)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.BackFromBattle.ToString(), Enum_BackToState.ChallengePVP, false));
            }
            return true;
        }

        private bool HideUIBattle(params object[] args)
        {
            UIHelper.SetActive(false, ui_battle.gameObject);
            return true;
        }

        /// <summary>
        /// 挑战结算
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool ChallengePVP_Pass(params object[] args)
        {
            // Marks the result as received so WifiOn stops reacting, then opens the calculation
            // view.
            isGotResult = true;
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowCalculate.ToString(), null));
            return true;
        }

        private bool ChallengePVP_RemoveCardData(params object[] args)
        {
            // args[0] goes to ResetCanReleaseData and also sets how many shift records are built;
            // e.g. 3 builds 2→3, 1→2, 0→1, highest index first, so each card moves into the slot
            // after it.
            int _num = Convert.ToInt32(args[0]);
            battleProxy().ResetCanReleaseData(true, _num, null);

            List<RemoveCardData> _remove_vo_list = new List<RemoveCardData>();
            for (int i = _num; i > 0; i--)
            {
                RemoveCardData _data = new RemoveCardData();
                _data.fromIndex = i - 1;
                _data.toIndex = i;
                _remove_vo_list.Add(_data);
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_RemoveCardUI.ToString(), _num, _remove_vo_list));
            // Each remove click uses one step and the UI is sent the new count; once it reaches 0,
            // randomFlyAction settles instead of offering another removal.
            curStepNum--;
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_UpdateRemoveNum.ToString(), curStepNum));

            return true;
        }

        private bool ChallengePVP_RandomFlyCard(params object[] args)
        {
            // Starts a new fly chain; randomFlyAction restarts itself while the proxy reports a
            // fly index.
            StartCoroutine(randomFlyAction());
            return true;
        }
        #region 界面内容相关

        /// <summary>
        /// 创建宠物的回调
        /// </summary>
        /// <param name="args"></param>
        private bool CreatePetOver(params object[] args)
        {
            // args[1] names which pet was created; only the player's pet is kept, taking args[0]
            // as its GameObject and placing it at the proxy's left position.
            string _index = args[1].ToString();
            if (_index.Equals(CMD_Enum.BattlePet_mine.ToString()))
            {
                GameObject _obj = (GameObject)args[0];
                leftDog = _obj.transform;
                leftDog.transform.position = battleProxy().posL;
            }
            return true;
        }

        /// <summary>
        /// 播放狗狗技能特效
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool ShowDogEffect(params object[] args)
        {
            // Effects always play on the player's pet, using its pet id as the hand lookup key and
            // its tag ids; GetHand returns the two hand objects through out parameters that
            // CreateDogEffect then uses.
            bool is_from_pvp = Convert.ToBoolean(args[0]);
            DogBattleData _dog_data = (DogBattleData)args[1];
            GameObject left_hand, right_hand;
            GameObject _play_obj;
            string _key = string.Empty;
            _key = battleProxy().PlayerPetAttr.petAttr.id.ToString();
            _play_obj = leftDog.gameObject;

            int[] _opt_set = battleProxy().PlayerPetAttr.battleScoreData.petTagIds;
            battleProxy().m_battleMgr.GetHand(is_from_pvp, _key, _play_obj, out left_hand, out right_hand);
            battleProxy().m_battleMgr.CreateDogEffect(is_from_pvp, _dog_data, _play_obj, left_hand, right_hand, _opt_set);
            return true;
        }


        /// <summary>
        /// Records the pause state and, unless audio is told to ignore time scale, pauses or
        /// resumes the background music and all effect sounds to match.
        /// </summary>
        void pauseGame(bool is_pause, bool is_audio_ignore_timescale = false)
        {
            if (m_CanvasDown == null)
            {
                m_CanvasDown = UGUItools.RootCanvasGo_DOWN;
            }
            isPause = is_pause;

            if (!is_audio_ignore_timescale)
            {
                BackGroundMusic.instance.PauseBgSound(isPause);
                BackGroundMusic.PauseEffectAllSound(isPause);
            }
        }


        /// <summary>
        /// 恢复扮演的正方向
        /// </summary>
        /// <param name="args"></param>
        private bool ResetDogRotation(params object[] args)
        {
            // args[0] picks the side; only true (the left, player pet) is handled, setting a
            // 180-degree yaw, and false does nothing.
            bool is_left = Convert.ToBoolean(args[0]);
            if (is_left)
            {
                leftDog.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                leftDog.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            return true;
        }

        private bool SetDogPos(params object[] args)
        {
            // args[0] must be a boxed Vector3; the move is skipped while the pet is unassigned,
            // and the 180-degree yaw is reapplied after each move.
            Vector3 _vec = (Vector3)args[0];
            if (leftDog != null && leftDog.gameObject != null)
            {
                leftDog.position = _vec;
                leftDog.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            return true;
        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        /// <summary>
        /// Returns null when no battle command is registered; the callers below dereference it
        /// directly, so they need the battle command to exist for the whole scene.
        /// </summary>
        BattleProxy battleProxy()
        {
            if (Facade.instance.HasCmd(BattleCommand.NAME))
            {
                return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
            }
            else
                return null;
        }
        /// <summary>
        /// Adds a BattleCameraCtr to the main camera, seeds it with both battle positions and the
        /// battle type, then requests a quick pan to the left side; LoadUI calls this after
        /// instantiating the BattleCamera prefab.
        /// </summary>
        public void initCamera()
        {
            battleProxy().ResetPos();
            battleProxy().battleCameraCtr = Camera.main.gameObject.AddComponent<BattleCameraCtr>();
            battleProxy().battleCameraCtr.initData(battleProxy().posL, battleProxy().posR, gameproxy().curBattleType);
            facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(), Enum_BattleCameraType.LeftQuickly, battleProxy().posL, battleProxy().posR, battleProxy().GetCameraArgs(true)));
        }

        #endregion 界面内容相关

        bool InitBattleDogsData(params object[] args)
        {
            // leftDog becomes null when the scene transform has no child named after
            // BattlePet_mine.
            leftDog = battleSceneTrans.FindChild(CMD_Enum.BattlePet_mine.ToString());
            return true;
        }

        #region 界面控制

        /// <summary>
        /// Waits a frame, rebuilds the battle UI on _battle and asks for the dog models under this
        /// transform, then after four seconds finds the pet and hides the fire effect.
        /// </summary>
        IEnumerator delayToPlayBattling()
        {
            yield return 1;
            battleSceneTrans = transform;
            // _Canvas is set by LoadUI before this coroutine starts, so this branch runs whenever
            // the canvas exists.
            if (_Canvas != null)
            {
                ui_battle = UGUItools.addCompTo<UI_Battle>(_battle, null, true);
                ui_battle.Show();
                yield return 1;
                facade.DispatchEvent(new GameEvent(Event_Enum.InitBattleDogModels.ToString(), battleSceneTrans.gameObject));
            }
            yield return new WaitForSeconds(4f);
            InitBattleDogsData();
            fireEffect = GameObject.Find("E_Fire");
            if (fireEffect != null)
            {
                UIHelper.SetActive(false, fireEffect.gameObject);
            }
        }

        /// <summary>
        /// Clearing the cached clip makes the first EnqueueBgMusic use current index 0, so the
        /// whole configured range is queued.
        /// </summary>
        private void HideABloading()
        {
            ResMgr.battleBGMusic = null;
        }

        /// <summary>
        /// Playlist of track names as number strings, refilled from the config range when it runs
        /// empty.
        /// </summary>
        private Queue<string> musicQueue = new Queue<string>();
        private void EnqueueBgMusic()
        {

            // _index is the number in the current clip's name, 0 when none is set. With range
            // "1-4" and current track 2, an empty queue is filled with 1, 3 and 4, then 2 is
            // appended, so the current track comes last.
            int _index = ResMgr.battleBGMusic == null ? 0 : Convert.ToInt32(ResMgr.battleBGMusic.name);
            if (musicQueue == null || musicQueue.Count == 0)
            {
                int[] btpArray = UIHelper.StringToTArray<int>(_pvpChallengeVO.backGoundMusic, '-');
                for (int i = btpArray[0]; i < btpArray[1] + 1; i++)
                {
                    if (i != _index)
                    {
                        musicQueue.Enqueue(i.ToString());
                    }
                }
            }
            // The track that was playing is appended on every call, not only on refill, so it
            // rejoins the back of the rotation.
            if (_index != 0)
            {
                musicQueue.Enqueue(_index.ToString());
            }

            CommonDataMgr.LoadDanceAudio(Enum_BgMusicType.PVPChallenge, musicQueue.Dequeue(), delegate (AudioClip clip)
            {
                    // Loading is asynchronous, so the scene and a visible battle UI are checked
                    // again; playback and rescheduling happen only while the battle UI is active.
                    if (this != null && ui_battle != null && ui_battle.gameObject.activeInHierarchy)
                    {
                        BackGroundMusic.instance.PlayBgSound(ResMgr.battleBGMusic, true, 0.5f);

                        // Unregistering first keeps a single timer under this name; it calls
                        // EnqueueBgMusic again after an interval of 120 in TimerMgr's units.
                        TimerMgr.UnRegister("EnqueueBgMusic");
                        TimerMgr.Register("EnqueueBgMusic", 120, delegate
                        {
                            if (this != null)
                            {
                                EnqueueBgMusic();
                            }
                        }, null, null, -1);
                    }
            });
        }

        /// <summary>
        /// 等待开始
        /// </summary>
        /// <returns></returns>
        IEnumerator waitForStart()
        {
            // Shows the target tips, gives them three seconds, then runs card initialisation
            // before this coroutine finishes.
            ShowBattleTargetTips();
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(waitForInit());
        }

        /// <summary>
        /// 等待卡牌初始化
        /// </summary>
        /// <returns></returns>
        IEnumerator waitForInit()
        {
            // Cards are put in the Ready drag state before the ready-start event fires.
            battleProxy().SetCardState = Enum_DragTimeState.Ready;
            yield return new WaitForSeconds(0.5f);
            facade.DispatchEvent(new GameEvent(Event_Enum.BattleReadyStartOver.ToString(), null));

            curStepNum = battleProxy().m_challengeData.totalStepNum;
            facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(), Enum_BattleCameraType.LeftQuickly, battleProxy().posL, battleProxy().posR,false, battleProxy().GetCameraArgs(true)));
            yield return new WaitForSeconds(0.3f);

            // totalStepNum is the number of remove steps the player gets;
            // ChallengePVP_RemoveCardData counts curStepNum down from it.
            totalStepNum = battleProxy().m_challengeData.totalStepNum;
            curStepNum = totalStepNum;

            ui_battle.InitCardData();
            yield return new WaitForSeconds(1f); //卡牌从上到下飞到位的时间
            // Waits only for the first pass; later passes are started by randomFlyAction without
            // being awaited.
            yield return StartCoroutine(randomFlyAction()); //监听随机生成卡牌的数据
        }


        int _flyaction_index = 0;
        IEnumerator randomFlyAction()
        {
            // A pause or a quick finish ends the chain here; no later pass is scheduled, so flying
            // resumes only through another ChallengePVP_RandomFlyCard event.
            if (Time.timeScale == 0 || battleProxy().IsQuickToEnd)
            {
                yield break;
            }
            _flyaction_index += 1;
            int cur_fly_index = 0;
            // While the proxy yields a free fly index, one random action card flies to it and the
            // coroutine restarts itself after 0.2 seconds, so cards fly one per pass until no
            // index is left.
            bool is_can_fly = battleProxy().GetCurFlyIndex(out cur_fly_index);
            if (is_can_fly)
            {
                ActionItemData _data = battleProxy().myActionsMgr.RandomOneActionForChallenge();
                FunEffectData _fun_data = new FunEffectData();
                Enum_FunEffectType _fun_type = battleProxy().m_challengeData.RandomFunEffectType();
                // A zero function type means a plain card; any other type wraps the same action
                // data so the card carries that effect.
                if (_fun_type == 0)
                {
                    _fun_data = null;
                }
                else
                {
                    _fun_data.funType = _fun_type;
                    _fun_data.actionData = _data;
                }
                facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_FlyOneCard.ToString(), _data, cur_fly_index, _fun_data));
                yield return new WaitForSeconds(0.2f);

                bool is_has_group = battleProxy().CheckIsHasGroup();
                // Whenever a card completes a group, the UI is told to highlight the releasable
                // dogs.
                if (is_has_group)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.ShowCardTypeEffectToUI.ToString(), battleProxy().PlayerCanReleaseDogList, false, true, 0));
                }

                if (!battleProxy().IsQuickToEnd)
                {
                    StartCoroutine(randomFlyAction());
                }
            }
            else
            {
                // Filling is done: refresh the releasable list, highlight groups, then choose
                // between special effects, playing groups, offering a removal or settling.
                facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_UpdataCanReleaseCardList.ToString(), null));
                #region 在飞完卡牌后处理特效以及移除

                bool is_has_group = battleProxy().CheckIsHasGroup();

                yield return new WaitForSeconds(0.1f);
                facade.DispatchEvent(new GameEvent(Event_Enum.ShowCardTypeEffectToUI.ToString(), battleProxy().PlayerCanReleaseDogList, false, true, 0));
                yield return new WaitForSeconds(0.9f);

                battleProxy().DebugToolCardList();
                List<List<DogBattleData>> _dog_datas = new List<List<DogBattleData>>();//是否有技能队列狗狗
                // _dog_datas holds one list per special-effect group; the first dog of each list
                // supplies its group type, card index and effect timing.
                bool is_has_special_effect = battleProxy().CheckHasSpecialEffect(out _dog_datas);
                if (is_has_special_effect)
                {
                    //播放技能特效
                    if (_dog_datas != null && _dog_datas.Count > 0)
                    {
                        float wait_time = 0;
                        for (int i = 0; i < _dog_datas.Count; i++)
                        {
                            SpecialEffectVO _vo = DataBase.GetData<SpecialEffectVO>(((int)_dog_datas[i][0].groupFunType).ToString());
                            // Each group's time is the larger of its two effect times, and
                            // wait_time keeps the largest over all groups.
                            float _time = _vo.EffectTime1 > _vo.effectTime2 ? _vo.EffectTime1 : _vo.effectTime2;
                            wait_time = wait_time < _time ? _time : wait_time;

                            List<DogBattleData> _dog_list = _dog_datas[i];
                            // Group effects start together, each in its own coroutine, rather than
                            // one after another.
                            StartCoroutine(CheckSpecialEffect(_dog_list, _dog_list[0].cardIndex, _dog_list[0].groupFunType));
                        }

                        // One second is added to the longest effect, or one second is used if
                        // every time is 0; e.g. groups of 1.5 and 2.0 seconds wait 3.0.
                        wait_time = wait_time == 0 ? 1 : wait_time + 1f;
                        yield return new WaitForSeconds(wait_time);
                        battleProxy().DebugToolCardList();
                        List<RemoveCardData> _remove_datas = battleProxy().GetRemoveCardDatasByGroup();
                        if (!battleProxy().IsQuickToEnd)
                        {
                            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_RemoveCardUI.ToString(), 0, _remove_datas, false));
                        }
                        // Removal animation time grows with the number of removed cards: 4
                        // removals wait (4 + 1) * 0.2 = 1.0 second.
                        float _wait_time = (_remove_datas.Count + 1) * 0.2f;
                        yield return new WaitForSeconds(_wait_time);
                    }
                }
                else if (!is_can_start_play)
                {
                    // Reached only when no group round is playing; is_can_start_play is set by
                    // UpdateCard and cleared by resetCdTimeForSingle, ChallengePVP_Over and the
                    // result timer.
                    if (is_has_group)
                    {
                        m_removeCardList.Clear();
                        removeIDs.Clear();
                        int group_count = 0;
                        // GetRemoveCardList refills both lists and reports how many groups there
                        // are; removeIDs is later sent with ChallengePVP_RemoveAllGroupCards.
                        m_removeCardList = battleProxy().GetRemoveCardList(out removeIDs, out group_count);

                        // Two seconds per grouped dog: 3 dogs in 1 group give playTime 6 and
                        // UpdateCard(8), which plays actions for 7 seconds, waits 1 more, then
                        // ends the round.
                        playTime = m_removeCardList.Count * 2;
                        if (!battleProxy().IsQuickToEnd)
                        {
                            StartCoroutine(UpdateCard(playTime + 1 + group_count));
                        }
                        else
                        {
                            yield break;
                        }
                    }
                    else
                    {
                        // With no group, a removal is offered while steps remain; at zero steps
                        // settlement begins.
                        if (curStepNum > 0)
                        {
                            if (!battleProxy().IsQuickToEnd)
                            {
                                facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_ShowRemove.ToString(), null));
                            }
                            else
                            {
                                yield break;
                            }
                        }
                        else
                        {
                            DebugTool.LogGreen("该结算了！");
                            CheckIsNeedShowResult();
                        }
                    }
                }
                #endregion 在飞完卡牌后处理特效以及移除
            }
        }
        int check_special_effect_index = 0;
        IEnumerator CheckSpecialEffect(List<DogBattleData> _dog_datas, int _index, Enum_FunEffectType _fun_type)
        {
            // After a short delay the effect plays; only Angel groups with permutation type
            // AllGroup or Other score through GetFunGroupScore before the dogs' data is reset.
            yield return new WaitForSeconds(0.05f);
            check_special_effect_index += 1;
            facade.DispatchEvent(new GameEvent(Event_Enum.Battle_PlaySpecialEffect.ToString(), _dog_datas, _index));
            if (_dog_datas[0].permutationType == Enum_FunEffectPermutationType.AllGroup || _dog_datas[0].permutationType == Enum_FunEffectPermutationType.Other)
            {
                if (_dog_datas[0].groupFunType == Enum_FunEffectType.Angel)
                {
                    battleProxy().GetFunGroupScore(_index, _dog_datas[0].groupNum);
                }
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ResetDogDatas.ToString(), _dog_datas, _index));
        }

        void GetArenaScore()
        {
            // Called just before arenaScore.total is read for the finish request.
            battleProxy().PlayerPetAttr.SetArenaScore(null);
        }
        /// <summary>
        /// True once the finish request has been sent; WifiOn reads it.
        /// </summary>
        bool isStartGetResult = false;
        bool ToFinishRsp(params object[] args)
        {
            // Builds result data from the current battle result, then replaces its drops with the
            // reward list in args[0] before the calculation view opens.
            battleProxy().InitBattleResultData(battleProxy().curBattleResult, null, 1, 100);
            List<Res> _res_list = (List<Res>)args[0];
            battleProxy().battleResultData.dropDatas = ConvertDataMgr.Res2DropData(_res_list);

            facade.DispatchEvent(new GameEvent(Event_Enum.ShowCalculate.ToString(), null));
            return true;
        }

        #endregion 界面控制

        /// <summary>
        /// Never assigned in this class, so waitForShowResult dispatches BattleOver and checks the
        /// battle result rather than stopping the dance train.
        /// </summary>
        bool is_for_test = false;
        /// <summary>
        /// One-shot guard: the first waitForShowResult sets it and every later call does nothing.
        /// </summary>
        bool isToGetResult = false;

        IEnumerator waitForShowResult()
        {
            if (!isToGetResult)
            {
                if (is_for_test)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Dance_StopTrain.ToString(), CMD_Enum.BattlePet_mine.ToString()));
                }
                if (!is_for_test)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.BattleOver.ToString(), null));
                }
                // Set before the first yield, so a second start in the same frame is already
                // blocked.
                isToGetResult = true;
                float wait_time = 1;
                ui_battle.PlayFlyBottom();
                //为结算而挂的command
                facade.RegisterCmd(typeof(UI_BattleResultCommand), UI_BattleResultCommand.NAME);
                facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_BattleResult.ToString()));
                yield return new WaitForSeconds(wait_time);

                #region 判断成功与失败

                if (!is_for_test)
                {
                    battleProxy().CheckBattleResult();
                }
                #endregion 判断成功与失败

                #region 发送挑战结算
                GetArenaScore();
                DebugTool.LogGreen("" + battleProxy().PlayerPetAttr.arenaScore.total);
                // Only result F counts as a loss; any other result is sent as a win with the pet's
                // total arena score.
                new C2S_CHALLENGE_FINISH_REQ().execute(new C2S_CHALLENGE_FINISH_REQ.ChallengeFinishData() { isWin = (battleProxy().curBattleResult == Battle_Result.F ? false : true), score = battleProxy().PlayerPetAttr.arenaScore.total });
                isStartGetResult = true;
                #endregion 发送挑战结算
            }
        }

        protected override void GameUpdate()
        {

        }

        /// <summary>
        /// Starts the group actions for the dogs in m_removeCardList and shows the fire effect
        /// while they play.
        /// </summary>
        private void playActionGroup()
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_StartPlayGroupActions.ToString(), m_removeCardList));
            if (fireEffect != null)
            {
                UIHelper.SetActive(true, fireEffect.gameObject);
            }
        }

        /// <summary>
        /// Seconds of action playback for the current round; 12 only until the first round sets it,
        /// and reset to 0 when a round ends.
        /// </summary>
        public int playTime = 12;
        List<DogBattleData> m_removeCardList = new List<DogBattleData>();
        List<int> removeIDs = new List<int>();
        /// <summary>
        /// Ends a group round: clears the play flag and group list, hides the fire again if steps
        /// remain, otherwise begins settlement.
        /// </summary>
        private void ToTimeToEndOneRound()
        {
            resetCdTimeForSingle();
            m_removeCardList.Clear();
            if (curStepNum > 0)
            {
                if (fireEffect != null)
                {
                    UIHelper.SetActive(false, fireEffect.gameObject);
                }
            }
            else
            {
                CheckIsNeedShowResult();
            }
        }

        /// <summary>
        /// Set when settlement starts; turns ChallengePVP_Over into a no-op.
        /// </summary>
        private bool toEnd = false;
        private bool is_can_start_play = false;
        /// <summary>
        /// 检测是否需要结算
        /// </summary>
        private void CheckIsNeedShowResult()
        {
            DebugTool.LogGreen("CheckIsNeedShowResult()::");
            // Polls at a TimerMgr interval of 1 until nothing can fly and no group is left, then
            // starts waitForShowResult; isToGetResult keeps any repeat start from settling twice.
            toEnd = true;
            TimerMgr.Register("CheckIsNeedShowResult", 1, delegate
            {
                int cur_fly_index = 0;
                bool is_can_fly = battleProxy().GetCurFlyIndex(out cur_fly_index);
                bool is_has_group = battleProxy().CheckIsHasGroup();
                if (!is_can_fly && !is_has_group)
                {
                    is_can_start_play = false;
                    StartCoroutine(waitForShowResult());
                }
            }, null, null, -1);
        }

        IEnumerator UpdateCard(float play_time = 0)
        {
            // play_time includes one extra second, so the actions get play_time - 1 seconds.
            float play_action_time = play_time - 1;//消除action时间
            is_can_start_play = true;
            playActionGroup();
            yield return new WaitForSeconds(play_action_time);
            facade.DispatchEvent(new GameEvent(Event_Enum.JumpEquipScoreByRoundEnd.ToString(), null));
            yield return new WaitForSeconds(1);
            ToTimeToEndOneRound();
            // Round cleanup runs before the group cards leave the UI; the removal data is fetched
            // after one more yield.
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_RemoveAllGroupCards.ToString(), removeIDs));

            yield return new WaitForSeconds(0);
            List<RemoveCardData> remove_card_list = battleProxy().GetRemoveCardDatasByGroup();
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_RemoveCardUI.ToString(), 0, remove_card_list, false));
        }

        /// <summary>
        /// Remove steps: the total comes from the challenge data, and the current count drops by
        /// one per remove click.
        /// </summary>
        int totalStepNum;
        int curStepNum;

        private void resetCdTimeForSingle()
        {
            is_can_start_play = false;
            playTime = 0;
        }


        /// <summary>
        /// Tips prefab, preloaded by LoadUI; if still null, ShowBattleTargetTips loads it from the
        /// ui bundle on demand.
        /// </summary>
        GameObject battleTargetTips;
        void ShowBattleTargetTips()
        {
            if (battleTargetTips == null)
            {
                CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_PVPChallengeTargetTips", delegate (GameObject obj)
                {
                    battleTargetTips = obj;
                    inittargetTips();
                });
            }
            else
            {
                inittargetTips();
            }
        }

        void inittargetTips()
        {
            // The tips panel is created once under the main canvas; later calls only reinitialise
            // it.
            if (ui_battleTargetTips == null)
            {
                ui_battleTargetTips = UGUItools.createCompByPrefab<UI_PVPChallengeTargetTips>(battleTargetTips, _Canvas, true);
            }
            ui_battleTargetTips.InitData();
        }

        /// <summary>
        /// Leave-panel prefab, loaded last by LoadUI; PauseBattle builds the pause panel from it.
        /// </summary>
        GameObject leaveBattleGO;
        IEnumerator LoadUI()
        {
            // Loads in a fixed order: UI camera, battle camera and its setup, battle UI and its
            // music, tips prefab; then starts the pre-battle flow and waits for
            // delayToPlayBattling before loading the leave panel.
            string _bundle_name = Enum_Bundle.ui_bundle.ToString();
            //创建camera
            yield return BundleKit.NeedUI_camera();

            _Canvas = GameConfig.CANVAS.gameObject;

            // If the BattleCamera asset is missing, initCamera is skipped.
            yield return AssetBundleManager.CoroutineLoadAsset(_bundle_name, "BattleCamera", typeof(GameObject), delegate (AssetBundleOP request)
            {
                GameObject _camera_asset = request.GetAsset<GameObject>();
                if (_camera_asset != null)
                {
                    UGUItools.CreateCompByPrefab(_camera_asset, null, true);
                    initCamera();
                }
            });
            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(_bundle_name, "UI_Battle", delegate (GameObject obj)
            {
                ui_battle = UGUItools.createCompByPrefab<UI_Battle>(obj, _Canvas.gameObject, true);
                _battle = ui_battle.gameObject;
                ui_battle.Show();

                EnqueueBgMusic();

            }));

            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(_bundle_name, "UI_PVPChallengeTargetTips", delegate (GameObject obj)
            {
                battleTargetTips = obj;
            }));

            // waitForStart is not awaited, so the tips countdown and card setup run alongside
            // delayToPlayBattling's model setup.
            StartCoroutine(waitForStart());
            yield return StartCoroutine(delayToPlayBattling());

            // The leave-panel prefab becomes available only after delayToPlayBattling has finished
            // its four-second wait.
            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(_bundle_name, "UI_LeaveBattle", delegate (GameObject obj)
            {
                leaveBattleGO = obj;
            }));
        }
    }

    /// <summary>
    /// Pair of slot indexes sent with ChallengePVP_RemoveCardUI; ChallengePVP_RemoveCardData fills
    /// toIndex as fromIndex + 1.
    /// </summary>
    public class RemoveCardData : IData
    {
        public int fromIndex;
        public int toIndex;
    }
}
