/*
 * Keeps the per-slot state of the pets on a dance stage and turns game events into score updates,
 * pet placement and model creation. The constructor builds fixed stage points, fills trainPetDatas
 * with the local player's slot plus four empty slots, and subscribes handlers to Facade events;
 * Dispose unsubscribes the same handlers and clears the other slots. Jump, action and equipment
 * score events update each slot's BattleScoreData, then go through UpdateTargetScrollData, which
 * dispatches a UI refresh. Joins and leaves (addIn, addInForTeam, RemoveOne) rewrite slots,
 * recount curPetNum, reset scores, rebuild models in a coroutine and reposition pets after a short
 * timer. CalculateScoreByPlayer turns the finish notice into ranking and red-packet data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using proto;
using melbeVo.UI_Module;
using ProtoBuf;

namespace melbeVo
{
	/// <summary>
	/// danceType, read throughout, switches between single-dance and team-dance behaviour; the
	/// single-dance checks compare against SingleDance, while some team checks compare against
	/// TeamDance, so any other type takes whichever side each check leaves it.
	/// </summary>
	public class DancePetDataCtr : DanceTargetMgr
	{
        /// <summary>
        /// Target score stored by UpdateDanceTarget and sent with every score refresh.
        /// </summary>
        public int finishScore = 0;
        /// <summary>
        /// Set only by UpdateDanceTarget and null until then; ResetScoreData, updatePetData and
        /// RemoveOther pass it unchanged to InitBasicData.
        /// </summary>
        private int[] tagIds;
        /// <summary>
        /// Paired with tagIds and forwarded to the target refresh through updateTargetDatas.
        /// </summary>
        private int[] tagScores;
        /// <summary>
        /// Slot list. Index 0 is created for the local player in the constructor and indices 1–4
        /// start empty. Slots are reused, and a null player marks an empty slot.
        /// </summary>
        public List<TrainPetData> trainPetDatas = new List<TrainPetData>();
        /// <summary>
        /// Number of slots whose player and pet are both set. It is recomputed after joins and
        /// leaves, RemoveOther forces it to 1, and it selects the formation used by UpdatePetPos
        /// and GetHeaderNewPos.
        /// </summary>
        public int curPetNum = 0;
        /// <summary>
        /// Cached IsSelfIsHead result, refreshed in UpdatePetModel before models are rebuilt and
        /// read by CreatePetOver when name labels are made.
        /// </summary>
        public bool isSelfIsHead = false;
        public int curRoundNum = 1;

        /// <summary>
        /// All eight stage points. posOne..posFive are the formations for one to five pets and
        /// share the same PetPointData instances, so List.Remove calls on copies of them match by
        /// reference.
        /// </summary>
        private List<PetPointData> posList = new List<PetPointData>(); 
        private List<PetPointData> posOne = new List<PetPointData>();
        private List<PetPointData> posTwo = new List<PetPointData>();
        private List<PetPointData> posThree = new List<PetPointData>();
        private List<PetPointData> posFour = new List<PetPointData>();
        private List<PetPointData> posFive = new List<PetPointData>();

        /// <summary>
        /// Incremented on each UpdatePetModel call so every timer gets its own key, e.g.
        /// "UpdatePetMocel1", then "UpdatePetMocel2".
        /// </summary>
        private int _updatePetMocelIndex = 0;
        /// <summary>
        /// Suffix that keeps the "reset" timer keys in PlayResult distinct; it increases once per
        /// pet that is played.
        /// </summary>
        private int play_result = 0;
        /// <summary>
        /// Scene object named "dogParent", looked up lazily in initDog and used as the parent of
        /// every created pet.
        /// </summary>
        private GameObject dogParent;
        /// <summary>
        /// Running model-build coroutine. initDog stops the previous one before it starts another,
        /// so at most one build runs through this field.
        /// </summary>
        private CoroutineTask dogTask;
        /// <summary>
        /// When true, WaitForInitDog skips destroying existing models and removing their mediators.
        /// </summary>
        private bool isFirstCreate = true;

        private int create_pet_index = 0;

		/// <summary>
		/// initPosData must run before InitTrainPetData, because InitTrainPetData reads posOne[0]
		/// and posFive[1..4]. The local slot starts as header and as self.
		/// </summary>
		public DancePetDataCtr (Enum_PetOutType dance_type) {
            danceType = dance_type;
            initPosData();
            bool is_need_header = true;
            InitTrainPetData(is_need_header, true);
            Facade.instance.AddEvent(Event_Enum.Dance_CalculateActionScore.ToString(), calculateActionScore); // 计算动作得分
            Facade.instance.AddEvent(Event_Enum.Dance_CalculateJumpScore.ToString(), CalculateJumpScore); // 计算跳跃得分
            Facade.instance.AddEvent(Event_Enum.Dance_UpdateTargetScrollData.ToString(), UpdateTargetScrollData); // 更新面板显示的服装道具
            Facade.instance.AddEvent(Event_Enum.Dance_CalculateEquipScore.ToString(), CalculateEquipScore); // 计算装备得分
            Facade.instance.AddEvent(Event_Enum.Dance_RemoveOne.ToString(), RemoveOne); // 有玩家离开
            Facade.instance.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver); // 创建宠物完成
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose() {
            Facade.instance.RemoveEvent(Event_Enum.Dance_CalculateActionScore.ToString(), calculateActionScore); // 计算动作得分
            Facade.instance.RemoveEvent(Event_Enum.Dance_CalculateJumpScore.ToString(), CalculateJumpScore); // 计算跳跃得分
            Facade.instance.RemoveEvent(Event_Enum.Dance_CalculateEquipScore.ToString(), CalculateEquipScore); // 计算装备得分
            Facade.instance.RemoveEvent(Event_Enum.Dance_UpdateTargetScrollData.ToString(), UpdateTargetScrollData); // 更新面板显示的服装道具
            Facade.instance.RemoveEvent(Event_Enum.Dance_RemoveOne.ToString(), RemoveOne); // 有玩家离开
            Facade.instance.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver); // 创建宠物完成
            RemoveOther();
        }

        /// <summary>
        /// Stores the arrays by reference. Later score resets and refreshes read these fields, so
        /// the target should be set before scores are computed.
        /// </summary>
        public void UpdateDanceTarget(int finish_score, int[] tag_ids, int[] tag_scores)
        {
            finishScore = finish_score;
            tagIds = tag_ids;
            tagScores = tag_scores;
        }

		/// <summary>
        /// 计算跳跃得分
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool CalculateJumpScore(params object[] args)
        {
            // args[0] true scores every occupied slot; false scores only the local slot, which
            // assumes a slot is marked isSelf, since GetSelf returns null otherwise.
            bool isAll = System.Convert.ToBoolean(args[0]);
            bool is_calculate = false;
            if (isAll)
            {
                for (int i = 0; i < trainPetDatas.Count; i++)
                {
                    if(trainPetDatas[i].player != null)
                    {
                        is_calculate = true;
                        trainPetDatas[i].battleScoreData.GetJumpScores(trainPetDatas[i].player.pet, true);
                    }
                }
            }
            else
            {
                TrainPetData self_data = GetSelf();
                if (self_data.player != null)
                {
                    is_calculate = true;
                    self_data.battleScoreData.GetJumpScores(self_data.player.pet, true);
                }
            }

            // The refresh is dispatched only when at least one slot was scored; with all slots
            // empty nothing is sent, but the handler still returns true.
            if (is_calculate)
            {
                // is_total is false, so UpdateTargetScrollData takes the updateSelf branch rather
                // than UpdateTarget.
                updateTargetDatas(false, true, isAll/*箭头为false表示为单人的装备*/, finishScore, tagIds, tagScores, trainPetDatas);
            }

            return true;
        }
        /// <summary>
        /// 计算装备得分
        /// </summary>
        /// <returns></returns>
        private bool CalculateEquipScore(params object[] args)
        {
            // Every type other than SingleDance is treated as all-pet.
            bool isAll = danceType == Enum_PetOutType.SingleDance ? false : true;
            if (isAll)
            {
                for (int i = 0; i < trainPetDatas.Count; i++)
                {
                    // Slots created without a player get null battleScoreData in GetTrainPetData,
                    // hence the check; ResetScoreData later gives empty slots a fresh object
                    // instead.
                    if (trainPetDatas[i].battleScoreData != null)
                    {
                        trainPetDatas[i].battleScoreData.UpdateScore();
                    }
                }
            }
            else
            {
                // Single dance scores slot 0 only, which the constructor filled with the local
                // player.
                trainPetDatas[0].battleScoreData.UpdateScore();
            }
            // Unlike the jump handler, this refresh is dispatched every time.
            updateTargetDatas(false, true, isAll/*箭头为false表示为单人的装备*/, finishScore, tagIds, tagScores, trainPetDatas);
            return true;
        }

        /// <summary>
        /// 计算9动答案分值 !!! 注意这里单舞和组队收到的是毫无差别
        /// </summary>
        /// <param name="agrs"></param>
        /// <returns></returns>
        private bool calculateActionScore(params object[] agrs)
        {
            // args[0] must be a DogBattleData; its mediatorName identifies the pet that performed
            // the action.
            DogBattleData _action = (DogBattleData)agrs[0];
            // Only TeamDance scores all slots; every other type uses the self branch.
            bool is_need_all = danceType == Enum_PetOutType.TeamDance ? true : false; // 单舞只需要计算自己的得分即可
            if (is_need_all)
            {
                List<StageTagData> _all_tagdatas;
                for (int i = 0; i < trainPetDatas.Count; i++) {
                    // Matching on mediatorName scores only the slot that played the action, e.g.
                    // an action from "BattlePet_mine2" (BattlePet_mine plus index 2) scores slot 2
                    // alone.
                    if (trainPetDatas[i].player != null && trainPetDatas[i].structPet.mediatorName.Equals(_action.mediatorName)) {
                        // The tag list written to _all_tagdatas is not read afterwards.
                        trainPetDatas[i].battleScoreData.GetActionScores(_action, true, false, out _all_tagdatas, true, false);
                    }
                }
            }
            else // 只计算自己的
            {
                List<StageTagData> action_score_tags;
                GetSelf().battleScoreData.GetActionScores(_action, true, false, out action_score_tags , true, false);
            }
            updateTargetDatas(false, true, is_need_all, finishScore, tagIds, tagScores, trainPetDatas);
            return true;
        }

        /// <summary>
        /// 目标面板 - 组队舞- 少儿不宜 (TEM DANCE) - 填充道具数据
        /// </summary>
        /// <param name="_list"></param>
        /// <returns></returns>
        private int getTagScoreForTeam(List<FightScore.AttrScore> _list) { 
            // Sums val over the attribute scores; a null or empty list gives 0, and vals 3 and 5
            // give 8.
            int par = 0;
            if (_list == null || _list.Count == 0)
                return 0;
            for (int i = 0; i < _list.Count; i++)
            {
                par += _list[i].val;
            }
            return par;
        }

        /// <summary>
        /// 结果页面 - 玩家列表-数据计算
        /// </summary>
        /// <param name="_entry_list"></param>
        /// <returns></returns>
        public DanceRankDataUI CalculateScoreByPlayer(List<SNS_SHOW_FINISH_NOTICE.ENTRY> _entry_list)
        {
            // Any exception is logged and null is returned, so callers must handle a null result.
            try {

                DanceRankDataUI _dance_rank_data = new DanceRankDataUI();
                RedPacketRewardDataUI red_reward = new RedPacketRewardDataUI();
                red_reward.redPacketData = new List<RedRewardItemDataUI>();
                // Each entry produces one rank row and one red-packet row, which share nickname,
                // avatar, level and sex but are separate objects.
                for (int i = 0; i < _entry_list.Count; i++)
                {
                    SNS_SHOW_FINISH_NOTICE.ENTRY now_ENTRY = _entry_list[i];

                    //自己是否在其中
                    bool isSelf = now_ENTRY.id.Equals(gameProxy().me.playervo.id);
                    DanceRankItemDataUI item_datas = new DanceRankItemDataUI();
                    item_datas.totalScore = now_ENTRY.score.total;
                    item_datas.tagScore = getTagScoreForTeam(now_ENTRY.score.attr_list);

                    string _headurl = now_ENTRY.headurl;
                    item_datas.playerData = new DanceRankPlayerItemDataUI()
                    {
                        playerName = now_ENTRY.nickname,
                        curLV = now_ENTRY.lev,
                        playerAvatar = _headurl,
                        isLucky = false,
                        sex = now_ENTRY.sex,
                    };
                    // GetOutGold splits out the drop whose dropItemID is 1: the rank row shows the
                    // remaining drops and the red-packet row shows only that drop.
                    List<dropData> in_drops = ConvertDataMgr.Res2DropData(now_ENTRY.output_list);
                    List<dropData> out_drops = new List<dropData>();
                    dropData gold_data =  GetOutGold(in_drops, out out_drops);
                    item_datas.dropDatas = out_drops;
                    _dance_rank_data.rankItemDatas.Add(item_datas);

                    //红包data
                    RedRewardItemDataUI _item = new RedRewardItemDataUI();
                    _item.dropDatas = new List<dropData>();
                    _item.playerData = new DanceRankPlayerItemDataUI()
                    {
                        playerName = now_ENTRY.nickname,
                        playerAvatar = _headurl,
                        curLV = now_ENTRY.lev,
                        isFirst = false,
                        isSelf = isSelf,
                        sex = now_ENTRY.sex
                    };

                    // gold_data is null when no drop has ID 1, which gives goldNum 0. An empty
                    // drop list instead returns a new dropData, so goldNum takes that object's
                    // amount and the object is added.
                    _item.goldNum = gold_data == null ? 0 : gold_data.amount;
                    if (gold_data != null) {
                        _item.dropDatas.Add(gold_data);
                    }

                    red_reward.redPacketData.Add(_item);

                    // For the local entry only: dispatches Social_AddAward with the full drop list
                    // (the split-out drop included), adds goldNum to the local gold balance and
                    // refreshes the currency display.
                    if (isSelf) {
                        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Social_AddAward.ToString(), in_drops));
                        gameProxy().me.playervo.gold += _item.goldNum;
                        UI_Currency.SetScrollerNumberic(gameProxy().me.playervo.gold, Enum_CurrencyItemType.GOLD);
                    }
                }

                // Rows are sorted by totalScore, highest first. List.Sort is not stable, so rows
                // with equal scores have no fixed order.
                _dance_rank_data.rankItemDatas.Sort((DanceRankItemDataUI a, DanceRankItemDataUI b) =>
                    {
                        return b.totalScore.CompareTo(a.totalScore);
                    });

                if (_dance_rank_data.rankItemDatas != null && _dance_rank_data.rankItemDatas.Count > 0) {
                    // The top row after sorting is marked isFirst. This is the rank row's
                    // playerData; the red-packet rows keep isFirst false.
                    _dance_rank_data.rankItemDatas[0].playerData.isFirst = true;
                }

                _dance_rank_data.redPacketData = red_reward;

                // Red-packet rows are sorted by gold, highest first, and the top row is flagged
                // isLucky; e.g. gold 30, 50, 10 puts the 50 row first and makes it lucky.
                red_reward.redPacketData.Sort((RedRewardItemDataUI a, RedRewardItemDataUI b) =>
                    {
                        return b.goldNum.CompareTo(a.goldNum);
                    });

                List<RedRewardItemDataUI> reward_datas = red_reward.redPacketData;

                if (reward_datas != null && reward_datas.Count > 0) {
                    reward_datas[0].playerData.isLucky = true;
                }

                // Assigns back the same list object that was already stored.
                _dance_rank_data.redPacketData.redPacketData = reward_datas;

                return _dance_rank_data;
            }
            catch (System.Exception ex)
            {
                DebugTool.LogError("e.Message : " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// 获取奖励里的玩家类型的金币
        /// </summary>
        /// <param name="_drops"></param>
        /// <param name="out_drops"></param>
        /// <returns></returns>
        private dropData GetOutGold(List<dropData> _drops, out List<dropData> out_drops)
        {
            // A null or empty list returns an empty out list and a new, non-null dropData.
            // Otherwise the entry with dropItemID 1 is returned (the last one if there are
            // several) and every other entry goes to out_drops in order; e.g. [ID1 ×20, ID5]
            // returns the ID1 entry with out_drops [ID5].
            dropData _drop = null;
            List<dropData> _datas = new List<dropData>();
            if (_drops == null || _drops.Count == 0)
            {
                out_drops = new List<dropData>();
                _drop = new dropData(); // 表示一定有金币，但是没有奖励
                return _drop;
            }
            for (int i = 0; i < _drops.Count; i++)
            {
                if (_drops[i].dropItemID == 1)
                {
                    _drop = _drops[i];
                    continue;
                }
                _datas.Add(_drops[i]);
            }
            out_drops = _datas;
            return _drop;
        }

        /// <summary>
        /// 重置每个宠物的分数统计
        /// </summary>
        public void ResetScoreData()
        {
            // Replaces every slot's BattleScoreData. Empty slots get a fresh, uninitialised object
            // instead of null, so later equipment scoring calls UpdateScore on them too.
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                trainPetDatas[i].battleScoreData = new BattleScoreData();
                if (trainPetDatas[i].player != null) {
                    trainPetDatas[i].battleScoreData.InitBasicData(tagIds, trainPetDatas[i].player.pet);
                }
            }
        }

        /// <summary>
        /// 获取自己的分数
        /// </summary>
        /// <returns></returns>
        public FightScore GetSelfScoreData()
        {
            // Simulates a full result on a separate BattleScoreData and leaves the slot's own
            // score data untouched. Returns null when the local slot has no player, and assumes a
            // slot is marked isSelf.
            TrainPetData own = GetSelf();
            BattleScoreData battle_data = new BattleScoreData() ;
            FightScore _score = null;
            if (own.player != null) {
                battle_data.InitBasicData(tagIds, own.player.pet);
                // Two rounds, j = 0 and 1. Each round scores 12 jumps, then the actions drawn for
                // round j + 1, then calls UpdateScore.
                for (int j = 0; j < 2; j++)
                {
                    //跳跃得分
                    for (int i = 0; i < 12; i++)
                    {
                        battle_data.GetJumpScores(own.player.pet, true);
                    }

                    // 动作得分
                    List<DogBattleData> random_actions = InitPetDanceData(own.structPet.mediatorName, own.baseActionDatas, j + 1);
                    for (int i = 0; i < random_actions.Count; i++)
                    {
                        DogBattleData _action = random_actions[i];
                        List<StageTagData> _tag_action = null;
                        battle_data.GetActionScores(_action, true, false, out _tag_action, true, false);
                    }

                    battle_data.UpdateScore();
                }

                _score = battle_data.GetCurScoreList();
            }
            return _score;
        }

        #region 面板显示
        /// <summary>
        /// Also an event handler, so every dispatcher must pack args in the order updateTargetDatas
        /// uses: is_total, is_self, is_all_pet, finish score, tag ids, tag scores, pet list.
        /// </summary>
        private bool UpdateTargetScrollData(params object[] args)
        {
            bool is_total = System.Convert.ToBoolean(args[0]);
            bool is_self = System.Convert.ToBoolean(args[1]);
            bool is_all_pet = System.Convert.ToBoolean(args[2]);
            int finish_score = System.Convert.ToInt32(args[3]);
            int[] tag_ids = (int[])args[4];
            int[] tag_scores = (int[])args[5];
            List<TrainPetData> train_pets = (List<TrainPetData>)args[6];

            if (is_total)
            {
                //刷新总体目标 ---- 智能、少儿不宜
                UpdateTarget(finish_score, tag_ids, tag_scores, train_pets, is_self, is_all_pet);
            }
            else
            {
                //刷新自己得装备得分
                updateSelf(finish_score, tag_ids, tag_scores, train_pets, is_self, is_all_pet);
            }

            // The UI event is built from GetScoreByAll over this instance's trainPetDatas, not the
            // passed list, and in team dance the self flag is always sent as false.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Dance_UpdateTargetScrollToUI.ToString(), GetScoreByAll(trainPetDatas), finish_score, danceType == Enum_PetOutType.TeamDance ? false : is_self));

            return true;
        }
        /// <summary>
        /// Packs the arguments for UpdateTargetScrollData. The finish score and tag scores in the
        /// array come from the fields finishScore and tagScores, while the tag ids and pet list
        /// come from the parameters.
        /// </summary>
        private void updateTargetDatas(bool is_total, bool is_self, bool is_all_pet, int finish_score, int[] tag_ids, int[] tag_scores, List<TrainPetData> train_pets)
        {
            object[] data = new object[7]{
                is_total,is_self,is_all_pet,finishScore, tag_ids, tagScores, train_pets
            };
            UpdateTargetScrollData(data);
        }
        #endregion

        /// <summary>
        /// 获取自己
        /// </summary>
        /// <returns></returns>
        public TrainPetData GetSelf()
        {
            // Returns the first slot marked isSelf, or null when no slot is.
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].isSelf)
                {
                    return trainPetDatas[i];
                }
            }
            return null;
        }

        #region 初始化舞台三只宠物

        /// <summary>
        /// Builds a ShowMate from a Player's id, level, nickname, pet and trainer stage; motions
        /// are appended only when the list is non-empty.
        /// </summary>
        public ShowMate GetShowMate(Player _player, List<proto.Motion> _motion_list = null)
        {
            ShowMate _mate = new ShowMate();
            _mate.id = _player.id;
            _mate.lev = _player.lev;
            _mate.name = _player.nickname;
            _mate.pet = _player.pet;
            _mate.trainer_stage = _player.trainer_stage;
            if (_motion_list != null && _motion_list.Count > 0)
            {
                _mate.motion_list.AddRange(_motion_list);
            }
            return _mate;
        }

        /// <summary>
        /// Slot 0 gets the local player at posOne[0]. Slots 1–4 are empty, placed at posFive[1..4],
        /// and named by suffixing the index, e.g. "BattlePet_mine3". The null tag array means score
        /// data is first built without tags.
        /// </summary>
        public void InitTrainPetData(bool is_header, bool is_self)
        {
            string mediator_name = CMD_Enum.BattlePet_mine.ToString();
            int[] need_tag = null;
            TrainPetData _pet = GetTrainPetData(need_tag, 0, posOne[0], Vector3.one, mediator_name, GetShowMate(gameProxy().me.playervo), is_header, is_self);
            trainPetDatas.Add(_pet);

            for (int i = 0; i < 4; i++)
            {
                int src_index = i + 1;
                TrainPetData _pet_one = GetTrainPetData(need_tag, src_index, posFive[src_index], Vector3.one, mediator_name + src_index, null, false, false);
                trainPetDatas.Add(_pet_one);
            }
        }

        /// <summary>
        /// In SingleDance the argument is ignored and replaced by the local player's ShowMate,
        /// which is why UpdateData can pass null. Every occupied header slot gets the new player,
        /// fresh score data and the header point for curPetNum, then a move event.
        /// </summary>
        public void RefreshHeader(int[] tag_ids, ShowMate _player)
        {
            if(danceType == Enum_PetOutType.SingleDance)
                _player = GetShowMate(gameProxy().me.playervo);
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].player != null && trainPetDatas[i].isHeader)
                {
                    #region 重新设置header的宠物的一些内容
                    trainPetDatas[i].player = _player;
                    //  1. 设置得分器数据
                    trainPetDatas[i].battleScoreData = InitScoreData(tag_ids, _player.pet);
                    //  2. 宠物命名 --- 假如是队长(is_header的判断是按照当前人数判断的)
                    //  3. 重置位置 --- 主要是队长
                    PetPointData header_point = GetHeaderNewPos(curPetNum);
                    trainPetDatas[i].curPoint = header_point;
                    ResetPos(_player.pet, header_point, trainPetDatas[i].structPet.mediatorName);
                    #endregion
                }
            }
        }

        /// <summary>
        /// Moves a pet by dispatching Dance_ResetPosMove addressed by mediator name; nothing is
        /// sent when the pet is null.
        /// </summary>
        private void ResetPos(Pet _pet, PetPointData _after, string mediator_name)
        {
            if (_pet != null)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Dance_ResetPosMove.ToString(), mediator_name, _after));
            }
        }

        /// <summary>
        /// 改变队长为自己
        /// </summary>
        /// <param name="is_header"></param>
        public void ChangeSelfIsHeader(bool is_header = true)
        {
            // Sets isHeader on every isSelf slot. Other slots keep their header flags.
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].isSelf)
                {
                    trainPetDatas[i].isHeader = is_header;
                }
            }
        }

        #region 有活着进入单舞和组队
        /// <summary>
        /// Fills slots from index 1 and leaves slot 0 untouched. Occupied slots have their mediator
        /// removed first, and slots past the end of _datas keep their previous player. E.g. two
        /// entries fill slots 1 and 2.
        /// </summary>
        public void addIn(int[] tag_ids, List<DancePetSlot> _datas)
        {
            if (_datas != null && _datas.Count > 0)
            {
                int count_num = 0;
                for (int i = 1; i < trainPetDatas.Count; i++)
                {
                    if (trainPetDatas[i].player != null)
                    {
                        if (Facade.instance.HasCmd(trainPetDatas[i].structPet.mediatorName))
                        {
                            Facade.instance.RemoveCmd(trainPetDatas[i].structPet.mediatorName);
                        }
                    }
                    if (count_num < _datas.Count)
                    {
                        // Each entry's player must be non-null, because its motion_list is read in
                        // the next step.
                        trainPetDatas[i].player = _datas[count_num].player;
                        trainPetDatas[i].isHeader = _datas[count_num].isHeader;
                        trainPetDatas[i].isSelf = _datas[count_num].isSelf;
                        updatePetData(trainPetDatas[i], _datas[count_num].player, _datas[count_num].player.motion_list);
                        count_num++;
                    }
                }
            }

            curPetNum = GetCurPetNum();
            // Errors from the reset and rebuild are logged rather than thrown.
            try
            {
                UpdateData(tag_ids);
            }
            catch (System.Exception ex) {
                DebugTool.LogError("e.Message : " + ex.Message);
            }

        }
        /// <summary>
        /// Rewrites all slots by index starting at 0, clearing the ones past the end of _datas. A
        /// null _datas leaves slots unchanged, but the count and the rebuild still run.
        /// </summary>
        public void addInForTeam(int[] tag_ids, List<DancePetSlot> _datas, bool is_need_update = false)
        {
            if (_datas != null)
            {
                for (int i = 0; i < trainPetDatas.Count; i++)
                {
                    // An existing model is removed before reassignment: the child of dogParent
                    // named after the mediator is destroyed and the mediator removed.
                    if (Facade.instance.HasCmd(trainPetDatas[i].structPet.mediatorName))
                    {
                        if (trainPetDatas[i].structPet.parent == null)
                            trainPetDatas[i].structPet.parent = GameObject.Find("dogParent");
                        Transform _go = trainPetDatas[i].structPet.parent.transform.FindChild(trainPetDatas[i].structPet.mediatorName);
                        if (_go != null)
                        {
                            GameObject.Destroy(_go.gameObject);
                        }
                        Facade.instance.RemoveCmd(trainPetDatas[i].structPet.mediatorName);
                    }
                    if (i < _datas.Count)
                    {
                        trainPetDatas[i].player = _datas[i].player;
                        trainPetDatas[i].isHeader = _datas[i].isHeader;
                        trainPetDatas[i].isSelf = _datas[i].isSelf;
                        // updatePetData returns the object it was given, so this assignment keeps
                        // the same slot instance.
                        trainPetDatas[i] = updatePetData(trainPetDatas[i], _datas[i].player, _datas[i].player.motion_list);
                    }
                    else {
                        trainPetDatas[i] = updatePetData(trainPetDatas[i], null);
                    }
                }
            }

            curPetNum = GetCurPetNum();
            // Team_AddOneUpdate is dispatched before the scores and models are rebuilt.
            if (is_need_update)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Team_AddOneUpdate.ToString()));
            }

            UpdateData(tag_ids);
        }

        /// <summary>
        /// 当向某个queue中添加宠物到queue中会重新刷新宠物 --- 都是更新数据
        /// 显示的模型
        /// </summary>
        /// <param name="tag_ids"></param>
        private void UpdateData(int[] tag_ids)
        {
            // 1. 重置积分
            ResetScoreData();
            // 2. 更新界面宠物
            UpdatePetModel();
            // 3. 队长设置
            if (danceType == Enum_PetOutType.SingleDance)// 单人的时候 --- 需要重置队长的信息
            {
                RefreshHeader(tag_ids, null);
            }
        }
        #endregion
        #endregion

        #region 宠物出现和消失的通知
        /// <summary>
        /// 更新宠物显示/位置/头顶箭头/命名，仅当某个宠物退出或者进入才会调用（此时队长的箭头给宠物的位置尚未更新）
        /// </summary>
        private void UpdatePetModel()
        {
            isSelfIsHead = IsSelfIsHead();
            initDog();
            _updatePetMocelIndex++;
            TimerMgr.Register("UpdatePetMocel" + _updatePetMocelIndex, 0.1F, () =>
            {
                UpdatePetPos();

            }, null, null, -1); // 这里延迟给缓冲时间，让play的消息发送到Mediator
        }

        /// <summary>
        /// 获取当前人数
        /// </summary>
        /// <returns></returns>
        private int GetCurPetNum()
        {
            // Counts slots with both a player and a pet; a slot whose player has a null pet is not
            // counted. Three filled slots give 3.
            int count = 0;
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].player != null && trainPetDatas[i].player.pet != null)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns occupied slots in slot order; the list is new but holds the same slot objects.
        /// </summary>
        public List<TrainPetData> GetAllInPetData()
        {
            List<TrainPetData> _datas = new List<TrainPetData>();
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].player != null)
                {
                    _datas.Add(trainPetDatas[i]);
                }
            }
            return _datas;
        }
        /// <summary>
        /// 增加一个人的时候，找到一个没有人的位置增加
        /// </summary>
        /// <param name="cur_mates"></param>
        /// <returns></returns>
        public int GetCurPetList(uint[] cur_mates)
        {
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i] != null && trainPetDatas[i].player != null)
                {
                    bool contains = UIHelper.IsContains(cur_mates, trainPetDatas[i].player.id);
                    if (!contains)
                    {
                        return i; // 找到一个没有人的
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// 判断当前队长是否是自己
        /// </summary>
        /// <returns></returns>
        public bool IsSelfIsHead()
        {
            // True when any slot is both self and header.
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].isSelf && trainPetDatas[i].isHeader)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 更新宠物位置
        /// </summary>
        public void UpdatePetPos()
        {   //curPetNum代表进入舞台上宠物的个数,posFive代表数组一定为5位 
            List<PetPointData> points_list = GetCurWithOutMinePointList(curPetNum);
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].isHeader) // 队长
                {
                    if (trainPetDatas[i].player != null)
                    {
                        // In single dance only the local header is moved here; in team dance every
                        // header is.
                        if ((danceType == Enum_PetOutType.SingleDance && trainPetDatas[i].isSelf) || danceType == Enum_PetOutType.TeamDance)
                        {
                            PetPointData _point = GetHeaderNewPos(curPetNum);
                            trainPetDatas[i].curPoint = _point;

                            ResetPos(trainPetDatas[i].player.pet, _point, trainPetDatas[i].structPet.mediatorName);
                        }
                    }
                }
                else // 普通队员
                {
                    if (trainPetDatas[i].player != null)
                    {
                        // In single dance only non-local members move; in team dance all members
                        // do.
                        if ((danceType == Enum_PetOutType.SingleDance && !trainPetDatas[i].isSelf) || danceType == Enum_PetOutType.TeamDance)
                        {
                            List<PetPointData> out_points;
                            PetPointData out_data = GetNewPointData(points_list, trainPetDatas[i].curPoint, out out_points);
                            trainPetDatas[i].curPoint = out_data;

                            ResetPos(trainPetDatas[i].player.pet, out_data, trainPetDatas[i].structPet.mediatorName);

                            if (out_points.Count > 0)
                            {
                                out_points.Remove(out_data);
                            }
                            // out_points is the same list as points_list with the chosen point
                            // already removed. Once points run out, a pet keeps its current point.
                            points_list = out_points;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// 退出单舞，组队舞台退出时候使用 ---- 需要剔除
        /// </summary>
        public void RemoveOther()
        {
            StopAll();
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].isSelf)
                {
                    PetPointData point = posOne[0];
                    //重置队长得分
                    trainPetDatas[i].battleScoreData = new BattleScoreData();
                    if (trainPetDatas[i].player != null)
                    {
                        ResetPos(trainPetDatas[i].player.pet, point, trainPetDatas[i].structPet.mediatorName);
                        trainPetDatas[i].battleScoreData.InitBasicData(tagIds, trainPetDatas[i].player.pet);
                    }
                }
                else
                {
                    if (trainPetDatas[i] != null)
                    {
                        Facade.instance.RemoveCmd(trainPetDatas[i].structPet.mediatorName);
                        trainPetDatas[i].player = null;
                        trainPetDatas[i].isHeader = false;
                    }
                }
            }
            curPetNum = 1;
        }
        #endregion

        /// <summary>
        /// 有玩家离开
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool RemoveOne(params object[] args)
        {
            List<DancePetSlot> data = (List<DancePetSlot>)args[0];
            // When no id differs, getDiffOne returns 0, which only matches a player whose id is 0.
            uint playerID = getDiffOne(GetPlayerID(), GetSlotID(data));
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].player != null && playerID == trainPetDatas[i].player.id)
                {
                    Facade.instance.RemoveCmd(trainPetDatas[i].structPet.mediatorName);
                    trainPetDatas[i].player = null;
                }
            }
            curPetNum = GetCurPetNum();
            UpdatePetPos();
            return true;
        }

        #region 获取player的ID
        /// <summary>
        /// Ids of occupied slots in slot order.
        /// </summary>
        public uint[] GetPlayerID()
        {
            List<uint> _us = new List<uint>();
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].player != null)
                {
                    _us.Add(trainPetDatas[i].player.id);
                }
            }
            return _us.ToArray();
        }
        /// <summary>
        /// Ids of the slots in the list that have a player, in list order.
        /// </summary>
        private uint[] GetSlotID(List<DancePetSlot> _slot)
        {
            List<uint> _us = new List<uint>();
            for (int i = 0; i < _slot.Count; i++)
            {
                if (_slot[i].player != null)
                {
                    _us.Add(_slot[i].player.id);
                }
            }
            return _us.ToArray();
        }
        /// <summary>
        /// Returns the last element of a that is missing from b, or 0 when all are present; e.g. a
        /// {3, 8, 12} and b {3, 12} give 8.
        /// </summary>
        private uint getDiffOne(uint[] a, uint[] b)
        {
            uint par = 0;
            for (int i = 0; i < a.Length; i++)
            {
                bool contains = UIHelper.IsContains(b, a[i]);
                if (!contains)
                {
                    par = a[i];
                }
            }
            return par;
        }
        #endregion


        /// <summary>
        /// 获取自己随机的舞蹈动作
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="round_num"></param>
        /// <returns></returns>
        private List<ActionItemData> randomAction(List<ActionItemData> datas, int round_num)
        {
            if (datas == null || datas.Count == 0)
                return null;
            List<ActionItemData> ns = new List<ActionItemData>();
            //这个地方是判断是否是组队舞，组队舞需要锁按照role统一 -- 
            int[] _indexs = danceType == Enum_PetOutType.TeamDance ? UIHelper.GetPseudoRandomArray(6, 0, datas.Count - 1, round_num) : UIHelper.GetRandomArray(6, 0, datas.Count - 1);
            for (int i = 0; i < _indexs.Length; i++)
            {
                ns.Add(datas[_indexs[i]]);
            }
            return ns;
        }

        /// <summary>
        /// Converts each chosen action into a DogBattleData tagged with the mediator name and
        /// passes the list through CommonDataMgr.UpdateGroup; no actions yields an empty list.
        /// </summary>
        public List<DogBattleData> InitPetDanceData(string mediator_name, List<ActionItemData> actions_list, int round_num)
        {
            List<ActionItemData> actions = randomAction(actions_list, round_num);
            List<DogBattleData> _battle_data = new List<DogBattleData>();
            if (actions == null)
                return _battle_data;
            for (int i = 0; i < actions.Count; i++)
            {
                //先将动作转换成battleDog
                DogBattleData trainPetData = ConvertDataMgr.InitOneBattleDog(true, actions[i].petMotion, mediator_name, actions[i].curLevel); // true 表示多人
                _battle_data.Add(trainPetData);
            }
            _battle_data = CommonDataMgr.UpdateGroup(_battle_data);
            return _battle_data;
        }

		#region 初始化宠物数据
        /// <summary>
        /// Builds the StructPet at the point's position, or at the origin when the point is null.
        /// Score data is null without a player. updatePetData then fills the model and action data,
        /// and with a player it rebuilds score data from the tagIds field.
        /// </summary>
        private TrainPetData GetTrainPetData(int[] need_tag, int shadow_index, 
            PetPointData _point_data, Vector3 _scale, string mediator_name, ShowMate _player,
            bool is_header,bool is_self, List<proto.Motion> motion = null)
        {
            StructPet _pet = new StructPet();
            _pet.pos = _point_data == null ? Vector3.zero : _point_data.pos;
            _pet.isLocalRotate = true;
            _pet.isLocalPos = true;
            _pet.rotate = new Vector3(10, 180, 0);
            _pet.scale = _scale;
            _pet.mediatorName = mediator_name;
            _pet.shadowType = melbeVo.Shadow.ShadowType.Simple;
            _pet.shadowDelayShow = false;
            _pet.shadowIndex = shadow_index;
            _pet.poseType = ClothMgr.PoseType.LikeHuman;
            _pet.petLayer = ConvertDataMgr.petLayerByShaowIndex(shadow_index);

            TrainPetData _data = new TrainPetData();
            _data.structPet = _pet;
            _data.isHeader = is_header;
            _data.isSelf = is_self;
            _data.battleScoreData = new BattleScoreData();
            _data.battleScoreData = _player == null ? null : InitScoreData(need_tag, _player.pet);
            _data.curPoint = _point_data;
            _data.player = _player;
            TrainPetData _new_data = updatePetData(_data, _player,motion);
            if (_new_data != null) {
                _data = _new_data;
            }
            return _data;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_player"></param>
        /// <param name="motion"></param>
        public TrainPetData updatePetData(TrainPetData _data, ShowMate _player, List<proto.Motion> motion = null)
        {
            TrainPetData trainPetData = _data;
            if (_player == null)
            {
                trainPetData.player = null;
            }
            else
            {
                PetVO _petVO = DataBase.GetData<PetVO>(_player.pet.id.ToString());
                List<ActionItemData> actions = ConvertDataMgr.GetCurActionDatasForSelf(_player.pet.motion_list, motion);
                actions = UIHelper.GetRandomList(actions);
                trainPetData.structPet.bundle = _petVO.bundle;
                trainPetData.structPet.prefab = _petVO.prefabBattle;
                trainPetData.player = _player;
                trainPetData.baseActionDatas = actions;
                trainPetData.battleScoreData = _player == null ? null : InitScoreData(tagIds, _player.pet);
            }
            return trainPetData;
        }

        /// <summary>
        /// Null and empty tag arrays are both passed on as null.
        /// </summary>
        public BattleScoreData InitScoreData(int[] need_tags, Pet _pet)
        {
            BattleScoreData score_data = new BattleScoreData();
            if (need_tags == null || need_tags.Length == 0)
            {
                score_data.InitBasicData(null, _pet);
            }
            else
            {
                score_data.InitBasicData(need_tags, _pet);
            }
            return score_data;
        }

        /// <summary>
        /// Replaces every isSelf slot with the given object.
        /// </summary>
        public void UpdateSelfPetData(TrainPetData _data)
        {
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].isSelf)
                {
                    trainPetDatas[i] = _data;
                }
            }
        }

		#endregion


        #region 获取位置相关
        /// <summary>
        /// 当有人大于1时，获取当前队长出外所有宠物的位置 ---注意一定是进入舞台中的人数
        /// </summary>
        /// <param name="total_count"></param>
        /// <returns></returns>
        public List<PetPointData> GetCurWithOutMinePointList(int total_count)
        {
            List<PetPointData> out_posList = new List<PetPointData>();
            if(total_count == 1 || total_count == 0)
            {
                out_posList = posOne;
            } else if (total_count == 2)
            {
                out_posList = posTwo;
            }else if (total_count == 3)
            {
                out_posList = posThree;
            }else if (total_count == 4)
            {
                out_posList = posFour;
            }else if (total_count == 5)
            {
                out_posList = posFive;
            }

            PetPointData[] _posData = new PetPointData[out_posList.Count];
            List<PetPointData> _list = new List<PetPointData>();
            out_posList.CopyTo(_posData);
            _list.AddRange(_posData);
            _list.Remove(_list[0]);
            return _list;
        }

        /// <summary>
        /// 获取队长的当前位置
        /// </summary>
        /// <returns></returns>
        public PetPointData GetHeaderNewPos(int count)
        {
            PetPointData _point;
            if (count == 1 || count == 3)
            {
                _point = posOne[0];
            }
            else {
                _point = posTwo[0];
            }
            return _point;
        }

        /// <summary>
        /// 获取最新的允许的点
        /// </summary>
        /// <param name="_points"></param>
        /// <param name="_before"></param>
        /// <param name="after_points"></param>
        /// <returns></returns>
        public PetPointData GetNewPointData(List<PetPointData> _points, PetPointData _before, out List<PetPointData> after_points) {
            after_points = new List<PetPointData>();
            if (_points == null || _points.Count == 0)
            {
                return _before;
            }
            float min = Vector3.Distance(_before.pos, _points[0].pos);
            PetPointData next = _points[0];
            for (int i = 0; i < _points.Count; i++)
            {
                float _dis = Vector3.Distance(_before.pos, _points[i].pos);
                if (min < _dis)
                {
                    min = _dis;
                    next = _points[i];
                }
            }
            _points.Remove(next);
            after_points = _points;
            return next;
        }

        /// <summary>
        /// 宠物的坐标位置
        /// </summary>
        private void initPosData()
        {
            // Shared point instances; the formations below reference these objects, not copies.
            PetPointData point_one = new PetPointData(1, new Vector3(-0.25f, 0, -0.42f));
            PetPointData point_two = new PetPointData(1, new Vector3(0.41f, 0, -0.5f));
            PetPointData point_three = new PetPointData(1, new Vector3(0.79f, 0, -0.15f));
            PetPointData point_four = new PetPointData(1, new Vector3(0.06f, 0, -0.03f));
            PetPointData point_five = new PetPointData(1, new Vector3(-0.64f, 0, -0.11f));
            PetPointData point_six = new PetPointData(1, new Vector3(-0.64f, 0, 0.25f));
            PetPointData point_seven = new PetPointData(1, new Vector3(0.06f, 0, 0.33f));
            PetPointData point_eight = new PetPointData(1, new Vector3(0.79f, 0, 0.22f));
            posList.Add(point_one);
            posList.Add(point_two);
            posList.Add(point_three);
            posList.Add(point_four);
            posList.Add(point_five);
            posList.Add(point_six);
            posList.Add(point_seven);
            posList.Add(point_eight);

            posOne.Add(point_four);
            posTwo.Add(point_one);
            posTwo.Add(point_two);
            posThree.Add(point_four);
            posThree.Add(point_three);
            posThree.Add(point_five);
            posFour.Add(point_one);
            posFour.Add(point_two);
            posFour.Add(point_six);
            posFour.Add(point_eight);
            posFive.Add(point_one);
            posFive.Add(point_two);
            posFive.Add(point_six);
            posFive.Add(point_seven);
            posFive.Add(point_eight);
        }
        #endregion

        #region 计数器逻辑：开启和关闭
        /// <summary>
        /// For each occupied slot, draws new dance data for round_num and restarts the
        /// "waitForPlayTrainAnim" coroutine on its DancePet. A slot without an animation controller
        /// gets the data but no coroutine.
        /// </summary>
        public void StartAll(bool is_first = true, int round_num = 1)
        {
            bool is_all = danceType == Enum_PetOutType.SingleDance ? false : true; // 单舞只需要计算自己的动作得分即可
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].player != null)
                {
                    trainPetDatas[i].trainPetDatas = InitPetDanceData(trainPetDatas[i].structPet.mediatorName, trainPetDatas[i].baseActionDatas, round_num);
                    TrainActionArgs _act_args = new TrainActionArgs();
                    _act_args.trainPetData = trainPetDatas[i];
                    _act_args.isAll = is_all;
                    _act_args.trainPetDanceDatas = _act_args.trainPetData.trainPetDatas;
                    if (_act_args.trainPetData != null && _act_args.trainPetData.petAnimationCtr != null)
                    {
                        _act_args.trainPetData.petAnimationCtr.StopCoroutine("waitForPlayTrainAnim");
                        _act_args.trainPetData.petAnimationCtr.StartCoroutine("waitForPlayTrainAnim", _act_args);
                    }
                }
            }
        }
        /// <summary>
        /// 停止所有宠物的舞蹈
        /// </summary>
        public void StopAll()
        {
            // Stops each pet's dance coroutine and dispatches Dance_StopTrain with the
            // controller's NAME.
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].petAnimationCtr != null)
                {
                    trainPetDatas[i].petAnimationCtr.StopCoroutine("waitForPlayTrainAnim");
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Dance_StopTrain.ToString(), trainPetDatas[i].petAnimationCtr.NAME));
                }
            }
        }
        #endregion

        /// <summary>
        /// 结算宠物的动作
        /// </summary>
        /// <param name="is_fail"></param>
        public void PlayResult(bool is_fail = true)
        {
            // Sends animation index 5 when is_fail is true, otherwise 6, to each pet with a
            // controller; 2 s later each pet is sent index 2.
            int _anim_index = is_fail ? 5 : 6;
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i] != null && trainPetDatas[i].petAnimationCtr != null)
                {
                    string mediator_name = trainPetDatas[i].petAnimationCtr.NAME;
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(_anim_index, mediator_name), false));
                    //跳舞播放完毕后，动作播放完毕后，播放idle动作
                    TimerMgr.Register("reset" + play_result, 2, () =>
                    {
                        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetDance.ToString(), new DogBattleData(2, mediator_name), false));
                    }, null, null, -1); // 这里延迟给缓冲时间，让play的消息发送到Mediator
                    play_result++;
                }
            }
        }

        #region 初始化宠物
        /// <summary>
        /// 初始化宠物
        /// </summary>
        public void initDog(bool is_first = false)
        {
            // Blocks going back until the coroutine finishes. A previous build is stopped first,
            // so a later initDog call leaves the block in place until its own build ends.
            isFirstCreate = is_first;
            UI_CommonSocialProxy.isCanBack = false;
            if (dogParent == null)
            {
                dogParent = GameObject.Find("dogParent");
            }

            if (dogTask != null) { 
                dogTask.Stop();
                dogTask = null;
            }
            dogTask = new CoroutineTask(WaitForInitDog(), true);
        }
        /// <summary>
        /// Per slot: assigns dogParent. Unless this is the first creation, it destroys the existing
        /// model and removes the mediator. Occupied slots then get cloth ids, scale from
        /// PetVO.scaleBattle and a new model, with a frame's wait between creations. After the last
        /// slot it waits 3 s and allows going back.
        /// </summary>
        private IEnumerator WaitForInitDog() {
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                trainPetDatas[i].structPet.parent = dogParent;
                if (Facade.instance.HasCmd(trainPetDatas[i].structPet.mediatorName) && !isFirstCreate)
                {
                    Transform _go = dogParent.transform.FindChild(trainPetDatas[i].structPet.mediatorName);
                    if (_go != null)
                    {
                        GameObject.Destroy(_go.gameObject);
                    }
                    Facade.instance.RemoveCmd(trainPetDatas[i].structPet.mediatorName);
                }

                if (trainPetDatas[i].player != null)
                {
                    trainPetDatas[i].structPet.clothIDs = ConvertDataMgr.GetClothIDs(trainPetDatas[i].player.pet.equip_slot_list);
					trainPetDatas[i].structPet.scale = DataBase.GetData<PetVO>(trainPetDatas[i].player.pet.id.ToString()).scaleBattle * Vector3.one;
                    CommonDataMgr.CreateDog(trainPetDatas[i].structPet);
                    yield return new WaitForEndOfFrame();
                }

                if (i == trainPetDatas.Count - 1)
                {
                    yield return new WaitForSeconds(3);
                    UI_CommonSocialProxy.isCanBack = true;
                }
            }
        }

        /// <summary>
        /// args[0] is the created GameObject and args[1] the mediator name. A name with no occupied
        /// slot is ignored. Otherwise the DancePet component is stored, a name label is made, and
        /// 0.01 s later the pet is moved to its curPoint; if the local player leads,
        /// PetName_ResetHeader is also dispatched.
        /// </summary>
        private bool CreatePetOver(params object[] args)
        {
            GameObject _go = args[0] as GameObject;
            string mediator_name = args[1].ToString();
            _go.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            int _index = 0;
            TrainPetData _data = GetPetDataByMediator(mediator_name, out _index);
            if(_data == null)
            {
                return true;
            }
            bool is_self = _data.isSelf;
            bool is_self_is_header = isSelfIsHead;
            if (mediator_name.Equals(_data.structPet.mediatorName))
            {
                _data.petAnimationCtr = _go.GetComponent<DancePet>();
                trainPetDatas[_index] = _data;
                CommonDataMgr.CreatePetName(_go, _data.player == null ? string.Empty : _data.player.name, _data.player, _data.isHeader, is_self, is_self_is_header, danceType, _data.player.pet.title);
                TimerMgr.Register(mediator_name + create_pet_index, 0.01F, () =>
                {
                    if (_data != null && _data.petAnimationCtr != null && _data.player != null && _data.structPet != null) {
                        ResetPos(_data.player.pet, _data.curPoint, _data.structPet.mediatorName);
                    }

                    if (is_self_is_header)
                    {
                        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetName_ResetHeader.ToString(), true));
                    }
                }, null, null, -1); // 这里延迟给缓冲时间，让play的消息发送到Mediator
            }
            return true;
        }

        /// <summary>
        /// index stays 0 when nothing matches, which looks like slot 0, so check for a null result
        /// instead.
        /// </summary>
        public TrainPetData GetPetDataByMediator(string mediator_name, out int index) {
            index = 0;
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].player != null && mediator_name.Equals(trainPetDatas[i].structPet.mediatorName))
                {
                    index = i;
                    return trainPetDatas[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first occupied slot whose player id equals the argument, or null.
        /// </summary>
        public TrainPetData GetPetDataByPlayerID(uint _index)
        {
            for (int i = 0; i < trainPetDatas.Count; i++)
            {
                if (trainPetDatas[i].player != null && trainPetDatas[i].player.id == _index)
                {
                    return trainPetDatas[i];
                }
            }
            return null;
        }
        #endregion


        /// <summary>
        /// Fetched from the Facade on each call by GameCommand.NAME.
        /// </summary>
        private GameProxy gameProxy()
        {
            return (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
        }
    }
}
