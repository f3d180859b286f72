/*
 * One pet's head icon in a selectable list. It shows the pet's cached picture, a lock mark for
 * locked pets and a select mark for the pet the panel currently shows. Clicking it switches the
 * proxy to this pet. InitData and GameAwake must both have run, in either order, before DoWork
 * fills the icon. Switch and buy events refresh the marks and reapply the picture's material
 * through the SetMat coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using proto;
using UnityEngine.UI;

namespace melbeVo {
    public class UI_PetInfoPetHead : ViewBasic {
        public class PetInfoPetHeadData : IData {
            public UI_PetInfoProxy.PetInfo info;
        }

        /// <summary>
        /// Static, so the 0.4 second click cooldown is shared by every head: a click on any head
        /// within 0.4 s of a click on another is ignored.
        /// </summary>
        private static float _LastClickTime = 0;
        public PetInfoPetHeadData m_Data;
        private bool m_Inited = false;
        private bool m_Awaked = false;
        private Transform m_Select;
        private Transform m_Photo;
        private Transform m_Lock;
        private Transform m_BG;

        #region Base

        public override void InitData(IData data) {
            m_Data = data as PetInfoPetHeadData;
            m_Inited = true;
            DoWork();
        }

        protected override void GameAwake() {
            m_Select = transform.FindChild("Select");
            m_Select.gameObject.SetActive(false);
            m_Photo = transform.FindChild("spot");
            m_Lock = transform.FindChild("lock");
            m_BG = transform.FindChild("BG");
            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.xuanzhong.ToString(), true).onClicked += OnClickSelf;

            facade.AddEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString(), EventSwitchPetFinish);
            facade.AddEvent(Event_Enum.PetInfo_BuyOnePetFinish.ToString(), EventBuyOnePetFinish);
            m_Awaked = true;
            DoWork();
        }

        protected override void GameStart() { }
        protected override void GameUpdate() { }

        protected override void GameOnDestroy() {
            facade.RemoveEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString(), EventSwitchPetFinish);
            facade.RemoveEvent(Event_Enum.PetInfo_BuyOnePetFinish.ToString(), EventBuyOnePetFinish);
        }

        /// <summary>
        /// Runs only once both flags are set, so whichever of InitData and GameAwake runs second
        /// does the work. The picture arrives through a callback, so SetMat starts there after
        /// cloning. RefreshData(false) sets the marks right away without touching the material.
        /// </summary>
        private void DoWork() {
            if(!m_Awaked || !m_Inited) { return; }
            TUIPetInfoProxy.GetCacheGo(m_Data.info.ID, delegate(GameObject obj) {
                UIHelper.CloneGo(m_Photo, obj, 1, true, false);
                StartCoroutine("SetMat");
            });

            RefreshData(false);
        }

        public void ReBuildData() {
            if(!m_Awaked || !m_Inited) { return; }
            RefreshData(true);
        }

        #endregion

        #region Handler
        void OnClickSelf(GameObject go) {
            if(Time.realtimeSinceStartup - _LastClickTime < 0.4f) {
                return;
            }
            _LastClickTime = Time.realtimeSinceStartup;

            // Pets in the None state and the pet already selected are never switched to, though
            // the click still restarts the shared cooldown.
            if(m_Data.info.State == UI_PetInfoProxy.PetState.None) {
                return;
            }

            if(m_Data.info.ID == TUIPetInfoProxy.CurPetInfo.ID) {
                return;
            }

            TUIPetInfoProxy.SwitchPet(m_Data.info.ID);
        }

        private bool EventSwitchPetFinish(object[] args) {
            RefreshData(true);
            return true;
        }

        private bool EventBuyOnePetFinish(object[] args) {
            // args[0] must be a boxed uint pet id. Heads for other pets ignore the event, and the
            // matching head fetches its info again so State reflects the purchase.
            uint id = (uint) args[0];

            if(id != m_Data.info.ID) {
                return true;
            }

            m_Data.info = TUIPetInfoProxy.GetOnePet(m_Data.info.ID);
            RefreshData(true);
            return true;
        }
        #endregion

        private void RefreshData(bool setMat = false) {
            if(m_Data.info.State == UI_PetInfoProxy.PetState.Locked) {
                m_Lock.gameObject.SetActive(true);
            } else {
                m_Lock.gameObject.SetActive(false);
            }

            if(m_Data.info.ID == TUIPetInfoProxy.CurPetInfo.ID) {
                m_Select.gameObject.SetActive(true);
            } else {
                m_Select.gameObject.SetActive(false);
            }

            if(setMat) {
                StartCoroutine("SetMat");
            }
        }

        /// <summary>
        /// Waits for the end of the frame so a just-cloned picture is in place, then picks a
        /// material: highlight for the selected pet, gray for locked, none for owned. A Ready pet
        /// that is not selected keeps its current material. Pets in the None state hide the
        /// background instead.
        /// </summary>
        IEnumerator SetMat() {
            yield return new WaitForEndOfFrame();

            if(m_Data.info.State == UI_PetInfoProxy.PetState.None) {
                m_BG.gameObject.SetActive(false);
                yield break;
            }

            if(m_Photo.childCount < 1) {
                yield break;
            }

            Transform tf = m_Photo.GetChild(0);
            if(tf == null) {
                yield break;
            }
            Image img = tf.GetComponent<Image>();
            if(img == null) {
                yield break;
            }

            if(m_Data.info.ID == TUIPetInfoProxy.CurPetInfo.ID) {
                img.material = TUIPetInfoProxy.HighlightMat;
            } else if(m_Data.info.State == UI_PetInfoProxy.PetState.Locked) {
                img.material = TUIPetInfoProxy.GrayMat;
            } else if(m_Data.info.State == UI_PetInfoProxy.PetState.Have) {
                img.material = null;
            }
        }

        #region Data

        private UI_PetInfoProxy _uiPetInfoProxy;
        private UI_PetInfoProxy TUIPetInfoProxy {
            get {
                if(_uiPetInfoProxy == null) {
                    _uiPetInfoProxy = (UI_PetInfoProxy) facade.GetProxy(UI_PetInfoCommand.NAME);
                }
                return _uiPetInfoProxy;
            }
        }
        #endregion
    }

}
