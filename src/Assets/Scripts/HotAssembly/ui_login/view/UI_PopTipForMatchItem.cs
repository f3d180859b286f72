/*
 * Renders one five-column row of the match pop-up, used both for the header and for each record
 * row. GameAwake caches the five Text children, and InitData copies the row's strings into them by
 * index.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

public class UI_PopTipForMatchItem : ViewBasic
{
    private Text m_tex1;
    private Text m_tex2;
    private Text m_tex3;
    private Text m_tex4;
    private Text m_tex5;

    protected override void GameAwake()
    {
        m_tex1 = transform.FindChild("tex1").GetComponent<Text>();
        m_tex2 = transform.FindChild("tex2").GetComponent<Text>();
        m_tex3 = transform.FindChild("tex3").GetComponent<Text>();
        m_tex4 = transform.FindChild("tex4").GetComponent<Text>();
        m_tex5 = transform.FindChild("tex5").GetComponent<Text>();
    }

    public override void InitData(IData data)
    {
        // The row is shown even when the data is null or not a PopTipForMatchItemData; in that
        // case the texts keep their previous values.
        UIHelper.SetActive(true, this.gameObject);
        PopTipForMatchItemData _data = data as PopTipForMatchItemData;
        if (_data != null && _data.popTip != null)
        {
            // popTip needs at least five entries, because indices 0 to 4 map to tex1 through tex5.
            m_tex1.text = _data.popTip[0];
            m_tex2.text = _data.popTip[1];
            m_tex3.text = _data.popTip[2];
            m_tex4.text = _data.popTip[3];
            m_tex5.text = _data.popTip[4];
        }
    }

    protected override void GameOnDestroy()
    {
		
    }

    protected override void GameStart()
    {
		
    }

    protected override void GameUpdate()
    {
		
    }
}
