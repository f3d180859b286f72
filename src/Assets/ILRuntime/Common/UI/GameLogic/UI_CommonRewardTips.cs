/*
 * A two-button variant of the reward popup built on UI_GetReward. At init it labels the back and
 * continue buttons, sets the centre tip, and sizes the card area by the number of drops. The
 * button callbacks are copied out of GetRewardData at init. On a click, handleClick clears the
 * data's btn1CallBack before calling Leave, so the base class's _leave has nothing to invoke. Each
 * button then runs only its own saved callback, and the back button also dispatches
 * GetReward_LeaveEnterModel.
 */
using System;
using CoreGameLib;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace melbeVo
{
    public class UI_CommonRewardTips : UI_GetReward
    {  


        private Text m_centerTips;
        private GameObject m_btnGroup;
        private GameObject m_backBtn;
        private GameObject m_goOnBtn;
        /// <summary>
        /// Copies taken in InitData; they survive the clearing of m_GetRewardData.btn1CallBack in
        /// handleClick.
        /// </summary>
        private Action btn1CallBack;
        private Action btn2CallBack;
        private GameObject bg1, bg2;
        protected override void GameAwake()
        {
            base.GameAwake();
            // Every node is looked up under the card scroll area, so base.GameAwake must run first
            // to set cardScrollTrans.
            m_btnGroup = cardScrollTrans.transform.FindChild("btnGroup").gameObject;
            m_backBtn = m_btnGroup.transform.FindChild("backBtn").gameObject;
            m_goOnBtn = m_btnGroup.transform.FindChild("goOnBtn").gameObject;
            m_centerTips = cardScrollTrans.transform.FindChild("centerTips").GetComponent<Text>();
            bg1 = cardScrollTrans.transform.FindChild("Bg1").gameObject;
            bg2 = cardScrollTrans.transform.FindChild("Bg2").gameObject;
            UIHelper.SetActive(true, m_btnGroup);
        }
        protected override void GameStart()
        {

        }

        private void handleClick(GameObject go)
        {
            m_GetRewardData.btn1CallBack = null;//按钮只调自己的回调，关闭时基类不再调按钮1的回调
            if (go == m_backBtn)
            {
                Leave();
                facade.DispatchEvent(new GameEvent(Event_Enum.GetReward_LeaveEnterModel.ToString(), null));
                // Uses the saved copy, because the data field was set to null at the top of this
                // method.
                if (btn1CallBack != null)
                    btn1CallBack();
            }
            else if (go == m_goOnBtn)
            {
                Leave();
               
                if (btn2CallBack != null)
                    btn2CallBack();
            }

        }

        /// <summary>
        /// base.InitData runs first to fill m_GetRewardData and datas, which everything below
        /// reads.
        /// </summary>
        public override void InitData(IData data)
        {
            base.InitData(data);
            btn1CallBack = m_GetRewardData.btn1CallBack;
            btn2CallBack = m_GetRewardData.btn2CallBack;

            m_backBtn.transform.FindChild("Text").GetComponent<Text>().text = m_GetRewardData.button1Name;
            m_goOnBtn.transform.FindChild("Text").GetComponent<Text>().text = m_GetRewardData.button2Name;

            // With no drop list, only the centre text is shown, even when it is empty. With drops,
            // the tip and Bg1 appear only if there is tip text; otherwise Bg2 appears.
            if (m_GetRewardData.drop_list==null && m_GetRewardData.drop_list ==null)
            {
                UIHelper.SetActive(true, m_centerTips.gameObject);
                m_centerTips.text = m_GetRewardData.centerTips;
            }
            else
            {
                if (!string.IsNullOrEmpty(m_GetRewardData.centerTips))
                {
                    UIHelper.SetActive(true, m_centerTips.gameObject, bg1);
                    UIHelper.SetActive(false, bg2);
                    m_centerTips.text = m_GetRewardData.centerTips;
                }
                else
                {
                    UIHelper.SetActive(false, m_centerTips.gameObject, bg1);
                    UIHelper.SetActive(true, bg2);
                }
            }
        
            // Registers handleClick on both buttons each time InitData runs.
            UIHelper.OnClick(handleClick, m_backBtn, m_goOnBtn);
            // Runs last, so its Bg1/Bg2 choice overrides the one made just above.
            updateBtnPos();
        }

        /// <summary>
        /// Sets the card area height from the drop count. Example: 6 drops fails count &lt;= 4 and
        /// passes count &lt;= 8, so the height becomes 470. More than 16 drops leaves the height
        /// unchanged.
        /// </summary>
        void updateBtnPos()
        {
            UIHelper.SetActive(true, m_goOnBtn);
            var count = datas == null ? 0 : datas.Count;
            // With no drops, the height is 288 and Bg1 is shown instead of Bg2.
            if (count == 0)
            {
                cardScrollTrans.sizeDelta = new Vector2(cardScrollTrans.sizeDelta.x, 288);
                UIHelper.SetActive(false, bg2);
                UIHelper.SetActive(true, bg1);
            }
            else
            {
                UIHelper.SetActive(true, bg2);
                UIHelper.SetActive(false, bg1);
                if (count <= 4)
                {
                    changePos(330);
                }
                else if (count <= 8)
                {
                    changePos(470);
                }
                else if (count <= 12)
                {
                    changePos(588);
                }
                else if (count <= 16)
                {
                    changePos(710);
                }
            }
        }

        void changePos(float y2)
        {
            cardScrollTrans.sizeDelta = new Vector2(cardScrollTrans.sizeDelta.x, y2);

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {

        }

    }
}
