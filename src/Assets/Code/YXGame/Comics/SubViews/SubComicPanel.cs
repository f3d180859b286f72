/*
 * Plays a comic as a timed slideshow and dispatches Login_PlayComicFinish after the last panel.
 * Init runs from GameStart and must fill the image array before Play starts Work. Work shows each
 * panel for two seconds, hiding the one before it. A click restarts Work one panel further on, and
 * nowIdx is the cursor that both coroutines read and advance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
using melbeVo.Net;
using proto;
using System.Collections.Generic;

namespace melbeVo
{
    public class SubComicPanel : ViewBasic
    {
        Image[] images;
        Image lastImage;
        int nowIdx;
        /// <summary>
        /// Replaced in Init by the child count; images has exactly this many slots.
        /// </summary>
        int bkgCount = 1;

        void Init()
        {
            // Each direct child counts as one panel, so panels are looked up by the names comic0
            // to comic(N-1).
            this.bkgCount = this.transform.childCount;
            images = new Image[bkgCount];
            for (int i = 0; i < bkgCount;i++)
            {
                images[i] = UGUItools.GetChild<Image>(this.gameObject, "comic" + i);
                // Panels start hidden; Work reveals them one at a time.
                images[i].gameObject.SetActive(false);
                UGUIEventListener.Get(images[i].gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += OnBkgClick;
            }
            lastImage = null;
            nowIdx = 0;

            UGUI_Layout.AutoFit(this.gameObject);
        }

        
        void OnBkgClick(GameObject go)
        {
            if (this == null)
                return;
            StartCoroutine("ClickBkg");
        }

        IEnumerator ClickBkg() {
            // Stops the running loop by name so that only the Work started below advances nowIdx.
            StopCoroutine("Work");

            yield return new WaitForEndOfFrame();
            
            // Skips the panel on screen: while panel 2 shows, nowIdx is 2, so the restart shows
            // panel 3. A click on the last panel makes nowIdx equal bkgCount, so Work skips its
            // loop and fires the finish event at once.
            this.nowIdx++;
            StartCoroutine("Work");
        }

        IEnumerator Work()
        {
            yield return new WaitForEndOfFrame();

            int i = this.nowIdx;
            while (i < this.bkgCount)
            {
                if (this.lastImage != null)
                {
                    this.lastImage.gameObject.SetActive(false);
                }

                this.lastImage = this.images[i];

                this.lastImage.gameObject.SetActive(true);

                yield return new WaitForSeconds(2);
                i++;
                // The cursor moves only after the wait, so during the two seconds it still names
                // the panel on screen.
                this.nowIdx = i;
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.Login_PlayComicFinish.ToString()));
        }

        public void Play()
        {
            nowIdx = 0;
            StartCoroutine("Work");
        }

        #region 兼容旧的UI框架
        
        protected override void GameAwake()
        {

        }

        protected override void GameOnDestroy()
        {

        }

        protected override void GameStart()
        {
            Init();
        }

        protected override void GameUpdate()
        {
            
        }
        #endregion
    }
}
