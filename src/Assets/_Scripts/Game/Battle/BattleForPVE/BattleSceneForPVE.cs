/*
 * Runs a single-player battle scene from loading to result. GameStart subscribes handlers to
 * facade events, which GameOnDestroy removes again. It also starts LoadUI, which loads the camera
 * and UI prefabs and then runs the intro chain delayToPlayBattling, waitForStart and
 * checkIsCanStart. GameUpdate drives a per-round countdown from flags and timers shared with those
 * coroutines and with card-drag handlers. When the countdown runs out, ToTimeToEndOneRound either
 * starts the next round or calls ToEnd. ToEnd shows the result and, for stages, sends a pass
 * request whose response (Stage_Pass_Rsp) or network error (WifiOn) finishes the flow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using proto;
using melbeVo;
using NetBuffer.Net.Event;
using AssetBundles;

namespace melbeVo
{
    public class BattleSceneForPVE : SceneBasic
    {
        #region field
        /// <summary>
        /// Cached in GameAwake; pveToServer reads the stage id and boss flag from this copy, so it
        /// still works after gameproxy().curSelectStageItemData has been cleared elsewhere.
        /// </summary>
        private StageItemData stageItemData;
        /// <summary>
        /// 根节点
        /// </summary>
        private Transform battleSceneTrans;
        /// <summary>
        /// Active dogs found by child name in InitBattleDogsData or set in CreatePetOver;
        /// ShowDogEffect and ResetDogRotation use them without null checks, so those events must
        /// not arrive before one of those has run.
        /// </summary>
        private Transform leftDog;
        private Transform rightDog;
        /// <summary>
        /// Set only through pauseGame; GameUpdate turns it into Time.timeScale every frame, so
        /// writing timeScale directly elsewhere would be overwritten on the next frame.
        /// </summary>
        private bool isPause;
        /// <summary>
        /// Set when the stage-pass response arrives; WifiOn ignores network errors once this is
        /// true.
        /// </summary>
        private bool isGotResult;
        private Enum_BackToState _state;

        /// <summary>
        /// Back-row dogs, placed at the proxy's posMineL/posMineR positions and restored there by
        /// SetDogPos.
        /// </summary>
        private Transform leftBackDog, rightBackDog;
        private GameObject m_CanvasDown;

        private GameObject _Canvas;
        private GameObject _battle;
        //UI
        private UI_Battle ui_battle;
        private UI_LeaveBattle ui_leaveBattle;

        private UI_BattleTargetTips ui_battleTargetTips;


        /// <summary>
        /// 火焰（支线7（第7关）有使用）
        /// </summary>
        private GameObject fireEffect;

        /// <summary>
        /// 打牌区是否满（是否可战斗）
        /// </summary>
        private bool m_isDragFull;

        /// <summary>
        /// 开始计算
        /// </summary>
        private bool isStartGetResult;

        /// <summary>
        /// Together with is_can_cd, gates the countdown in GameUpdate; both must be true for the
        /// timers to advance.
        /// </summary>
        private bool is_start_cd;
        /// <summary>
        /// Seconds elapsed in the current round; compared with cd_total_time in timed mode and with
        /// 13 in untimed mode.
        /// </summary>
        private float cd_delta_time;
        /// <summary>
        /// Round length in timed mode: the first 12 whole seconds are the drag phase and the
        /// remaining 12 are the play phase.
        /// </summary>
        private float cd_total_time = 24f;
        private bool is_can_cd = true;
        /// <summary>
        /// Sub-second accumulator reset each time it reaches 1, so cd_test_total_time counts whole
        /// seconds.
        /// </summary>
        private float cd_test_time;
        private float cd_test_total_time;
        /// <summary>
        /// Turned on in the music-load callback in HideABloading, so count_time only starts once
        /// background music is playing.
        /// </summary>
        private bool is_start_count;
        private float count_time;
        private double cur_count_time;
        /// <summary>
        /// Result of UIHelper.CheckIsInt on the rounded count; checkIsCanStart starts the countdown
        /// only while this is true.
        /// </summary>
        private bool is_int;
        /// <summary>
        /// Set when checkIsCanStart was called while is_int was false, so GameUpdate retries the
        /// start on a later frame when is_int becomes true.
        /// </summary>
        private bool is_need_check_time;
        /// <summary>
        /// Untimed mode only: the countdown in GameUpdate runs only after checkIsCanStart has seen
        /// a full play area.
        /// </summary>
        private bool is_can_start_play;

        /// <summary>
        /// 敌方共派出龙数
        /// </summary>
        private int totalRoundNum;

        private BattleResultData battleResultData;
        /// <summary>
        /// Prefab loaded last in LoadUI; PauseBattle instantiates UI_LeaveBattle from it lazily and
        /// does nothing until it exists.
        /// </summary>
        private GameObject leaveBattleGO;
        private GameObject battleTargetTips;
        /// <summary>
        /// Background volume used after the intro; HideABloading lowers it to 0.3 for the story
        /// guide, and it is restored when the story or battle ends.
        /// </summary>
        private float bg_volume = 0.5f;
        #endregion

        #region 事件
        protected override void GameAwake()
        {
            // Captured at Awake because later code sets curSelectStageItemData to null before the
            // server request is built.
            stageItemData = gameproxy().curSelectStageItemData;
        }

        protected override void GameOnDestroy()
        {
            // Unregisters exactly the handlers added in GameStart, so events fired after the scene
            // is gone do not reach a destroyed object.
            base.facade.RemoveEvent(Event_Enum.DragCardToCanReleaseArea.ToString(), DragCardToCanReleaseArea);
            base.facade.RemoveEvent(Event_Enum.SetDogPos.ToString(), SetDogPos);
            base.facade.RemoveEvent(Event_Enum.ResetDogRotation.ToString(), ResetDogRotation);
            base.facade.RemoveEvent(Event_Enum.PauseBattle.ToString(), PauseBattle);
            base.facade.RemoveEvent(Event_Enum.ShowDogEffect.ToString(), ShowDogEffect);
            base.facade.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            base.facade.RemoveEvent(Event_Enum.Stage_Pass_Rsp.ToString(), Stage_Pass_Rsp);
            base.facade.RemoveEvent(Event_Enum.Arena_Robot_Finish_rsp.ToString(), Arena_Robot_Finish_rsp);
            base.facade.RemoveEvent(Event_Enum.HideUIBattle.ToString(), HideUIBattle);
            base.facade.RemoveEvent(Event_Enum.BackFromBattle.ToString(), BackFromBattle);
            base.facade.RemoveEvent(Event_Enum.Battle_HideGroupTips.ToString(), Battle_HideGroupTips);
            base.facade.RemoveEvent(Event_Enum.Battle_UpdateGraphical.ToString(), UpdateGraphical);
            base.facade.RemoveEvent(Enum_NetEvent.NetError.ToString(), WifiOn);
            base.facade.RemoveEvent(Event_Enum.Story1_DanceStart.ToString(), Story1_DanceStart);
            base.facade.RemoveEvent(Event_Enum.StageDialog_Over.ToString(), StageDialog_Over);
            base.facade.RemoveEvent(Event_Enum.StageDialog_DialogMark_Rsp.ToString(), StageDialog_DialogMark_Rsp);
            base.facade.RemoveEvent(Event_Enum.Battle_ClickSkipStory1.ToString(), Battle_ClickSkipStory1);

            leaveBattleGO = null;
            battleTargetTips = null;
            if (ui_leaveBattle != null)
            {
                GameObject.Destroy(ui_leaveBattle.gameObject);
            }
            // Resets static state on GameProxy so the next scene does not inherit the robot-PVP or
            // story-guide mode.
            GameProxy.PvpType = Enum_PvpType.None;
            GameProxy.IsStoryGuide = false;
        }
        #endregion

        /// <summary>
        /// Skips the story battle. isSkip makes a later Story1_DanceStart return early, and
        /// clearing the three countdown flags stops GameUpdate from advancing or ending rounds.
        /// </summary>
        private bool Battle_ClickSkipStory1(object[] args)
        {
            battleProxy().isSkip = true;
            base.facade.DispatchEvent(new GameEvent(Event_Enum.BattleOver.ToString(), null));
            is_can_cd = false;
            is_start_cd = false;
            is_can_start_play = false;
            gameproxy().curSelectStageItemData = null;
            GameProxy.IsStoryGuide = false;
            UIHelper.SetActive(false, ui_battle.gameObject);
            BackGroundMusic.instance.SetVol(bg_volume);
            return true;
        }

        protected override void GameStart()
        {
            base.GameStart();
            // LoadUI runs as a coroutine, so the event handlers below are registered before any UI
            // or dog exists; handlers that use ui_battle or the dogs depend on events arriving
            // only after loading.
            StartCoroutine(LoadUI());
            base.facade.AddEvent(Event_Enum.DragCardToCanReleaseArea.ToString(), DragCardToCanReleaseArea);
            base.facade.AddEvent(Event_Enum.SetDogPos.ToString(), SetDogPos);
            base.facade.AddEvent(Event_Enum.ResetDogRotation.ToString(), ResetDogRotation);
            base.facade.AddEvent(Event_Enum.PauseBattle.ToString(), PauseBattle);
            base.facade.AddEvent(Event_Enum.ShowDogEffect.ToString(), ShowDogEffect);
            base.facade.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            base.facade.AddEvent(Event_Enum.Stage_Pass_Rsp.ToString(), Stage_Pass_Rsp);
            base.facade.AddEvent(Event_Enum.Arena_Robot_Finish_rsp.ToString(), Arena_Robot_Finish_rsp);
            base.facade.AddEvent(Event_Enum.HideUIBattle.ToString(), HideUIBattle);
            base.facade.AddEvent(Event_Enum.BackFromBattle.ToString(), BackFromBattle);
            base.facade.AddEvent(Event_Enum.Battle_HideGroupTips.ToString(), Battle_HideGroupTips);
            base.facade.AddEvent(Event_Enum.Battle_UpdateGraphical.ToString(), UpdateGraphical);
            base.facade.AddEvent(Enum_NetEvent.NetError.ToString(), WifiOn);
            base.facade.AddEvent(Event_Enum.Story1_DanceStart.ToString(), Story1_DanceStart);
            base.facade.AddEvent(Event_Enum.StageDialog_Over.ToString(), StageDialog_Over);
            base.facade.AddEvent(Event_Enum.StageDialog_DialogMark_Rsp.ToString(), StageDialog_DialogMark_Rsp);
            base.facade.AddEvent(Event_Enum.Battle_ClickSkipStory1.ToString(), Battle_ClickSkipStory1);

            // Starts background music; its load callback also starts the count that
            // checkIsCanStart waits on.
            HideABloading();
        }

        private bool UpdateGraphical(object[] args)
        {
            ui_battle.UpdateGraphicalNum();
            return true;
        }

        /// <summary>
        /// Handles network errors. After pveToServer has sent the pass request and no response has
        /// arrived yet, it leaves the battle, returning to the match screen for robot PVP and to
        /// the stage screen otherwise. Before the request is sent, the error is ignored.
        /// </summary>
        private bool WifiOn(object[] args)
        {
            if (isStartGetResult)
            {
                if (!isGotResult)
                {
                    if (GameProxy.PvpType == Enum_PvpType.Robot)
                    {
                        _state = Enum_BackToState.Match;
                    }
                    else
                    {
                        _state = Enum_BackToState.Stage;
                    }
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.BackFromBattle.ToString(),
                        _state, false));
                }
            }
            else
            {
                //连接超时
            }
            return true;
        }

        /// <summary>
        /// Deactivates the whole scene object; since GameUpdate is driven by this component, the
        /// countdown stops with it.
        /// </summary>
        private bool BackFromBattle(object[] args)
        {
            UIHelper.SetActive(false, gameObject);
            return true;
        }

        private bool HideUIBattle(object[] args)
        {
            UIHelper.SetActive(false, ui_battle.gameObject);
            return true;
        }

        /// <summary>
        /// Robot-arena result. args are the reward list, the own medal value and the enemy medal
        /// value. The proxy's result data is built from them plus both sides' score lists before
        /// the result screen is requested.
        /// </summary>
        private bool Arena_Robot_Finish_rsp(object[] args)
        {
            List<proto.Res> reward = (List<proto.Res>)args[0];
            int self_medal = (int)args[1];
            int enemy_medal = (int)args[2];
            battleProxy().InitBattleResultData(battleProxy().curBattleResult, battleProxy().selfGoldCup, self_medal, enemy_medal);
            battleProxy().battleResultData.InitResultDatas(reward, gameproxy().me.playervo, true);
            battleProxy().battleResultData.InitResultScoreList(battleProxy().PlayerPetAttr.battleScoreData.GetCurScoreList(), battleProxy().EnemyPetAttr.battleScoreData.GetCurScoreList());
            base.facade.DispatchEvent(new GameEvent(Event_Enum.ShowCalculate.ToString(), null));
            gameproxy().curSelectStageItemData = null;
            return true;
        }

        /// <summary>
        /// Stage-pass response with args player, normal rewards and first-clear rewards.
        /// First-clear rewards are flagged and placed ahead of the normal drops; for example, 2
        /// first-clear items and 3 drops give a list of 5 with the first two marked isFirst.
        /// </summary>
        private bool Stage_Pass_Rsp(object[] args)
        {
            // Marks the response as received so a later NetError no longer triggers
            // BackFromBattle.
            isGotResult = true;
            Player player = (Player)args[0];
            List<Res> reward = (List<Res>)args[1];
            List<Res> first_reward = (List<Res>)args[2];
            base.facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), player));
            battleProxy().InitBattleResultData(battleProxy().curBattleResult);
            battleResultData = battleProxy().battleResultData;
            battleResultData.InitResultDatas(reward, player, false);
            List<dropData> first_rewards = new List<dropData>();
            if (first_reward != null && first_reward.Count > 0)
            {
                first_rewards = ConvertDataMgr.Res2DropData(first_reward);
                for (int i = 0; i < first_rewards.Count; i++)
                {
                    first_rewards[i].isFirst = true;
                }
            }
            List<dropData> new_first_rewards = new List<dropData>();
            // The drop list is replaced only when there are first-clear rewards; otherwise the
            // list built by InitResultDatas is kept as is.
            if (first_rewards != null && first_rewards.Count > 0)
            {
                new_first_rewards.AddRange(first_rewards);
                new_first_rewards.AddRange(battleResultData.dropDatas);
                battleResultData.dropDatas = new_first_rewards;
            }
            battleResultData.isUpLevel = battleProxy().isUplevel;

            // Only boss stages get per-side score lists on the result screen.
            if (gameproxy().curSelectStageItemData.stageVoData.isBoss == 1)//pve 打怪界面
            {
                battleProxy().battleResultData.InitResultScoreList(battleProxy().PlayerPetAttr.battleScoreData.GetCurScoreList(),
                    battleProxy().EnemyPetAttr.battleScoreData.GetCurScoreList());
            }
            base.facade.DispatchEvent(new GameEvent(Event_Enum.ShowCalculate.ToString(), null));
            return true;
        }

        /// <summary>
        /// Receives each spawned pet as args[0] with its role tag as args[1], stores its transform
        /// in the matching field and moves it to that role's proxy position; unknown tags are
        /// ignored.
        /// </summary>
        private bool CreatePetOver(object[] args)
        {
            string tag = args[1].ToString();
            if (tag.Equals(CMD_Enum.BattlePet_mine.ToString()))
            {
                GameObject go = (GameObject)args[0];
                leftDog = go.transform;
                leftDog.transform.position = battleProxy().posL;
            }
            else if (tag.Equals(CMD_Enum.BattlePet_enemy.ToString()))
            {
                GameObject go = (GameObject)args[0];
                rightDog = go.transform;
                rightDog.transform.position = battleProxy().posR;
            }
            else if (tag.Equals(CMD_Enum.BattlePet_mine1.ToString()))
            {
                GameObject go = (GameObject)args[0];
                leftBackDog = go.transform;
                leftBackDog.transform.position = battleProxy().posMineL;
            }
            else if (tag.Equals(CMD_Enum.BattlePet_mine2.ToString()))
            {
                GameObject go = (GameObject)args[0];
                rightBackDog = go.transform;
                rightBackDog.transform.position = battleProxy().posMineR;
            }
            return true;
        }

        /// <summary>
        /// Plays a card effect on one side's active dog. isLeft picks whose pet id and which dog
        /// serve as the effect's parent, while the tag ids always come from the player's score
        /// data.
        /// </summary>
        private bool ShowDogEffect(object[] args)
        {
            bool isLeft = Convert.ToBoolean(args[0]);
            DogBattleData dog_data = (DogBattleData)args[1];
            GameObject cardgo, effectgo;
            Transform parent;
            string attr_id = string.Empty;
            if (isLeft)
            {
                attr_id = battleProxy().PlayerPetAttr.petAttr.id.ToString();
                parent = leftDog.gameObject.transform;
            }
            else
            {
                attr_id = battleProxy().EnemyPetAttr.petAttr.id.ToString();
                parent = rightDog.gameObject.transform;
            }
            int[] tag_ids = battleProxy().PlayerPetAttr.battleScoreData.petTagIds;
            battleProxy().m_battleMgr.GetHand(isLeft, attr_id, parent.gameObject, out cardgo, out effectgo);
            battleProxy().m_battleMgr.CreateDogEffect(isLeft, dog_data, parent.gameObject, cardgo, effectgo, tag_ids);
            return true;
        }

        /// <summary>
        /// Shows or hides the leave-battle panel and pauses or resumes with it. Before the
        /// UI_LeaveBattle prefab has finished loading, the request is dropped without pausing.
        /// </summary>
        private bool PauseBattle(object[] args)
        {
            if (m_CanvasDown == null)
            {
                m_CanvasDown = UGUItools.RootCanvasGo_DOWN;
            }
            bool isPause = Convert.ToBoolean(args[0]);
            if (ui_leaveBattle == null)
            {
                if (leaveBattleGO == null)
                {
                    return true;
                }
                // Created once under the lower root canvas and then reused; GameOnDestroy destroys
                // it.
                ui_leaveBattle = UGUItools.createCompByPrefab<UI_LeaveBattle>(leaveBattleGO, m_CanvasDown.gameObject);
                _battle = ui_battle.gameObject;
            }
            pauseGame(isPause);
            UIHelper.SetActive(isPause, ui_leaveBattle.gameObject);
            return true;
        }

        /// <summary>
        /// Waits 0.2 seconds of scaled time and then invokes the callback if one is given; with
        /// timeScale at 0 the wait does not elapse.
        /// </summary>
        IEnumerator waitForSetQuit(Action _back)
        {
            yield return new WaitForSeconds(0.2f);
            if (_back != null)
            {
                _back();
            }
        }

        /// <summary>
        /// Records the pause flag that GameUpdate applies to timeScale. With
        /// is_audio_ignore_timescale true, music and sound effects keep playing, as used for
        /// card-group tips.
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
        /// Turns one active dog to 180 degrees about Y; both rotation and eulerAngles are set to
        /// that same facing.
        /// </summary>
        private bool ResetDogRotation(object[] args)
        {
            bool isLeft = Convert.ToBoolean(args[0]);
            if (isLeft)
            {
                leftDog.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                leftDog.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                if (rightDog.gameObject != null)
                {
                    rightDog.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    rightDog.transform.eulerAngles = new Vector3(0, 180, 0);
                }
            }
            return true;
        }


        /// <summary>
        /// args[0] and args[1] are the active dogs' positions. The right dog is moved only when the
        /// battle type is not Single, and the back-row dogs are returned to their fixed proxy
        /// positions, all facing 180 degrees.
        /// </summary>
        private bool SetDogPos(object[] args)
        {
            Vector3 posLeft = (Vector3)args[0];
            Vector3 posRight = (Vector3)args[1];
            //设置出战位的龙
            if (leftDog != null && leftDog.gameObject != null)
            {
                leftDog.position = posLeft;
                leftDog.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            if (battleProxy().CurBattleType != Enum_BattleType.Single && rightDog != null && rightDog.gameObject != null)
            {
                rightDog.position = posRight;
                rightDog.transform.eulerAngles = new Vector3(0, 180, 0);
            }

            //设置备战位的龙
            if (rightBackDog != null && rightBackDog.gameObject != null)
            {
                rightBackDog.position = battleProxy().posMineR;
                rightBackDog.transform.eulerAngles = new Vector3(0, 180, 0);
            }

            if (leftBackDog != null && leftBackDog.gameObject != null)
            {
                leftBackDog.position = battleProxy().posMineL;
                leftBackDog.transform.eulerAngles = new Vector3(0, 180, 0);
            }

            return true;
        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        /// <summary>
        /// Returns null when BattleCommand is not registered; callers in this class use the result
        /// directly.
        /// </summary>
        BattleProxy battleProxy()
        {
            if (Facade.instance.HasCmd(BattleCommand.NAME))
            {
                return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
            }
            return null;
        }

        #region 初始化 战斗

        /// <summary>
        /// Adds a BattleCameraCtr to the main camera and initialises it with both sides' positions
        /// after the proxy resets them; only Single battles start with the quick left camera move
        /// here.
        /// </summary>
        public void initCamera()
        {
            battleProxy().ResetPos();
            battleProxy().battleCameraCtr = Camera.main.gameObject.AddComponent<BattleCameraCtr>();
            battleProxy().battleCameraCtr.initData(battleProxy().posL, battleProxy().posR, gameproxy().curBattleType);
            //先执行镜头动画
            if (battleProxy().CurBattleType == Enum_BattleType.Single)
            {
                base.facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(), Enum_BattleCameraType.LeftQuickly, battleProxy().posL, battleProxy().posR, battleProxy().GetCameraArgs()));
            }
        }

        #endregion

        #region Create Dogs

        /// <summary>
        /// Reacquires the two active dogs by child name under the scene root; the args parameter is
        /// not used.
        /// </summary>
        bool InitBattleDogsData(object[] args)
        {
            leftDog = battleSceneTrans.FindChild(CMD_Enum.BattlePet_mine.ToString());
            rightDog = battleSceneTrans.FindChild(CMD_Enum.BattlePet_enemy.ToString());
            return true;
        }

        /// <summary>
        /// Intro sequence run by LoadUI. It waits a frame, then attaches UI_Battle to the loaded
        /// battle UI object and asks for the dog models a frame later. The story guide sets up
        /// camera and cards and waits for its dance events. Other battles start waitForStart. After
        /// 4 seconds of dancing, it looks up the dogs and hides the fire effect until
        /// playActionGroup shows it.
        /// </summary>
        IEnumerator delayToPlayBattling()
        {
            yield return 1;
            battleSceneTrans = transform;
            if (_Canvas != null)
            {
                // _battle was set by the UI_Battle prefab callback in LoadUI, so that prefab must
                // be loaded before this coroutine runs.
                ui_battle = UGUItools.addCompTo<UI_Battle>(_battle);
                ui_battle.Show();
                yield return 1;
                base.facade.DispatchEvent(new GameEvent(Event_Enum.InitBattleDogModels.ToString(), gameObject));
            }
            // initCamera is skipped in LoadUI for the story guide, so it is done here instead.
            if (GameProxy.IsStoryGuide)
            {
                initCamera();
                ui_battle.InitCardDatas();
            }

            //攻击硬值引导界面执行动画 解锁扑克引导界面执行动画 战斗力增长引导界面执行动画
            if (GameProxy.IsStoryGuide)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Story1_DanceResOK.ToString(), null));
            }
            if (!GameProxy.IsStoryGuide)
            {
                StartCoroutine(waitForStart());
            }
            yield return new WaitForSeconds(4f);//让两只宠物跳舞
            InitBattleDogsData(null);
            fireEffect = GameObject.Find("E_Fire");
            if (fireEffect != null)
            {
                UIHelper.SetActive(false, fireEffect.gameObject);
            }
        }
        #endregion

        /// <summary>
        /// Story path only: after the dance starts it lights the pets, raises music to full volume
        /// and begins the round setup in waitForStart, unless the story was skipped.
        /// </summary>
        private bool Story1_DanceStart(object[] args)
        {
            if (battleProxy().isSkip)
                return true;
            GameObject petLight = GameObject.Find("PET_light");
            if (petLight != null)
            {
                UIHelper.SetActive(true, petLight);
            }

            BackGroundMusic.instance.SetVol(1f);
            StartCoroutine(waitForStart());
            return true;
        }

        /// <summary>
        /// Music starts only after the dance audio has loaded; setting is_start_count in the
        /// callback ties the start-alignment count in GameUpdate to music playback.
        /// </summary>
        private void HideABloading()
        {
            if (GameProxy.IsStoryGuide)
            {
                bg_volume = 0.3f;
            }
            CommonDataMgr.LoadDanceAudio(Enum_BgMusicType.PVE, string.Empty, new Action<AudioClip>((clip =>
            {
                BackGroundMusic.instance.PlayBgSound(ResMgr.battleBGMusic, true, bg_volume);
                is_start_count = true;
            })));
        }

        /// <summary>
        /// Round setup before the first drag. Non-story battles wait 2.6 seconds, show the target
        /// tips and wait 3 more. DoublePVE then shows the enemy side for 3 seconds before dealing
        /// cards. Then the card state becomes Ready, the round count is copied, and the first round
        /// starts.
        /// </summary>
        IEnumerator waitForStart()
        {
            float wait_time = 0.5f;
            // The 1.1 value replaces the 0.5 set on the line before, so 0.5 is never used.
            wait_time = 1.1f;
            if (!GameProxy.IsStoryGuide)
            {
                yield return new WaitForSeconds(wait_time);
                yield return new WaitForSeconds(1.5f);
                ShowBattleTargetTips();
                yield return new WaitForSeconds(3f);

            }
            if (battleProxy().CurBattleType == Enum_BattleType.DoublePVE)
            {
                base.facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(),
                    Enum_BattleCameraType.RightQuickly, battleProxy().posL, battleProxy().posR, false, battleProxy().GetEnemyCameraArgs()));
                yield return new WaitForSeconds(0.2f);
                base.facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(4, CMD_Enum.BattlePet_enemy.ToString()), false));
                yield return new WaitForSeconds(2.8f);
                ui_battle.InitCardDatas();
            }
            battleProxy().SetCardState = Enum_DragTimeState.Ready;
            base.facade.DispatchEvent(new GameEvent(Event_Enum.BattleReadyStartOver.ToString(), null));
            totalRoundNum = battleProxy().totalRoundNum;//每场战斗的轮数
            base.facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(),
                Enum_BattleCameraType.LeftQuickly, battleProxy().posL, battleProxy().posR, false, battleProxy().GetCameraArgs()));
            if (battleProxy().CurBattleType == Enum_BattleType.DoublePVE)
            {
                yield return new WaitForSeconds(0.5f);
            }
            base.facade.DispatchEvent(new GameEvent(Event_Enum.StartOneRound.ToString(), battleProxy().curRoundNum, battleProxy().totalRoundNum));
            // Story battles go through the drag-full and guide checks, while others try to start
            // the countdown directly.
            if (GameProxy.IsStoryGuide)
            {
                CheckDragFull(0, null);
            }
            else
            {
                checkIsCanStart();
            }
        }

        /// <summary>
        /// Starts the round countdown, but only when is_int is true; otherwise it sets
        /// is_need_check_time so GameUpdate calls it again once is_int turns true. Timed stages
        /// start counting right away with the line unpaused. Untimed stages start only if the play
        /// area is full, zeroing the timers and enabling is_can_start_play.
        /// </summary>
        private void checkIsCanStart()
        {
            if (is_int)
            {
                is_can_cd = true;
                is_start_cd = true;
                if (battleProxy().m_PVEData.isTiming)
                {
                    battleProxy().SetCardState = Enum_DragTimeState.Normal;
                    base.facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(), false, 12));
                }
                else
                {
                    if (m_isDragFull)
                    {
                        cd_delta_time = 0;
                        cd_test_time = 0;
                        is_can_start_play = true;
                        battleProxy().SetCardState = Enum_DragTimeState.OutTime;
                    }
                }
            }
            else
            {
                // While waiting, timed stages pause the line so the drag time does not run before
                // the countdown begins.
                is_need_check_time = true;
                battleProxy().SetCardState = Enum_DragTimeState.Normal;
                if (battleProxy().m_PVEData.isTiming)
                {
                    base.facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(), true, 12));
                }
            }
        }

        /// <summary>
        /// Handles a card dropped on release slot index (args[1]) with its action data (args[0]).
        /// It clears loose action-item UI under the canvas, updates the graphical count, rewrites
        /// and regroups the slot's data, counts the drag, then works out the group for the
        /// full-check, guide and optional special effect. It does nothing if the release list is
        /// empty.
        /// </summary>
        private bool DragCardToCanReleaseArea(object[] args)
        {
            ActionItemData actionItemData = (ActionItemData)args[0];
            int index = Convert.ToInt32(args[1]);
            if (battleProxy().PlayerCanReleaseDogList.Count == 0)
            {
                return true;
            }
            UI_BattleActionItem[] ui_player_items = UIHelper.FindComsInDirectChilren<UI_BattleActionItem>(GameConfig.CANVAS.transform);

            if (ui_player_items != null && ui_player_items.Length > 0)
            {
                for (int i = 0; i < ui_player_items.Length; i++)
                {
                    GameObject.Destroy(ui_player_items[i].gameObject);
                }
            }

            battleProxy().SetGraphicalNum(actionItemData.petMotion.type4);
            ui_battle.UpdateGraphicalNum();

            battleProxy().PlayerCanReleaseDogList[index].ResetDogData(actionItemData.petMotion, actionItemData.curLevel);
            // The list is regrouped before dragCount is incremented, so the increment applies to
            // the entry at index in the regrouped list.
            battleProxy().PlayerCanReleaseDogList = CommonDataMgr.UpdateGroup(battleProxy().PlayerCanReleaseDogList);

            battleProxy().PlayerCanReleaseDogList[index].dragCount++;
            base.facade.DispatchEvent(new GameEvent(Event_Enum.ShowCardTypeEffectToUI.ToString(), battleProxy().PlayerCanReleaseDogList, false, true, index));
            int playerspecialID;
            List<DogBattleData> player_dog_datas = battleProxy().GetGroupDatas(battleProxy().PlayerCanReleaseDogList, index, out playerspecialID);
            CheckDragFull(index, player_dog_datas);
            if (battleProxy().m_PVEData.isUseFunEffect)
            {
                battleProxy().CreateSpecialEffect(player_dog_datas, playerspecialID);
            }
            return true;
        }


        /// <summary>
        /// In untimed stages, recomputes whether the play area is full. A full area clears guider 0
        /// and starts the round, either directly or through the guide logic when hands are shown.
        /// In timed stages fullness is not checked here, because the countdown starts on its own.
        /// </summary>
        private void CheckDragFull(int card_index, List<DogBattleData> _dog_datas)
        {
            if (!battleProxy().m_PVEData.isTiming)
            {
                m_isDragFull = battleProxy().CheckIsDragFull();
                if (m_isDragFull)
                {
                    bool was = false;
                    ui_battle.ChangeGuider(0, false, out was);
                    if (battleProxy().m_PVEData.isShowHand)
                    {
                        IsCreateGuide(card_index, _dog_datas);
                    }
                    else
                    {
                        checkIsCanStart();
                    }
                }
                else
                {
                    if (battleProxy().m_PVEData.isShowHand)
                    {
                        IsCreateGuide(card_index, _dog_datas);
                    }
                }
            }
            else
            {
                if (battleProxy().m_PVEData.isShowHand)
                {
                    IsCreateGuide(card_index, _dog_datas);
                }
            }
        }

        /// <summary>
        /// Guide handling after a drag, active only when isGuide is set. An empty or invalid group,
        /// or one without a fun effect that is a 5- or 6-same-color group or in the story guide,
        /// starts the round if the area is full. Other groups without a fun effect show group tips
        /// on the slot's first drag only. Groups with a fun effect go no further here.
        /// </summary>
        private void IsCreateGuide(int card_index, List<DogBattleData> _dog_datas)
        {
            if (battleProxy().m_PVEData.isGuide)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ChangeGuider.ToString(), card_index));
                if (_dog_datas == null || _dog_datas.Count == 0 || _dog_datas[0].groupType == Enum_CardType.CT_INVALID)
                {
                    if (m_isDragFull)
                    {
                        checkIsCanStart();
                    }
                }
                else
                {
                    if (_dog_datas[0].groupFunType == Enum_FunEffectType.None)
                    {
                        if (GameProxy.IsStoryGuide || _dog_datas[0].groupType == Enum_CardType.CT_6_SAME_COLOR || _dog_datas[0].groupType == Enum_CardType.CT_5_SAME_COLOR)
                        {
                            if (m_isDragFull)
                            {
                                checkIsCanStart();
                            }
                        }
                        else
                        {
                            if (battleProxy().PlayerCanReleaseDogList[card_index].dragCount <= 1)
                            {
                                //这里需要延迟0.2秒做动画；
                                TimerMgr.Register("ShowCardGroupTips", 0.18f, () =>
                                {
                                    ShowCardGroupTips(true, _dog_datas);
                                    TimerMgr.UnRegister("ShowCardGroupTips");
                                }, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closing the group tips resumes the game and, if the area was already full, tries to
        /// start the round that the tips held back.
        /// </summary>
        private bool Battle_HideGroupTips(object[] args)
        {
            ShowCardGroupTips(false);
            if (m_isDragFull)
            {
                checkIsCanStart();
            }
            return true;
        }

        /// <summary>
        /// Showing the tips pauses the game; hiding only resumes it, since no dispatch is made for
        /// false. Music keeps playing in both cases.
        /// </summary>
        private void ShowCardGroupTips(bool is_show = true, List<DogBattleData> dog_datas = null)
        {
            bool is_pause = is_show;
            if (is_show)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ShowGroupTips.ToString(), is_show, dog_datas));
            }
            pauseGame(is_pause, true);
        }

        /// <summary>
        /// Sets the arena score on both sides with a null argument before the result is sent.
        /// </summary>
        private void GetArenaScore()
        {
            battleProxy().PlayerPetAttr.SetArenaScore(null);
            battleProxy().EnemyPetAttr.SetArenaScore(null);
        }
        /// <summary>
        /// End-of-battle sequence. The story guide plays the idle animation on the three own pets
        /// and then returns to the story. Otherwise, after 2.3 seconds, the result is checked and
        /// then sent: robot PVP sends an arena pass request; a stage with result F shows the result
        /// screen locally without a server request; any other stage result either goes to the
        /// server or waits for a stage dialog first.
        /// </summary>
        IEnumerator waitForShowResult()
        {
            float wait_time = 1.3f;
            battleProxy().PvpGuideGoldCup();
            if (!GameProxy.IsStoryGuide)
            {
                // The result command is registered before it is executed; the story guide skips
                // the result screen entirely.
                facade.RegisterCmd(typeof(UI_BattleResultCommand), UI_BattleResultCommand.NAME);
                facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_BattleResult.ToString()));
            }
            yield return new WaitForSeconds(1f);
            if (GameProxy.IsStoryGuide)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(6, CMD_Enum.BattlePet_mine.ToString()), true));
                facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(6, CMD_Enum.BattlePet_mine1.ToString()), true));
                facade.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(6, CMD_Enum.BattlePet_mine2.ToString()), true));
                yield return new WaitForSeconds(3f);
                gameproxy().curSelectStageItemData = null;
                GameProxy.IsStoryGuide = false;
                DebugTool.LogGreen("舞蹈剧情引导结束");
                UIHelper.SetActive(false, ui_battle.gameObject);
                facade.DispatchEvent(new GameEvent(Event_Enum.Story1_DanceEnd.ToString(), null));
                BackGroundMusic.instance.SetVol(bg_volume);
            }
            else
            {
                yield return new WaitForSeconds(wait_time);
                ui_battle.PlayFlyBottom();
                battleProxy().CheckBattleResult(false);
                GetArenaScore();
                if (GameProxy.PvpType == Enum_PvpType.Robot)
                {
                    // The response comes back as Arena_Robot_Finish_rsp.
                    new C2S_ARENA_ROBOT_STAGE_PASS_REQ().execute(new C2S_ARENA_ROBOT_STAGE_PASS_REQ.ArenaRobotPassData()
                    {
                        isWin = battleProxy().curBattleResult == Battle_Result.Victory ? true : false,
                        cupNum = battleProxy().GetCupNum(battleProxy().selfGoldCup),
                        oppoMedal = gameproxy().enemyPetBattleData.medal
                    });
                }
                else
                {
                    if (battleProxy().curBattleResult == Battle_Result.F)
                    {
                        battleProxy().InitBattleResultData(battleProxy().curBattleResult);
                        battleResultData = battleProxy().battleResultData;
                        if (gameproxy().curSelectStageItemData.stageVoData.isBoss == 1)
                        {
                            battleProxy().battleResultData.InitResultScoreList(battleProxy().PlayerPetAttr.battleScoreData.GetCurScoreList(), battleProxy().EnemyPetAttr.battleScoreData.GetCurScoreList());
                        }
                        base.facade.DispatchEvent(new GameEvent(Event_Enum.ShowCalculate.ToString(), null));
                    }
                    else
                    {
                        bool is_need = CommonDataMgr.CheckIsNeedDialog(false);
                        if (!is_need)
                        {
                            pveToServer();
                        }
                        else
                        {
                            // The UI is hidden while the dialog runs; StageDialog_DialogMark_Rsp
                            // or StageDialog_Over later continues to pveToServer.
                            UIHelper.SetActive(false, ui_battle.gameObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reply to the dialog check. With true the pass request is sent at once; with false the
        /// music is lowered, the active dogs are hidden and the stage dialog is registered, and
        /// sending waits for StageDialog_Over.
        /// </summary>
        private bool StageDialog_DialogMark_Rsp(object[] args)
        {
            bool can_show = Convert.ToBoolean(args[0]);
            if (can_show)
            {
                pveToServer();
            }
            else
            {
                BackGroundMusic.instance.SetVol(0.3f);
                if (leftDog != null)
                {
                    UIHelper.SetActive(false, leftDog.gameObject);
                }
                if (rightDog != null)
                {
                    UIHelper.SetActive(false, rightDog.gameObject);
                }
                UI_StageDialogMediator.RegisterStageDialog(false);
            }
            return true;
        }

        private bool StageDialog_Over(object[] args)
        {
            pveToServer();
            return true;
        }

        /// <summary>
        /// Shows any dogs hidden for a dialog and sends the stage-pass request with the stage id,
        /// rank and the player's total score; setting isStartGetResult afterwards arms WifiOn for
        /// network errors until the response arrives.
        /// </summary>
        private void pveToServer()
        {
            if (leftDog != null)
            {
                UIHelper.SetActive(true, leftDog.gameObject);
            }
            if (rightDog != null)
            {
                UIHelper.SetActive(true, rightDog.gameObject);
            }
            // Non-boss stages always report MIDDLE; only boss stages map the battle result to a
            // rank.
            STAGE_RANK serverType = STAGE_RANK.MIDDLE;
            if (stageItemData.isBoss)
            {
                serverType = getResultRank(battleProxy().curBattleResult);
            }
            C2S_STAGE_PASS_rqst req = new C2S_STAGE_PASS_rqst();
            req.execute(new C2S_STAGE_PASS_rqst.StagePassData()
            {
                stage_id = (uint)Convert.ToInt32(stageItemData.stageVoData.id),
                rank = serverType,
                score = (int)battleProxy().PlayerPetAttr.battleScoreData.GetCurTotalScore()
            });
            isStartGetResult = true;
        }

        /// <summary>
        /// Maps S to PERFECT and A to MIDDLE; every other result, F included, gives EASY.
        /// </summary>
        STAGE_RANK getResultRank(Battle_Result _result)
        {
            switch (_result)
            {
                case Battle_Result.S:
                    return STAGE_RANK.PERFECT;
                case Battle_Result.A:
                    return STAGE_RANK.MIDDLE;
                default:
                    return STAGE_RANK.EASY;
            }
        }

        #region Update

        /// <summary>
        /// Runs once per frame. It applies the pause flag to timeScale, then, when not paused,
        /// advances the start-alignment count and the round countdown. Timed stages run 12 seconds
        /// of dragging and 12 seconds of play; untimed stages run a play phase of just over 13
        /// seconds after the area is full.
        /// </summary>
        protected override void GameUpdate()
        {
            if (isPause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
            if (Time.timeScale != 0)
            {
                if (is_start_count)
                {
                    count_time += Time.deltaTime;
                    // Rounds the count to one decimal through a formatted string; for example,
                    // 2.96 becomes "3.0" and then 3.0, which is the value passed to CheckIsInt.
                    cur_count_time = Convert.ToDouble(Convert.ToDouble(count_time).ToString("0.0"));
                    is_int = UIHelper.CheckIsInt(cur_count_time);
                }
                if (is_need_check_time && is_int)
                {
                    is_need_check_time = false;
                    checkIsCanStart();
                }
                // Timed mode: cd_test_total_time counts whole seconds from 0. At second 12 the
                // cards lock and play begins; from then on every second adds score, and at
                // cd_total_time (24) the round ends.
                if (battleProxy().m_PVEData.isTiming)
                {
                    if (is_can_cd && is_start_cd)
                    {
                        cd_delta_time += Time.deltaTime;
                        cd_test_time += Time.deltaTime;
                        if (cd_test_time >= 1)
                        {
                            cd_test_time = 0;
                            cd_test_total_time++;
                            //通知布局条变化
                            if (cd_test_total_time == 12)
                            {
                                battleProxy().SetCardState = Enum_DragTimeState.OutTime;
                                base.facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(), false, 12));
                                playActionGroup();
                            }
                            if (cd_test_total_time >= 12)//倒计时的时候需要增加分数，只能在战斗场景做，因为其他场景获取属性基础分也需要前提；
                            {
                                base.facade.DispatchEvent(new GameEvent(Event_Enum.JumpScoreBySecond.ToString(), null));
                            }
                        }
                        if (cd_delta_time >= cd_total_time)
                        {
                            base.facade.DispatchEvent(new GameEvent(Event_Enum.JumpEquipScoreByRoundEnd.ToString(), null));
                            ToTimeToEndOneRound();
                        }
                    }
                }
                else
                {
                    // Untimed mode runs only after checkIsCanStart has enabled is_can_start_play,
                    // and it keeps the card state at OutTime every frame. The first whole second
                    // begins play, each second adds score, and past 13 seconds the line is paused
                    // and the round ends.
                    if (is_can_start_play)
                    {
                        battleProxy().SetCardState = Enum_DragTimeState.OutTime;
                        if (is_can_cd && is_start_cd)
                        {
                            cd_delta_time += Time.deltaTime;
                            cd_test_time += Time.deltaTime;
                            if (cd_test_time >= 1)
                            {
                                cd_test_time = 0;
                                cd_test_total_time++;
                                //通知布局条变化
                                if (cd_test_total_time == 1)
                                {
                                    base.facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(), false, 12));
                                    playActionGroup();
                                }
                                //通知分数变化
                                base.facade.DispatchEvent(new GameEvent(Event_Enum.JumpScoreBySecond.ToString(), null));
                            }
                            // The strict greater-than means the round ends on the first frame
                            // after 13 seconds have accumulated, not exactly at 13.
                            if (cd_delta_time > 13)
                            {
                                base.facade.DispatchEvent(new GameEvent(Event_Enum.LineMoveIsPause.ToString(), true, 12));
                                base.facade.DispatchEvent(new GameEvent(Event_Enum.JumpEquipScoreByRoundEnd.ToString(), null));
                                ToTimeToEndOneRound();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 播放牌相关效果
        /// </summary>
        void playActionGroup()
        {
            // Locks the draggable cards and starts the action-group playback; the fire effect
            // hidden during the intro is shown for the play phase.
            base.facade.DispatchEvent(new GameEvent(Event_Enum.Battle_UpdateCanDragCards.ToString(), 0, true));
            bool trash;
            if (battleProxy().m_PVEData.isShowHand)
            {
                ui_battle.ChangeGuider(0, false, out trash);
            }
            base.facade.DispatchEvent(new GameEvent(Event_Enum.StartPlayActionGroup.ToString(), null));
            battleProxy().SetCardState = Enum_DragTimeState.OutTime;
            if (fireEffect != null)
            {
                UIHelper.SetActive(true, fireEffect.gameObject);
            }
        }

        #endregion

        /// <summary>
        /// Ends the current round. While more than one round remains, it advances the proxy round,
        /// restarts the round UI and zeroes the countdown; otherwise it ends the battle. For
        /// example, with totalRoundNum 3 the count goes 3 to 2 to 1 across two round ends, and the
        /// third end calls ToEnd.
        /// </summary>
        void ToTimeToEndOneRound()
        {
            base.facade.DispatchEvent(new GameEvent(Event_Enum.ResetScore.ToString(), false));
            if (totalRoundNum > 1)
            {
                if (fireEffect != null)
                {
                    UIHelper.SetActive(false, fireEffect.gameObject);
                }
                battleProxy().curRoundNum++;
                if (battleProxy().CurBattleType != Enum_BattleType.Single)
                {
                    base.facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(),
                        Enum_BattleCameraType.LeftQuickly, battleProxy().posL, battleProxy().posR, false, battleProxy().GetCameraArgs()));
                }
                base.facade.DispatchEvent(new GameEvent(Event_Enum.StartOneRound.ToString(), battleProxy().curRoundNum, battleProxy().totalRoundNum));
                base.facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideBottom.ToString(), true));
                // After the reset both countdown flags are set again, but is_can_start_play stays
                // false, so untimed stages need another checkIsCanStart before their countdown
                // moves.
                is_can_cd = false;
                resetCdTimeForSingle();
                totalRoundNum--;
                is_can_cd = true;
                is_start_cd = true;
            }
            else
            {
                ToEnd();
            }
        }

        /// <summary>
        /// Stops the countdown and starts the result sequence; clearing all three flags prevents
        /// GameUpdate from ending a round again while waitForShowResult runs.
        /// </summary>
        void ToEnd()
        {
            base.facade.DispatchEvent(new GameEvent(Event_Enum.BattleOver.ToString(), null));
            StartCoroutine(waitForShowResult());
            is_can_cd = false;
            is_start_cd = false;
            is_can_start_play = false;
        }

        /// <summary>
        /// Zeroes all round timers and clears the three countdown flags; callers re-enable the
        /// flags they need.
        /// </summary>
        void resetCdTimeForSingle()
        {
            is_can_cd = false;
            is_start_cd = false;
            is_can_start_play = false;
            cd_delta_time = 0;
            cd_test_time = 0;
            cd_test_total_time = 0;
        }

        /// <summary>
        /// Creates the target-tips panel on the battle canvas once, from the prefab loaded in
        /// LoadUI, and fills it with the battle-tip targets each time it is called.
        /// </summary>
        private void ShowBattleTargetTips()
        {
            if (ui_battleTargetTips == null)
            {
                ui_battleTargetTips = UGUItools.createCompByPrefab<UI_BattleTargetTips>(battleTargetTips, _Canvas);
            }
            List<StageTargetData> datas = CommonDataMgr.GetTargetList(Enum_TargetEnterType.BattleTips, null);
            ui_battleTargetTips.InitData(datas);

        }

        #region LoadUI

        /// <summary>
        /// Loads the battle UI in a fixed order. Outside the story guide it first needs the UI
        /// camera and loads the 3D battle camera, then loads UI_Battle and the target-tips prefab,
        /// and runs the intro coroutine to completion. Only after that does it load the
        /// leave-battle prefab, so pausing has no effect during the intro.
        /// </summary>
        IEnumerator LoadUI()
        {
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();
            if (GameProxy.IsStoryGuide)
            {
                // The story guide reuses the existing canvas and camera; its camera setup is done
                // in delayToPlayBattling.
                _Canvas = GameConfig.CANVAS.gameObject;
            }
            else
            {
                yield return BundleKit.NeedUI_camera();
                _Canvas = GameConfig.CANVAS.gameObject;

                yield return AssetBundleManager.CoroutineLoadAsset(ui_bundle, "BattleCamera",
                    typeof(GameObject), request =>
                    {
                        GameObject _prefab = request.GetAsset<GameObject>();
                        if (_prefab != null)
                        {
                            GameConfig.camera3D = UGUItools.CreateCompByPrefab(_prefab).GetComponent<Camera>();
                            // This check is always true here because the branch is reached only
                            // outside the story guide.
                            if (!GameProxy.IsStoryGuide)
                            {
                                initCamera();
                            }
                        }
                    });
            }
            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_Battle", (GameObject obj1) =>
            {
                ui_battle = UGUItools.createCompByPrefab<UI_Battle>(obj1, _Canvas.gameObject);
                _battle = ui_battle.gameObject;
                ui_battle.Show();
            }), string.Empty);
            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_BattleTargetTips", (GameObject _bt) =>
            {
                battleTargetTips = _bt;
            }), string.Empty);
            //战斗前必须加载  两只宠物  场景  开始动画引导
            yield return StartCoroutine(delayToPlayBattling());
            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_LeaveBattle", (GameObject obj2) =>
            {
                leaveBattleGO = obj2;
            }), string.Empty);
        }
        #endregion
    }
}
