/*
 * Computes dance scores from each pet's BattleScoreData and builds the score-target data for the
 * bottom scroll. GetScoreByAll picks its counting rule from danceType. UpdateTarget passes
 * straight through to updateSelf, which sums the scores and wraps the total with finish_score as a
 * single target item. The four caption strings are looked up once, when each instance is
 * constructed.
 */
using System;
using System.Collections.Generic;
namespace melbeVo
{
    public class DanceTargetMgr
    {

        public Enum_PetOutType danceType;

        /// <summary>
        /// Resolved at construction through ConvertDataMgr with an empty default; updateSelf uses
        /// either the team caption or the training caption as the scroll title.
        /// </summary>
        private string teamScoreTex = ConvertDataMgr.GetTextByID("361", string.Empty);

        private string trainScoreTex = ConvertDataMgr.GetTextByID("362", string.Empty);

        private string checkTargetTex = ConvertDataMgr.GetTextByID("363", string.Empty);

        private string targetScoreTex = ConvertDataMgr.GetTextByID("364", string.Empty);
        /// <summary>
        /// 更新评分标准
        /// </summary>
        public void UpdateTarget(int finish_score,int[] tag_ids,int[] tag_scores,List<TrainPetData> train_pets,bool is_start,bool is_all_pet,bool is_to_zero = false)
        {
            updateSelf(finish_score,tag_ids,tag_scores,train_pets, is_start,is_all_pet,is_to_zero);
        }

        /// <summary>
        /// 获取宠物得分
        /// </summary>
        public int GetScoreByAll(List<TrainPetData> train_pets)
        {
            int scre = 0;
            // A team dance counts every pet's score. Any other type counts only pets whose
            // structPet.mediatorName equals BattlePet_mine. Both rules skip pets without score
            // data. Example: pets scoring 40, 50 and 10, with only the first one mine, give 100 in
            // a team dance and 40 otherwise.
            if (danceType == Enum_PetOutType.TeamDance)
            {
                scre = GetAllScore(train_pets);
            }
            else
            {
                for (int i = 0; i < train_pets.Count; i++)
                {
                    if (train_pets[i].battleScoreData != null && train_pets[i].structPet.mediatorName.Equals(CMD_Enum.BattlePet_mine.ToString()))
                    {
                        scre += (int)train_pets[i].battleScoreData.GetCurTotalScoreForDance();
                    }
                   

                }
            }
            return scre;
        }

        /// <summary>
        /// Sums every pet that has score data, whoever owns it; an empty list gives 0.
        /// </summary>
        public int GetAllScore(List<TrainPetData> train_pets)
        {
            int scre = 0;
            for (int i = 0; i < train_pets.Count; i++)
            {
                if (train_pets[i].battleScoreData != null)
                {
                    scre += (int)train_pets[i].battleScoreData.GetCurTotalScoreForDance();
                }
            }
            return scre;
        }

        public void updateSelf(int finish_score,int[] tag_ids,int[] tag_scores,List<TrainPetData> train_pets, bool is_start,bool is_all_pet, bool is_to_zero=false)
        {
            DanceTargetScrollDataUI data = new DanceTargetScrollDataUI();
            // Only None gets the training caption; every other dance type, not just TeamDance,
            // gets the team caption.
            if (danceType == Enum_PetOutType.None)
            {
                data.name = trainScoreTex;
            }
            else
            {
                data.name = teamScoreTex;
            }

            int tempScore = 0;
            // With is_to_zero set, tempScore stays 0 and no pet is read, so train_pets may be
            // empty in that case.
            if (!is_to_zero)
            {
                if(is_all_pet)
                {
                        for (int i = 0; i < train_pets.Count; i++)
                        {
                            if (train_pets[i].battleScoreData != null)
                            {
                                tempScore += (int)train_pets[i].battleScoreData.GetCurTotalScoreForDance();
                            }
                        }
                }
                else
                {
                    // Single-pet mode reads only index 0 and does not check battleScoreData for
                    // null, so train_pets must be non-empty here with score data on its first
                    // entry.
                    tempScore = (int)train_pets[0].battleScoreData.GetCurTotalScoreForDance();
                }
               
            }

            // The row is shown, labelled with text 142, and tracks the pet score against
            // finish_score; isRight is false and colour index 0 selects the green handle in
            // UI_DanceTargetItem.
            DanceTargetItemDataUI dUI = new DanceTargetItemDataUI(true,ConvertDataMgr.GetTextByID("142"),tempScore, finish_score,false,0);

            data.targetItemDatas = new List<DanceTargetItemDataUI>();

            List<DanceTargetItemDataUI> sdf = new List<DanceTargetItemDataUI>();
            sdf.Add(dUI);
            data.targetItemDatas = sdf;
        }
    }
}
