/*
 * Drives the training-dance screen: it listens on the facade for button presses, server replies
 * and network restarts, and turns them into start requests, pet line-ups, reward popups and
 * background music. A round starts in TotalStartTrain, which checks action power through
 * UI_TrainDanceProxy and sends either a normal or a check start request. The start reply
 * (startTrain_rsp) then loads the stage, places the player's own pet as header and adds opponents,
 * either from the reply or generated locally. When a round ends, PlayOverOne starts the next one
 * while power remains. Shared state lives in the proxy (isStartTrain, checkState, room data),
 * which each handler fetches fresh through DanceProxy().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo
{
	public class UI_TrainDanceMediator : MediatorBasic
	{
	    private UI_TrainDance _view;

        /// <summary>
        /// Trainer stage bounds used when rolling an opponent's trainer_stage in GetRandomEnemy;
        /// both are set once in OnCreate.
        /// </summary>
        private uint _up_limit;

        private uint _down_limit;

        /// <summary>
        /// Only its Count is used, as a cap for _up_limit.
        /// </summary>
        private Dictionary<string, ComboVO> _comboDic = new Dictionary<string, ComboVO>();

        private Dictionary<string, PvpEnemyVO> enemyDic = new Dictionary<string, PvpEnemyVO>();

        private Dictionary<string, PetMotionVO> petMotionDic = new Dictionary<string, PetMotionVO>();

        /// <summary>
        /// Last enemy template chosen by GetEnemy; it keeps the previous value if a call assigns
        /// nothing.
        /// </summary>
        private PvpEnemyVO _enemy_vo;

        private string[] musicArray;

        /// <summary>
        /// Non-empty enemyName values from RandomNameVO, filled once in OnCreate and drawn from by
        /// GetRandomName.
        /// </summary>
        public List<string> randomNameList = new List<string>();

        #region 训练流程




	    /// <summary>
	    /// Set by ChangeCircle on each PlayOverOne; true means enough power remains to start the
	    /// next round automatically.
	    /// </summary>
	    private bool isCanCycle = true;

	    /// <summary>
	    /// Resolved once when the mediator is constructed, and reused as the confirm button label
	    /// in Check_RSP.
	    /// </summary>
	    private String confirm_name = ConvertDataMgr.GetTextByID("178");




        #endregion

        public UI_TrainDanceMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
            // The cast means this mediator can only be built around a UI_TrainDance view.
            this._view = (UI_TrainDance)view;
        }

        protected override void OnCreate()
        {

            this._comboDic = DataBase.GetDataDictionary<ComboVO>();

            initRandomList();

            this.enemyDic = DataBase.GetDataDictionary<PvpEnemyVO>();

            this.petMotionDic = DataBase.GetDataDictionary<PetMotionVO>();

            // Opponent stages span three either side of the player's stage. The lower bound is
            // checked before subtracting because the field is unsigned and stage minus 3 would
            // wrap around; stage 1 gives 0..4 and stage 10 gives 7..13.
            _up_limit = GameProxy.m_PlayerInfo.playervo.trainer_stage + 3;
            _down_limit = GameProxy.m_PlayerInfo.playervo.trainer_stage < 3 ? 0 : GameProxy.m_PlayerInfo.playervo.trainer_stage - 3;

            // The upper bound is also capped at the number of combo rows, so with 12 rows stage 10
            // gives 7..12.
            _up_limit = _up_limit > _comboDic.Count ? (uint)_comboDic.Count : _up_limit;

            // Each handler registered here has a matching RemoveEvent in OnDispose; adding one
            // without the other leaves a stale handler on the facade.
            this.facade.AddEvent(Event_Enum.TrainDance_PlayOverOne.ToString(), PlayOverOne);

            this.facade.AddEvent(Event_Enum.Dance_TotalStartTrain.ToString(), TotalStartTrain);
            this.facade.AddEvent(Event_Enum.TrainDance_CheckRSP.ToString(), Check_RSP);
            this.facade.AddEvent(Event_Enum.TrainDance_CheckBtn.ToString(), ClickCheckBtn);
            this.facade.AddEvent(Event_Enum.Dance_UpdateTargetScrollToUI.ToString(), UpdateTargetScrollToUI);

            this.facade.AddEvent(Event_Enum.GetReward_LeaveEnterModel.ToString(), LeaveEnterModel);

            this.facade.AddEvent(Event_Enum.TrainDance_StartDanceRSP.ToString(), startTrain_rsp);
            this.facade.AddEvent(Event_Enum.TrainDance_TrainRewardRSP.ToString(), TrainReward);

            this.facade.AddEvent(Event_Enum.TrainDance_PopularityNoticeRSP.ToString(), PopularityNoticeRSP);

            this.facade.AddEvent(NetBuffer.Net.Event.Enum_NetEvent.NetReStart.ToString(), WifiOn);

        }

        protected override void OnDispose()
        {
            this.facade.RemoveEvent(Event_Enum.TrainDance_PlayOverOne.ToString(), PlayOverOne);

            this.facade.RemoveEvent(Event_Enum.Dance_TotalStartTrain.ToString(), TotalStartTrain);
            this.facade.RemoveEvent(Event_Enum.TrainDance_CheckRSP.ToString(), Check_RSP);
            this.facade.RemoveEvent(Event_Enum.TrainDance_CheckBtn.ToString(), ClickCheckBtn);
            this.facade.RemoveEvent(Event_Enum.Dance_UpdateTargetScrollToUI.ToString(), UpdateTargetScrollToUI);

            this.facade.RemoveEvent(Event_Enum.GetReward_LeaveEnterModel.ToString(), LeaveEnterModel);

            this.facade.RemoveEvent(Event_Enum.TrainDance_StartDanceRSP.ToString(), startTrain_rsp);
            this.facade.RemoveEvent(Event_Enum.TrainDance_TrainRewardRSP.ToString(), TrainReward);

            this.facade.RemoveEvent(Event_Enum.TrainDance_PopularityNoticeRSP.ToString(), PopularityNoticeRSP);

            this.facade.RemoveEvent(NetBuffer.Net.Event.Enum_NetEvent.NetReStart.ToString(), WifiOn);

            // music() re-registers this timer every time it plays, so it must be cleared here or
            // it would keep calling music() after disposal.
            TimerMgr.UnRegister("EnqueueBgMusic");
        }

        #region 数据访问

        /// <summary>
        /// Uniform pick using the int overload of Random.Range, whose upper bound is exclusive, so
        /// each index from 0 to Count-1 can come up.
        /// </summary>
        public String GetRandomName()
        {

            int index = UnityEngine.Random.Range(0, randomNameList.Count);
            return randomNameList[index];
        }
        private void initRandomList()
        {
            var allRandomName = DataBase.GetDataDictionary<RandomNameVO>();
            foreach (var pair in allRandomName)
            {
                if (!String.IsNullOrEmpty(pair.Value.enemyName))
                    randomNameList.Add(pair.Value.enemyName);
            }
        }


        /// <summary>
        /// Draws a position, then walks the dictionary's enumeration order with a counter and takes
        /// the entry whose position matches; the loop has no break, so it visits every entry.
        /// </summary>
        private void GetEnemy()
        {
            var random_index = UnityEngine.Random.Range(0, enemyDic.Count - 1);

            int _index = 0;
            foreach (var pair in enemyDic)
            {
                if (random_index == _index)
                    _enemy_vo = pair.Value;
                _index++;
            }
        }

        /// <summary>
        /// Builds one to three fake opponents (Random.Range(1, 4) excludes 4) from the chosen
        /// template. Each gets a monster id from the template's list, a random level, a pet built
        /// from MonsterAiVO data, a random name, all motions of its avatar and a random trainer
        /// stage.
        /// </summary>
        private List<proto.ShowMate> GetRandomEnemy()
        {

            GetEnemy();

            var random_ids = UnityEngine.Random.Range(1, 4);
            var monsters = UIHelper.StringToTArray<int>(_enemy_vo.monsterID);
            // Yields random_ids indices in 0..monsters.Length-1, which select the monster ids that
            // become opponents.
            var array = UIHelper.GetNotNextRandomArray(random_ids, 0, (monsters.Length - 1));
            var lvs = UIHelper.StringToTArray<int>(_enemy_vo.lev);

            var show_list = new List<proto.ShowMate>();

            for (int _num = 0; _num < array.Length; _num++)
            {
                int _id = monsters[array[_num]];

                var monsterAiVO = DataBase.GetData<MonsterAiVO>(_id.ToString());
                var show_enemy = new proto.ShowMate();
                // Display id is random in 1..9999 and is not tied to any real player.
                show_enemy.id = (uint)(UnityEngine.Random.Range(1, 10000));
                // Level comes from the template's two-value lev range; the int overload excludes
                // lvs[1].
                show_enemy.lev = UnityEngine.Random.Range(lvs[0], lvs[1]);


                var pet_data = new PetBasicAttribateData();
                var chanceCloth = UIHelper.StringToTArray<int>(monsterAiVO.ClothIds, '-');
                // An empty ClothIds passes through unchanged; otherwise its 'a-b' pair gives a
                // cloth id from a up to b-1.
                string cloth = string.IsNullOrEmpty(monsterAiVO.ClothIds) ? monsterAiVO.ClothIds : UnityEngine.Random.Range(chanceCloth[0], chanceCloth[1]).ToString();
                pet_data.InitPVEEnemyPetAttrByType(monsterAiVO.petAvatarId, monsterAiVO.monsterLevel, monsterAiVO.attributePool, monsterAiVO.talent, cloth);
                show_enemy.name = this.GetRandomName();

                uint[] _motion;
                show_enemy.pet = pet_data.petAttr;
                // The same motion set goes onto both the mate (as Motion objects) and its pet (as
                // bare ids), in the same order.
                show_enemy.motion_list.AddRange(this.GetMotionList(monsterAiVO.petAvatarId, out _motion));
                show_enemy.pet.motion_list.AddRange(_motion);
                show_enemy.pet.title = (uint)UnityEngine.Random.Range(0, 120);

                // The uint bounds bind to the float overload of Random.Range, which includes both
                // ends, and the cast truncates the result; with bounds 7 and 12 this yields 7..12.
                uint _trainer_layer = (uint)UnityEngine.Random.Range(_down_limit, _up_limit);

                DebugTool.LogGreen("_trainer_layer : " + _trainer_layer);
                show_enemy.trainer_stage = _trainer_layer;

                show_list.Add(show_enemy);
            }
            return show_list;
        }

        /// <summary>
        ///  添加技能
        /// </summary>
        private List<proto.Motion> GetMotionList(int _pet_id, out uint[] ids)
        {
            // Collects every PetMotionVO whose type1 equals the pet avatar id, each as a level-1,
            // amount-1, already-viewed motion. ids receives the same ids in the same order, and
            // both come back empty when nothing matches.
            List<proto.Motion> temp_motions = new List<proto.Motion>();

            var idlist = new List<uint>();

            foreach (var pair in petMotionDic)
            {
                if (pair.Value.type1 == _pet_id)
                {
                    proto.Motion motion = new proto.Motion();
                    // The row id is parsed as Int32, so a non-numeric id throws FormatException.
                    motion.id = (uint)Convert.ToInt32(pair.Value.id);
                    motion.lev = 1;
                    motion.amount = 1;
                    motion.viewed = true;
                    temp_motions.Add(motion);
                    idlist.Add((uint)Convert.ToInt32(pair.Value.id));
                }
            }
            ids = idlist.ToArray();
            return temp_motions;
        }

        #endregion
        #region ----------------- 获取结果处理 -----------------

        /// <summary>
        /// After the network restarts, a start that was clicked but never confirmed (isStartTrain
        /// still false) is retried by running the end-of-round path.
        /// </summary>
        private bool WifiOn(object[] args)
        {
            if (!DanceProxy().isStartTrain && this.DanceProxy().isFromClickStart)
            {
                this.PlayOverOne(null);
            }
            return true;
        }

        /// <summary>
        /// args: [0] current popularity, [1] popularity limit, [2] optional reward list. The room
        /// header is refreshed even when there is no reward; the popup and Social_AddAward only
        /// follow when rewards exist.
        /// </summary>
        private bool PopularityNoticeRSP(object[] args)
        {
            cur_popularity = Convert.ToInt32(args[0]);

            limit_popularity = Convert.ToInt32(args[1]);

            this._view.UpdateRoomData(cur_popularity,limit_popularity);

            var res_array = (List<proto.Res>)args[2];
            if (res_array == null || res_array.Count == 0)
            {
                return true;
            }

            var drop_list = ConvertDataMgr.Res2DropData(res_array, false);

            CommonDataMgr.GetSocialReward(new GetRewardData()
            {
                isChangeLayer = true,
                parent = GameConfig.CANVAS.gameObject,
                drop_list = drop_list,
                title_content = ConvertDataMgr.GetTextByID("179"),
                button1Name = ConvertDataMgr.GetTextByID("178"),
                isAutoQuit = true,
                quitTime = 3f,

                target = UI_CommonSocialProxy.targetTrans
            });

            this.facade.DispatchEvent(new GameEvent(Event_Enum.Social_AddAward.ToString(), new object[] { drop_list }));

            return true;

        }
        /// <summary>
        /// Round reward reply, where args[0] is the reward list. With no rewards it returns before
        /// any popup or score tip. With enough power a brief reward popup shows and the loop goes
        /// on. Otherwise the other pets are removed, a two-button tip appears whose first button
        /// returns home, and TrainDance_BackToCommon is raised.
        /// </summary>
        private bool TrainReward(object[] args)
        {
            SoltemexDebug.LogMsg(gameproxy().me.playervo);

            var res_array = (List<proto.Res>)args[0];
            if (res_array == null || res_array.Count == 0)
            {
                return true;
            }

            var drop_list = ConvertDataMgr.Res2DropData(res_array, false);

            var power_enough = DanceProxy().CheckIsCanStart();
            if (power_enough)
            {
                GetRewardData data = new GetRewardData();
                data.isChangeLayer = true;
                data.parent = GameConfig.CANVAS.gameObject;
                data.drop_list = drop_list;
                data.isAutoQuit = true;
                // Short auto-close keeps the reward popup from holding up the next automatic
                // round.
                data.quitTime = 1f;
                data.target = UI_CommonSocialProxy.targetTrans;
                data.isFlyToUp = false;

                CommonDataMgr.GetNormalReward(data);
            }
            else
            {
                DanceProxy().GetPetCtr().RemoveOther();
                GetRewardData data = new GetRewardData();
                data.isChangeLayer = true;
                data.parent = GameConfig.CANVAS.gameObject;
                data.drop_list = drop_list;
                data.title_content = ConvertDataMgr.GetTextByID("182");
                data.button1Name = ConvertDataMgr.GetTextByID("137");
                data.button2Name = ConvertDataMgr.GetTextByID("183");
                data.btn1CallBack = delegate {

                    CommonDataMgr.BackHome();

                };
                data.isAutoQuit = false;
                data.target = UI_CommonSocialProxy.targetTrans;
                CommonDataMgr.GetRewardTips(data);

                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.TrainDance_BackToCommon.ToString(), null));
            }

            // The score tip opens after both branches, positioned 350 units above the origin.
            GameProxy.m_scoreTipData.initPos = new UnityEngine.Vector3(0, 350, 0);
            CommonDataMgr.OpenScoreTip();

            this.facade.DispatchEvent(new GameEvent(Event_Enum.Social_AddAward.ToString(), new object[] { drop_list }));

            return true;
        }

        /// <summary>
        /// End-of-round handler. ChangeCircle decides whether power remains; if so, the next round
        /// starts at once. The else branch puts the flag back to true, though ChangeCircle
        /// recomputes it on each call.
        /// </summary>
        private bool PlayOverOne(object[] args)
        {
            ChangeCircle();
            if (isCanCycle)
            {
                //检查和开始
                ResetCheckAndStart();

                return true;
            }
            else
            {
                isCanCycle = true;

                return true;
            }
        }

        /// <summary>
        /// Registers the home command before loading the first entry of the player's scene list,
        /// because CreateScene is given the HomeCommand type.
        /// </summary>
        private bool LeaveEnterModel(object[] args)
        {
            this.facade.RegisterCmd(typeof(HomeCommand), HomeCommand.NAME);

            SceneVO _vo = gameproxy().myScene[0];
            BundleKit.CreateScene(typeof(HomeCommand), _vo.bundle, _vo.scene, CMD_Enum.HomeScene);
            return true;
        }

        private GameProxy gameproxy()
        {
            GameProxy gp = (GameProxy)facade.GetProxy(GameCommand.NAME);
            return gp;
        }

        private bool UpdateTargetScrollToUI(object[] args)
        {
            // The sender puts the content index first and the title index second; updateScore
            // takes them in the opposite order.
            int title_index = (int)args[1];
            int content_index = (int)args[0];
            this._view.updateScore(title_index, content_index);
            return true;
        }

        /// <summary>
        /// Check button handler. With enough power it moves checkState from Normal to Ready, so the
        /// TotalStartTrain call below sends a check start instead of a normal one. While a round is
        /// running it only sets isNextCanCheck, and only when checkState is already Start.
        /// </summary>
        private bool ClickCheckBtn(object[] args)
        {
            //判断是否超出当来了！
            bool power_enough = DanceProxy().CheckIsCanStart();
            if (power_enough)
            {
                _view.ChangeCheckState(Enum_ButtonState.Ready);
                if (DanceProxy().checkState == Enum_ButtonState.Normal)
                    DanceProxy().checkState = Enum_ButtonState.Ready;
            }

            if (!DanceProxy().isStartTrain)
            {
                if (power_enough)
                {
                    _view.ChangeStartTrainState(Enum_ButtonState.Ready);
                }

                TotalStartTrain(null);
            }
            else
            {
                if (DanceProxy().checkState == Enum_ButtonState.Start)
                    DanceProxy().isNextCanCheck = true;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Public so it can be called outside the event path; when power is short it also resets
        /// the check and start buttons.
        /// </summary>
        public void ChangeCircle()
        {
            if (DanceProxy().CheckIsCanStart())
            {
                isCanCycle = true;
            }
            else
            {
                _view.ChangeCheckState(Enum_ButtonState.Normal);
                isCanCycle = false;
                _view.ResetBtnState();
            }
        }
       
        /// <summary>
        /// Check result reply, where args[0] is the reward list. Unlike TrainReward it does not
        /// return early on an empty list: the popup and score tip always show, and only
        /// Social_AddAward depends on rewards being present. Low power removes the other pets and
        /// offers a go-home button.
        /// </summary>
        private bool Check_RSP(object[] args)
        {
            SoltemexDebug.LogMsg(gameproxy().me.playervo);

            var res_array = (List<proto.Res>)args[0];

            var drop_list = ConvertDataMgr.Res2DropData(res_array, false);

            if (res_array != null && res_array.Count > 0)
            {
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Social_AddAward.ToString(), new object[] { drop_list }));
            }


                var power_enough = DanceProxy().CheckIsCanStart();
                if (power_enough)
                {
                    CommonDataMgr.GetSocialReward(new GetRewardData()
                    {
                        isChangeLayer = true,
                        parent = GameConfig.CANVAS.gameObject,
                        drop_list = drop_list,
                        title_content = ConvertDataMgr.GetTextByID("181"),
                        button1Name = confirm_name,
                        isAutoQuit = true,
                        quitTime = 3f,

                        target = UI_CommonSocialProxy.targetTrans
                    });
                }
                else
                {
                    DanceProxy().GetPetCtr().RemoveOther();

                    GetRewardData data = new GetRewardData();
                    data.isChangeLayer = true;
                    data.parent = GameConfig.CANVAS.gameObject;
                    data.drop_list = drop_list;
                    data.title_content = ConvertDataMgr.GetTextByID("182");
                    data.button1Name = ConvertDataMgr.GetTextByID("137");
                    data.button2Name = ConvertDataMgr.GetTextByID("183");
                    data.btn1CallBack = delegate { 

                        CommonDataMgr.BackHome();
                    
                    };
                    data.isAutoQuit = false;
                    data.target = UI_CommonSocialProxy.targetTrans;
                    CommonDataMgr.GetRewardTips(data);

                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.TrainDance_BackToCommon.ToString(), null));
                }


            GameProxy.m_scoreTipData.initPos = new UnityEngine.Vector3(0, 350, 0);

            CommonDataMgr.OpenScoreTip();
            return true;
        }

        /// <summary>
        /// Clears the opponents from the last round and starts the next one. It then sends a second
        /// target-scroll update, with its second flag false, after the one TotalStartTrain sends.
        /// </summary>
        private void ResetCheckAndStart()
        {
            DanceProxy().GetPetCtr().RemoveOther();

            this.TotalStartTrain(null);
            

            this.facade.DispatchEvent(new GameEvent(Event_Enum.Dance_UpdateTargetScrollData.ToString(), new object[]{
                    true,
                    false,
                    false,
                    DanceProxy().danceRoomData.danceDrillvo.finishScore,  
                    DanceProxy().danceRoomData.tagIDs,
                    DanceProxy().danceRoomData.tagScores,
                    DanceProxy().GetPetCtr().trainPetDatas 
            }));

        }

        /// <summary>
        /// Single entry point for starting a round. With too little action power it clears
        /// isStartTrain and shows the out-of-power tip, but only when no reward command is
        /// registered, so tips don't stack. Otherwise it sends a normal start when checkState is
        /// Normal and a check start for any other state, then pushes the stage's target data.
        /// </summary>
        private bool TotalStartTrain(object[] args)
        {
            bool power_enough = DanceProxy().CheckIsCanStart();

            if (!power_enough)
            {
                DanceProxy().isStartTrain = false;
                if(!this.facade.HasCmd(UI_GetRewardCommand.NAME))
                CommonDataMgr.GetRewardTips(new GetRewardData()
                {
                    isChangeLayer = true,
                    parent = GameConfig.CANVAS.gameObject,
                    centerTips = ConvertDataMgr.GetTextByID("182"),
                    button1Name = ConvertDataMgr.GetTextByID("137"),
                    button2Name = ConvertDataMgr.GetTextByID("183"),
                });
     
            }
            else
            {
                if (DanceProxy().checkState == Enum_ButtonState.Normal)
                {
                    DanceProxy().StartNormalDance();
                }
                else
                {
                    DanceProxy().StartCheckDance();
                }

                this.facade.DispatchEvent(new GameEvent(Event_Enum.Dance_UpdateTargetScrollData.ToString(), new object[]{
                    true,
                    true,
                    false,
                    DanceProxy().danceRoomData.danceDrillvo.finishScore,  
                    DanceProxy().danceRoomData.tagIDs,
                    DanceProxy().danceRoomData.tagScores,
                    DanceProxy().GetPetCtr().trainPetDatas 
            }));

            }

            return true;
        }









        #region 背景音乐播放
        /// <summary>
        /// Track ids for the background music rotation; music() takes from the front and puts the
        /// same id back at the end.
        /// </summary>
        private Queue<string> musicQueue = new Queue<string>();

        private bool isStart = true;

        /// <summary>
        /// Default popularity limit until PopularityNoticeRSP supplies one.
        /// </summary>
        private int limit_popularity = 1000;

        /// <summary>
        /// Reads ParamVO 430 or 431, whose functionValue is an 'a-b' range, and appends every id
        /// from a to b inclusive in shuffled order; '5-8' adds 5, 6, 7 and 8 in random order. Ids
        /// already in the queue are kept.
        /// </summary>
        private void initMusicQueue(bool is_first_star = true)
        {
            var index_vo = DataBase.GetData<ParamVO>(is_first_star ? "430" : "431");


            var tempList = new List<string>();
            var value = UIHelper.StringToTArray<int>(index_vo.functionValue, '-');
            for (int i = value[0]; i <= value[1]; i++)
            {
                tempList.Add(i.ToString());
            }

            tempList = UIHelper.GetRandomList(tempList);

            for (int i = 0; i < tempList.Count; i++)
            {
                musicQueue.Enqueue(tempList[i]);
            }
        }

        //休闲广场场景变化时调用
        private int last_stage_id = 0;
        private int cur_stage_id = 0;

        /// <summary>
        /// Runs on each start reply. The queue is rebuilt on first entry, or when moving to a stage
        /// of different quality; quality 1 selects the first parameter set. Music restarts only
        /// when the stage id changes and the queue is non-empty.
        /// </summary>
        private void checkPlayBgMusic(int _id)
        {
            cur_stage_id = _id;
            if (cur_stage_id != last_stage_id)
            {
                //如果是初次进
                if (last_stage_id == 0)
                {
                    bool is_first_star = DataBase.GetData<DanceDrillVO>(cur_stage_id.ToString()).quality == 1 ? true : false;

                    initMusicQueue(is_first_star);
                    isStart = true;
                }
                else
                {
                    DanceDrillVO cur_vo = DataBase.GetData<DanceDrillVO>(cur_stage_id.ToString());
                    DanceDrillVO last_vo = DataBase.GetData<DanceDrillVO>(last_stage_id.ToString());

                    if (cur_vo.quality != last_vo.quality)
                    {
                        bool is_first_star = cur_vo.quality == 1 ? true : false;

                        initMusicQueue(is_first_star);
                        isStart = true;
                    }
                }

                // Updated before the next call so that the next quality comparison uses this stage
                // as the previous one.
                last_stage_id = cur_stage_id;

                if (isStart && musicQueue.Count > 0)
                    music();
            }
        }

        /// <summary>
        /// Current popularity, written by PopularityNoticeRSP and passed to the view when a room
        /// loads.
        /// </summary>
        private int cur_popularity = 0;

        /// <summary>
        /// Plays the front track and rotates it to the back, so the queue cycles endlessly. Any
        /// pending timer is dropped first so that only one loop runs, and a new one is registered
        /// to call this again after 120 TimerMgr units.
        /// </summary>
        private void music()
        {
            var bgResouce = musicQueue.Dequeue();
            musicQueue.Enqueue(bgResouce);
            TimerMgr.UnRegister("EnqueueBgMusic");
            string path = bgResouce;
            CommonDataMgr.LoadDanceAudio(Enum_BgMusicType.TrainDance, path, delegate (AudioClip clip)
            {

                // Once the clip has loaded, playback loops ResMgr.battleBGMusic rather than the
                // clip argument.
                BackGroundMusic.instance.PlayBgSound(ResMgr.battleBGMusic, true);
            });

            TimerMgr.Register("EnqueueBgMusic", 120, delegate ()
            {
                if (this != null)
                {
                    music();
                }
            });
        }


        #endregion
        //开始训练的回包数据，直接跳转到开始训练的页面

        private bool startTrain_rsp(object[] args)
        {
            // args: [0] stage id, [1] own motions, [3] optional opponent players; args[2] is not
            // read here.
            int _stage_id = Convert.ToInt32(args[0]);

            var self_motion_list = (List<proto.Motion>)args[1];

            var enemys = (List<proto.Player>)null;
            if (args.Length > 3)
                enemys = (List<proto.Player>)args[3];

            // The music check must run first because it sets cur_stage_id, which the room data
            // below is built from.
            checkPlayBgMusic(_stage_id);
            //刷新右上角背景
            DanceProxy().InitRoomData(cur_stage_id);
            _view.InitRoomData(DanceProxy().danceRoomData, cur_popularity,limit_popularity);

            //添加入我的自己
            DanceProxy().GetPetCtr().UpdateSelfPetData(AddInSelfAsHeader(self_motion_list));

            var _battlePets = new List<DancePetSlot>();

            // Opponents are only added for normal starts; a check start leaves the slot list
            // empty.
            if (DanceProxy().checkState == Enum_ButtonState.Normal)
            {
                if (enemys == null || enemys.Count == 0)
                {
                    // When the server sends no opponents, one to three fake ones are generated
                    // locally.
                    List<proto.ShowMate> _randomEnemys = GetRandomEnemy();

                    for (int i = 0; i < _randomEnemys.Count; i++)
                    {
                        DancePetSlot slot = new DancePetSlot();
                        slot.isHeader = false;
                        slot.isSelf = false;
                        slot.player = _randomEnemys[i];
                        _battlePets.Add(slot);
                    }
                }
                else
                {
                    int count = enemys.Count;
                    for (int i = 0; i < count; i++)
                    {
                        DancePetSlot slot = new DancePetSlot();
                        slot.isHeader = false;
                        slot.isSelf = false;
                        slot.player = DanceProxy().GetPetCtr().GetShowMate(enemys[i]);
                        _battlePets.Add(slot);
                    }
                }
            }
            DanceProxy().GetPetCtr().addIn(DanceProxy().danceRoomData.tagIDs, _battlePets);

            // Set last, so WifiOn and ClickCheckBtn see the round as running only after the pets
            // are placed.
            DanceProxy().isStartTrain = true;

            return true;
        }

        /// <summary>
        /// Reuses the controller's self entry, refreshes it from the player's data and the motions
        /// in the reply, then marks it as both header and self.
        /// </summary>
        private TrainPetData AddInSelfAsHeader(List<proto.Motion> motion_list)
        {
            TrainPetData self = DanceProxy().GetPetCtr().GetSelf();
            DanceProxy().GetPetCtr().updatePetData(self, DanceProxy().GetPetCtr().GetShowMate(gameproxy().me.playervo, motion_list), motion_list);
            self.isHeader = true;
            self.isSelf = true;
            return self;
        }

        /// <summary>
        /// Looked up from the facade on every call rather than cached.
        /// </summary>
        private UI_TrainDanceProxy DanceProxy()
        {
            return (UI_TrainDanceProxy)facade.GetProxy(UI_TrainDanceCommand.NAME);
        }
	}
}
