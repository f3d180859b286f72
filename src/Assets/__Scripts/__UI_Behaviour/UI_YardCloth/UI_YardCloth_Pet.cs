/*
 * Drives the pet model of the yard cloth view, built on ClientPet. On start and on every enable,
 * RefreshState sets the animator's ActID: 0 for the player's current pet, 0 plus a random-action
 * loop for a locked pet, and 1 for any other pet. A ChangeEquip refresh dresses the model from the
 * current pet's clothes and resets ActID to 0, and an active-pet response also resets it to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;


namespace melbeVo
{
    public class UI_YardCloth_Pet : ClientPet
    {
        UI_PetInfoProxy uiPetInfoProxy;
		UI_PetInfoProxy TUIPetInfoProxy
		{
			get
			{
				if (uiPetInfoProxy == null)
					uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME);
				return uiPetInfoProxy;
			}
		}

        protected override void GameAwake()
        {
            base.GameAwake();
            facade.AddEvent(Event_Enum.YardCloth_Refresh.ToString(), EventRefresh);
            facade.AddEvent(Event_Enum.PetInfo_ActivePetRsp.ToString(), EventActivePetRsp);
        }
        protected override void GameStart() {
            base.GameStart();
            RefreshState();
        }
        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.YardCloth_Refresh.ToString(), EventRefresh);
            facade.RemoveEvent(Event_Enum.PetInfo_ActivePetRsp.ToString(), EventActivePetRsp);
        }
        /// <summary>
        /// OnEnable reruns the state each time the object is shown. The animator null check in
        /// RefreshState covers calls that happen before ClientPet has set it up.
        /// </summary>
        void OnEnable()
        {
            RefreshState();
        }

        bool EventRefresh(object[] args)
        {
            if (args == null || args.Length != 2)
            {
                return true;
            }
            // Only ChangeEquip is handled; every other refresh kind is ignored.
            UI_YardCloth.YardClothRefreshType type = (UI_YardCloth.YardClothRefreshType)args[1];
            switch (type)
            {
                case UI_YardCloth.YardClothRefreshType.ChangeEquip:
                    GetClothMgr.GetOns(TUIPetInfoProxy.CurPetInfo.Clothes);
                    if (GetAnimator != null)
                    {
                        GetAnimator.SetInteger("ActID", 0);
                    }
                    break;
            }
            return true;
        }

        bool EventActivePetRsp(object[] args)
        {
            // The animator must also be initialized before its parameters are set.
            if (GetAnimator != null && GetAnimator.isInitialized)
            {
                GetAnimator.SetInteger("ActID", 0);
            }
            return true;
        }

        void RefreshState()
        {
            // The loop is stopped first, so repeated refreshes never run two loops at once.
            // Stopping by name only works because the loop is started by name.
            StopCoroutine("IE_RandomAction");
            if (GetAnimator != null)
            {
                if (TUIPetInfoProxy.CurPetInfo.ID == GameProxy.m_PlayerInfo.GetCurPet().id)
                {
                    GetAnimator.SetInteger("ActID", 0);
                }
                else if (TUIPetInfoProxy.CurPetInfo.State == UI_PetInfoProxy.PetState.Locked)
                {
                    GetAnimator.SetInteger("ActID", 0);
                    // StartCoroutine cannot run on an inactive object, so the loop starts only
                    // while this object is active in the hierarchy.
                    if (this.gameObject.activeInHierarchy)
                    {
                        StartCoroutine("IE_RandomAction");
                    }
                }
                else
                {
                    GetAnimator.SetInteger("ActID", 1);
                }
            }
        }

        IEnumerator IE_RandomAction()
        {
            yield return new WaitForSeconds(2.0f);
            while (true)
            {
                // Random.Range with int bounds excludes the maximum, so the trigger is ac0, ac1 or
                // ac2. The loop waits 2 seconds first, then fires every 5 seconds until it is
                // stopped or the object is deactivated.
                GetAnimator.SetTrigger("ac" + UnityEngine.Random.Range(0, 3));
                yield return new WaitForSeconds(5.0f);
            }
        }
    }
}
