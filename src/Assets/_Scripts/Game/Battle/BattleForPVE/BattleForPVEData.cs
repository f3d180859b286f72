/*
 * Builds the card setup for a PVE battle from the selected stage, the player's pet and table data.
 * GetCurGuideData runs first: it loads the stage's per-round special-effect settings, decides
 * whether this battle is a scripted guide battle and, if so, fills the per-round preset cards,
 * tips and hand-pointer flags through initGuideData. Each round, InitCanReleaseCardDataWithAdvance
 * turns the preset for that round into card data and records which slots must be played first;
 * CheckIsNeedGuide then walks the player through those slots as cards are dragged. For non-guided
 * rounds, GetFunEffectCardList builds six cards with randomly placed function effects, which
 * UpdateCardFunEffDatas can later strip from cards. The shared GameProxy is read and written
 * throughout, and the class's fields carry state from one call to the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using melbeVo;
namespace melbeVo
{
    /// <summary>
    /// Holds per-battle state between calls, so the same instance must be used from GetCurGuideData
    /// through the later per-round calls.
    /// </summary>
    public class BattleForPVEData
    {
        /// <summary>
        /// 存储提前卡组-返回index，可以用GetItemByIndex方式获得数据
        /// </summary>
        public string[] m_advanceTarget  ;
        /// <summary>
        /// 剧情指引手牌定义
        /// </summary>
        public int[] m_guideHand ;
        /// <summary>
        /// 剧情指引提示语
        /// </summary>
        public string[] m_advanceTips  ;
        /// <summary>
        /// 手牌索引，针对提前卡组，对每个卡组进行分割，其中的间隔都是特殊卡或提前卡
        /// </summary>
        public List<int> m_advanceIndexList = new List<int>();
        /// <summary>
        /// 遇到的动作ID池
        /// </summary>
        public string m_actionPool;
        /// <summary>
        /// 是否是剧情指引战斗
        /// </summary>        
        public bool isGuide;
        /// <summary>
        /// 是否采用指引池动作
        /// </summary>
        public bool isUseGuideCardPool;
        /// <summary>
        /// 是否显示手指
        /// </summary>
        public bool isShowHand;
        /// <summary>
        /// 是否开启满赞激励机制
        /// </summary>
        public bool isTiming = true;
        /// <summary>
        /// 是否释放基体卡牌效果----------------基体相关
        /// </summary>
        public bool isUseFunEffect;
        /// <summary>
        /// 每轮基体Effect数量，针对关卡进行调整
        /// </summary>
        public int[] effectNumArray = null;
        /// <summary>
        /// 基体截取范围，针对关卡进行调整----type
        /// </summary>
        public int[] effectRange = null;
        /// <summary>
        /// Cached by InitEffectData from the proxy's currently selected stage.
        /// </summary>
        StageItemData stageData = null;


        /// <summary>
        /// Fields start at their declared defaults; nothing is loaded until GetCurGuideData is
        /// called.
        /// </summary>
        public BattleForPVEData()
        {
        }

        /// <summary>
        /// 获取战斗指引数据
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public StageGuideVO GetCurGuideData(Enum_BattleType _type)
        {
            // Effect settings are loaded for every battle type, before any guide decision, so
            // GetFunEffectCardList can use them even when no guide applies.
            InitEffectData();

            // Cleared up front so a flag left over from an earlier guided battle does not leak
            // into this one.
            isGuide = false;
            bool isBattle = false;
            // Double PVP never gets a guide, and isTiming is not touched for it, keeping whatever
            // value it already held.
            if (_type == Enum_BattleType.DoublePVP)
            {
                isBattle = false;
            }
            else
            {
                if (gameproxy().curSelectStageItemData.stageDiffType == Enum_StageDiffcult.StoryGuide)
                {
                    isBattle = true;
                }
                else if (gameproxy().curSelectStageItemData.stageDiffType == Enum_StageDiffcult.ordinary
                    && gameproxy().curSelectStageItemData.stageVoData.chapterId == 1)
                {
                    // Ordinary chapter-1 stages are guided only on the first play.
                    isBattle = !gameproxy().curSelectStageItemData.isPlayed;
                }
                else
                {
                    isBattle = false;
                }
                // Any value other than 1 in the stage table turns the full-like incentive off.
                isTiming = gameproxy().curSelectStageItemData.stageVoData.isTiming == 1 ? true : false;
            }

            if (isBattle)
            {
                #region 装备
                // In the story-guide mode a fixed guide record is used and the pet's own guide
                // range is skipped.
                if (GameProxy.IsStoryGuide)
                {
                    StageGuideVO data = initGuideData("30000001");
                    return data;
                }
                PetVO petVo = DataBase.GetData<PetVO>(gameproxy().me.playervo.pet.id.ToString());
                // A pet with no stageGuide entry has no guided stages.
                if (string.IsNullOrEmpty(petVo.stageGuide))
                {
                    return null;
                }

                // stageGuide holds two comma-separated numbers: the first guide record id, then
                // the last level that is guided.
                int[] id_start_stop = UIHelper.StringToTArray<int>(petVo.stageGuide, ',');
                int id_start = id_start_stop[0];
                int id_stop = id_start_stop[1];

                // The guide id is offset by the level, e.g. stageGuide "100,3" on level 2 gives
                // record 101, and since 2 <= 3 it is used; level 4 returns null. The stop value is
                // compared with the level, not with the id.
                id_start = id_start + gameproxy().curSelectStageItemData.stageVoData.lvlId - 1;
                if (gameproxy().curSelectStageItemData.stageVoData.lvlId <= id_stop)
                {
                    isGuide = true;
                    #region 构造卡牌指向数据
                    StageGuideVO data = initGuideData(id_start.ToString());
                    #endregion
                    return data;
                }
                #endregion
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 起始数据构造
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        StageGuideVO initGuideData(string _id)
        {
            isGuide = true;
            StageGuideVO data = DataBase.GetData<StageGuideVO>(_id);
            //提示语
            int[] tip_ids = UIHelper.StringToTArray<int>(data.guidetip, '|');
            // One tip per round, in the same order as the preset card rounds.
            m_advanceTips = new string[tip_ids.Length];
            for (int i = 0; i < tip_ids.Length; i++)
            {
                // A tip id of 0 gives an empty string, so rounds without a tip keep their slot in
                // the array.
                m_advanceTips[i] = tip_ids[i] == 0 ? string.Empty : ConvertDataMgr.GetTextByID(tip_ids[i].ToString(), string.Empty);
            }

            // Any non-zero IsUse switches the pet's moves to the guide record's own action pool.
            isUseGuideCardPool = data.IsUse == 0 ? false : true;

            if (isUseGuideCardPool)
            {
                //等解锁完成播放应答，关掉这个剧情指引战斗的判定
                bool IsSearchStoryAction = true;
                if (GameProxy.IsStoryGuide)
                {
                    // In story-guide mode the pool lookup is run without searching for story
                    // actions.
                    IsSearchStoryAction = false;
                }
                //选择动作应答
                gameproxy().selectActions = ConvertDataMgr.GetSelectMotionByPool(data.actionBank, IsSearchStoryAction);

                m_actionPool = data.actionBank;
            }
            //初始化队伍卡牌数据, 需要考虑战斗指引的特殊动作池
            gameproxy().selectPetBattleData.SetBasicData(gameproxy().selectActions);

            //指定的卡牌组合 
            string[] preinstallCard = UIHelper.StringToTArray<string>(data.preinstallCard, '|');

            //目标提前卡组
            m_advanceTarget = preinstallCard;

            //手指
            m_guideHand = UIHelper.StringToTArray<int>(data.pinkie, '|');
            // m_advanceTarget and m_guideHand are split on '|' so entry n-1 belongs to round n,
            // matching the indexing in InitCanReleaseCardDataWithAdvance.
            return data;
        }

        /// <summary>
        /// 初始化卡牌数据，如果_index以及之后有提前卡，则初始化提前卡，直到数据全部完成        
        /// </summary>
        /// <param name="cur_round">第几轮，从1开始</param>
        /// <returns></returns>
        public List<BattleCanReleaseActionCardData> InitCanReleaseCardDataWithAdvance(int cur_round)
        {
            // Reset here and set again only if some card of this round carries a function effect.
            isUseFunEffect = false;
            List<BattleCanReleaseActionCardData> card_datas = new List<BattleCanReleaseActionCardData>();
            // cur_round is 1-based and must not exceed the number of preset rounds in
            // m_advanceTarget or entries in m_guideHand, or the array access throws.
            string sdata = m_advanceTarget[cur_round - 1];

            // A round entry lists its cards separated by ';', each card being comma-separated
            // numbers: action id, immediate flag, and an optional function effect type.
            string[] action_ids = UIHelper.StringToTArray<string>(sdata, ';');

            // A zero flag for the round hides the pointing hand.
            isShowHand = m_guideHand[cur_round - 1] == 0 ? false : true;

            int advanceCount = 0; //提前卡数量
            List<int> indexAdvance = new List<int>();
            for (int i = 0; i < action_ids.Length; i++)
            {
                // For example "0,1;57,0,2" gives card 0 with no preset action, recorded as a
                // must-play slot, and card 1 with action 57 marked advance and function effect
                // type 2.
                int[] ids = UIHelper.StringToTArray<int>(action_ids[i], ',');
                //是否立即生效
                bool isEffectNow = ids[1] == 1 ? true : false;
                //是否使用提前
                bool isAdvance = false;
                FunEffectData funEffectData = null;
                ActionItemData _action = null;

                // Both 0 and 1 in the first field mean the card has no preset action; any other
                // value is an action id loaded for the battle.
                if (ids[0] != 1 && ids[0] != 0)
                {
                    advanceCount++;
                    isAdvance = true;
                    _action = ConvertDataMgr.InitOneActionInBattleReady( (uint) ids[0],1,1);
                    if (GameProxy.IsStoryGuide)
                    {
                        // Story-guide battles force the preset action's level to 25.
                        _action.curLevel = 25;
                    }
                }
                if (ids[1] == 1)
                {
                    // Slots flagged 1 are the ones CheckIsNeedGuide will point the player to, in
                    // this order.
                    indexAdvance.Add(i);
                }
                //最后的有功能卡

                if (ids.Length > 2 && Convert.ToInt32(ids[2]) != 0)
                {
                    // The effect is tied to this card's preset action, which is null when the
                    // first field was 0 or 1.
                    funEffectData = new FunEffectData();
                    Enum_FunEffectType funEffType = (Enum_FunEffectType)(Convert.ToInt32(ids[2]));
                    funEffectData.funType = funEffType;
                    funEffectData.actionData = _action;
                    funEffectData.index = i;
                    isUseFunEffect = true;
                }
                BattleCanReleaseActionCardData card_data = new BattleCanReleaseActionCardData(i, isEffectNow, isAdvance, _action, funEffectData);
                card_datas.Add(card_data);
            }

            // Replaces the previous round's list rather than appending to it.
            m_advanceIndexList = indexAdvance;
            return card_datas;
        }

        /// <summary>
        /// Returns true with _index set to the next slot the player should be guided to, or false
        /// with _index 0 when none remain.
        /// </summary>
        public bool CheckIsNeedGuide(int drag_index, out int _index)
        {
            _index = 0;
            bool result = false;
            for (int i = 0; i < m_advanceIndexList.Count; i++)
            {
                if (drag_index == m_advanceIndexList[i])
                {
                    // The dragged slot is removed from the pending list; e.g. [0,2,4] with
                    // drag_index 2 leaves [0,4] and returns true with _index 0.
                    m_advanceIndexList.Remove(m_advanceIndexList[i]);
                }
            }

            if (m_advanceIndexList.Count > 0)
            {
                result = true;
                _index = m_advanceIndexList[0];
            }
            return result;
        }

        /// <summary>
        /// 通过关卡数据解析基体卡数据
        /// </summary>
        void InitEffectData()
        {
            stageData = gameproxy().curSelectStageItemData;
            // specialEffect gives the number of function effect cards per round, separated by '|';
            // specialEffectRange gives the allowed effect types, separated by ','.
            effectNumArray = UIHelper.StringToTArray<int>(stageData.stageVoData.specialEffect, '|');
            effectRange = UIHelper.StringToTArray<int>(stageData.stageVoData.specialEffectRange, ',');
        }

        /// <summary>
        /// 获取基体卡列表根据当前轮数
        /// </summary>
        /// <param name="cur_round"></param>
        /// <param name="action_datas"></param>
        public List<BattleCanReleaseActionCardData> GetFunEffectCardList(int cur_round, List<ActionItemData> action_datas)
        {
            List<BattleCanReleaseActionCardData> datas = new List<BattleCanReleaseActionCardData>();
            List<FunEffectData> funEffectList = new List<FunEffectData>();
            int ii = cur_round - 1;
            int effectNum = 0;
            // Effects apply only if a count exists for this round and at least one effect type is
            // allowed; otherwise the round falls back to plain cards.
            if (effectNumArray != null && effectNumArray.Length >= cur_round && effectRange != null && effectRange.Length > 0)
            {
                effectNum = effectNumArray[ii];
                if (effectNum == 0)
                {
                    isUseFunEffect = false;
                }
                else
                {
                    isUseFunEffect = true;
                }

            }
            else
            {
                isUseFunEffect = false;
            }
            if (isUseFunEffect)
            {
                #region 基体卡数量大于0
                for (int i = 0; i < effectNum; i++)
                {
                    FunEffectData effData = new FunEffectData();

                    // Random.Range on integers excludes the upper bound, so the result is always a
                    // valid index into effectRange; types may repeat across cards.
                    int ran1 = UnityEngine.Random.Range(0, effectRange.Length);
                    int ran2 = ran1;
                    effData.funType = (Enum_FunEffectType)effectRange[ran2];
                    funEffectList.Add(effData);
                }
                //随机分配action数据
                int[] index_action_data = UIHelper.GetRandomArray(funEffectList.Count, 0, action_datas.Count - 1);

                for (int i = 0; i < funEffectList.Count; i++)
                {
                    int indexAction = index_action_data[i];
                    funEffectList[i].actionData = action_datas[indexAction];
                }

                //得6个随机不重复整数，作为各卡牌index，其中有funEffectList.Count数量个index相同                
                //功能卡位置索引
                int[] position_indexs = UIHelper.GetNotNextRandomArray(funEffectList.Count, 1, 6);

                //分配卡牌数据
                int index_funeffect = 0;
                for (int i = 0; i < 6; i++)
                {
                    //包含随机列表
                    bool isContain = UIHelper.IsContains(position_indexs, i + 1);
                    FunEffectData effData = null;
                    if (isContain)
                    {
                        // Effects are handed out in ascending slot order, and the stored index is
                        // the 0-based slot.
                        funEffectList[index_funeffect].index = i;
                        effData = funEffectList[index_funeffect];
                        index_funeffect++;
                    }
                    //最后的有功能卡
                    ActionItemData tempActionData = effData == null ? null : effData.actionData;
                    // isContain goes in the argument position that
                    // InitCanReleaseCardDataWithAdvance fills with isAdvance, and every card is
                    // built with the immediate flag set.
                    BattleCanReleaseActionCardData card_data = new BattleCanReleaseActionCardData(i, true, isContain, tempActionData, effData);
                    datas.Add(card_data);
                }


                #endregion
            }
            else
            {
                // Even without effects the round still yields six empty cards, so callers always
                // receive six entries.
                for (int i = 0; i < 6; i++)
                {
                    bool isContain = false;
                    FunEffectData effData = null;
                    ActionItemData tempActionData = effData == null ? null : effData.actionData;
                    BattleCanReleaseActionCardData card_data = new BattleCanReleaseActionCardData(i, true, isContain, tempActionData, effData);
                    datas.Add(card_data);
                }
            }
            return datas;
        }

        /// <summary>
        /// 更新卡牌数据根据当前宠物的动作中同时属于功能卡动作的数据
        /// </summary>
        /// <param name="card_datas"></param>
        /// <param name="_datas_dog"></param>      
        public List<BattleCanReleaseActionCardData> UpdateCardFunEffDatas(List<BattleCanReleaseActionCardData> card_datas, List<DogBattleData> _datas_dog)
        {
            // Changes the passed cards in place and returns the same list.
            for (int i = 0; i < card_datas.Count; i++)
            {
                for (int j = 0; j < _datas_dog.Count; j++)
                {
                    // The isEquiped test runs first, so actionData is read only for equipped
                    // cards; those cards must have a non-null actionData with a numeric petMotion
                    // id.
                    if (card_datas[i].isEquiped && Convert.ToInt32(card_datas[i].actionData.petMotion.id) == _datas_dog[j].actID)
                    {
                        // A card whose action matches any team member's actID loses its function
                        // effect.
                        card_datas[i].isEquiped = false;
                        card_datas[i].funEffectData = null;
                    }
                }
            }
            return card_datas;
        }


        GameProxy gameproxy()
        {
            // The proxy is looked up from the facade on every call rather than cached.
            GameProxy proxy = (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
            return proxy;
        }

        public class RandomCardData
        {
            public int funID;
            public int actionID;
            public int index;
        }
    }
}
