/*
 * Moves the animated node between its original local position and an offset, easing into place
 * with iTween over the configured delay and time. The offset defaults to (0, -200, 0), and its y
 * comes from the row's moveVal.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

namespace melbeVo
{
    public class UI_HomeNodeAni_Move : UI_HomeNodeAni
    {
        protected Vector3 _originalPos;
        protected Vector3 _AddPos = new Vector3(0, -200, 0);


        #region 父类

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
        public override void InitBtn(HomeFunctionVO vo)
        {
            base.InitBtn(vo);

            // Runs after base.InitBtn so that _aniNode is already set. The original position is
            // recorded once here and reused by every later move.
            _originalPos = _aniNode != null ? _aniNode.localPosition : base.transform.localPosition;
            if (vo != null)
            {
                _AddPos.y = vo.moveVal;
            }
        }
        public override bool DoAni(bool isShow)
        {
            // Restarting the coroutine makes the latest request win. An inactive object returns
            // false and does not move.
            if (gameObject.activeInHierarchy)
            {
                StopCoroutine("DoMove");
                StartCoroutine("DoMove", isShow);
            }
            else
            {
                return false;
            }

            return true;
        }

        #endregion //

        IEnumerator DoMove(bool show)
        {
            yield return new WaitForEndOfFrame();
            //动画效果
            Vector3 s = !show ? _originalPos : _originalPos + _AddPos;
            // Showing starts at the offset and ends at the original position; for example,
            // original (0, 50, 0) with moveVal -200 moves from (0, -150, 0) up to (0, 50, 0).
            // Hiding runs in reverse and leaves the node active.
            Vector3 t = show ? _originalPos : _originalPos + _AddPos;

            if(show)
            {
                _aniNode.gameObject.SetActive(true);
            }

            _aniNode.localPosition = s;
            iTween.Stop(transform.gameObject, "MoveTo");
            yield return new WaitForEndOfFrame();

            iTween.MoveTo(_aniNode.gameObject, iTween.Hash("islocal", true, "delay", this._aniDelay, "time", this._aniTime, "position", t, "easeType", iTween.EaseType.easeOutQuad));
        }
    }
}
