/*
 * Shows the red packet prompt with a four-second countdown. When the countdown ends or the red
 * object is clicked, the panel closes with its animation and then dispatches
 * RedPacket_CheckPacket, which the mediator answers by opening the reward view. ItemStruct is a
 * plain id/count pair.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public struct ItemStruct {
        public int id;
        public int count;

        public ItemStruct(int id, int count) {
            this.id = id;
            this.count = count;
        }
    }

    public class UI_RedPacket : UI_CommonAni
    {
        private GameObject m_redGO;
        private Transform m_countDownTrans;
        private Text m_countDownTex;
        /// <summary>
        /// Set by InitData; the countdown in GameUpdate runs only while this is true, so the timer
        /// does not start at Awake.
        /// </summary>
        private bool is_start = false;
        private float delta_time = 0f;
        /// <summary>
        /// test_time measures each one-second tick for the label, while delta_time measures the
        /// whole run against total_time.
        /// </summary>
        private float test_time = 0f;
        private float total_time = 4;
        /// <summary>
        /// This is the number shown in the countdown label; it starts equal to total_time and drops
        /// by one per tick.
        /// </summary>
        private float tex_content = 4;

        #region Overrides

        protected override void GameAwake()
        {
            base.GameAwake ();
            m_redGO = m_uiTrans.FindChild ("cardScroll/red").gameObject;
            m_countDownTrans = m_uiTrans.FindChild ("countDown");
            m_uiTrans.FindChild ("cardScroll/cardTitle").GetComponent<Text> ().text = ConvertDataMgr.GetTextByID ("1064");
            m_uiTrans.FindChild ("cardScroll/tips/name").GetComponent<Text> ().text = ConvertDataMgr.GetTextByID ("1065");
            m_countDownTex = m_countDownTrans.FindChild ("Text").GetComponent<Text> ();
            m_countDownTex.text = tex_content + "";
            UIHelper.OnClick (handleClick, m_redGO);
        }

        protected override void GameStart ()
        {
        }

        public override void InitData(IData data){
            is_start = true;
        }

        private void checkPacket(){
            facade.DispatchEvent(new GameEvent(Event_Enum.RedPacket_CheckPacket.ToString(), null));
        }

        #region Event Handle
        private void handleClick(GameObject go)
        {
            if (go == m_redGO) {
                closeUI (() => {
                    checkPacket ();
                });
            }
        }
        #endregion

        #endregion

        protected override void GameUpdate ()
        {
            if (is_start) {
                delta_time += Time.deltaTime;
                test_time += Time.deltaTime;
                // Resetting to 0 drops any overshoot past one second, so ticks drift slightly
                // behind delta_time. With both starting at 0, the label goes from 4 to 3, 2 and 1
                // near each second mark.
                if (test_time >= 1) {
                    test_time = 0;
                    tex_content--;
                    m_countDownTex.text = "" + tex_content;
                }
                if (delta_time >= total_time) {
                    // Cleared before closing so that the timed close is requested only once.
                    is_start = false;
                    closeUI (() => {
                        checkPacket ();
                    });
                }
            }
        }

        protected override void GameOnDestroy ()
        {
        }
    }
}
