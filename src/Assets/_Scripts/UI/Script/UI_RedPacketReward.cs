/*
 * Lists the players' red packet rewards with a four-second countdown. InitData starts the
 * countdown and, when given a RedPacketRewardDataUI, loads the item prefab and reveals one
 * UI_RedPacketRewardItem per entry in the grid, each popping in from double size. Pressing the
 * check button or the mask closes the view with its animation before removing the red packet
 * command. The countdown reaching four seconds removes the command directly, without the close
 * animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using proto;
using System.Collections.Generic;

namespace melbeVo
{
    public class UI_RedPacketReward : UI_CommonAni
    {
        private Transform m_gridTrans;
        private Transform m_countDownTrans;
        private Text m_countDownTex;
        private GameObject m_nextBtn;
        private bool is_start = false;
        private float delta_time = 0f;
        private float test_time = 0f;
        private float total_time = 4;
        private float tex_content = 4;

        #region Overrides

        protected override void GameAwake()
        {
            base.GameAwake ();
            m_gridTrans = m_uiTrans.FindChild ("cardScroll/Grid");
            m_countDownTrans = m_uiTrans.FindChild ("cardScroll/countDown");
            m_countDownTex = m_countDownTrans.FindChild ("Text").GetComponent<Text> ();
            m_nextBtn = m_uiTrans.FindChild ("cardScroll/checkBtn").gameObject;
            m_countDownTex.text = tex_content + "";
            m_uiTrans.FindChild ("cardScroll/cardTitle").GetComponent<Text> ().text = ConvertDataMgr.GetTextByID ("1064");
            m_nextBtn.transform.FindChild ("Text").GetComponent<Text> ().text = ConvertDataMgr.GetTextByID ("1066");
            // m_maskBtn is registered alongside the button, so a click on the mask goes through
            // the same close-then-remove path as the check button.
            UIHelper.OnClick (handleClick, m_nextBtn, m_maskBtn);
        }

        public override void InitData(IData data){
            is_start = true;

            RedPacketRewardDataUI _data = data as RedPacketRewardDataUI;

            // Data of another type, or null, leaves the grid untouched while the countdown still
            // runs.
            if (_data != null) {

                CommonDataMgr.GetBundlePrefab (Enum_Bundle.ui_bundle.ToString(), "UI_RedPacketRewardItem", (obj) => {
                    StartCoroutine(createItem(_data.redPacketData, obj));
                });
            }
        }

        /// <summary>
        /// 创建物品
        /// </summary>
        IEnumerator createItem(List<RedRewardItemDataUI> item_list, GameObject obj)
        {
            // The grid is cleared first so that any items left from an earlier fill are gone
            // before new ones are added.
            UIHelper.DestroyAllChildren(m_gridTrans );
            yield return new WaitForSeconds (0.1f);
            if (item_list != null && item_list.Count > 0)
            {
                for (int i = 0; i < item_list.Count; i++)
                {
                    var _item  = UGUItools.createCompByPrefab<UI_RedPacketRewardItem>(obj, m_gridTrans.gameObject, true, false);
                    _item.InitData(item_list[i]);
                    _item.transform.localScale = Vector3.one * 2;
                    UIHelper.ScaleTo(_item.gameObject, Vector3.one, 0.2f);
                    // Items appear 0.3 s apart after the 0.1 s delay. With three entries they are
                    // created at about 0.1, 0.4 and 0.7 s, each shrinking from scale 2 to 1 over
                    // 0.2 s, independent of the countdown.
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }

        /// <summary>
        /// 进入下一个命令步骤
        /// </summary>
        void startNext(){
            // Removing the command under UI_RedPacketCommand.NAME ends the red packet flow that
            // this command started.
            facade.RemoveCmd (UI_RedPacketCommand.NAME);
        }

        #region Event Handle
        private void handleClick(GameObject go)
        {
            if (go == m_nextBtn || go == m_maskBtn) {
                closeUI (() => {
                    startNext ();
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
                if (test_time >= 1) {
                    test_time = 0;
                    tex_content--;
                    m_countDownTex.text = "" + tex_content;
                }
                if (delta_time >= total_time) {
                    startNext ();
                }
            }
        }

        protected override void GameOnDestroy ()
        {
        }
    }
}
