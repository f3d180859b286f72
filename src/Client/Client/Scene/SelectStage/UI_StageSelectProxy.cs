/*
 * Holds data for the stage-selection screen: the battle-tip target list that the controller
 * replaces on each InitData, and a helper that spawns a pet model for display in the UI layer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace melbeVo
{
    public class UI_StageSelectProxy : ProxyBasic
    {
        /// <summary>
        /// Starts empty and is replaced as a whole by UI_StageSelectCtr.InitData rather than
        /// appended to.
        /// </summary>
        public List<StageTargetData> targetDatas = new List<StageTargetData>();
       
     
        public UI_StageSelectProxy(string NAME)
            : base(NAME)
        {
        }
        public override void OnCreate()
        {
        }
        public override void OnDispose()
        {
        }


        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }


        /// <summary>
        /// Looks up the PetVO by id and uses its battle prefab, bundle and scale. Nothing is
        /// created when prefabBattle is empty. The pet is placed at a zero offset on the UI pet
        /// layer with a camera shadow.
        /// </summary>
        public void CreateDog(string pet_id, GameObject parent, string cmd_name, int shadow_index, uint[] cloths, Vector3 rotation)
        {
            PetVO petvo = DataBase.GetData<PetVO>(pet_id);
            string prefabName = petvo.prefabBattle;
            string bundleName = petvo.bundle;
            if (!string.IsNullOrEmpty(prefabName))
            {
                StructPet structPetInfo = CommonDataMgr.InitStructPetData(parent, Vector3.zero, new Vector3(10f, 180f, 0f), Vector3.one * petvo.scaleBattle, cmd_name, bundleName, prefabName, cloths, ClothMgr.PoseType.LikeHuman, Enum_Layer.UIPet, Shadow.ShadowType.Camera, shadow_index, Enum_Layer.PetShadow, false, false);
                // The rotation argument is set on the struct after initialisation, with
                // isLocalRotate marking it as local.
                structPetInfo.isLocalRotate = true;
                structPetInfo.rotate = rotation;
                CommonDataMgr.CreateDog(structPetInfo);
            }
        }    

    }
}
