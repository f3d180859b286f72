/*
 * Shows a short text tip in two styles. ShowTips fills the text, then either fades the object out
 * or narrows its background. It also attaches an EvaluateEffect that destroys the object after 1.5
 * s, and starts a coroutine that drifts the object 100 units upward. FadeInOut slides the tip in
 * from the left, holds it, slides it out to the right and destroys it. Both paths first call
 * initUIData, which looks up the child references once and then writes the text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 静态提示信息，繁复使用
    /// </summary>
    public class UI_AlphaTips : ViewBasic
    {
        public Text contentTex;

        Text scoreTipTex;

        Transform bgTrans;

        public UI_AlphaTips()
        {
        
        }

        protected override void GameAwake()
        {
        
        }
        protected override void GameStart()
        {
        
        }

        /// <summary>
        /// 只是初始化UI，并不展示
        /// </summary>
        void initUI()
        {
            // The lookup runs only while contentTex is still unassigned, so later calls reuse the
            // cached references.
            if(contentTex == null)
            {
                contentTex = transform.FindChild("Text").GetComponent<Text>();
                bgTrans = transform.FindChild("ShowBG");
                UIHelper.SetActive(true, bgTrans.gameObject);
            }
        }

        /// <summary>
        /// 逐步消失，初始化文本信息
        /// </summary>
        public void ShowTips(string content, bool is_alpha = true ,float wait_time = 0,bool is_scale = false)
        {
            initUIData(content);
            if(is_alpha)
            {
                // The alpha is reset to fully opaque before the tween, so a reused tip always
                // fades from 1 down to 0.
                UIAlphaHelper.Get(gameObject).Reset(1f);
                UIAlphaHelper.Get(gameObject).DoTween(0f, 0.5f, iTween.EaseType.linear, iTween.LoopType.none, true, 0.5f);
            }
            else
            {
                // Without fading, the background is only scaled to 35% of its width on x.
                bgTrans.localScale = new Vector3(0.35f, 1f, 1f);
            }

         
            // This component counts down its own timer and destroys the whole tip after 1.5 s,
            // whatever the movement is still doing.
            gameObject.AddComponent<EvaluateEffect>().aliveTimelen = 1.5f;

            if(is_scale)
            transform.GetComponent<Animation>().enabled = true;
            StartCoroutine(WaitForMove(wait_time));
        }

        void initUIData(string content)
        {        
            initUI();
            contentTex.text = content;
        }

        IEnumerator WaitForMove(float wait_time,float total_time = 1.5f)
        {
            yield return new WaitForSeconds(wait_time);

            Vector3 add_pos = new Vector3(0, 100f, 0);
            // The move lasts total_time minus wait_time, so the drift ends at the 1.5 s mark. For
            // example, a wait_time of 0.5 gives a 1 s move, and a wait_time of 0 spans the full
            // 1.5 s.
            UIHelper.MoveTo(gameObject, transform.localPosition + add_pos, total_time - wait_time, iTween.EaseType.linear, iTween.LoopType.none);
        }

        /// <summary>
        /// 横向位移一次在左右便是
        /// </summary>
         public void FadeInOut(string content, float wait_time = 0)
        {
            initUIData(content);

            transform.localPosition = new Vector3(-800, 170,0);

            StartCoroutine(FadeInFadeOut(3f));
        }
         IEnumerator FadeInFadeOut(float total_time)
         {
             transform.localPosition = new Vector3(-800, 170, 0);


             // Vector3.one plus (0, 170, 0) is (1, 171, 1), which is just right of the centre
             // line. The tip takes 0.2 s to get there.
             UIHelper.MoveTo(gameObject, Vector3.one + new Vector3(0, 170, 0), 0.2f, iTween.EaseType.linear, iTween.LoopType.none);

             // The 2.6 s wait includes the 0.2 s entry move. The tip therefore rests for about 2.4
             // s, and the whole sequence lasts about 2.8 s.
             yield return new WaitForSeconds(2.6f);

             UIHelper.MoveTo(gameObject, new Vector3(800, 170, 0), 0.2f, iTween.EaseType.linear, iTween.LoopType.none);

             yield return new WaitForSeconds(0.2f);
             Destroy(gameObject);

         }

        protected override void GameUpdate()
        {
        
        }
        protected override void GameOnDestroy()
        {
        
        }
        
    }
}
