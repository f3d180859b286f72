/*
 * A dragged copy of a feed item follows the pointer until the left button is released, then either
 * feeds or returns home. It starts only after both GameAwake and InitData have run. A drop whose
 * lower edge is above checkPointY hides the raise panel and sends a feed-use request for the item
 * id. Otherwise the copy tweens back to the source icon and destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_DoRaiseItemDrag : ViewBasic
    {
        public class DoRaiseItemDragInitData : IData
        {
			public Canvas canvas;
            public Transform sourcePos;
            public float checkPointY;
            public uint itemId;
        }

		private DoRaiseItemDragInitData _data = null;
        private bool _awaked = false;
        private bool _inited = false;
        private bool _success = false;

        public UI_DoRaiseItemDrag() { }
        protected override void GameAwake()
        {
            _awaked = true;
            TryDrag();
        }

        public override void InitData(IData data)
        {
            _data = data as DoRaiseItemDragInitData;
            _inited = true;
            TryDrag();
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

        private void TryDrag()
        {
            if (!_awaked || !_inited)
                return;

            StartCoroutine("OnDrag");
        }

        private IEnumerator OnDrag()
        {
            while (Input.GetMouseButton(0))
            {
                yield return new WaitForEndOfFrame();
				this.transform.localPosition = UIHelper.PosMouse2Canvas (_data.canvas, this.transform);
            }

            // _success keeps the request from being sent twice for the same copy.
            if (!_success && InFeedArea())
            {
                _success = true;
                UI_GameGuider.CheckUIGameGuider(10000.ToString());
                facade.DispatchEvent(new GameEvent(Event_Enum.Raise_OpenOrCloseValueChangeNotice.ToString(), false));

				facade.DispatchEvent (new GameEvent (Event_Enum.DoRaise_ShowOrHideRaise.ToString (), false));

                C2S_FEED_USE_REQ rqst = new C2S_FEED_USE_REQ();
                rqst.execute(new C2S_FEED_USE_REQ.FeedUseReqData()
                    {
                        item_id = _data.itemId
                    });
            }

            Finish();
        }

        private void Finish()
        {
            if (_success)
            {
                Destroy(this.gameObject);
            }
            else
            {
                if (null == _data.sourcePos)
                {
                    Destroy(this.gameObject);
                    return;
                }

                // The target is the source icon's canvas position minus this object's, applied as
                // a local position over 0.3 s. iTween then calls OniTweenComplete by name to
                // destroy the copy.
                Vector2 targetlocalPos = UIHelper.CalUIPosRelateToCanvas(_data.sourcePos, true) - UIHelper.CalUIPosRelateToCanvas(this.transform);
                iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "position", new Vector3(targetlocalPos.x, targetlocalPos.y, 0),
                    "time", 0.3f, "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.none, "oncomplete", "OniTweenComplete"));
            }
        }

        private void OniTweenComplete()
        {
            Destroy(this.gameObject);
        }

        private bool InFeedArea()
        {
			RectTransform itemRect = ((RectTransform)this.transform);

			// Converts canvas units to screen pixels. With a canvas 1080 high on a 2160-pixel
			// screen the ratio is 0.5, so an item 100 units high gives middleY 50 / 0.5 = 100
			// pixels, and a click at y 900 tests realY 800 against checkPointY.
			float screenRatio = ((RectTransform)_data.canvas.transform).sizeDelta.y / Screen.height ;

			float middleY = (itemRect.sizeDelta.y * 0.5f) / screenRatio;

			Vector2 clickPos = UIHelper.GetClickPos();
			float realY = clickPos.y - middleY ;

			if(realY >= _data.checkPointY)
				return true;

            return false;
        }
    }
}
