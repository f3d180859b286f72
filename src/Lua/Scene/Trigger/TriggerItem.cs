/*
 * Base behaviour shared by every scene trigger: each instance hears broadcast trigger events and
 * reacts only when it owns the interaction. A click event is matched against this trigger's
 * _collider and gated by player level before the subclass's DoClick runs. A subclass that starts
 * an interaction calls DoCommonClick, which sets _working, moves the pet, picks the camera and
 * starts the pet FSM. While _working is true, the Ready, AfterCollect and ToEnd events reach the
 * subclass hooks, and ToEnd clears the flag again.
 */
using proto;
using UnityEngine;

namespace melbeVo
{
    public class TriggerItem : ViewBasic
    {
        public class TriggerItemInitData : IData
        {
            public SceneTriggerVO vo;
            public SceneOutputVO outVo;
            public SceneTriggerProxy.TriggerType type;

            /// <summary>
            /// outVo is only looked up when collectId is nonzero; otherwise it stays null.
            /// </summary>
            public TriggerItemInitData(SceneTriggerVO vo)
            {
                this.vo = vo;
                type = (SceneTriggerProxy.TriggerType)vo.type;
                if ((int)vo.collectId != 0) outVo = DataBase.GetData<SceneOutputVO>(vo.collectId.ToString());
            }
        }

        protected override void GameAwake()
        {
            facade.AddEvent(Event_Enum.SceneTrigger_Clicked.ToString(), EventClicked);
            facade.AddEvent(Event_Enum.SceneTrigger_AfterCollect.ToString(), EventAfterCollect);
            facade.AddEvent(Event_Enum.SceneTrigger_Ready.ToString(), EventReady);
            facade.AddEvent(Event_Enum.SceneTrigger_ToEnd.ToString(), EventToEnd);
            facade.AddEvent(Event_Enum.SceneTrigger_ResetPetLook.ToString(), EventResetPetLook);
        }

        protected override void GameStart()
        {
            
        }

        protected override void GameUpdate()
        {
            
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.SceneTrigger_Clicked.ToString(), EventClicked);
            facade.RemoveEvent(Event_Enum.SceneTrigger_AfterCollect.ToString(), EventAfterCollect);
            facade.RemoveEvent(Event_Enum.SceneTrigger_Ready.ToString(), EventReady);
            facade.RemoveEvent(Event_Enum.SceneTrigger_ToEnd.ToString(), EventToEnd);
            facade.RemoveEvent(Event_Enum.SceneTrigger_ResetPetLook.ToString(), EventResetPetLook);
        }

        public override void InitData(IData data)
        {
            // Data of any other type becomes null, and DoInit still runs.
            _data = data as TriggerItemInitData;
            DoInit();
        }

        protected TriggerItemInitData _data;

        protected Collider _collider;
        /// <summary>
        /// Fires once the pet has reached its spot. It marks the raise run as reached, sets the
        /// look mode for this trigger type, then hands over to DoReady.
        /// </summary>
        bool EventReady(object[] args)
        {
            if (!_working) return true;

            UI_RaisePetProxy.RunToRaiseReached = true;
            SetPetLook();
            DoReady();
            return true;
        }


        bool EventToEnd(object[] args)
        {
            if (!_working) return true;

            // Clears both this trigger's flag and the shared SceneTriggerProxy.InSceneTrigger
            // before telling the pet FSM the trigger ended.
            _working = false;
            SceneTriggerProxy.InSceneTrigger = false;
            if (PetFsm != null)
            {
                PetFsm.SendEvent("SCENE_TRIGGER_END");
            }
            DoAfterEnd();
            return true;
        }

        bool EventAfterCollect(object[] args)
        {
            if (!_working) return true;

            DoAfterCollect();
            return true;
        }

        /// <summary>
        /// Not gated by _working, so every trigger re-applies its own look type when this event is
        /// broadcast.
        /// </summary>
        bool EventResetPetLook(object[] args)
        {
            SetPetLook();
            return true;
        }

        /// <summary>
        /// Set only by DoCommonClick and cleared by EventToEnd. It keeps broadcast events from
        /// reaching triggers that are not in use.
        /// </summary>
        protected bool _working = false;
        bool EventClicked(object[] args)
        {
            // Every trigger receives every click; the level gate and the collider comparison let
            // only the hit trigger react.
            if (GameProxy.m_PlayerInfo.playervo.lev < _data.vo.openLev) return true;
            if (args == null || args.Length != 1) return true;

            var hit = (RaycastHit)args[0];
            if (_collider == null || hit.collider != _collider) return true;

            DoClick();
            return true;
        }

