/*
 * Shows one dropped resource as an icon, an amount and a name. initUI looks up parts on first use,
 * so InitData works right after AddComponent, as the reward panels call it. changeLayer moves the
 * item onto the UI layer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 结算/奖励中的一个掉落物: 图标, 数量, 名字
    /// </summary>
    public class UI_BattleResultCardItem : ViewBasic
    {
        private Transform m_iconTrans;
        private Text m_numTex;
        private Text m_nameTex;

        private void initUI()
        {
            // m_iconTrans is the marker that the parts were already found.
            if (m_iconTrans == null)
            {
                m_iconTrans = transform.FindChild("icon");
                m_numTex = transform.FindChild("num").GetComponent<Text>();
                m_nameTex = transform.FindChild("name").GetComponent<Text>();
            }
        }

        /// <summary>
        /// is_show_num: 显示数量; is_show_name: 显示名字
        /// </summary>
        public void InitData(dropData data, bool is_show_num, bool is_show_name = true)
        {
            initUI();
            // Null data or a drop without a ResVO leaves the item unchanged.
            if (data == null || data.resVO == null)
            {
                return;
            }
            CommonDataMgr.createPrefab(m_iconTrans.gameObject, data.resVO.bundle, data.resVO.prefab1);
            // An amount of 5 gives "x5"; the text is set even when the number is then hidden.
            m_numTex.text = string.Format("x{0}", data.amount);
            m_nameTex.text = ConvertDataMgr.GetTextByID(data.resVO.name.ToString());
            UIHelper.SetActive(is_show_num, m_numTex.gameObject);
            UIHelper.SetActive(is_show_name, m_nameTex.gameObject);
        }

        /// <summary>
        /// 放到 UI 层 (在 3D 界面前显示)
        /// </summary>
        public void changeLayer()
        {
            UIHelper.ChangeLayer(Enum_Layer.UI, gameObject);
        }
    }
}
