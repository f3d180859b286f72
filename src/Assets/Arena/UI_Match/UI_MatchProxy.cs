/*
 * Data side of the match screen. On creation it caches the stage table and collects every
 * non-empty enemy name for random picks. CheckRobot sets up a robot opponent: it finds the
 * difficulty-5 stage for the player's arena grade and stores it as the selected stage in
 * GameProxy. It then rolls a monster, level, score, name, sex and head from that stage's
 * PvpEnemyVO. InitSelfFighterData fills in the player's own battle record, and CreateDog spawns a
 * dressed pet on the UI layer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using proto;
using melbeVo.Net;

namespace melbeVo
{
    public class UI_MatchProxy : ProxyBasic
    {
        public Pet EnemyPet;
        public int grade;

        /// <summary>
        /// Filled once in the constructor. GetRandomName needs at least one entry, since an empty
        /// list makes index 0 out of range.
        /// </summary>
        public List<string> randomNameList = new List<string>();

        private Dictionary<string, StageVO> stageDic = new Dictionary<string, StageVO>();

        public UI_MatchProxy(string NAME)
            : base(NAME)
        {
            stageDic = DataBase.GetDataDictionary<StageVO>();
            initRandomList();
        }

        void initRandomList()
        {
            Dictionary<string, RandomNameVO> randomNameVOs = DataBase.GetDataDictionary<RandomNameVO>();
            foreach (KeyValuePair<string, RandomNameVO> item in randomNameVOs)
            {
                if (!string.IsNullOrEmpty(item.Value.enemyName))
                {
                    randomNameList.Add(item.Value.enemyName);
                }
            }
        }

        public string GetRandomName()
        {
            // Integer Random.Range excludes the upper bound, so the index is valid for any
            // non-empty list.
            int index = UnityEngine.Random.Range(0, randomNameList.Count);
            return randomNameList[index];
        }
        /// <summary>
        /// 生成宠物
        /// </summary>
        public void CreateDog(Pet _pet, GameObject parent, string cmd_name, int shadow_index)
        {
            PetVO petVO = DataBase.GetData<PetVO>(_pet.id.ToString());

            string pet_name = petVO.prefabBattle;
            string pet_assetbundle = petVO.bundle;
            // Pets without equip slots get no outfit IDs.
            uint[] _outfitsIDAry = _pet.equip_slot_list == null ? null : ConvertDataMgr.GetClothIDs(_pet.equip_slot_list);
            ClothMgr.PoseType p_type = ClothMgr.PoseType.LikeHuman;
            // The pet sits at the parent's origin, turned 180 degrees about Y and scaled uniformly
            // by the table's battle scale, on the UIPet layer with a camera shadow.
            StructPet structpet = CommonDataMgr.InitStructPetData(parent, Vector3.zero, new Vector3(0, 180f, 0), Vector3.one * petVO.scaleBattle
                , cmd_name, pet_assetbundle, pet_name, _outfitsIDAry, p_type, Enum_Layer.UIPet, Shadow.ShadowType.Camera, shadow_index);

            CommonDataMgr.CreateDog(structpet);
        }

        void InitStage(int guide_id)
        {
            StageItemData stageData = new StageItemData();
            // guide_id is used as the stage ID; when GetRobotID finds no match, it is 0.
            stageData.InitValue(guide_id, 1, 1, true, true, 1, Battle_Result.None);
            gameproxy().curSelectStageItemData = stageData;
            gameproxy().curBattleType = Enum_BattleType.DoublePVE;
        }

        int GetRobotID()
        {
            foreach (KeyValuePair<string, StageVO> item in stageDic)
            {
                // Returns the first match in dictionary order. If several stages match, that order
                // decides which one wins.
                if (item.Value.difficultyLevel == 5 && item.Value.lvlId == GameProxy.m_PlayerInfo.playervo.arena_grade)
                {
                    return Convert.ToInt32(item.Value.id);
                }
            }
            return 0;
        }

        public ARENA_BATTLE_SYNC_NOTICE.FIGHTER CheckRobot()
        {
            int stageNum = GetRobotID();
            GameProxy.PvpType = Enum_PvpType.Robot;
            InitStage(stageNum);

            // Depends on InitStage having set curSelectStageItemData, because the enemy row is
            // keyed by its stage's monsterAiId.
            PvpEnemyVO pvpEnemyVO = DataBase.GetData<PvpEnemyVO>(gameproxy().curSelectStageItemData.stageVoData.monsterAiId.ToString());

            int[] m_PetIDs = UIHelper.StringToTArray<int>(pvpEnemyVO.monsterID);
            int petIndex = UnityEngine.Random.Range(0, m_PetIDs.Length);
            int petId = m_PetIDs[petIndex];
            GameProxy.curRandomEnemyID = petId;


            ARENA_BATTLE_SYNC_NOTICE.FIGHTER fighter = new ARENA_BATTLE_SYNC_NOTICE.FIGHTER();
            int[] lev = UIHelper.StringToTArray<int>(pvpEnemyVO.lev);
            int[] medal = UIHelper.StringToTArray<int>(pvpEnemyVO.medal);
            // Integer ranges exclude the upper bound: if lev parses to {10, 15}, the level is 10
            // to 14. The score is drawn from medal the same way.
            fighter.lev = UnityEngine.Random.Range(lev[0], lev[1]);
            fighter.grade = pvpEnemyVO.grade;
            fighter.score = UnityEngine.Random.Range(medal[0], medal[1]);
            fighter.nickname = GetRandomName();
            // Range(1, 3) yields 1 or 2, so boy and girl are equally likely; the head IDs drawn
            // below run from 1 to 11.
            fighter.sex = UnityEngine.Random.Range(1, 3) == 1 ? SEX.BOY : SEX.GIRL;
            fighter.headurl = ConvertDataMgr.CheckHeadUrl(UnityEngine.Random.Range(1, 12).ToString());

            // Set again after InitStage, so the battle type is DoublePVE on return.
            gameproxy().curBattleType = Enum_BattleType.DoublePVE;

            return fighter;
        }
        /// <summary>
        /// Copies the player's name, head, sex and level from GameProxy, and the server's score and
        /// grade, into a fresh selectPetBattleData that replaces any previous one.
        /// </summary>
        public void InitSelfFighterData(S2C_ARENA_INFO_rspn.ArenaInfoRspData _data)
        {
            gameproxy().selectPetBattleData = new PetBasicAttribateData();
            gameproxy().selectPetBattleData.accountName = GameProxy.m_PlayerInfo.playervo.nickname;
            gameproxy().selectPetBattleData.avatarIcon = GameProxy.m_PlayerInfo.HeadUrl;
            gameproxy().selectPetBattleData.medal = _data.score;
            gameproxy().selectPetBattleData.grade = _data.grade;
            gameproxy().selectPetBattleData.sex = GameProxy.m_PlayerInfo.playervo.sex;
            gameproxy().selectPetBattleData.lev = GameProxy.m_PlayerInfo.playervo.lev;
        }

        /// <summary>
        /// Looks GameProxy up through the facade on every call instead of caching it.
        /// </summary>
        private GameProxy gameproxy()
        {
            return ((GameProxy)(facade.GetProxy(GameCommand.NAME)));
        }

        public override void OnCreate()
        {

        }

        public override void OnDispose()
        {

        }
    }
}
