/*
 * Runs the pet training panel. On awake it finds its child nodes, attaches the task and award
 * sub-views, wires the close and shop buttons, subscribes to training, level-up and guider events,
 * and asks to be shown. Showing hides the palm pet and dispatches the training-init event. It also
 * starts a wait that sends REACHED_OWNER to the pet FSM. With at least one cookie it flags feeding
 * and sends a training query; with none it only offers the shop button. Hiding sends the FSM a
 * leave event, restores the palm pet unless the guider caused the hide, and finally removes the
 * command registered under the training command name.
 */
using System;
using System.Collections;
using UnityEngine;
namespace melbeVo
{
    public class UI_TrainPet : UI_AniView
    {
        private Transform _closeBtn;
        private Transform m_Task;
        private Transform m_Output;
        private Transform m_ShopBtn;

        /// <summary>
        /// Set only by the shop button just before hiding. It is passed as the second value of the
        /// RaisePet_ShowOrHide event so listeners can tell that this hide should lead to the shop.
        /// </summary>
        private bool _toShowShop = false;
        /// <summary>
        /// Set by EventRemoveOtherUI just before it hides the panel, so that BeforeHide skips
        /// restoring the palm pet for that one hide.
        /// </summary>
        private bool hideFromGuiderRemove = false;

        public UI_TrainPet()
        {

        }

        /// <summary>
        /// Looked up on every access rather than cached, so it may be null; every caller checks it
        /// before sending an event.
        /// </summary>
        PlayMakerFSM PetFsm
        {
            get { return FSMHelper.GetPetFsm(CMD_Enum.YardPet); }
        }

        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _toShowShop = false;
            _closeBtn = _ui.FindChild("CloseBtn");
            this.m_Task = _ui.FindChild("Task");
            this.m_Task.gameObject.SetActive(true);
            this.m_Task.gameObject.AddComponent<UI_TrainPetTask>();
            this.m_Output = _ui.FindChild("Output");
            this.m_Output.gameObject.SetActive(true);
            this.m_Output.gameObject.AddComponent<UI_TrainPetAward>();
            this.m_ShopBtn = _ui.FindChild("Btn");
            // The shop button starts hidden; AfterShow decides its visibility from the player's
            // cookie count.
            this.m_ShopBtn.gameObject.SetActive(false);
            this.FillBtn();

