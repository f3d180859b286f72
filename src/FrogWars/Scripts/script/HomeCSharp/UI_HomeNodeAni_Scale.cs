/*
 * Grows or shrinks a home-screen node with a uniform iTween scale, and after a hide finishes it
 * deactivates the node. DoAni restarts one coroutine that waits a frame, sets the start scale,
 * stops any "ScaleTo" tween on this object, waits another frame and starts the tween. The
 * completion callback carries the show flag and the state index captured at start, and a mismatch
 * with the current state skips the deactivation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_HomeNodeAni_Scale : UI_HomeNodeAni
    {
        public float _showScale = 1.0f;
        public float _hideScale = 0.01f;

        public override void InitBtn(HomeFunctionVO vo)
        {
            base.InitBtn(vo);
        }

        public override bool DoAni(bool isShow)
        {
            // Returns false without scaling because coroutines cannot be started on an inactive
            // object.
            if (gameObject.activeInHierarchy)
            {
                StopCoroutine("DoScale");
                StartCoroutine("DoScale", isShow);
            }
            else
            {
                return false;
            }

            return true;
        }

        private IEnumerator DoScale(bool show)
        {
            yield return new WaitForEndOfFrame();

            // A show goes from _hideScale to _showScale, by default 0.01 to 1.0 on all three axes;
            // a hide goes the other way.
            float from = show ? _hideScale : _showScale;
            float to = show ? _showScale : _hideScale;

            if (show)
            {
                _aniNode.gameObject.SetActive(true);
            }

            _aniNode.localScale = new Vector3(from, from, from);
            // The start scale is applied before the extra frame so the node does not appear at its
            // previous size.
            iTween.Stop(transform.gameObject, "ScaleTo");

            yield return new WaitForEndOfFrame();

            iTween.ScaleTo(_aniNode.gameObject, iTween.Hash("islocal", true, "delay", _aniDelay, "time", _aniTime,
                "scale", new Vector3(to, to, to), "easeType", iTween.EaseType.easeOutQuad, "oncomplete", "ScaleComplete",
                "oncompleteparams", new ScaleData {isShow = show, stateIdx = _stateIdx}, "oncompletetarget",
                transform.gameObject));
        }

        // ReSharper disable once InconsistentNaming
        private void ScaleComplete(ScaleData data)
        {
            if (data == null)
            {
                return;
            }

            // A callback whose state index no longer matches belongs to an older tween, so it must
            // not hide the node.
            if (!JudgeState(data.isShow) || data.stateIdx != _stateIdx)
            {
                return;
            }

            // Deactivating only after a hide finishes lets the shrink play out before the node
            // disappears.
            if (!data.isShow && _aniNode != null && _aniNode.gameObject != null)
            {
                _aniNode.gameObject.SetActive(false);
            }
        }

        public class ScaleData
        {
            public int stateIdx;
            public bool isShow;
        }
    }
}
