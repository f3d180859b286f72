/*
 * Bottom panel of the dance screen, holding two score-target scrolls: one for the player's own
 * side and one for the target. InitData is the entry point. It attaches a UI_DanceTargetScroll to
 * the bottom/center/self and bottom/center/target children, casts the data to SocialDanceDataUI,
 * and hands each scroll its own data with isSelf set to match. The lifecycle overrides are empty.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_DanceBaseUI : ViewBasic
    {

        #region 底部动作

        public Transform m_bottomTrans;

        UI_DanceTargetScroll m_selfDanceScroll;

        UI_DanceTargetScroll m_targetDanceScroll;

        #endregion


        public SocialDanceDataUI m_dataUI = new SocialDanceDataUI();

        #region ui

        /// <summary>
        /// AddComponent attaches a new scroll component on every call, so calling InitData twice on
        /// the same object leaves two scroll components on each child.
        /// </summary>
        void initScrolUI()
        {
            m_bottomTrans = transform.FindChild("bottom");
            m_selfDanceScroll = m_bottomTrans.FindChild("center/self").gameObject.AddComponent<UI_DanceTargetScroll>();
            m_targetDanceScroll = m_bottomTrans.FindChild("center/target").gameObject.AddComponent<UI_DanceTargetScroll>();
        }

        public void InitBottomTargetDatas(DanceTargetScrollDataUI self_datas, DanceTargetScrollDataUI target_datas)
        {
            self_datas.isSelf = true;
            target_datas.isSelf = false;
            m_selfDanceScroll.InitData(self_datas);
            m_targetDanceScroll.InitData(target_datas);
        }

        public override void InitData(IData data)
        {
            initScrolUI();
            // The as cast yields null for any other IData type, and the next line dereferences the
            // result.
            m_dataUI = data as SocialDanceDataUI;
            InitBottomTargetDatas(m_dataUI.selfScrollUIData, m_dataUI.targetScrollUIData);
        }

        #endregion


        #region 基础方法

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
    }
}
