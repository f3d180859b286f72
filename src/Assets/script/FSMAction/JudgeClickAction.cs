/*
 * Reacts to a click on a YardPet or FriendPet by turning it to look at a position and then sending
 * sendEvent. The mode is fixed by IsNowRefuse. In refuse mode it subscribes to
 * Home_ClickRefuseAction, runs the click coroutine only for events whose owner ID matches the FSM
 * int PetData, and stays active after sending. Otherwise it starts the coroutine at once and
 * finishes after sending. OnExit stops the main task and, in refuse mode, removes the listener.
 */
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class JudgeClickAction : FsmStateAction
    {
        public FsmOwnerDefault target;
        public FsmEvent sendEvent;
        public FsmBool isRefuse;

		/// <summary>
		/// Main click coroutine. It is replaced whenever a matching refuse event starts a new one.
		/// </summary>
		CoroutineTask task;
        /// <summary>
        /// Background task that returns the look to Free one second later in non-refuse mode.
        /// </summary>
        CoroutineTask taskDelay;
		YardPet m_Pet;
		FriendPet m_FriendPet;
        bool? isNowRefuse;
        /// <summary>
        /// True when isRefuse is unset or true. The value is cached on first read until Reset, so
        /// OnEnter and OnExit agree and the listener's add and remove stay paired.
        /// </summary>
        bool IsNowRefuse
        {
            get
            {
                if (!isNowRefuse.HasValue)
                {
                    if (isRefuse.IsNone || isRefuse.Value)
                    {
                        isNowRefuse = true;
                    }
                    else
                    {
                        isNowRefuse = false;
                    }
                 }
                return isNowRefuse.Value;
            }
        }

        public override void Reset()
        {
            target = null;
            sendEvent = null;
            isRefuse = null;
            isNowRefuse = null;
            task = null;
            taskDelay = null;
			m_Pet = null;
			m_FriendPet = null;
        }

        public override void OnEnter()
        {
            // If no pet component can be found, the action finishes without subscribing or
            // starting anything.
            if (!GetPet()) {
                Finish();
                return;
            }

			if (IsNowRefuse)
            {
                Facade.instance.AddEvent(Event_Enum.Home_ClickRefuseAction.ToString(), EventClickRefuseAction);
            }
            else
            {
                task = new CoroutineTask(IE_DoClickAction(PetEnum.RefuseAction.None), true);
            }
        }

        public override void OnExit()
        {
            if (task != null)
            {
                // Only the main task is stopped here. A pending taskDelay still frees the look
                // after exit.
                task.Stop();
            }

            if (IsNowRefuse)
            {
                Facade.instance.RemoveEvent(Event_Enum.Home_ClickRefuseAction.ToString(), EventClickRefuseAction);
            }
        }

        /// <summary>
        /// Expects args as [ownerID, action as int]. A wrong shape, a missing PetData or a
        /// different owner ignores the event. For example, args {5, (int)CollectLowSp} with PetData
        /// 5 starts the coroutine for CollectLowSp. It returns true on every path.
        /// </summary>
        bool EventClickRefuseAction(object[] args)
        {
            if (args == null || args.Length != 2)
            {
                return true;
            }

           FsmInt FriendPetData = Fsm.Variables.GetFsmInt("PetData");
           if (FriendPetData == null)
           {
                return true;
           }
           int ownerID = (int)args[0];
           if (FriendPetData.Value != ownerID)
           {
               return true;
           }

            PetEnum.RefuseAction action = (PetEnum.RefuseAction)(int)args[1];
            task = new CoroutineTask(IE_DoClickAction(action), true);
            return true;
        }

		IEnumerator IE_DelayLookFree(YardPet pet){
			yield return new WaitForSeconds (1f);
			SetPetLook (true);
		}

		IEnumerator IE_DoClickAction(PetEnum.RefuseAction action)
        {
            // The AI state is read from the FSM int AIState and decides whether the look sequence
            // runs.
            PetEnum.AIState aiState = (PetEnum.AIState)Fsm.Variables.GetFsmInt("AIState").Value;
            if (IsNowRefuse)
            {
                switch (action)
                {
                    case PetEnum.RefuseAction.CollectLowSp:
                        {
                            // A refused CollectLowSp click first stops pet movement through a
                            // facade event.
                            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_StopPetMove.ToString(), null));
                        }
                        break;
                    default:
                        break;
                }
            }
            if (IsNeedLookAtPos(aiState, action))
            {
                // The pet looks at a position with the Keep boundary mode for half a second.
                SetPetLook(false);
                yield return new WaitForSeconds(0.5f);
                // An earlier delayed release is cancelled so it cannot free the look in the middle
                // of this sequence.
                if (taskDelay != null) {
                    taskDelay.Stop ();
                }
                if (IsNowRefuse) {
                    SetPetLook (true);
                    yield return new WaitForSeconds(0.25f);
                } else {
					// In non-refuse mode the look is freed one second later in the background,
					// while this coroutine goes on to finish the action.
					taskDelay = new CoroutineTask (IE_DelayLookFree (m_Pet), true);
                }
            }
            // Refuse mode sends the event but does not finish, so later refuse events can run the
            // sequence again.
            if (IsNowRefuse)
            {
                if (sendEvent != null)
                {
                    Fsm.Event(sendEvent);
                }
            }
            else
            {
                if (sendEvent != null)
                {
                    Fsm.Event(sendEvent);
                }

                Finish();
            }
        }

        bool IsNeedLookAtPos(PetEnum.AIState aiState, PetEnum.RefuseAction action)
        {
            // A refused CollectLowSp always looks. Every other case looks unless AIState is
            // ClickedMove or Move.
            if (IsNowRefuse)
            {
                switch (action)
                {
                    case PetEnum.RefuseAction.CollectLowSp:
                        return true;
                    default:
                        if (aiState == PetEnum.AIState.ClickedMove || aiState == PetEnum.AIState.Move)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                }
            }
            else
            {
                if (aiState == PetEnum.AIState.ClickedMove || aiState == PetEnum.AIState.Move)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        void SetPetLook(bool isFree)
        {
            // YardPet takes precedence. With neither pet cached, nothing changes.
            if (m_Pet != null)
            {
                if (isFree)
                {
                    m_Pet.SetLookType = LookType.Free;
                    m_Pet.SetLookBoundaryMode = LookBoundaryMode.Forward;
                }
                else
                {
                    m_Pet.SetLookType = LookType.LookAtPos;
                    m_Pet.SetLookBoundaryMode = LookBoundaryMode.Keep;
                }
            }
			else if(m_FriendPet != null) {
                if (isFree)
                {
					m_FriendPet.SetLookType = LookType.Free;
					m_FriendPet.SetLookBoundaryMode = LookBoundaryMode.Forward;
                }
                else
                {
					m_FriendPet.SetLookType = LookType.LookAtPos;
					m_FriendPet.SetLookBoundaryMode = LookBoundaryMode.Keep;
                }
            }
        }

        bool GetPet() {
			// Components are looked up once and kept until Reset; YardPet is tried before
			// FriendPet.
			if (m_Pet != null || m_FriendPet != null) {
				return true;
			}
            GameObject go = Fsm.GetOwnerDefaultTarget(target);
            if (go == null)
                return false;
			m_Pet = go.GetComponent<YardPet>();

            if (m_Pet != null)
            {
                return true;
            }
			m_FriendPet = go.GetComponent<FriendPet>();
			if (m_FriendPet != null) {
				return true;
			}

			return false;
        }
    }
}
