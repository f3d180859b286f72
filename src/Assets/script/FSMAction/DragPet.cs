/*
 * Lets the player drag a ClientPet with the pointer while the left button is held. On entry it
 * stores the Shadow child's local and world heights in the FSM floats DragPetLocalY and
 * DragPetWorldY. It also turns off an enabled CharacterController and records the offset between
 * the pet and the pointer's world point. Each frame while the button is down, the pointer is
 * projected again, the offset is added, and the pet is placed there with the shadow pinned to its
 * starting world height. Releasing the button sends finishEvent and finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Input)]
    public class DragPet : FsmStateAction
    {
        public FsmOwnerDefault target;
        public FsmEvent finishEvent;

        /// <summary>
        /// Set in OnEnter. When it is null, OnUpdate never moves anything and only waits for
        /// release.
        /// </summary>
        private ClientPet m_Pet;
        private bool isInBox = false;
        private Vector3 posTmp = Vector3.zero;
        private Vector3 dragPos;
        private Transform shadow;
        private float shadowWorldY;
        private Vector3 offset;

        public override void Reset()
        {
            target = null;
            m_Pet = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(target);
            if (go == null)
            {
                Finish();
                return;
            }
            m_Pet = go.GetComponent<ClientPet>();
            if (m_Pet == null)
            {
                Finish();
                return;
            }
            shadow = go.transform.FindChild("Shadow");
            if (shadow != null)
            {
                // These heights are stored in the FSM so later states can read the shadow's
                // original placement.
                Fsm.GetFsmFloat("DragPetLocalY").Value = shadow.localPosition.y;
                Fsm.GetFsmFloat("DragPetWorldY").Value = shadow.position.y;
                shadowWorldY = shadow.position.y;
            }
            CharacterController cc = go.GetComponent<CharacterController>();
            if (cc != null && cc.enabled)
            {
                // The controller is turned off so the pet can be placed directly through
                // transform.position. This action does not turn it back on.
                cc.enabled = false;
            }
            // Reference point 0.2 units ahead of the pet, passed to every screen-to-world
            // conversion. It stays fixed for the whole drag.
            dragPos = m_Pet.transform.position + m_Pet.transform.forward * 0.2f;
            posTmp = GetClickScreenWorldPos(UIHelper.GetClickPos());
            // The offset keeps the grab point steady. For example, a pet at (1,0,2) with a click
            // mapped to (1.5,0,2) gives an offset of (-0.5,0,0), so the pet does not jump to the
            // cursor.
            offset = m_Pet.transform.position - posTmp;
            // Raises the FSM's per-frame loop count limit to 100.
            Fsm.MaxLoopCountOverride = 100;
        }

        private Vector3 GetClickScreenWorldPos(Vector3 pos)
        {
            if (m_Pet == null)
            {
                return Vector3.zero;
            }
            return FSMHelper.PosScreenToWorld(Camera.main, pos, dragPos);
        }

       
        public override void OnUpdate()
        {
            if (Input.GetMouseButton(0))
            {
                if (m_Pet != null)
                {
                    posTmp = GetClickScreenWorldPos(UIHelper.GetClickPos()) + offset;
                    isInBox = IsArera(posTmp);
                    if (isInBox)
                    {
                        m_Pet.transform.position = posTmp;
                        //跟随阴影
                        if (shadow != null)
                        {
                            // The shadow is a child, so moving the pet moves it too; resetting its
                            // world Y keeps it at the height recorded on entry.
                            shadow.position = new Vector3(shadow.position.x, shadowWorldY, shadow.position.z);
                        }
                    }
                }
            }
            else
            {
                // Any frame without the left button held ends the drag.
                if (finishEvent != null)
                {
                    Fsm.Event(finishEvent);
                }
                Finish();
            }
        }

        private bool IsArera(Vector3 point)
        {
            return true;
        }


    }
}
