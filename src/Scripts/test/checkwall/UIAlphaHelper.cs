/*
 * Fades every CanvasRenderer under a GameObject by running an iTween value tween whose per-frame
 * callback writes the interpolated alpha to a cached renderer array. Get attaches the component
 * once and caches the child renderers. DoTween starts from the first renderer's current alpha,
 * optionally after a coroutine delay, and on completion runs the stored finish callbacks and can
 * remove the component through Delete.
 */
using System.Collections;
using UnityEngine;

namespace melbeVo
{
    public class UIAlphaHelper : ViewBasic
    {
        #region Unity Event
        /// <summary>
        /// Filled only when Get adds the component or when Reset runs, so renderers created later
        /// are not faded until Reset is called.
        /// </summary>
        private CanvasRenderer[] m_CanvasRenderer;
        private bool m_removeScriptAfterFinish = false;
        /// <summary>
        /// Callbacks are added with += and never cleared, so every finish event passed to DoTween
        /// fires again on each later completion.
        /// </summary>
        private System.Action m_FinishEvent = null;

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
        #endregion

        public static bool Have(GameObject go)
        {
            if (go == null)
                return false;

            return go.GetComponent<UIAlphaHelper>() != null;
        }

        public static UIAlphaHelper Get(GameObject go)
        { 
            if(go == null)
                return null;

            UIAlphaHelper lUIAlphaHelper = go.GetComponent<UIAlphaHelper>();
            if (lUIAlphaHelper == null)
            {
                lUIAlphaHelper = go.AddComponent<UIAlphaHelper>();
                // Runs only on first attach; an existing component keeps its earlier array.
                lUIAlphaHelper.m_CanvasRenderer = go.GetComponentsInChildren<CanvasRenderer>();
            }
            return lUIAlphaHelper;
        }

        public void DoTween(float to, float time = 2f, iTween.EaseType easeType = iTween.EaseType.linear, iTween.LoopType loopType = iTween.LoopType.none, bool removeScriptAfterFinish = false, float delay = 0f, System.Action finishEvent = null)
        {
            // Stopping the tween and coroutines first lets a new call cancel a running fade or a
            // pending delayed one.
            iTween.Stop(gameObject);
            StopAllCoroutines();

            if (delay > 0)
            {
                // On an inactive object the delayed fade is skipped rather than queued.
                if (this.gameObject.activeSelf)
                    StartCoroutine(DelayDoTween(to, time, easeType, loopType, removeScriptAfterFinish, delay, finishEvent));
                return;
            }

            if (finishEvent != null)
                m_FinishEvent += finishEvent;
            m_removeScriptAfterFinish = removeScriptAfterFinish;

            float fromAlpha = GetAlpha();
            // onupdate and oncomplete name the private methods below, so those methods must keep
            // these exact names.
            Hashtable hash = iTween.Hash("from", fromAlpha, "to", to, "easeType", easeType, "time", time,
                                         "loopType", loopType, "onupdate", "OniTweenUpdate", "oncomplete", "OniTweenComplete");
            iTween.ValueTo(this.gameObject, hash);
        }

        private IEnumerator DelayDoTween(float to, float time = 2f, iTween.EaseType easeType = iTween.EaseType.linear, iTween.LoopType loopType = iTween.LoopType.none, bool removeScriptAfterFinish = false, float delay = 0f, System.Action finishEvent = null)
        {
            yield return new WaitForSeconds(delay);

            if (this.gameObject.activeSelf)
                DoTween(to, time, easeType, loopType, removeScriptAfterFinish, 0, finishEvent);
        }

        private void OniTweenUpdate(float val)
        {
            SetAlpha(val);
        }

        private void OniTweenComplete()
        {
            if (m_FinishEvent != null)
                m_FinishEvent();

            if (m_removeScriptAfterFinish && this.gameObject != null)
                Delete(this.gameObject);
        }

        private float GetAlpha()
        {
            // The first renderer stands for the whole group; with none cached, a fade starts from
            // 0.
            if (m_CanvasRenderer != null && m_CanvasRenderer.Length > 0)
                return m_CanvasRenderer[0].GetAlpha();
            return 0;
        }

        public void Reset(float alpha)
        {
            if (this.gameObject == null)
                return;
            iTween.Stop(this.gameObject);
            m_CanvasRenderer = this.gameObject.GetComponentsInChildren<CanvasRenderer>();
            SetAlpha(alpha);
        }

        private void SetAlpha(float alpha)
        {
            // An ease that overshoots, for example 1.2, is written as 1.
            alpha = Mathf.Clamp(alpha, 0f, 1f);
            if (m_CanvasRenderer == null || m_CanvasRenderer.Length == 0)
                return;
            foreach (CanvasRenderer img in m_CanvasRenderer)
            {
                if (img != null)
                    img.SetAlpha(alpha);
            }
        }

        public static void Delete(GameObject go)
        {
            if (go == null)
                return;

            iTween.Stop(go);

            UIAlphaHelper lUIAlphaHelper = go.GetComponent<UIAlphaHelper>();
            if (lUIAlphaHelper == null)
                return;

            Destroy(lUIAlphaHelper);
        }
    }
}
