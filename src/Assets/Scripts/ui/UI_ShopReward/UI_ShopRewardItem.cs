/*
 * Fills one reward card for the shop reveal. A dropped item gets its name and one card built from
 * its resource entry, with the pet area hidden. A pet reward shows the pet model and name, then
 * adds one card per attached drop, spaced 0.1s apart by a coroutine. The child lookups are done
 * lazily by initUI, so either Init method can be the first call.
 */
using melbeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;



namespace melbeVo
{
    public class UI_ShopRewardItem : ViewBasic
    {
        private Transform bgTrans;
        private Text nameTex;

        private Transform petTrans, petParent;
        private Transform cardGridTrans;

        private GameObject actionItem;

        /// <summary>
        /// Looks up the children once, using bgTrans as the marker. Both Init methods call it
        /// first, because the card is set up by whichever one UI_ShopReward chooses.
        /// </summary>
        private void initUI()
        {
            if (bgTrans == null)
            {
                bgTrans = transform.FindChild("bg");
                nameTex = bgTrans.FindChild("Name").GetComponent<Text>();

                petTrans = bgTrans.FindChild("pet");
                petParent = petTrans.FindChild("petParent");
                cardGridTrans = bgTrans.FindChild("Scroll/Grid");
            }
        }

        public void InitDropData(dropData drop_data)
        {

            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);

            initUI();

            // Item cards hide the pet area. The prefab reuses one template, so it has to be set
            // each time.
            UIHelper.SetActive(false, petTrans.gameObject);
            // The dropped item's id is used directly as the key for its resource entry, which
            // gives the name text id, bundle and prefab.
            ResVO resVO = DataBase.GetData<ResVO>(drop_data.dropItemID.ToString());

            nameTex.text = ConvertDataMgr.GetTextByID(resVO.name.ToString());
            CommonDataMgr.createPrefab(this.cardGridTrans.gameObject, resVO.bundle, resVO.prefab1, delegate (GameObject obj)
            {
                UI_BattleResultCardItem itemCard = obj.AddComponent<UI_BattleResultCardItem>();
                itemCard.InitData(drop_data, true);
            });
        }

        public void InitBoxDropData(BoxRewardData box_reward)
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);

            initUI();

            // The same pet id is the key for both the pet data (name) and the resource data (model
            // bundle and prefab3).
            int pet_id = box_reward.petID;

            UIHelper.SetActive(true, petTrans.gameObject);

            PetVO petVO = DataBase.GetData<PetVO>(pet_id.ToString());
            ResVO resVO = DataBase.GetData<ResVO>(pet_id.ToString());

            CommonDataMgr.createPrefab(petParent.gameObject, resVO.bundle.ToString(), resVO.prefab3, null);
            nameTex.text = ConvertDataMgr.GetTextByID(petVO.name9) + ConvertDataMgr.GetTextByID("76");

            // A pet with no extra drops shows only its model and name.
            if (box_reward.rewardDatas == null || box_reward.rewardDatas.Count == 0) return;

            StartCoroutine(waitForInit(box_reward.rewardDatas));
        }

        IEnumerator waitForInit(List<dropData> drop_datas)
        {
            for (int i = 0; i < drop_datas.Count; i++)
            {
                // Copies the element into a variable scoped to this pass. The load callback runs
                // later, so each card keeps its own drop.
                dropData _drop_data = drop_datas[i];
                CommonDataMgr.createPrefab(this.cardGridTrans.gameObject, Enum_Bundle.ui_bundle.ToString(), "UI_BattleResultCardItem", (obj) =>
                {
                    UI_BattleResultCardItem itemCard = obj.AddComponent<UI_BattleResultCardItem>();
                    itemCard.InitData(_drop_data, true);
                }, false);

                // Spreads the card creation so that they appear one at a time, 0.1s apart.
                yield return new WaitForSeconds(0.1f);
            }
        }

        private GameProxy gameProxy()
        {
            return this.facade.GetProxy(GameCommand.NAME) as GameProxy;
        }
        public void SetCardParent(GameObject go)
        {
        }

        private BattleProxy battleProxy()
        {
            return this.facade.GetProxy(BattleCommand.NAME) as BattleProxy;
        }

        #region implement abstract methods
        protected override void GameAwake()
        {
        }
        protected override void GameStart()
        {
        }
        protected override void GameUpdate()
        {
        }
        protected override void GameOnDestroy()
        {
        }
        #endregion
    }
}
