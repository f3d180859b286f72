/*
 * Base view for animated panels. On awake it finds the "Mask" and "UI" children and the Animator.
 * Its closeUI fires the Animator's "close" trigger and runs a callback after a delay, or runs the
 * callback at once when no initialized Animator is present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace melbeVo
{
    public class UI_CommonAni : ViewBasic
    {
        public GameObject m_maskBtn;
        public Transform m_uiTrans;
        Animator m_animator;

        /// <summary>
        /// 初始化游戏
        /// </summary>
        protected override void GameAwake()
        {
            InitCommonUI();
        }

        private void InitCommonUI()
        {
            m_maskBtn = transform.FindChild("Mask").gameObject;
            m_uiTrans = transform.FindChild("UI");
            m_animator = GetComponent<Animator>();
        }
        //播放结束动画
        public void closeUI(System.Action _back = null, float wait_time = 0.2f)
        {
            // Without an initialized Animator there is no delay, and a null callback means nothing
            // happens.
            if (m_animator != null && m_animator.isInitialized)
            {
                StartCoroutine(IE_DelayHide(_back, wait_time));
            }
            else if (_back != null)
            {
                _back();
            }
        }

        IEnumerator IE_DelayHide(System.Action _back, float wait_time)
        {
            m_animator.SetTrigger("close");
            // WaitForSeconds uses scaled time, so with the default 0.2 the callback runs 0.2 game
            // seconds after the trigger and waits while Time.timeScale is 0.
            yield return new WaitForSeconds(wait_time);

            if (_back != null)
            {
                _back();
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void GameStart()
        {
        }
        /// <summary>
        /// 释放
        /// </summary>
        protected override void GameOnDestroy()
        {
        }
        /// <summary>
        /// 更新
        /// </summary>
        protected override void GameUpdate()
        {
        }
    }


}
