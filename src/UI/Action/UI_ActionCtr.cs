/*
 * Runs the pet action panel. It loads the panel prefabs from the UI asset bundle and waits until
 * both the main prefab and the server data are ready before it builds a UI_MyAction view. Facade
 * events registered in GameStart then drive that view, using the shared curActionData selection
 * and data refreshed through UI_ActionProxy. GameUpdate polls every frame to create the view and
 * to clear the dance pet model after it has been destroyed. Several handlers use myAction without
 * a null check, so the view must exist before those events arrive.
 */
using UnityEngine;
using System.Collections;
using System;
namespace melbeVo
{
    public class UI_ActionCtr : ViewBasic
    {
        UI_ActionUpdate _uiActionUpdate = null;
        UI_MyActionDetial _uiMyActionDetial = null;
        /// <summary>
        /// Cached bundle name, used for the detail and upgrade prefab loads in loadUI.
        /// </summary>
        string ui_bundle = Enum_Bundle.ui_bundle.ToString();
        GameObject canvas;
        Transform frontCanvas;
        /// <summary>
        /// Holds the loaded UI_MyAction prefab asset, not an instance; InitMyActionData
        /// instantiates the view from it.
        /// </summary>
        GameObject actionPanel;
        GameObject outActionItemObj;
        GameObject actionItem;

        /// <summary>
        /// Prefab template for the upgrade panel, loaded asynchronously; ShowActionUpdatePanel
        /// instantiates it on first use, so the load must have finished by then.
        /// </summary>
        GameObject actionUpdateGo;
        GameObject tagUpEffect;
        GameObject cardOutsideEffect;
        GameObject upLevelEffect;

