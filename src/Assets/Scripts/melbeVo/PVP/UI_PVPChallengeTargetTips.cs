/*
 * Slide-in banner shown when a challenge round starts. InitData fills the title, target score and
 * step count from BattleProxy's challenge data, parks the panel 800 units to the left, and starts
 * waitForEffect. After 0.5 s the panel slides in over 0.5 s, holds, slides out at 2.5 s and is
 * hidden at about 3 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 过关斩将开局时滑入的目标: 本层名字, 目标分数, 步数
    /// </summary>
    public class UI_PVPChallengeTargetTips : ViewBasic
    {
        private Transform m_bgTrans;
        private Text m_titleTex;
        private Text m_scoreTex;
        private Text m_stepTex;
        private Vector3 m_initPos, m_outPos;

        private void initUI()
        {
            // The lookups run only once; m_bgTrans doubles as the already-initialised flag.
            if (m_bgTrans == null)
            {
                m_bgTrans = transform.FindChild("bg");
                m_titleTex = m_bgTrans.FindChild("title").GetComponent<Text>();
                m_scoreTex = m_bgTrans.FindChild("score").GetComponent<Text>();
                m_stepTex = m_bgTrans.FindChild("step").GetComponent<Text>();
                m_initPos = Vector3.zero;
                m_outPos = m_initPos + new Vector3(-800, 0, 0);
            }
        }

        public void InitData()
        {
            initUI();
            UIHelper.SetActive(true, gameObject);
            BattleProxy _proxy = (BattleProxy)facade.GetProxy(BattleCommand.NAME);
            if (_proxy != null && _proxy.m_challengeData != null)
            {
                PVPChallengeVO _vo = _proxy.m_challengeData.ChallengeData;
                m_titleTex.text = ConvertDataMgr.GetTextByID(_vo.name);
                m_scoreTex.text = ConvertDataMgr.GetTextByID("1266", _vo.finishScore.ToString());
                m_stepTex.text = _vo.stepNumber.ToString();
            }
            // The panel is reset off-screen on every call, so each call replays the slide-in.
            m_bgTrans.localPosition = m_outPos;
            StartCoroutine(waitForEffect());
        }

        IEnumerator waitForEffect()
        {
            yield return new WaitForSeconds(0.5f);
            // MoveTo is not awaited; the 2 s wait below covers the 0.5 s slide plus about 1.5 s on
            // screen.
            UIHelper.MoveTo(m_bgTrans.gameObject, m_initPos, 0.5f);
            yield return new WaitForSeconds(2f);
            UIHelper.MoveTo(m_bgTrans.gameObject, m_outPos, 0.5f);
            yield return new WaitForSeconds(0.5f);
            UIHelper.SetActive(false, gameObject);
        }
    }
}
