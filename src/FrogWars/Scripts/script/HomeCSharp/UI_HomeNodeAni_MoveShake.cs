/*
 * Slides a home-screen node between its resting position and an offset position with iTween, and
 * fires the Animator trigger "do" once a show move finishes. DoAni restarts one coroutine, which
 * waits a frame, snaps the node to its start point, stops any "MoveTo" tween on this object, waits
 * another frame and starts the new tween. The completion callback gets the show flag and the state
 * index captured when the tween started, and it does nothing when they no longer match the current
 * state.
 */
using System.Collections;
using UnityEngine;

namespace melbeVo
{
    public class UI_HomeNodeAni_MoveShake : UI_HomeNodeAni_Move
    {
        public float shakeTime1 = 0.1f;
        public float shakeTime2 = 0.08f;

        protected override void GameAwake()
        {
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
        }

        public override bool DoAni(bool isShow)
        {
            // Coroutines cannot be started on an inactive object, so the caller is told nothing
            // was started.
            if (gameObject.activeInHierarchy)
            {
                // Stopping by name first makes a repeated call replace the running coroutine
                // instead of running two at once.
                StopCoroutine("DoMoveShake");
                StartCoroutine("DoMoveShake", isShow);
            }
            else
            {
                return false;
            }

            return true;
        }

        private IEnumerator DoMoveShake(bool show)
        {
            yield return new WaitForEndOfFrame();

            // With show true the node moves from _originalPos + _AddPos back to _originalPos; a
            // hide runs the reverse path.
            Vector3 from = !show ? _originalPos : _originalPos + _AddPos;
            Vector3 to = show ? _originalPos : _originalPos + _AddPos;

            if (show)
            {
                // Only a show activates the node here; a hide leaves it active at the offset
                // position.
                _aniNode.gameObject.SetActive(true);
            }

            _aniNode.localPosition = from;
            iTween.Stop(transform.gameObject, "MoveTo");

            yield return new WaitForEndOfFrame();

            iTween.MoveTo(_aniNode.gameObject, iTween.Hash("islocal", true, "delay", _aniDelay, "time",
                            _aniTime, "position", to, "easeType", iTween.EaseType.easeOutQuad,
                            "oncomplete", "MoveShakeComplete", "oncompletetarget", gameObject,
                            "oncompleteparams", new MoveShakeData {isShow = show, stateIdx = _stateIdx}));
        }

        private void MoveShakeComplete(MoveShakeData data)
        {
            if (data == null)
            {
                return;
            }

            // Drops a callback from an older tween whose captured state index differs from the
            // current _stateIdx.
            if (!JudgeState(data.isShow) || data.stateIdx != _stateIdx)
            {
                return;
            }

            // Only a finished show fires the trigger, and only once the Animator is initialized.
            if (data.isShow && _aniNode != null && _aniNode.gameObject != null)
            {
                if (_anim != null && _anim.isInitialized)
                {
                    _anim.SetTrigger("do");
                }
            }
        }

        public class MoveShakeData
        {
            public int stateIdx;
            public bool isShow;
        }
    }
}
