/*
 * Acts as the controller view for the stage-selection screen. On wake it loads prefabs from the UI
 * bundle in a nested chain, then instantiates the UI_StageSelect panel and fills it from the stage
 * held in GameProxy. InitData sets the battle type from the selected stage and stores battle-tip
 * targets in UI_StageSelectProxy. It pushes data to the panel only if the panel already exists, so
 * whichever finishes last, the load chain or InitData, does the filling. Three facade events
 * forward hide, pet-change and swap-count updates to the panel, and GameOnDestroy unsubscribes
 * them.
 */
using UnityEngine;
using System;
using melbeVo;

namespace melbeVo
{
    public class UI_StageSelectCtr : ViewBasic
    {
        /// <summary>
        /// Cached from GameProxy in InitData and only read there, to pick the battle type.
        /// </summary>
        StageItemData CurstageItemData;
        private GameObject gradeGO;//段位副本
        private GameObject stageSelectGO;//普通副本

        /// <summary>
        /// Loaded prefab handed to the panel through InitBasicData; it is set before stageSelectGO
        /// in the load chain.
        /// </summary>
        private GameObject targetItem;
        UI_StageSelect stageSelect;
        String ui_bundle = Enum_Bundle.ui_bundle.ToString();
        
        protected override void GameAwake()
        {
            loadCard();
            // These handlers use stageSelect directly, so the events are expected only after the
            // panel has been created.
            facade.AddEvent(Event_Enum.stageSelectHideCenter.ToString(), HideCenter);
            facade.AddEvent(Event_Enum.ChangeSet_ChangePet.ToString(), ChangePet);
            facade.AddEvent(Event_Enum.StageSelect_UpdateSwape.ToString(), UpdateSwape);

        }
        StageProxy stageProxy()
        {
            return (StageProxy)facade.GetProxy(StageCommand.NAME);
        }
        UI_StageSelectProxy selectProxy()
        {
            return (UI_StageSelectProxy)facade.GetProxy(UI_StageSelectCommand.NAME);
        }
        protected override void GameStart()
        {
        }
        bool UpdateSwape(params object[] args)
        {
            // args[0] must be a StageItemData; any other type makes the cast throw.
            StageItemData stage_item_data = (StageItemData)args[0];
            stageSelect.UpdateSwapeNum(stage_item_data);
            return true;
        }
        public override void InitData(IData data)
        {
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian );
            CurstageItemData = gameproxy().curSelectStageItemData;
            // A stage whose monsterAiId is 0 runs as Single, and any other value runs as
            // DoublePVE.
            if (CurstageItemData.stageVoData.monsterAiId == 0)
            {
                gameproxy().curBattleType = Enum_BattleType.Single; 
            }
            else
            {
                gameproxy().curBattleType = Enum_BattleType.DoublePVE;
            } 
            // The target list is stored in the proxy before the panel is filled, so the panel can
            // read it during InitBasicData.
            selectProxy().targetDatas = CommonDataMgr.GetTargetList(Enum_TargetEnterType.BattleTips);
            // On the first InitData the panel may not exist yet; initPreData fills it later when
            // the load chain completes.
            if(stageSelect != null){
                InitSelectDataToUI();
            }
        }


        bool HideCenter(params object[] agrs)
        {
            // The converted value is used as the active flag, so true shows the panel and false
            // hides it.
            bool ishide = Convert.ToBoolean(agrs[0]);
            UIHelper.SetActive(ishide, stageSelect.gameObject);
            return true;
        }
        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        protected override void GameUpdate()
        {

        }
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.stageSelectHideCenter.ToString(), HideCenter);
            facade.RemoveEvent(Event_Enum.ChangeSet_ChangePet.ToString(), ChangePet);
            facade.RemoveEvent(Event_Enum.StageSelect_UpdateSwape.ToString(), UpdateSwape);
            gradeGO = null;
            stageSelectGO = null;
            targetItem = null;

            // The null check covers a destroy that happens before the load chain has created the
            // panel.
            if (stageSelect != null)
            {
                GameObject.Destroy(stageSelect.gameObject);
            }

        }
        /// <summary>
        /// 修正宠物换装后位置变化
        /// </summary>
        bool ChangePet(params object[] args)
        {
            // Re-lays the pet on the panel after an outfit change; false is passed through to
            // InitDog.
            stageSelect.InitDog(false);
            return true;
        }
        public void InitSelectDataToUI()//初始化数据
        {
            // The panel is created lazily, and only once the UI_Stageselect prefab has loaded.
            if (stageSelect == null && stageSelectGO != null)
            {
                stageSelect = UGUItools.createCompByPrefab<UI_StageSelect>(stageSelectGO, GameConfig.ROOT_CANVAS.gameObject);
            }
          
            if (stageSelect != null)
            {
                UIHelper.SetActive(true, stageSelect.gameObject);
                stageSelect.InitBasicData(gameproxy().curSelectStageItemData, targetItem,gradeGO);
            }
        }
        private void loadCard()
        {
            // The loads are nested, so stageSelectGO is set only after targetItem, and the panel
            // always receives a loaded target-item prefab.
            UGUItools.LoadAssetByAssetBundle(ui_bundle, "UI_BattleTargetItem", (GameObject back1) =>
            {
                targetItem = back1;
                try
                {
                    UGUItools.LoadAssetByAssetBundle(ui_bundle, "UI_Stageselect", (GameObject obj1) =>
                    {
                        stageSelectGO = obj1;

                        string duan_weiPath = "";
                        if (string.IsNullOrEmpty(duan_weiPath))
                        {
                            initPreData();

                        }
                        else
                        {
                            // gradeGO is assigned only on this branch, before initPreData runs; on
                            // the other branch the panel receives whatever gradeGO already holds.
                            UGUItools.LoadAssetByAssetBundle(ui_bundle, duan_weiPath, (GameObject back2) =>
                            {
                                gradeGO = back2;
                                initPreData();
                            });
                        }
                    });
                   
                }
					catch(Exception e){
						// Logs the exception message with a prefix instead of rethrowing it.
						DebugTool.LogError("UI_Stageselect::"+e.Message);
					}
            });
        }
        void initPreData()
        {
            // Reuses an existing panel, so a second pass through the chain does not create a
            // duplicate.
            if (stageSelect == null)
            {
                stageSelect = UGUItools.createCompByPrefab<UI_StageSelect>(stageSelectGO, GameConfig.CANVAS.gameObject);
            }
            InitSelectDataToUI();
        }
    }
}
