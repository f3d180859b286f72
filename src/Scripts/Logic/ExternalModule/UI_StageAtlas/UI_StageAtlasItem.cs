/*
 * One chapter card in the stage atlas list. InitData fills the title, goal, tip and story lines
 * from the chapter's StageMapVO, colours each story line and its dot from "r,g,b" strings, writes
 * the chip progress, and loads the puzzle, background and line prefabs once per card. Tapping the
 * card dispatches StageAtlas_ClickItem with its data, and the mediator turns that into the detail
 * panel.
 */
using UnityEngine;
using melbeVo;
using UnityEngine.UI;

public class UI_StageAtlasItem :  ViewBasic
{

    private Text m_titleTex;
    private Text m_targetTex;
    private Text m_chipTipTex;
    private Text m_chipCountTex;
    private Transform m_atlasParent;//上面的拼图父级
    private Transform m_bgTrans;//背景
    private Transform m_lineTrans;//横杠
    private Transform[] m_descArray;//剧情文字组

    private StageAtlasDataUI atlasItemData;

    private GameObject atlaGO, bgGO, lineGO;

    protected override void GameAwake() {
        m_titleTex = transform.FindChild("titlebg/Text").GetComponent<Text>();
        m_targetTex = transform.FindChild("bottom/desc").GetComponent<Text>();
        m_chipTipTex = transform.FindChild("bottom/chipDesc").GetComponent<Text>();
        m_chipCountTex = transform.FindChild("bottom/chipCount").GetComponent<Text>();
        m_atlasParent = transform.FindChild("right");
        m_bgTrans = transform.FindChild("GameObject");
        m_lineTrans = transform.FindChild("puzzle");
        m_descArray = UIHelper.FindComsInDirectChilren<Transform>(transform.FindChild("Tip"));

    }

    public override void InitData(IData data) {
        atlasItemData = data as StageAtlasDataUI;
        m_titleTex.text = ConvertDataMgr.GetTextByID(atlasItemData.atlasVO.chapterName1, string.Empty);
        m_targetTex.text = ConvertDataMgr.GetTextByID(atlasItemData.atlasVO.desc1, string.Empty);
        m_chipTipTex.text = ConvertDataMgr.GetTextByID("2058",string.Empty);
        var _desc_array = ConvertDataMgr.CheckIsContainN(atlasItemData.atlasVO.desc);
        // Colour strings are three comma-separated bytes, so "255,200,0" becomes
        // Color32(255,200,0,255); alpha is always opaque.
        int[] _n_color = UIHelper.StringToTArray<int>(atlasItemData.atlasVO.pointColor, ',');
        int[] _t_color = UIHelper.StringToTArray<int>(atlasItemData.atlasVO.texColor, ',');
        // Only as many rows as there are story lines are switched on and filled; lines beyond the
        // row count are not shown.
        for (int i = 0; i < m_descArray.Length; i++)
        {
            if (i < _desc_array.Length)
            {
                UIHelper.SetActive(true, m_descArray[i].gameObject);
                m_descArray[i].GetComponent<Text>().text = _desc_array[i];
                m_descArray[i].GetComponent<Text>().color = new Color32((byte)_t_color[0], (byte)_t_color[1], (byte)_t_color[2], 255);
                m_descArray[i].FindChild("Image").GetComponent<Image>().color = new Color32((byte)_n_color[0], (byte)_n_color[1], (byte)_n_color[2], 255);
            }
        }

        string _chip_count_str;
        // Got takes priority over claimable. Otherwise progress shows own chips over the chapter
        // total, so 2 of 6 reads "2/6".
        if (atlasItemData.isGot)
        {
            _chip_count_str = ConvertDataMgr.GetTextByID("2061", string.Empty);
        } else if (atlasItemData.isCanGet)
        {
            _chip_count_str = ConvertDataMgr.GetTextByID("2060", string.Empty);
        }
        else
        {
            _chip_count_str = string.Format("{0}/{1}",atlasItemData.chipCount,atlasItemData.atlasVO.chipCount);
        }
        m_chipCountTex.text = _chip_count_str;

        // Each prefab is created only while its field is null, so once one is loaded, later
        // InitData calls keep the first instance. The background is resized to 594 by 423.
        if (atlaGO == null)
        {
            CommonDataMgr.createPrefab(m_atlasParent.gameObject, atlasItemData.atlasVO.atlasBundle, atlasItemData.atlasVO.atlasPrefab, (obj) => {
                atlaGO = obj;
            }, true);
        }
        if (bgGO == null)
        {
            CommonDataMgr.createPrefab(m_bgTrans.gameObject, Enum_Bundle.ui_bundle.ToString(), atlasItemData.atlasVO.atlasBG, (obj) => {
                bgGO = obj;
                bgGO.GetComponent<RectTransform>().sizeDelta = new Vector2(594, 423);
            }, true);
        }
        if (lineGO == null)
        {
            CommonDataMgr.createPrefab(m_lineTrans.gameObject, Enum_Bundle.ui_bundle.ToString(), atlasItemData.atlasVO.atlasLine, (obj) => {
                lineGO = obj;
            }, true);
        }
       
    }

    void handleClick(GameObject go) {
        if (go == base.gameObject)
        {
            // The argument array carries this card's data as args[0] for the mediator's
            // StageAtlas_ClickItem.
            facade.DispatchEvent(new GameEvent(Event_Enum.StageAtlas_ClickItem.ToString(), new object[] { atlasItemData }));
        }
    }

    protected override void GameOnDestroy() {

    }
    protected override void GameStart() {
        // The listener is registered with the anniu sound effect name; handleClick reacts only to
        // the card itself.
        UGUIBtnListener.Get(base.gameObject,Enum_SoundEffect_UI.anniu.ToString(),false).onClicked += handleClick;
    }
    protected override void GameUpdate() {

    }
    
}
