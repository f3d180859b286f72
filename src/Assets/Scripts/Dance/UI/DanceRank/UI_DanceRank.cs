/*
 * Shows the ranking list after the dance mini-game and then hands off to the red packet screen.
 * InitData stores the rank data, turns on the countdown flag and starts a coroutine that clones
 * one row per entry, one every half second, each with a scale-in effect. GameUpdate uses that flag
 * to count down the on-screen number and, after total_time seconds, calls close. close plays the
 * "close" animator trigger when it can, opens the red packet UI through next, and then removes
 * this view's own command, which destroys the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using melbeVo;

namespace melbeVo
{
    //舞蹈小游戏结算后的排行榜界面
    public class UI_DanceRank : ViewBasic {

        /// <summary>
        /// Root "UI" child; every other lookup in GameAwake is made under it.
        /// </summary>
        private Transform m_uiTrans;

        private Animator m_animator;

        /// <summary>
        /// Template row ("Mine") that is cloned for each rank entry; the template itself stays
        /// hidden.
        /// </summary>
        private GameObject m_itemGO;
        private Transform m_gridTrans;

        //倒计时
        private Transform m_countDown;
        private Text m_countDownTex;

        /// <summary>
        /// Set by InitData; next reads redPacketData from it, and if it is null the resulting
        /// exception is caught and logged there.
        /// </summary>
        private DanceRankDataUI m_rankData;

        private Text m_rankTex;
        private Text m_totalScoreTex;
        private Text m_rewardTex;

        protected override void GameAwake()
        {
            m_uiTrans = transform.FindChild("UI");
            m_animator = GetComponent<Animator>();

            m_itemGO = m_uiTrans.FindChild("Mine").gameObject;
            m_gridTrans = m_uiTrans.FindChild("Panel/Grid");
            m_countDown = m_uiTrans.FindChild("countDown");
            m_countDownTex = m_countDown.FindChild("Text").GetComponent<Text>();

            //通过转表加载文本
            m_rankTex = m_uiTrans.FindChild("Title/cardTitle").GetComponent<Text>();
            m_totalScoreTex = m_uiTrans.FindChild("tip/totalScore").GetComponent<Text>();
            m_rewardTex = m_uiTrans.FindChild("tip/reward").GetComponent<Text>();

            // The titles are filled once, at awake, from the text table by ID.
            m_rankTex.text = "373".GetTextByID();
            m_totalScoreTex.text = "142".GetTextByID();
            m_rewardTex.text = "374".GetTextByID();

            //先隐藏排行榜
            UIHelper.SetActive(false, m_itemGO);
            //先把Panel显示出来，不然协成无法工作
            UIHelper.SetActive(true, m_gridTrans.parent.gameObject);
        }
    	protected override void GameStart () {
    	
        }
    	
        protected override void GameOnDestroy()
        {

        }

        /// <summary>
        /// Both paths open the red packet UI before removing this command; only the animated path
        /// waits before removal.
        /// </summary>
        private void close()
        {
            if (m_animator != null && m_animator.isInitialized)
            {
                StartCoroutine(IE_DelayHide());
            }
            else
            {
                next();

                facade.RemoveCmd(UI_DanceRankCommand.NAME);
            }
        }

        private IEnumerator IE_DelayHide()
        {
            //播放消失界面动画
            m_animator.SetTrigger("close");

            // The red packet UI opens as the close animation starts, not after it ends.
            next();

            // Removal waits 0.2s because the command's OnDispose destroys this GameObject, which
            // would cut the close animation short.
            yield return new WaitForSeconds(.2f);

            //在销毁本界面
            facade.RemoveCmd(UI_DanceRankCommand.NAME);
        }

        private void next()
        {
            // The red packet command is registered first so that ExecuteCmd can find it. Any
            // exception is logged, so close still goes on to remove this view.
            try
            {
                facade.RegisterCmd(typeof(UI_RedPacketCommand), UI_RedPacketCommand.NAME);
                facade.ExecuteCmd(new global::GameEvent(CMD_Enum.UI_RedPacket.ToString(), m_rankData.redPacketData));
            }
            catch (System.Exception e)
            {
                global::DebugTool.LogGreen("e.Message : " + e.Message.ToString());
            }
        }

        public override void InitData(IData data)
        {
            m_rankData = data as DanceRankDataUI;

            // Set even when data is not DanceRankDataUI, so the countdown and close still run;
            // only row creation is skipped.
            is_start = true;

            if(m_rankData != null)
            {
                StartCoroutine(createItem(m_rankData.rankItemDatas));
            }
        }

        /// <summary>
        /// 开始动态创建排行榜，需要动画播放
        /// </summary>
        private IEnumerator createItem(List<DanceRankItemDataUI> item_list)
        {
            // Entries are created one at a time, each followed by a 0.5s wait: with 3 entries,
            // rows appear at 0s, 0.5s and 1.0s.
            if(m_gridTrans != null)
            {
                //每次进来先清理Grid
                UIHelper.DestroyAllChildren(m_gridTrans);

                if(item_list != null && item_list.Count > 0)
                {
                    for (int i = 0; i < item_list.Count;i++)
                    {
                        UI_DanceRankItem _item = m_itemGO.createCompByPrefab<UI_DanceRankItem>(m_gridTrans.gameObject,true,false);

                        _item.InitData(item_list[i]);

                        //由大变小的效果
                        _item.transform.localScale = Vector3.one * 2;
                        // Each row starts at twice its size and shrinks to normal size over 0.2s.
                        UIHelper.ScaleTo(_item.gameObject, Vector3.one, 0.2f, iTween.EaseType.linear);

                        //0.5秒后延迟依次创建
                        yield return new WaitForSeconds(.5f);
                    }
                }
            }
        }

        //倒计时
        private bool is_start;
        /// <summary>
        /// Counts up toward total_time (6s); when it gets there, the view closes.
        /// </summary>
        private float delta_time;
        private float total_time = 6f;

        /// <summary>
        /// test_time makes one-second ticks; tex_content is the number shown, starting at 6.
        /// </summary>
        private float test_time;
        private float tex_content = 6f;

        protected override void GameUpdate()
        {
            if (is_start)
            {
                delta_time += Time.deltaTime;

                test_time += Time.deltaTime;
                //测试倒计时
                if (test_time >= 1f)
                {
                    test_time = 0f;
                    // The first tick shows 5, and the fifth shows 1.
                    tex_content--;
                    m_countDownTex.text = tex_content.ToString();
                }

                if (delta_time >= total_time)
                {
                    // The flag is cleared before close so that close runs only once.
                    is_start = false;
                    close();
                }
            }
        }

    }
}
