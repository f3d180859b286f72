/*
 * Drives the stage map HUD. On wake it caches child widgets by hierarchy path and sets their
 * localised labels. Presses on the difficulty, reward, ticket, atlas, task and pet-title buttons
 * all go through one handler. Difficulty presses toggle which of the two difficulty buttons is
 * visible and broadcast SelectStageDiffcult for other listeners. The atlas red point and pet-title
 * tip are refreshed from StageProxy when their facade events fire. The back-home button removes
 * the stage command and loads the home scene. Both the press handler and back-home do nothing
 * while StageProxy reports audio loading.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace melbeVo
{
    class UI_StageUI : ViewBasic
    {

        private GameObject backHomeBtn;
        private Transform m_ticketTrans;
        private Text m_ticketTex;
        public GameObject ordinaryBtn;
        public GameObject eliteBtn;
        public GameObject atlasBtn;
        public GameObject taskBtn;
        private Text m_taskName1Tex;
        private Text m_taskName2Tex;
        private GameObject m_rewardBtn;
        private GameObject m_rewardTipGO;//提示效果
        private GameObject m_effectGO;//特效
        private GameObject m_normalBoxGO;//普通宝箱
        private GameObject m_eliteBoxGO;//精英宝箱
        private Text m_boxTex;
        private Text eliteTex;
        private Text ordinaryTex;
        private Transform m_diffcultSelectTrans;
        private Transform m_effectTrans;
        private GameObject _petTitleBtn;
        private GameObject _tipGO;
        private ClientRedPoint m_atlasRedPoint;
        int curStageId;//配置表副本id
        Vector3 insidePos;
        Animation m_normalAnim;
        Animation m_elitAnim;


        protected override void GameAwake()
        {
            // The paths must match the prefab hierarchy; if a child is missing, FindChild returns
            // null and the following member access throws.
            backHomeBtn = transform.FindChild("top/BackHome/BackHome").gameObject;
            ordinaryBtn = transform.FindChild("bottom/DiffcultSelect/ordinaryBtn").gameObject;
            eliteBtn = transform.FindChild("bottom/DiffcultSelect/eliteBtn").gameObject;
            m_diffcultSelectTrans = transform.FindChild("bottom/DiffcultSelect");
            m_rewardBtn = transform.FindChild("bottom/rewardBtn").gameObject;
            _petTitleBtn = transform.FindChild("bottom/PetTitleBtn").gameObject;
            _tipGO = _petTitleBtn.transform.FindChild("tip").gameObject;
            // Button labels come from ConvertDataMgr by text id, so they follow the current
            // localisation.
            _petTitleBtn.transform.FindChild("GameObject/name").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("271");
            eliteTex = eliteBtn.transform.FindChild("name").GetComponent<Text>();
            atlasBtn = transform.FindChild("bottom/stageAtlas/atlasBtn").gameObject;
            taskBtn = transform.FindChild("bottom/stageAtlas/taskBtn").gameObject;
            m_taskName1Tex = taskBtn.transform.FindChild("name1").GetComponent<Text>();
            m_taskName2Tex = taskBtn.transform.FindChild("name2").GetComponent<Text>();
            ordinaryTex = ordinaryBtn.transform.FindChild("name").GetComponent<Text>();
            m_effectTrans = m_diffcultSelectTrans.FindChild("effect");
            eliteTex.text = ConvertDataMgr.GetTextByID("385");
            ordinaryTex.text = ConvertDataMgr.GetTextByID("386");
            m_ticketTrans = transform.FindChild("top/ticket");
            m_ticketTex = m_ticketTrans.FindChild("ticketNum").GetComponent<Text>();
            m_rewardTipGO = m_rewardBtn.transform.FindChild("tip").gameObject;
            m_normalBoxGO = m_rewardBtn.transform.FindChild("normal").gameObject;
            m_eliteBoxGO = m_rewardBtn.transform.FindChild("elite").gameObject;
            m_effectGO = m_rewardBtn.transform.FindChild("E_UI_GetReward").gameObject;
            m_normalAnim = m_normalBoxGO.GetComponent<Animation>();
            m_elitAnim = m_eliteBoxGO.GetComponent<Animation>();
            m_boxTex = m_rewardBtn.transform.FindChild("GameObject/name").GetComponent<Text>();
            m_boxTex.text = ConvertDataMgr.GetTextByID("1234");
            UIHelper.OnClick(toBackHomeScene, backHomeBtn);
            // One press handler serves all seven objects; handleBtnDown tells them apart by
            // comparing the pressed GameObject.
            UIHelper.OnDown(handleBtnDown, ordinaryBtn, eliteBtn, m_rewardBtn, m_ticketTrans.gameObject, atlasBtn, taskBtn, _petTitleBtn); 

            // Only the ordinary button is visible at start, and the reward effect stays off until
            // ShowOrHideRewardTip turns it on.
            UIHelper.SetActive(false, eliteBtn.gameObject, m_effectGO);

            insidePos = ordinaryBtn.transform.localPosition;
            // The ticket text is set once here; callers must call UpdateTicket again whenever
            // StageProxy.ticketNum changes.
            UpdateTicket();
            // The red point is created in a callback, so m_atlasRedPoint can still be null when
            // Stage_UpdateAtlasState runs; that method checks for it.
            PrefabInPrefab.GetChild(atlasBtn.transform.FindChild("tip"), (GameObject obj) =>
            {
                m_atlasRedPoint = new ClientRedPoint(obj.transform);
            });
            UpdatePetTitle();
        }


        public void UpdateTicket()
        {
            if (m_ticketTex != null)
            {
                // Text id 1218 is formatted with the current ticket count from StageProxy.
                m_ticketTex.text = ConvertDataMgr.GetTextByID("1218", StageProxy.ticketNum.ToString());
            }
        }
        public void UpdatePetTitle()
        {
            if (_tipGO != null)
            {
                // The tip is active exactly when StageProxy.canUnLockTitle is true.
                UIHelper.SetActive(stageProxy().canUnLockTitle, _tipGO);
            }
        }

        protected override void GameStart()
        {
            // Subscribed in GameStart, so these events are missed if they fire before start. They
            // are removed in GameOnDestroy.
            facade.AddEvent(Event_Enum.Stage_UpdateAtlasState.ToString(), Stage_UpdateAtlasState);
            facade.AddEvent(Event_Enum.Stage_UpdatePetTitle.ToString(), Stage_UpdatePetTitle);
        }

        bool Stage_UpdateAtlasState(params object[] args)
        {
             ClientRedPoint.RedPointData data  = new ClientRedPoint.RedPointData();
             // Claimable rewards take priority: green wins over red for a newly obtained atlas,
             // and neither condition gives no marker.
             if (stageProxy().isHasCanGet)
             {
                 data.type  = ClientRedPoint.RedPointType.Green;
             }
             else if (stageProxy().isNewGetAtlas)
             {
                 data.type = ClientRedPoint.RedPointType.Red;
             }
             else
             {
                 data.type = ClientRedPoint.RedPointType.None; 
             }
             if (m_atlasRedPoint != null)
             {
                 m_atlasRedPoint.SetState(data);
             }
             // The task labels are refreshed on every event; they rely on GameAwake having found
             // both Text components.
             m_taskName1Tex.text = stageProxy().GetTip();
             m_taskName2Tex.text = ConvertDataMgr.GetTextByID("2096");
            return true;
        }

        bool Stage_UpdatePetTitle(params object[] args)
        {
            // The value is written into StageProxy before the refresh, so UpdatePetTitle and any
            // other reader see the new flag.
            stageProxy().canUnLockTitle = Convert.ToBoolean(args[0]);
            DebugTool.LogGreen("can : " + stageProxy().canUnLockTitle);
            UpdatePetTitle();
            return true;
        }


        public void CreateEffect()
        {
            // The effect is loaded under m_effectTrans; the container is switched off before the
            // layer change and back on after it.
            CommonDataMgr.createPrefab(m_effectTrans.gameObject, Enum_Bundle.general_bundle.ToString(), "E_baozha", (GameObject obj) =>
            {
                UIHelper.SetActive(false, m_effectTrans.gameObject);
                UIHelper.ChangeLayer(Enum_Layer.UI,obj);
                UIHelper.SetActive(true, m_effectTrans.gameObject);
            });
        }

        public void ShowOrHideDiffBtn(Boolean is_show)
        {
            UIHelper.SetActive(is_show, m_diffcultSelectTrans.gameObject);
        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        public void ShowOrHideRewardTip(Boolean is_show = false)
        {
            UIHelper.SetActive(is_show, m_rewardTipGO, m_effectGO);
            // The normal box shows for the ordinary difficulty and the elite box for any other
            // difficulty.
            bool dif_is_ordinary = StageProxy.CurStageType == Enum_StageDiffcult.ordinary ? true : false;
            UIHelper.SetActive(dif_is_ordinary, m_normalBoxGO);
            UIHelper.SetActive(!dif_is_ordinary, m_eliteBoxGO);
            // Box animations run only while the tip is shown; calling with no argument hides the
            // tip and effect and stops both animations.
            m_normalAnim.enabled = is_show;
            m_elitAnim.enabled = is_show;
        }

        GameObject getCurMove(Enum_StageDiffcult _diff, out bool to_out,out GameObject not_move_go)
        {   
           
            not_move_go = null;
            to_out = false;
            if (_diff == Enum_StageDiffcult.ordinary)
            {
                if (ordinaryBtn.transform.localPosition == insidePos)
                {
                    if (eliteBtn.transform.localPosition == insidePos)
                    {
                        to_out = true;
                        not_move_go = ordinaryBtn;
                        return eliteBtn;
                    }
                    else
                    {
                        to_out = false;
                        not_move_go = ordinaryBtn;
                        return eliteBtn;
                    }
                }
                else
                {
                    if (eliteBtn.transform.localPosition == insidePos)
                    {
                        to_out = false;
                        not_move_go = eliteBtn;
                        return ordinaryBtn;

                    }
                    else//可能是精英模式的动画播放中
                    {
                        to_out = true;
                        not_move_go = ordinaryBtn;
                        return eliteBtn;
                        
                    }
                   
                }
            }
            else if (_diff == Enum_StageDiffcult.elite)
            {
                
                if (eliteBtn.transform.localPosition == insidePos)
                {
                    if (ordinaryBtn.transform.localPosition == insidePos)
                    {
                        to_out = true;
                        not_move_go = eliteBtn;
                        return ordinaryBtn;
                    }
                    else
                    {
                        to_out = false;
                        not_move_go = eliteBtn;
                        return ordinaryBtn;
                    }
                }
                else
                {
                    if (ordinaryBtn.transform.localPosition == insidePos)
                    {
                        to_out = false;
                        not_move_go = ordinaryBtn;
                        return eliteBtn;

                    }
                    else//可能是普通模式的动画播放中
                    {
                        DebugTool.LogGreen("精英模式不存在");
                        to_out = false;
                        not_move_go = eliteBtn;
                        return ordinaryBtn;
                        
                    }

                }
            }
            return null;
        }
   

        private void handleBtnDown(GameObject go)
        {
            // Presses are ignored while stage audio is loading.
            if (stageProxy().isStartLoadAudio)
            {
                return;
            }
            // While a guide is required, no press is handled here.
            if (!StageProxy.IsNeedGuide)
            {
                if (go == ordinaryBtn)
                {
                    SelectOrdinary(true, true);
                }
                else if (go == eliteBtn)
                {
                    SelectElit(true, true);
                }
                else if (go == m_rewardBtn)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.PassStageReward_ClickReward.ToString()));
                }
                else if (go == m_ticketTrans.gameObject)
                {
                    // The ticket area opens the item tip for its fixed item id.
                    UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData()
                    {
                        item_id = "18"
                    });
                }
                else if (go == atlasBtn || go == taskBtn)
                {
                    // The atlas and task buttons behave the same. The mark-passed request is sent
                    // only when a new atlas entry exists, and the atlas UI opens either way.
                    if (stageProxy().isNewGetAtlas)
                    {
                        new C2S_MARK_NEW_NORMAL_STAGE_PASSED_REQ().execute();
                    }
                    UI_StageAtlasMediator.RegisterAtlas();
                }
                else if (go == _petTitleBtn)
                {
                    CommonDataMgr.RegisterPetTitle();
                }
            }
        }

        StageProxy stageProxy()
        {
            return (StageProxy)facade.GetProxy(StageCommand.NAME);
        }

        /// <summary>
        /// Both branches leave exactly one difficulty button visible and dispatch
        /// SelectStageDiffcult with the difficulty of that visible button. With animation, a press
        /// on the shown ordinary button switches to elite. is_click is true only for presses routed
        /// through handleBtnDown.
        /// </summary>
        public void SelectOrdinary(bool is_with_animation = true,bool is_click = false)
        {
            if (is_with_animation)
            {
                UIHelper.SetActive(false, ordinaryBtn);
                UIHelper.SetActive(true, eliteBtn);
                facade.DispatchEvent(new GameEvent(Event_Enum.SelectStageDiffcult.ToString(), Enum_StageDiffcult.elite, is_click));
            }
            else
            {
                UIHelper.SetActive(false, eliteBtn);
                UIHelper.SetActive(true, ordinaryBtn);
                facade.DispatchEvent(new GameEvent(Event_Enum.SelectStageDiffcult.ToString(), Enum_StageDiffcult.ordinary, is_click));
            }
        }

        public void SelectElit(bool is_with_animation = true, bool is_click = false)
        {
            // Mirror of SelectOrdinary: with animation the ordinary button is shown and ordinary
            // is dispatched; without it elite is shown and dispatched.
            if (is_with_animation)
            {
                UIHelper.SetActive(true, ordinaryBtn);
                UIHelper.SetActive(false, eliteBtn);
                facade.DispatchEvent(new GameEvent(Event_Enum.SelectStageDiffcult.ToString(), Enum_StageDiffcult.ordinary, is_click));
            }
            else
            {
                UIHelper.SetActive(true, eliteBtn);
                UIHelper.SetActive(false, ordinaryBtn);
                facade.DispatchEvent(new GameEvent(Event_Enum.SelectStageDiffcult.ToString(), Enum_StageDiffcult.elite, is_click));
            }
        }



        /// <summary>
        /// 返回大厅
        /// </summary>
        /// <param name="go"></param>
        void toBackHomeScene(GameObject go)
        {
            // Same audio-loading guard as handleBtnDown, so the scene cannot be left mid-load.
            if (stageProxy().isStartLoadAudio)
            {
                return;
            }
            // The first entry of myScene is taken as the home scene; an empty list throws here.
            SceneVO home_scene = gameproxy().myScene[0];
            UI_GameGuider.CheckUIGameGuider("10013");
            // Recall data is cleared before the stage scene is left.
            gameproxy().me.m_backToData = null; //清除记忆召回数据
            // The stage command is removed and the home command registered before CreateScene is
            // given the HomeCommand type.
            facade.RemoveCmd(StageCommand.NAME);
            facade.RegisterCmd(typeof(HomeCommand), HomeCommand.NAME);
            // The completion callback is empty, so nothing runs here after the home scene is
            // created.
            BundleKit.CreateScene(typeof(HomeCommand), home_scene.bundle, home_scene.scene, CMD_Enum.HomeScene, false, (object back) => { },true);
        }


        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            // Mirrors the two subscriptions made in GameStart, so no handler outlives this view.
            facade.RemoveEvent(Event_Enum.Stage_UpdateAtlasState.ToString(), Stage_UpdateAtlasState);
            facade.RemoveEvent(Event_Enum.Stage_UpdatePetTitle.ToString(), Stage_UpdatePetTitle);
        }
    }
}