        GameObject detialObj;
        /// <summary>
        /// The currently selected action. Null means nothing is selected yet, so the next
        /// ClickOneAction treats the click as a first entry; it is cleared when the panel is hidden
        /// or pet info is toggled.
        /// </summary>
        ActionItemData curActionData = null;
        /// <summary>
        /// One-shot flag that lets a repeat click on the already selected action run the selection
        /// again; PetInfo_ClickMask and Action_UpdateActionState set it, and ClickOneAction
        /// consumes it.
        /// </summary>
        bool is_can_select = false;
        /// <summary>
        /// Dance pet model reported by CreatePetOver for the DancePet mediator.
        /// </summary>
        GameObject petGO = null;
        /// <summary>
        /// Set after SwapeDog destroys petGO; waitForDog clears it once the view's model slot has
        /// been reset.
        /// </summary>
        bool isCanCreateDog = false;
        UI_MyAction myAction;
        /// <summary>
        /// Readiness pair: InitMyActionData acts only when both flags are true and then resets
        /// both, so each pair of signals builds or initializes the view once.
        /// </summary>
        bool isGetServerDataOk = false;
        bool isLoadOK = false;
        protected override void GameAwake()
        {
            // Root canvas transform, used later to place the upgrade panel in front.
            frontCanvas = UGUItools.RootCanvasGo_DOWN.transform;
        }
        protected override void GameStart()
        {
            // Loading only starts here; the view itself is created later in GameUpdate, once the
            // prefab and the server data are both ready.
            StartCoroutine(loadUI());
            facade.AddEvent(Event_Enum.ShowActionUplevelPanel.ToString(), ShowActionUpdatePanel);
            facade.AddEvent(Event_Enum.ClickOneAction.ToString(), ClickOneAction);
            facade.AddEvent(Event_Enum.HideActionDetial.ToString(), HideActionDetial);
            facade.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            facade.AddEvent(Event_Enum.Action_ShowOpenOrLockTips.ToString(), Action_ShowOpenOrLockTips);
            facade.AddEvent(Event_Enum.Action_ClickCheckBtn.ToString(), Action_ClickCheckBtn);
            facade.AddEvent(Event_Enum.Motion_Upgrade_Rsp.ToString(), Motion_Upgrade_Rsp);
            facade.AddEvent(Event_Enum.YardCloth_RenameRsp.ToString(), YardCloth_RenameRsp);
            facade.AddEvent(Event_Enum.Motion_Viewed_Rsp.ToString(), Motion_Viewed_Rsp);
            facade.AddEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), PetInfoDataReady);
            facade.AddEvent(Event_Enum.PetInfo_CurPetBuyFinish.ToString(), CurPetBuyFinish);
            facade.AddEvent(Event_Enum.ShowOrHideActionPanel.ToString(), ShowOrHidePanel);
            // PetInfoDataReady also handles equipment changes, so both events refresh the pet data
            // the same way.
            facade.AddEvent(Event_Enum.PetInfo_ChangeEquipFinish.ToString(), PetInfoDataReady);
            facade.AddEvent(Event_Enum.PetInfo_ShowOrHidePetsInfo.ToString(), PetInfo_ShowOrHidePetsInfo);
            facade.AddEvent(Event_Enum.Action_UpdateActionState.ToString(), Action_UpdateActionState);
            facade.AddEvent(Event_Enum.PetInfo_ClickMask.ToString(), PetInfo_ClickMask);
        }
        protected override void GameOnDestroy()
        {
            // Each removal mirrors a registration in GameStart, so a destroyed controller no
            // longer receives these events.
            facade.RemoveEvent(Event_Enum.ShowActionUplevelPanel.ToString(), ShowActionUpdatePanel);
            facade.RemoveEvent(Event_Enum.ClickOneAction.ToString(), ClickOneAction);
            facade.RemoveEvent(Event_Enum.HideActionDetial.ToString(), HideActionDetial);
            facade.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
            facade.RemoveEvent(Event_Enum.Action_ShowOpenOrLockTips.ToString(), Action_ShowOpenOrLockTips);
            facade.RemoveEvent(Event_Enum.Action_ClickCheckBtn.ToString(), Action_ClickCheckBtn);
            facade.RemoveEvent(Event_Enum.Motion_Upgrade_Rsp.ToString(), Motion_Upgrade_Rsp);
            facade.RemoveEvent(Event_Enum.YardCloth_RenameRsp.ToString(), YardCloth_RenameRsp);
            facade.RemoveEvent(Event_Enum.Motion_Viewed_Rsp.ToString(), Motion_Viewed_Rsp);
            facade.RemoveEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), PetInfoDataReady);
            facade.RemoveEvent(Event_Enum.PetInfo_CurPetBuyFinish.ToString(), CurPetBuyFinish);
            facade.RemoveEvent(Event_Enum.ShowOrHideActionPanel.ToString(), ShowOrHidePanel);
            facade.RemoveEvent(Event_Enum.PetInfo_ChangeEquipFinish.ToString(), PetInfoDataReady);
            facade.RemoveEvent(Event_Enum.PetInfo_ShowOrHidePetsInfo.ToString(), PetInfo_ShowOrHidePetsInfo);
            facade.RemoveEvent(Event_Enum.Action_UpdateActionState.ToString(), Action_UpdateActionState);
            facade.RemoveEvent(Event_Enum.PetInfo_ClickMask.ToString(), PetInfo_ClickMask);

            // Prefab references are dropped; the instances made from them are destroyed below, but
            // only if they were created.
            actionUpdateGo = null;
            actionPanel = null;
            detialObj = null;
            if (myAction != null)
            {
                Destroy(myAction.gameObject);
            }
            if (_uiActionUpdate != null)
            {
                Destroy(_uiActionUpdate.gameObject);
            }
        }

        bool PetInfo_ClickMask(object[] args)
        {
            // Allows the next click on the same action to select it again, then refreshes item
            // index 0 with a true second argument.
            is_can_select = true;
            myAction.updateActionItem(0, true);
            return true;
        }

        bool Action_UpdateActionState(object[] args)
        {
            // Skipped while the view is hidden; activeInHierarchy is also false when a parent is
            // inactive.
            if (!myAction.gameObject.activeInHierarchy)
            {
                return true;
            }
            is_can_select = true;
            myAction.InitItemData();
            return true;
        }

        bool PetInfo_ShowOrHidePetsInfo(object[] args)
        {
            curActionData = null;
            return true;
        }

        bool ShowOrHidePanel(object[] args)
        {
            // args[0] carries the visibility flag; Convert.ToBoolean accepts a bool or any value
            // convertible to one.
            bool is_show = Convert.ToBoolean(args[0]);
            if (myAction != null)
            {
                // Toggles the view and this controller's own object together.
                UIHelper.SetActive(is_show, myAction.gameObject, gameObject);
            }
            if (!is_show)
            {
                // Hiding resets the selection and the static UI_ActionProxy.isFirstUpdate flag, so
                // reopening starts from a fresh state.
                curActionData = null;
                UI_ActionProxy.isFirstUpdate = true;
            }
            return true;
        }

        bool PetInfoDataReady(object[] args)
        {
            // Proxy data is always refreshed, but the view is rebuilt only while it is active.
            actionProxy().updatePetData();
            if (myAction != null)
            {
                if (myAction.gameObject.activeSelf)
                {
                    myAction.InitData();
                }
            }
            return true;
        }

        bool Motion_Viewed_Rsp(object[] args)
        {
            // Any exception from the three steps, including one raised when curActionData is null,
            // is logged, and the handler still returns true.
            try
            {
                // Order matters: update the proxy entry, rebuild the item list from the updated
                // pet data, then restore the selection state by the same motion id.
                actionProxy().UpdateActionByID(curActionData.petMotion.id);
                myAction.InitActionItemData(actionProxy().GetCurPetData());
                myAction.ChangeCurSelectActionState(curActionData.petMotion.id);
            }
            catch (Exception e)
            {
                DebugTool.LogGreen("e.Message : " + e.Message);
            }
            return true;
        }

        bool YardCloth_RenameRsp(object[] args)
        {
            // Rename is ignored while the view is inactive; args[0] is the pet id and args[1] the
            // new name.
            if (!myAction.gameObject.activeSelf)
            {
                return true;
            }
            int pet_id = Convert.ToInt32(args[0]);
            string name = args[1].ToString();
            actionProxy().UpdatePetDataByChangeName(pet_id, name);
            myAction.UpdatePetName(name);
            return true;
        }

        bool CurPetBuyFinish(object[] args)
        {
            // After a pet purchase the motion list is queried from the server again; the reply is
            // handled elsewhere.
            C2S_MOTION_QUERY_rqst cs = new C2S_MOTION_QUERY_rqst();
            cs.execute();
            return true;
        }
        /// <summary>
        /// 升级动作回调
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        bool Motion_Upgrade_Rsp(object[] args)
        {
            // args[0] is the upgraded proto.Motion; the selection is updated only when the static
            // upgrade response is non-null.
            proto.Motion cur_motion = (proto.Motion)args[0];
            JerryDebug.LogMsg(melbeVo.Net.S2C_MOTION_UPGRADE_rspn.rsp);
            if (melbeVo.Net.S2C_MOTION_UPGRADE_rspn.rsp != null)
            {
                curActionData.petMotion = DataBase.GetData<PetMotionVO>(cur_motion.id.ToString());
                curActionData.chipCount = cur_motion.amount;
                curActionData.curLevel = cur_motion.lev;
                // isCanUpdate is true only when the chips reach the next level's cost and the
                // level is below the maximum. For example, at lev 3 with a cost of 20, an amount
                // of 25 and maxLevel 5 gives true; at lev 5 it gives false; with an amount of 10
                // it gives false.
                int all_count = ConvertDataMgr.GetPointUp(curActionData.curLevel, curActionData.petMotion);
                if (curActionData.chipCount >= all_count)
                {
                    if (curActionData.curLevel >= curActionData.petMotion.maxLevel)
                    {
                        curActionData.isCanUpdate = false;
                    }
                    else
                    {
                        curActionData.isCanUpdate = true;
                    }
                }
                else
                {
                    curActionData.isCanUpdate = false;
                }
                // The detail view refreshes 0.5s later under the timer key "upgrade", while
                // ActionUplevel is dispatched at once with the already updated data.
                TimerMgr.Register("upgrade", 0.5f, () =>
                    {
                        myAction.InitActionDetial(curActionData);
                    });
                facade.DispatchEvent(new GameEvent(Event_Enum.ActionUplevel.ToString(), curActionData));
            }
            return true;
        }

        bool Action_ShowOpenOrLockTips(object[] args)
        {
            // args[0] is the pet id. The dance model is hidden (SwapeDog with false, false) before
            // the pet details are shown.
            int petID = Convert.ToInt32(args[0]);
            ActionTypeData _data = actionProxy().GetPetActionDataByPetID(petID);
            bool is_has_res = _data.isHasRes;
            SwapeDog(is_has_res, false);
            myAction.InitPetDetial(_data);
            return true;
        }
        bool Action_ClickCheckBtn(object[] args)
        {
            int petID = Convert.ToInt32(args[0]);
            ActionTypeData _data = actionProxy().GetPetActionDataByPetID(petID);
            bool is_has_res = _data.isHasRes;
            SwapeDog(is_has_res, false);
            // Same lookup and model hiding as above, then the check click; the proxy's
            // _isFromModelEnter flag is cleared afterwards.
            myAction.ClickCheck();
            UI_PetInfoProxy._isFromModelEnter = false;
            return true;
        }

        bool CreatePetOver(object[] args)
        {
            // A model is recorded only while the view is shown. args[0] is the model and args[1]
            // the mediator name, and only the DancePet mediator's model is kept.
            if (myAction == null || !myAction.gameObject.activeSelf)
            {
                return true;
            }
            if (args == null || args.Length < 2) //判断一下bundle是不是返回过来的。
            {
                return true;
            }
            string mediatroName = args[1].ToString();
            if (mediatroName == CMD_Enum.DancePet.ToString())
            {
                petGO = (GameObject)args[0];
            }
            return true;
        }
        void waitForDog()
        {
            // Called every frame from GameUpdate; it does nothing until SwapeDog has destroyed a
            // model.
            if (isCanCreateDog)
            {
                // The model slot is reset with null once the DancePet command is registered or
                // petGO compares equal to null, which is what a destroyed Unity object does after
                // the frame ends.
                if (facade.HasCmd(CMD_Enum.DancePet.ToString()) || null == petGO)
                {
                    myAction.SwapeActionPetModel(null);
                    isCanCreateDog = false;
                }
            }
        }


        #region
        /// <summary>
        /// Static proxy lookup by command name through the singleton Facade; the cast throws if the
        /// registered proxy is not a UI_ActionProxy.
        /// </summary>
        static UI_ActionProxy actionProxy()
        {
            return (UI_ActionProxy)Facade.instance.GetProxy(UI_ActionCommand.NAME);
        }

        /// <summary>
        /// Always refreshes the pet name from the proxy's current pet. When swapping, it destroys
        /// the model; otherwise it only shows or hides it. Callers in this class pass false, false,
        /// which hides the model.
        /// </summary>
        void SwapeDog(bool is_swape = true, bool is_show = true)
        {
            myAction.UpdatePetName(actionProxy().GetCurPetData().pet.name);
            if (is_swape)
            {
                if (facade.HasCmd(CMD_Enum.DancePet.ToString()) && null != petGO)
                {
                    if (null != petGO)
                    {
                        // Unity destroys the object at the end of the frame, after which
                        // waitForDog sees the reference as null.
                        Destroy(petGO);
                    }
                    isCanCreateDog = true;
                }
            }
            else
            {
                if (petGO != null)
                {
                    UIHelper.SetActive(is_show, petGO);
                }
            }
        }
        #endregion 方法


        #region 刷新操作界面
        bool HideActionDetial(object[] args)
        {
            if (_uiMyActionDetial != null)
            {
                UIHelper.SetActive(false, _uiMyActionDetial.gameObject);
            }
            return true;
        }
        /// <summary>
        /// args carries the ActionItemData, then the item index and the type index as boxed values;
        /// the (int) unboxing requires them to be exactly int.
        /// </summary>
        bool ClickOneAction(object[] args)
        {
            ActionItemData curAction = (ActionItemData)args[0];
            int index = (int)args[1];
            int typeIndex = (int)args[2];
            // Three cases: first selection, a different action, or the same action, which is
            // reselected only when is_can_select allows it.
            if (curActionData == null) //第一次进来
            {
                ToOneAction(curAction, index, typeIndex);
            }
            else
            {
                if (!curActionData.petMotion.id.Equals(curAction.petMotion.id))
                {
                    ToOneAction(curAction, index, typeIndex);
                }
                else
                {
                    if (is_can_select)
                    {
                        SelectOneAction(new object[] { index, typeIndex });
                        is_can_select = false;
                    }
                }
            }
            // New actions are marked viewed. The id read from curActionData equals curAction's in
            // every branch above, and Motion_Viewed_Rsp refreshes the list when the reply arrives.
            if (curAction.isNew)
            {
                C2S_MOTION_MARK_VIEWED_rqst cs = new C2S_MOTION_MARK_VIEWED_rqst();
                cs.execute(new C2S_MOTION_UPGRADE_rqst.MotionUpgradeReqData { motion_id = (uint)Convert.ToInt32(curActionData.petMotion.id) });
            }
            return true;
        }
        void ToOneAction(ActionItemData cur_action, int index, int typeIndex)
        {
            curActionData = cur_action;
            // An action the player does not own shows a message looked up by text id, but it is
            // still selected and previewed.
            if (!cur_action.isGet)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("32"), null);
            }
            SelectOneAction(new object[] { index, typeIndex });
            // Requests a dance preview built for the DancePet mediator at the action's current
            // level; CreatePetOver later delivers the resulting model.
            facade.DispatchEvent(new GameEvent(Event_Enum.PetDance.ToString(), ConvertDataMgr.InitOneBattleDog(true, cur_action.petMotion, CMD_Enum.DancePet.ToString(), cur_action.curLevel)));
        }
        bool ShowActionUpdatePanel(object[] args)
        {
            // The upgrade panel is created once under this object's parent and placed relative to
            // frontCanvas; later calls reuse it.
            if (_uiActionUpdate == null)
            {
                _uiActionUpdate = UGUItools.createCompByPrefab<UI_ActionUpdate>
                     (actionUpdateGo, transform.parent.gameObject);
                UIHelper.ResetForFrontPos(_uiActionUpdate.transform, frontCanvas);
            }
            if (_uiMyActionDetial != null)
            {
                UIHelper.SetActive(false, _uiMyActionDetial.gameObject);
            }
            UIHelper.SetActive(true, _uiActionUpdate.gameObject);
            _uiActionUpdate.InitData(curActionData, myAction.actionItem);
            return true;
        }
        bool SelectOneAction(object[] args)
        {
            int index = Convert.ToInt32(args[0]);
            // The type index is optional and defaults to 0 when only the item index is given.
            int type_index = args.Length > 1 ? Convert.ToInt32(args[1]) : 0;
            myAction.updateActionItem(index, false, type_index);
            return true;
        }
        #endregion 刷新操作界面


        public void InitActionPanel()
        {
            // Server data signal. An existing active view refreshes now; otherwise
            // InitMyActionData creates the view once the prefab has loaded.
            isGetServerDataOk = true;
            if (myAction != null)
            {
                if (myAction.gameObject.activeSelf)
                {
                    myAction.InitData();
                }
            }
        }
        void InitMyActionData()
        {
            if (isLoadOK && isGetServerDataOk)
            {
                isGetServerDataOk = false;
                isLoadOK = false;
                if (myAction == null)
                {
                    // An existing view is reused; only the first completed pair of signals
                    // instantiates it.
                    myAction = UGUItools.createCompByPrefab<UI_MyAction>(actionPanel, canvas.gameObject);
                }
                UIHelper.SetActive(true, myAction.gameObject);
                // Without pet info the view stays uninitialized until the PetInfoDataReady handler
                // calls InitData.
                if (petInfoProxy().IsPetInfoDataReady)
                {
                    myAction.InitData();
                }
            }
        }
        UI_PetInfoProxy petInfoProxy()
        {
            return (UI_PetInfoProxy)Facade.instance.GetProxy(UI_PetInfoCommand.NAME);
        }

        protected override void GameUpdate()
        {
            // Runs every frame: first tries to create or initialize the view, then checks whether
            // the dance model slot should be cleared.
            InitMyActionData();
            waitForDog();

        }
        IEnumerator loadUI()
        {
            // The view is later parented under this global canvas.
            canvas = GameConfig.CANVAS.gameObject;
            // Waits for the main prefab only. isLoadOK is set only for a non-null asset, so a
            // failed load leaves the view uncreated.
            yield return AssetBundles.AssetBundleManager.CoroutineLoadAsset(Enum_Bundle.ui_bundle.ToString(),
                "UI_MyAction", typeof(GameObject), (request) =>
                {
                    GameObject back1 = request.GetAsset<GameObject>();

                    if (back1 != null)
                    {
                        actionPanel = back1;
                        isLoadOK = true;
                    }

                });

            // These two loads start without waiting, and their callbacks may complete after the
            // view already exists.
            UGUItools.LoadAssetByAssetBundle<GameObject>(ui_bundle, "UI_MyActionDetial",
                                                  (GameObject back2) =>
                                                  {
                                                      detialObj = back2;
                                                  });
            UGUItools.LoadAssetByAssetBundle<GameObject>(ui_bundle, "UI_Actionupdate",
                                                 (GameObject back4) =>
                                                 {
                                                     actionUpdateGo = back4;
                                                 });
        }
    }
}
