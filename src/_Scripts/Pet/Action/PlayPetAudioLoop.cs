/*
 * Plays a pet sound once on entry and then repeats it at the interval that the pet's AudioMgr
 * reports for that audio ID. GetPet finds the target's YardPet or FriendPet, checked in that
 * order, and caches it. The interval comes from whichever was found. If the interval is zero or
 * less, the sound plays once and the action finishes. Otherwise OnUpdate keeps replaying it until
 * the state exits.
 */
using UnityEngine;

using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    public class PlayPetAudioLoop : FsmStateAction
    {
        public FsmOwnerDefault target;
        /// <summary>
        /// None means there is no sound to play, and it makes OnEnter finish at once.
        /// </summary>
        public PetEnum.AudioID audioID = PetEnum.AudioID.None;

        private float m_PassedTime;
        /// <summary>
        /// Seconds between plays; it stays -1 until OnEnter reads it from the pet.
        /// </summary>
        private float _interval = -1f;
        private YardPet _yardPet;
        private FriendPet _friendPet;

        public override void Reset()
        {
            target = null;
            audioID = PetEnum.AudioID.None;
            // Clearing the cached components makes GetPet look them up again on the next entry.
            _yardPet = null;
            _friendPet = null;
        }

        public override void OnEnter()
        {
            if (audioID == PetEnum.AudioID.None)
            {
                DoFinish();
                return;
            }
            if (!GetPet())
            {
                DoFinish();
                return;
            }
            _interval = 0;
            if (_yardPet != null)
            {
                _interval = _yardPet.AudioMgr.GetAudioInterval(audioID);
            }
            else if ( _friendPet != null)
            {
                _interval = _friendPet.AudioMgr.GetAudioInterval(audioID);
            }

            DoSendEvent();

            // The sound has already played once above; an interval of zero or less means it is not
            // repeated.
            if (_interval <= 0)
            {
                DoFinish();
                return;
            }
            m_PassedTime = 0;
        }

        private void DoFinish()
        {
            Finish();
        }

        private void DoSendEvent()
        {
            if (audioID != PetEnum.AudioID.None)
            {
                var petData = Fsm.GetFsmInt("PetData");
                if (petData != null)
                {
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(), petData.Value, audioID, 1f));
                }
            }
        }

        public override void OnUpdate()
        {
            m_PassedTime += Time.deltaTime;
            if (m_PassedTime < _interval)
            {
                return;
            }
            // Subtracting the interval instead of zeroing keeps the average rate: with an interval
            // of 2 and 2.03 s passed, 0.03 s carries over toward the next play.
            m_PassedTime -= _interval;

            DoSendEvent();
        }

        /// <summary>
        /// Cached components are reused across entries. A component without an AudioMgr does not
        /// count as found.
        /// </summary>
        private bool GetPet()
        {
            if (_yardPet != null || _friendPet!=null)
            {
                return true;
            }

            var go = Fsm.GetOwnerDefaultTarget(target);
            if (go == null)
            {
                return false;
            }
            _yardPet = go.GetComponent<YardPet>();
            if (_yardPet != null && _yardPet.AudioMgr != null)
            {
                return true;
            }
            _friendPet = go.GetComponent<FriendPet>();
            if (_friendPet != null && _friendPet.AudioMgr!=null)
            {
                return true;
            }

            return false;
        }
    }
}
