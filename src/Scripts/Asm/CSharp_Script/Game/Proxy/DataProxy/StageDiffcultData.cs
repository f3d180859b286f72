/*
 * Plain data holders for stage progress. Each difficulty keeps its opened normal position, stages
 * and chapters; each stage keeps its counters, result and config. InitValue fills a stage from ids
 * and counts and loads its StageVO by id, which supplies the difficulty and boss flag;
 * checkIsCanOpen can open a stage later.
 */
using proto;
using UnityEngine;
using System.Collections.Generic;
namespace melbeVo
{
    public class StageDiffcultData
    {
        public int openedChapter = 0;        //打开的普通章节位置(为了主角前移)
        public int openedID = 0;             //打开的普通关卡位置(为了主角前移)
        public List<StageItemData> NormalStageItemDatas = new List<StageItemData>();    //对应的普通关卡数据
        public List<StageChapterData> ChapterDatas = new List<StageChapterData>();      //对应类型章节数据
    }

    public class StageChapterData
    {
        public List<StageItemData> NormalStageItemDatas = new List<StageItemData>();    //对应章节的关卡数据
    }

    public class StageItemData
    {
        public int stageID = 0;									//关卡id
        public int challengeNum=0;								//挑战次数(每日可挑战多少次)
        public int buyNum = 0;									//购买次数(购买的挑战次数)
        public int swapeNum = 0;                                //精英关扫荡券数量
        public bool isOped = false;								//是否打开(精英关卡通过判断是否有精英关卡对应普通关卡数据获取)
        public bool isPlayed = false;							//是否战斗过(精英关对应普通关卡是否打过)
        public Battle_Result finishResult = Battle_Result.None;//战斗结果
        public int score = 0;                                   //战斗时候积分
        public StageVO stageVoData = null;                         //关卡对应配置数据
        public bool isBoss = false;                             //是否是Boss关
        public Enum_StageDiffcult stageDiffType;                //关卡类型(普通，精英，突破)
        public proto.Friend friendData = null;

        /// <summary>
        /// Opens a closed stage only when its config has postId 0 and the player level reaches
        /// lvLimit, e.g. level 10 with lvLimit 10 opens it. It never closes an opened stage, and it
        /// needs stageVoData, which InitValue sets.
        /// </summary>
        public void checkIsCanOpen(int player_level)
        {
            if (!isOped)
            {
                int _pre_post = stageVoData.postId;
                int level_limit = stageVoData.lvLimit;
                if (_pre_post == 0 && player_level >= level_limit)
                {
                    this.isOped = true;
                }
            }
        }
        public void InitValue(int stage_id, int challenge_num, int buy_num, bool is_opened, bool is_played, int swape_num, Battle_Result result = Battle_Result.None)
        {
            this.stageID = stage_id;
            this.challengeNum = challenge_num;
            this.buyNum = buy_num;
            this.stageVoData = DataBase.GetData<StageVO>(this.stageID.ToString());
            // difficultyLevel is cast directly, so config numbers must match Enum_StageDiffcult
            // values.
            this.stageDiffType = (Enum_StageDiffcult)this.stageVoData.difficultyLevel;
            this.isOped = is_opened;
            this.isPlayed = is_played;
            // Only an isBoss value of 1 marks a boss stage.
            this.isBoss = this.stageVoData.isBoss == 1 ? true : false;
            this.swapeNum = swape_num;
            this.finishResult = result;
        }
    }
}
