/*
 * Builds the score-detail list of the battle result. GameAwake finds the title, a template item
 * and the grid, and sets the title. InitData then refills the grid with one
 * UI_BattleResultScoreItem per scoreList entry. The lookups in GameAwake must run before InitData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_BattleResultScore : ViewBasic {
    private Transform m_gridTrans;
    private GameObject m_itemGO;
    private Text m_titleTex;
    private BattleResultScoreData scoreData = new BattleResultScoreData();

    public UI_BattleResultScore() { }

    public override void InitData(IData data) {
        scoreData = data as BattleResultScoreData;
        // Removes the rows from any earlier InitData first, so calling it again replaces the list
        // instead of adding to it.
        UIHelper.DestroyAllChildren(m_gridTrans, string.Empty);
        for (int i = 0; i < scoreData.scoreList.Count; i++) {
            var item = UGUItools.createCompByPrefab<UI_BattleResultScoreItem>(m_itemGO, m_gridTrans.gameObject, true, false);
            item.InitData(scoreData.scoreList[i]);
        }
    }

    protected override void GameAwake() {
        m_titleTex = transform.FindChild("bg/title").GetComponent<Text>();
        m_itemGO = transform.FindChild("itemGO").gameObject;
        m_gridTrans = transform.FindChild("bg/Scroll/Grid");

        m_titleTex.text = "得分详情";
    }

    protected override void GameOnDestroy() { }

    protected override void GameStart() { }

    protected override void GameUpdate() { }
}

public class BattleResultScoreData : IData {
    public List<BattleResultScoreItemData> scoreList = new List<BattleResultScoreItemData>();
}