            this.facade.AddEvent(Event_Enum.PetTrain_FinishPetMission.ToString(), EventFinishPetMission);
            this.facade.AddEvent(Event_Enum.PetTrain_Awarded.ToString(), EventAwarded);
            this.facade.AddEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), EventShowOrHideOtherUIWhenLevUp);                                                
            this.facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
            this.TranslateStaticLabel();
            this.TryShow(true, true);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            // Clears the feeding flag that AfterShow sets, so it is not left on when the panel is
            // destroyed.
            UI_DoRaiseProxy.IsInFeeding = false;
            this.facade.RemoveEvent(Event_Enum.PetTrain_FinishPetMission.ToString(), EventFinishPetMission);
            this.facade.RemoveEvent(Event_Enum.PetTrain_Awarded.ToString(), EventAwarded);        
            this.facade.RemoveEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), EventShowOrHideOtherUIWhenLevUp);                                                
            this.facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);

        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            this.TryShow(true, true);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            // Stops the reach wait so that REACHED_OWNER cannot be sent after the panel has
            // started hiding.
            this.StopCoroutine("IE_WaitReached");
            UI_GameGuider.CheckUIGameGuider("10005");
            if (this.PetFsm != null)
            {
                this.PetFsm.SendEvent("OUT_LEAVE_INTERACTION");
            }


            if (hideFromGuiderRemove == false)
            {
                //复位掌心上宠物显示状态
                this.facade.DispatchEvent(new GameEvent(Event_Enum.RaisePet_ShowOrHide.ToString(), true, _toShowShop));
            }
            // Cleared after every hide, so only the hide started by EventRemoveOtherUI skips the
            // palm pet reset.
            hideFromGuiderRemove = false;
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Runs after the hide has finished, removing the command that created this panel.
            this.facade.RemoveCmd(UI_TrainPetCommand.NAME);

        }

        protected override bool BeforeShow(int flag)
        {
            // Hides the palm pet (show flag false, shop flag false) before the base show runs.
            this.facade.DispatchEvent(new GameEvent(Event_Enum.RaisePet_ShowOrHide.ToString(), false, false));
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            this.facade.DispatchEvent(new GameEvent(Event_Enum.RaisePet_InitTrain.ToString()));
            // Stopping before starting means repeated shows never run two reach waits at once.
            this.StopCoroutine("IE_WaitReached");
            this.StartCoroutine("IE_WaitReached");

            // Training needs at least one cookie. With one or more, feeding is flagged and the
            // query is sent. With zero, only the shop button is offered.
            if (GameProxy.m_PlayerInfo.playervo.cookie >= 1)
            {
                this.m_ShopBtn.gameObject.SetActive(false);
                // At player level 3 the close button is also hidden; EventAwarded turns it back on
                // after the award sequence.
                if (GameProxy.m_PlayerInfo.playervo.lev == 3)
                {
                    this._closeBtn.gameObject.SetActive(false);
                }
                UI_DoRaiseProxy.IsInFeeding = true;
                new C2S_TRAIN_QUERY_REQ_rqst().execute();

            }
            else
            {
                this.m_ShopBtn.gameObject.SetActive(true);
            }
            // Calls the private parameterless overload, which hides the award output node, not the
            // IData override.
            this.InitData();
        }

        IEnumerator IE_WaitReached()
        {
            // Polls each frame until the raise proxy reports that the pet has arrived.
            yield return new WaitUntil(() => { var a = true; return UI_RaisePetProxy.RunToRaiseReached == a; });
            if (this.PetFsm != null)
            {
                this.PetFsm.SendEvent("REACHED_OWNER");
            }
        }

        void InitData()
        {
            this.m_Output.gameObject.SetActive(false);
        }

        private bool EventRemoveOtherUI(object[] args)
        {
            // While guider step 20000 is active, the remove request is ignored and the panel stays
            // open.
            if (GameGuiderMgr.inst != null && "20000".Equals(GameGuiderMgr.inst.guiderID))
            {
                return true;
            }

            hideFromGuiderRemove = true;

            this.TryHide(true, false);
            return true;
        }

        bool EventShowOrHideOtherUIWhenLevUp(object[] args)
        {
            // Expects exactly one bool; anything else is ignored. This toggles the whole
            // GameObject directly and does not go through TryShow or TryHide.
            if (args == null || args.Length != 1)
            {
                return true;
            }

            var showOrNot = (bool)args[0];
            this.gameObject.SetActive(showOrNot);
            return true;
        }
        bool EventFinishPetMission(object[] args)
        {
            // The close button stays hidden from mission finish until EventAwarded, covering the
            // whole award sequence.
            this._closeBtn.gameObject.SetActive(false);
            if (this.PetFsm != null)
            {
                this.PetFsm.SendEvent("OUT_BREAK_TO_AWARD");
            }
            return true;
        }

        bool EventAwarded(object[] args)
        {
            this._closeBtn.gameObject.SetActive(true);
            return true;
        }


        #region BUTTON

        void FillBtn()
        {
            PrefabInPrefab.GetChild(this._closeBtn, delegate (GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = delegate (GameObject go)
                    {
                        this.TryHide(true, false);
                    }
                });
            });
            // Sets _toShowShop before hiding so that BeforeHide passes true as the shop flag.
            UGUIEventListener.Get(this.m_ShopBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick += delegate (GameObject go)
            {
                this._toShowShop = true;
                this.TryHide(true, false);
            };
        }
        #endregion

        #region TIP

        void TranslateStaticLabel()
        {
        }

        #endregion
    }

}