        protected virtual void DoInit() { }
        protected virtual void DoClick() { }
        protected virtual void DoAfterCollect() { }
        protected virtual void DoReady() { }
        protected virtual void DoAfterEnd() { }

        protected bool DoCommonClick()
        {
            // Returns false and changes nothing when no pet FSM is found, so callers can stop.
            if (PetFsm == null) return false;

            _working = true;
            SceneTriggerProxy.InSceneTrigger = true;
            // Reset here so EventReady can set it to true when the pet arrives.
            UI_RaisePetProxy.RunToRaiseReached = false;
            SetPetPos();
            facade.DispatchEvent(new GameEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(),
                    SceneClickAndEffectProxy.ClickFloorEffectType.XuanZhong, false));

            PetFsm.SendEvent("SCENE_TRIGGER_BEGIN");
            return true;
        }
        protected void SetPetPos()
        {
            // Only the Clean type saves the pet's current position and rotation before it is
            // moved.
            if (_data.type == SceneTriggerProxy.TriggerType.Clean)
            {
                UI_RaisePetProxy.RaisePos = PetFsm.transform.position;
                UI_RaisePetProxy.RaiseRot = PetFsm.transform.eulerAngles;
            }

            PetFsm.transform.position = UIHelper.String2Vector3(_data.vo.petPos);
            // petRotate is parsed with '|' as separator; petPos is parsed without one given.
            PetFsm.transform.localRotation = Quaternion.Euler(UIHelper.String2Vector3(_data.vo.petRotate, '|'));

            facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_SetCamera.ToString(), GetCameraType(), _data.vo.camera));
        }

        /// <summary>
        /// Food, Water and Mood make the pet play with the host and keep its boundary. Mail, Door,
        /// Clean and Garbage let it look freely facing forward. Other types change nothing.
        /// </summary>
        protected void SetPetLook()
        {
            switch ((SceneTriggerProxy.TriggerType)_data.type)
            {
                case SceneTriggerProxy.TriggerType.Food:
                case SceneTriggerProxy.TriggerType.Water:
                case SceneTriggerProxy.TriggerType.Mood:
                    {
                        SetLookType(false);
                    }
                    break;
                case SceneTriggerProxy.TriggerType.Mail:
                case SceneTriggerProxy.TriggerType.Door:
                case SceneTriggerProxy.TriggerType.Clean:
                case SceneTriggerProxy.TriggerType.Garbage:
                    {
                        SetLookType(true);
                    }
                    break;
                default:
                    break;
            }
        }
        private void SetLookType(bool isLookFree)
        {
            if (isLookFree)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Pet_SetLookType.ToString(), LookType.Free, LookBoundaryMode.Forward));
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Pet_SetLookType.ToString(), LookType.PlayWithHost, LookBoundaryMode.Keep));
            }
        }
        protected PlayMakerFSM PetFsm
        {
            get
            {
                // The pet FSM differs between the yard and a friend's scene, so the property is
                // resolved on each access.
                if (CommonDataMgr.IsCurSceneYard())
                {
                    return FSMHelper.GetPetFsm(CMD_Enum.YardPet);
                }
                else
                {
                    return FSMHelper.GetPetFsm(CMD_Enum.FriendPetMy);
                }
            }
        }

        /// <summary>
        /// Mail, Door and Garbage share the generic trigger camera, and Clean looks at the clean
        /// spot. The home needs use the feeding camera, and any other type gives None.
        /// </summary>
        FreeCamera.CameraType GetCameraType()
        {
            switch ((SceneTriggerProxy.TriggerType)_data.type)
            {
                case SceneTriggerProxy.TriggerType.Mail:
                case SceneTriggerProxy.TriggerType.Door:
                case SceneTriggerProxy.TriggerType.Garbage:
                    {
                        return FreeCamera.CameraType.SceneTrigger;
                    }
                case SceneTriggerProxy.TriggerType.Clean:
                    {
                        return FreeCamera.CameraType.LookAtClean;
                    }
                case SceneTriggerProxy.TriggerType.Food:
                case SceneTriggerProxy.TriggerType.Water:
                case SceneTriggerProxy.TriggerType.Mood:
                    {
                        return FreeCamera.CameraType.PetReachedFeed;
                    }
                default: break;
            }

            return FreeCamera.CameraType.None;
        }
    }
}
