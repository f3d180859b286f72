/*
 * Shows a level-up popup for one action. GameAwake caches the child texts and the card object.
 * InitData fills in the name, the line label, the scores and the card, then opens the score tip.
 * Tapping the popup plays the close animation, tells the action panel to update for the motion's
 * type1, and hides the popup. GameAwake must run before InitData, since InitData writes to the
 * cached Text fields and to m_cardItem.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_ActionUpdate : UI_CommonAni
    {
        private Text nameTex;
        private Text m_actionStarTex;
        private GameObject maskBtn;
        private ActionItemData actionItemData;
        private GameObject tagEffect;
        private GameObject upLevelEffect;
        private Transform cardTrans;
        private Transform aboutScoreTrans;
        private Text scoreTex;
        private Text addScoreTex;
        private GameObject m_cardItem;

        protected override void GameAwake()
        {
            base.GameAwake();
            nameTex = m_uiTrans.FindChild("name/Text").GetComponent<Text>();
            m_actionStarTex = m_uiTrans.FindChild("name/actionStar").GetComponent<Text>();
            cardTrans = m_uiTrans.FindChild("card");
            // m_cardItem is assigned only in this callback. initCard adds a component to it, so
            // the callback must have run before InitData is called.
            PrefabInPrefab.GetChild(cardTrans, (GameObject _go) =>
            {
                m_cardItem = _go;
            });

            aboutScoreTrans = m_uiTrans.FindChild("AboutScore");
            aboutScoreTrans.FindChild("Text").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("965", String.Empty);
            scoreTex = aboutScoreTrans.FindChild("score").GetComponent<Text>();
            addScoreTex = aboutScoreTrans.FindChild("addScore").GetComponent<Text>();
            // The click is registered on the popup's root object, and handleDown only reacts when
            // the clicked object is that root.
            UIHelper.OnClick(handleDown, gameObject);
        }

        private void handleDown(GameObject go)
        {
            if (go == gameObject)
            {
                // The event is dispatched inside the close callback, after the 0.3 delay. It reads
                // actionItemData, so InitData must have run first.
                closeUI(() =>
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.UpdateActionPanel.ToString(), actionItemData.petMotion.type1));
                    UIHelper.SetActive(false, this.gameObject);
                }, 0.3f);
            }
        }

        public void InitData(ActionItemData action_data, GameObject action_item)
        {
            UIHelper.SetActive(true, gameObject);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            actionItemData = action_data;
            // Looks up the name, pet and parameter rows by the motion's id, type1 and actionStar.
            // The results are used without a null check.
            ResVO res_vo = DataBase.GetData<ResVO>(action_data.petMotion.id.ToString());
            nameTex.text = ConvertDataMgr.GetTextByID(res_vo.name.ToString(),String.Empty);
            PetVO pet_vo = DataBase.GetData<PetVO>(action_data.petMotion.type1.ToString());
            ParamVO paramVo = DataBase.GetData<ParamVO>(action_data.petMotion.actionStar.ToString());
            // Rich text makes the pet-name prefix white. The rest takes the Text color set on the
            // next line from paramVo.functionValue, which addScoreTex also uses.
            m_actionStarTex.text = "<color=#FFFFFFFF>" + ConvertDataMgr.GetTextByID(pet_vo.name9.ToString(), String.Empty) + ":</color>" + ConvertDataMgr.GetTextByID(paramVo.name9.ToString(), String.Empty);
            m_actionStarTex.color = UIHelper.String2Color(paramVo.functionValue);//脉络名字颜色
            addScoreTex.color = UIHelper.String2Color(paramVo.functionValue);
            initCard();
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.kapian);
            // initPos is set before OpenScoreTip so that the tip opens at (0, 400, 0).
            GameProxy.m_scoreTipData.initPos = new Vector3(0, 400, 0);
            CommonDataMgr.OpenScoreTip();
        }

        private void initCard()
        {
            UI_ActionItem uiActionItem = m_cardItem.AddComponent<UI_ActionItem>();
            uiActionItem.InitDataForUpdate(actionItemData, Enum_enterActionDetial.FromAction);

            // At or above the max level, there is no next-level gain, so the "+N" text is hidden.
            // For example, level 5 with max 5 hides it, while level 3 shows the delta from
            // GetPetTagDeltaScore.
            bool bIsAtHighest = actionItemData.curLevel >= actionItemData.petMotion.maxLevel;

            if (bIsAtHighest)
            {
                UIHelper.SetActive(false, addScoreTex.gameObject);
            }
            else
            {
                UIHelper.SetActive(true, addScoreTex.gameObject);
                int deltaScore = ConvertDataMgr.GetPetTagDeltaScore(actionItemData.starNum, actionItemData.petMotion, actionItemData.curLevel, true);
                addScoreTex.text = string.Format("+{0}", deltaScore);
            }

            // The current score comes from the star count and current level, and it is shown
            // whether or not the action is at max level.
            scoreTex.text = ConvertDataMgr.GetPetTagScore(actionItemData.starNum,actionItemData.curLevel).ToString();

        }


        /// <summary>
        /// Left empty on purpose, because all setup happens in GameAwake and InitData.
        /// </summary>
        protected override void GameStart()
        {
            
        }

        protected override void GameUpdate()
        {
            
        }

        protected override void GameOnDestroy()
        {
            
        }
    }
}
