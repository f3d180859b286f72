/*
 * A single-button reward popup for dance results, derived from UI_GetReward. Its button label
 * carries the remaining seconds. The label is refreshed by GetReward_UpdateCountTime, which the
 * base class's countdown dispatches about once per second. Clicking the button stops that
 * countdown and calls Leave. The event is subscribed in GameStart and removed in GameOnDestroy.
 */
using UnityEngine;
using CoreGameLib;
using System;
using UnityEngine.UI;
using LitJson;

namespace melbeVo
{
    public class UI_DanceReward : UI_GetReward
    {

        private GameObject m_goOnBtn;
        private Text btnTex;
        private Text m_centerTips;
        private bool m_isUpdatePos = false;
        protected override void GameAwake()
        {
            base.GameAwake();
            
            m_goOnBtn = cardScrollTrans.transform.FindChild("checkBtn").gameObject;
            btnTex = m_goOnBtn.transform.FindChild("Text").GetComponent<Text>();
            UIHelper.SetActive(true,m_goOnBtn);
            m_centerTips = cardScrollTrans.transform.FindChild("centerTips").GetComponent<Text>();
            Transform gird = cardScrollTrans.transform.FindChild("Grid").transform;
            // Zeroes the grid's local x and z and keeps its y.
            gird.localPosition =  new Vector3(0,gird.localPosition.y ,0);
            UIHelper.OnClick(handleClick, m_goOnBtn);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            // The next line writes the same label again, so the button shows only its name until
            // the first countdown event arrives.
            btnTex.text = string.Format("{0},({1}s)", m_GetRewardData.button1Name, m_GetRewardData.quitTime);
            m_goOnBtn.transform.FindChild("Text").GetComponent<Text>().text = m_GetRewardData.button1Name;
            // A non-empty tip is shown and sets m_isUpdatePos; an empty tip hides the text.
            if (!string.IsNullOrEmpty(m_GetRewardData.centerTips))
            {
                m_isUpdatePos = true;
                m_centerTips.text =  m_GetRewardData.centerTips;
                UIHelper.SetActive(true, m_centerTips.gameObject);
            }else
            {
                UIHelper.SetActive(false, m_centerTips.gameObject);
            }
            updateBtnPos();
        }

        private void handleClick(GameObject go)
        {
            if (go == m_goOnBtn)
            {
                // Stops GameUpdate's countdown so it does not call Leave a second time.
                is_start = false;
                Leave();
            }
        }

        void updateBtnPos()
        {
            UIHelper.SetActive(true, m_goOnBtn);
               // Height by card count: 0–4 cards give 350, 5–8 give 470, 9–12 give 588, 13–16 give
               // 714; above 16 the height is left as it is.
               var  count = datas == null ? 0 : datas.Count;
                if (count <= 4)
                {
                    changePos(m_isUpdatePos,350);
                }
                else if (count <= 8)
                {
                    changePos(m_isUpdatePos,470);
                }
                else if (count <= 12)
                {
                    changePos(m_isUpdatePos,588);
                }
                else if (count <= 16)
                {
                    changePos(m_isUpdatePos,714);
                }

        }

        void changePos(bool is_update , float y2)
        {
            cardScrollTrans.sizeDelta = new Vector2(cardScrollTrans.sizeDelta.x,y2);
           
        }

        bool UpdateCountTime(object[] args)
        {
            // Convert.ToInt32 rounds a fractional value rather than truncating it.
            int cur_time = Convert.ToInt32(args[0]);
            btnTex.text = string.Format("{0}({1}s)", m_GetRewardData.button1Name, cur_time);
            return true;
        }

        protected override void GameStart()
        {
            base.GameStart();
            // base.GameStart registers the GetReward_Fly handler; this adds the countdown listener
            // on top.
            facade.AddEvent(Event_Enum.GetReward_UpdateCountTime.ToString(), UpdateCountTime);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.GetReward_UpdateCountTime.ToString(), UpdateCountTime);

        }

    }
}
