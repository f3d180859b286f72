/*
 * Turns the emission of every particle system under this object on or off in response to
 * DoRaise_ChangeCleanState events. State 1 means emitting, and any other value means stopped.
 */
using UnityEngine;
using melbeVo;

namespace melbeVo
{
    public class UI_CleanEffectState : ViewBasic
    {
        int _curState;
        ParticleSystem[] _psList;

        protected override void GameAwake()
        {
            // Starting at 1 makes ResetState below actually switch to 0, because DoChangeState
            // ignores a state equal to the current one. This turns emission off at wake-up.
            _curState = 1;
            // Passing true includes inactive children, so they are switched as well.
            _psList = transform.GetComponentsInChildren<ParticleSystem>(true);
            ResetState();

            facade.AddEvent(Event_Enum.DoRaise_ChangeCleanState.ToString(), EventChangeCleanState);
        }
        protected override void GameStart()
        {

        }
        protected override void GameUpdate()
        {

        }
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.DoRaise_ChangeCleanState.ToString(), EventChangeCleanState);
        }

        private bool EventChangeCleanState(object[] args)
        {
            // Events without exactly one argument are ignored. The single argument must be a boxed
            // int.
            if (args == null || args.Length != 1)
            {
                return true;
            }

            int state = (int)args[0];
            DoChangeState(state);
            return true;
        }

        #region 私有方法

        public void ResetState()
        {
            if (_curState == 1)
            {
                DoChangeState(0);
            }
        }

        void DoChangeState(int state)
        {
            if (state == _curState)
            {
                return;
            }

            _curState = state;
            if (_psList != null && _psList.Length > 0)
            {
                foreach (var ps in _psList)
                {
                    ps.enableEmission = _curState == 1 ? true : false;
                }
            }
        }

        #endregion
    }
}
