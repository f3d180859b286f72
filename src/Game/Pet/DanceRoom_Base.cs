/*
 * Per-pet dance state, plus the argument bundle used when scoring an action. TrainPetData groups
 * the player, the pet record and its table row, the animation controller, the action lists and a
 * BattleScoreData that DanceTargetMgr sums; its lists and score object start non-null.
 * TrainActionArgs names one pet, says whether scoring covers everyone or only that pet, and says
 * whether calculation is on, which defaults to true.
 */
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class TrainPetData:IData
    {
        public ShowMate player;

        public Pet petData;

        /// <summary>
        /// 宠物表数据
        /// </summary>
        public StructPet structPet;
        /// <summary>
        /// dance动画控制类
        /// </summary>
        public DancePet petAnimationCtr;

        public List<ActionItemData> baseActionDatas =new List<ActionItemData>();

        public List<DogBattleData> trainPetDatas = new List<DogBattleData>();

        public BattleScoreData battleScoreData = new BattleScoreData();

        public PetPointData curPoint;

        /// <summary>
        /// 队长
        /// </summary>
        public bool isHeader;
        /// <summary>
        /// 是否是自己
        /// </summary>
        public bool isSelf;
    }

    public class TrainActionArgs:IData
    {
        public TrainPetData trainPetData;
        /// <summary>
        /// 0只计算个人
        /// 1所有人计算
        /// </summary>
        public bool isAll;

        /// <summary>
        /// 是否开始需要计算
        /// </summary>
        public bool isCalculate=true;

        public List<DogBattleData> trainPetDanceDatas = new List<DogBattleData>();
    }
}
