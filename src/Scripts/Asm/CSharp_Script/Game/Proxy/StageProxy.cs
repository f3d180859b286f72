/*
 * Builds the stage-map model for the ordinary and elite difficulties by merging every StageVO
 * config row with the server's clearance records, then answers queries about it. Until
 * InitStageData runs, GetDiffcultData, GetNextStage and GetStageItem return null. The statics hold
 * the current difficulty, the open-details and guide flags and the ticket count, shared by every
 * reader of this class. checkAtlasState derives isHasCanGet from curStageID and hasGotAtlasList
 * and then dispatches an update event.
 */
using System;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 关卡地图的数据: 普通/精英关卡 (配置 StageVO 加上服务器的通关记录), 扫荡券, 章节拼图, 通关奖励
    /// </summary>
    public class StageProxy : ProxyBasic
    {
        /// <summary>
        /// 当前显示的难度
        /// </summary>
        public static Enum_StageDiffcult CurStageType = Enum_StageDiffcult.ordinary;
        /// <summary>
        /// 进入关卡场景后直接打开 curSelectStageItemData 的关卡详情
        /// </summary>
        public static bool IsNeedToStageDetial = false;
        /// <summary>
        /// 关卡引导中 (只能点引导的关卡)
        /// </summary>
        public static bool IsNeedGuide = false;
        /// <summary>
        /// 扫荡券数量
        /// </summary>
        public static int ticketNum = 0;

        public bool isStartLoadAudio = false;
        public bool canUnLockTitle = false;
        public bool m_isGuide = false;
        public string m_guidePointID = string.Empty;

        #region 章节拼图
        /// <summary>
        /// 已领取拼图的章节
        /// </summary>
        public List<uint> hasGotAtlasList = new List<uint>();
        /// <summary>
        /// 最新通过的普通关卡
        /// </summary>
        public int curStageID = 0;
        /// <summary>
        /// 有新通过的普通关卡还没看过
        /// </summary>
        public bool isNewGetAtlas = false;
        /// <summary>
        /// 有可领取的章节拼图
        /// </summary>
        public bool isHasCanGet = false;
        #endregion

        /// <summary>
        /// 已领取的通关奖励 (PassStageRewardVO.id)
        /// </summary>
        public List<uint> fetchedRewardList = new List<uint>();

        /// <summary>
        /// Filled only by InitStageData, which replaces both entries on each call.
        /// </summary>
        private Dictionary<Enum_StageDiffcult, StageDiffcultData> stageDatas = new Dictionary<Enum_StageDiffcult, StageDiffcultData>();

        public StageProxy(string NAME) : base(NAME)
        {
        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        /// <summary>
        /// 按服务器的通关记录建立普通和精英关卡数据
        /// </summary>
        public void InitStageData(QUERY_STAGE_RSP rsp)
        {
            // Keyed by stage id; with duplicate ids the later entry wins.
            Dictionary<uint, QUERY_STAGE_RSP.ENTRY> _records = new Dictionary<uint, QUERY_STAGE_RSP.ENTRY>();
            if (rsp != null)
            {
                foreach (QUERY_STAGE_RSP.ENTRY entry in rsp.stage_list)
                {
                    _records[entry.id] = entry;
                }
                // These fields change only with a reply; a null reply still rebuilds the stages
                // from config with no records.
                ticketNum = rsp.ticket;
                isNewGetAtlas = rsp.new_normal_stage_passed;
                // Copied into a new list, so later edits to the reply do not touch it.
                fetchedRewardList = new List<uint>(rsp.fetched_reward_list);
            }
            int _player_lev = gameproxy().me.playervo.lev;

            stageDatas.Clear();
            List<StageVO> _all = new List<StageVO>(DataBase.GetDataDictionary<StageVO>().Values);
            // Sorted by chapter, then by level. Chapter grouping below relies on this order, and
            // so does the claim that openedChapter and openedID end at the last opened stage.
            _all.Sort((a, b) => a.chapterId != b.chapterId ? a.chapterId.CompareTo(b.chapterId) : a.lvlId.CompareTo(b.lvlId));
            foreach (Enum_StageDiffcult _diff in new Enum_StageDiffcult[] { Enum_StageDiffcult.ordinary, Enum_StageDiffcult.elite })
            {
                StageDiffcultData _diff_data = new StageDiffcultData();
                StageChapterData _chapter = null;
                int _chapter_id = -1;
                foreach (StageVO vo in _all)
                {
                    if (vo.difficultyLevel != (int)_diff)
                    {
                        continue;
                    }
                    QUERY_STAGE_RSP.ENTRY _record;
                    // A non-numeric config id makes Convert throw; an id with no record leaves
                    // _record null.
                    _records.TryGetValue((uint)Convert.ToInt32(vo.id), out _record);
                    bool _is_played = _record != null && _record.rank > 0;
                    // A stage is open if it was cleared, if a cleared stage's postId names it, or
                    // if it is this difficulty's first stage and the player level reaches lvLimit.
                    // For example, the first ordinary stage with lvLimit 5 opens at level 5. The
                    // count is checked before this item is added.
                    bool _is_opened = _is_played || isPostOfPlayed(vo.id, _records)
                        || (_diff_data.NormalStageItemDatas.Count == 0 && _player_lev >= vo.lvLimit);

                    StageItemData _item = new StageItemData();
                    // With no record, counts and score stay 0 and the result is None.
                    _item.InitValue(Convert.ToInt32(vo.id), _record == null ? 0 : _record.challenge_num, _record == null ? 0 : _record.buy_num,
                        _is_opened, _is_played, _record == null ? 0 : _record.challenge_num, rankToResult(_record == null ? 0 : _record.rank));
                    _item.score = _record == null ? 0 : _record.score;

                    // Starts a new chapter whenever chapterId changes, which is correct only
                    // because of the sort above.
                    if (_chapter == null || _chapter_id != vo.chapterId)
                    {
                        _chapter = new StageChapterData();
                        _chapter_id = vo.chapterId;
                        _diff_data.ChapterDatas.Add(_chapter);
                    }
                    _chapter.NormalStageItemDatas.Add(_item);
                    _diff_data.NormalStageItemDatas.Add(_item);
                    // Overwritten by each opened stage, so it ends at the last opened one in
                    // sorted order.
                    if (_is_opened)
                    {
                        _diff_data.openedChapter = vo.chapterId;
                        _diff_data.openedID = vo.lvlId;
                    }
                }
                stageDatas[_diff] = _diff_data;
            }

            m_isGuide = IsNeedGuide;
            // The guide target is the first opened but uncleared ordinary stage, or an empty id if
            // there is none.
            StageItemData _guide = GetNextStage(Enum_StageDiffcult.ordinary);
            m_guidePointID = _guide == null ? string.Empty : _guide.stageVoData.id;
        }

        /// <summary>
        /// Scans every record for each stage it checks. Records whose id has no StageVO row are
        /// skipped.
        /// </summary>
        private bool isPostOfPlayed(string stage_id, Dictionary<uint, QUERY_STAGE_RSP.ENTRY> records)
        {
            int _id = Convert.ToInt32(stage_id);
            foreach (QUERY_STAGE_RSP.ENTRY entry in records.Values)
            {
                if (entry.rank > 0 && DataBase.HasData<StageVO>(entry.id.ToString()) && DataBase.GetData<StageVO>(entry.id.ToString()).postId == _id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ranks outside the three listed values, including 0 for no record, map to None.
        /// </summary>
        private static Battle_Result rankToResult(int rank)
        {
            switch (rank)
            {
                case (int)STAGE_RANK.PERFECT: return Battle_Result.S;
                case (int)STAGE_RANK.MIDDLE: return Battle_Result.A;
                case (int)STAGE_RANK.EASY: return Battle_Result.B;
                default: return Battle_Result.None;
            }
        }

        public StageDiffcultData GetDiffcultData(Enum_StageDiffcult diff)
        {
            StageDiffcultData _data;
            stageDatas.TryGetValue(diff, out _data);
            return _data;
        }

        public StageDiffcultData GetCurDiffcultData()
        {
            return GetDiffcultData(CurStageType);
        }

        /// <summary>
        /// 已打开还没打过的第一关
        /// </summary>
        public StageItemData GetNextStage(Enum_StageDiffcult diff)
        {
            StageDiffcultData _data = GetDiffcultData(diff);
            if (_data == null)
            {
                return null;
            }
            // Returns the first match in chapter and level order, or null when everything open is
            // cleared.
            return _data.NormalStageItemDatas.Find(item => item.isOped && !item.isPlayed);
        }

        public StageItemData GetStageItem(string stage_id)
        {
            // Returns the first item with this id in either difficulty, or null if none matches.
            foreach (StageDiffcultData _data in stageDatas.Values)
            {
                StageItemData _item = _data.NormalStageItemDatas.Find(item => item.stageVoData.id == stage_id);
                if (_item != null)
                {
                    return _item;
                }
            }
            return null;
        }

        /// <summary>
        /// 计算有没有可领取的章节拼图 (章节全部通过且未领取), is_new 为新通过普通关卡
        /// </summary>
        public void checkAtlasState(bool is_new)
        {
            if (is_new)
            {
                isNewGetAtlas = true;
            }
            isHasCanGet = false;
            if (curStageID != 0 && DataBase.HasData<StageVO>(curStageID.ToString()))
            {
                StageVO _vo = DataBase.GetData<StageVO>(curStageID.ToString());
                // A stage with no successor, or the last of its chapter, counts its own chapter;
                // otherwise only earlier chapters do. A mid-chapter stage in chapter 3 checks
                // chapters 1–2; the last stage of chapter 3 checks 1–3.
                int _top = _vo.postId == 0 || isLastOfChapter(_vo) ? _vo.chapterId : _vo.chapterId - 1;
                // Chapter ids are assumed to run from 1 to _top; any one not yet claimed sets the
                // flag.
                for (uint i = 1; i <= _top; i++)
                {
                    if (!hasGotAtlasList.Contains(i))
                    {
                        isHasCanGet = true;
                        break;
                    }
                }
            }
            // Dispatched on every call, even when no stage has been cleared.
            facade.DispatchEvent(new GameEvent(Event_Enum.Stage_UpdateAtlasState.ToString()));
        }

        private static bool isLastOfChapter(StageVO vo)
        {
            // The last stage of a chapter either has a successor missing from config or a
            // successor in another chapter.
            return !DataBase.HasData<StageVO>(vo.postId.ToString()) || DataBase.GetData<StageVO>(vo.postId.ToString()).chapterId != vo.chapterId;
        }

        /// <summary>
        /// 当前章节的任务提示 (StageMapVO.desc 按 '|' 分段, 按本章通过的关卡数取一段)
        /// </summary>
        public string GetTip()
        {
            StageDiffcultData _data = GetDiffcultData(Enum_StageDiffcult.ordinary);
            if (_data == null || _data.ChapterDatas.Count == 0)
            {
                return string.Empty;
            }
            // Picks the first chapter with an uncleared stage, or the last chapter once all are
            // cleared.
            StageChapterData _chapter = _data.ChapterDatas.Find(c => c.NormalStageItemDatas.Exists(item => !item.isPlayed))
                ?? _data.ChapterDatas[_data.ChapterDatas.Count - 1];
            string _chapter_id = _chapter.NormalStageItemDatas[0].stageVoData.chapterId.ToString();
            if (!DataBase.HasData<StageMapVO>(_chapter_id))
            {
                return string.Empty;
            }
            string[] _tips = ConvertDataMgr.GetTextByID(DataBase.GetData<StageMapVO>(_chapter_id).desc).Split('|');
            int _played = _chapter.NormalStageItemDatas.FindAll(item => item.isPlayed).Count;
            // With integer division, 3 tips and 10 stages with 4 cleared give index 4*3/10 = 1.
            // With all 10 cleared the result is 3, clamped to index 2. The chapter is never empty,
            // because chapters are only created together with an item.
            int _index = Math.Min(_played * _tips.Length / _chapter.NormalStageItemDatas.Count, _tips.Length - 1);
            return _tips[_index];
        }

        /// <summary>
        /// 当前难度下一个通关奖励
        /// </summary>
        public PassStagePanelDataUI GetPassStageData()
        {
            List<PassStageRewardVO> _rewards = new List<PassStageRewardVO>(DataBase.GetDataDictionary<PassStageRewardVO>().Values)
                .FindAll(vo => vo.type == (int)CurStageType);
            // Sorted by numeric id, not string order.
            _rewards.Sort((a, b) => Convert.ToInt32(a.id).CompareTo(Convert.ToInt32(b.id)));
            for (int i = 0; i < _rewards.Count; i++)
            {
                PassStageRewardVO _vo = _rewards[i];
                bool _is_got = fetchedRewardList.Contains((uint)Convert.ToInt32(_vo.id));
                // Skips collected rewards except the last one. The result is the first uncollected
                // reward, or the last reward marked as collected once all are taken.
                if (_is_got && i < _rewards.Count - 1)
                {
                    continue;
                }
                StageItemData _stage = GetStageItem(_vo.stageID.ToString());
                bool _is_passed = _stage != null && _stage.isPlayed;
                // id is the 1-based position within this difficulty's sorted rewards.
                return new PassStagePanelDataUI()
                {
                    id = i + 1,
                    isGot = _is_got,
                    isOpen = _stage != null && _stage.isOped,
                    isCanGet = _is_passed && !_is_got,
                    stageData = _stage,
                };
            }
            // Null only when no reward exists for the current difficulty.
            return null;
        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
        }
    }
}
