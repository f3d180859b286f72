/*
 * Two card-group tips for battle. UI_BattleGroupTips reuses the help-description item unchanged.
 * UI_GroupEffectTips fills a name text and a score text from GroupEffectUIData, and the name is
 * the text looked up by the params' functionValue1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 战斗中按住卡组时的组合说明 (显示同帮助面板的一组卡)
    /// </summary>
    public class UI_BattleGroupTips : UI_HelpDescribeItem
    {
    }

    /// <summary>
    /// 卡组上方的组合加成提示: 组合名和加成
    /// </summary>
    public class UI_GroupEffectTips : ViewBasic
    {
        private Text m_nameTex;
        private Text m_scoreTex;

        public override void InitData(IData data)
        {
            GroupEffectUIData _data = data as GroupEffectUIData;
            // The two child texts are found once, on the first call, even if that call then
            // returns early for missing data.
            if (m_nameTex == null)
            {
                m_nameTex = transform.FindChild("name").GetComponent<Text>();
                m_scoreTex = transform.FindChild("score").GetComponent<Text>();
            }
            // Null data, or data without params, leaves both texts as the previous call set them.
            if (_data == null || _data._params == null)
            {
                return;
            }
            m_nameTex.text = ConvertDataMgr.GetTextByID(_data._params.functionValue1);
            m_scoreTex.text = _data.score;
        }
    }
}
