/*
 * Level-up popup for one atlas item. It shows the item's name, reuses UI_HouseAtlasCategoryItem to
 * draw the item, and lists the score at the current level and at the next one. It closes only
 * through the mask button, hiding itself after a 0.2 second animation.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

public class UI_HouseAtlasLevelUp : UI_CommonAni
{
    private Text _nameTex;

    private GameObject _itemGO;
    private UI_HouseAtlasCategoryItem _item;

    private Text _attrTex;
    private Text _score1Tex;
    private Text _score2Tex;

    private HouseAtlasCateItemDataUI atlasData;

    protected override void GameAwake()
    {
        base.GameAwake();

        // Children are looked up under m_uiTrans, which this class does not declare.
        _nameTex = m_uiTrans.FindChild("name").GetComponent<Text>();

        _itemGO = m_uiTrans.FindChild("parent/Item").gameObject;

        _attrTex = m_uiTrans.FindChild("AboutScore/Text").GetComponent<Text>();
        _score1Tex = m_uiTrans.FindChild("AboutScore/score").GetComponent<Text>();
        _score2Tex = m_uiTrans.FindChild("AboutScore/addScore").GetComponent<Text>();
    }

    public override void InitData(IData data)
    {
        atlasData = data as HouseAtlasCateItemDataUI;

        _nameTex.text = atlasData.name;

        if (_item == null)
        {
            // The item component is added once and reused by later InitData calls.
            _item = _itemGO.AddComponent<UI_HouseAtlasCategoryItem>();
        }
        _item.InitData(atlasData);

        _attrTex.text = string.Format("{0}{1}", atlasData.name, "属性：");

        int score1 = ConvertDataMgr.GetLevelNum(atlasData.starNum, atlasData.lev, atlasData.atlasType, Enum_LevelDataType.Score);
        int score2 = ConvertDataMgr.GetLevelNum(atlasData.starNum, atlasData.lev + 1, atlasData.atlasType, Enum_LevelDataType.Score);

        _score1Tex.text = score1.ToString();

        // A next-level score of 0 hides the second figure; otherwise the full next-level score is
        // shown with a plus sign, so 150 shows as +150.
        if (score2 == 0)
        {
            UIHelper.SetActive(false, _score2Tex.gameObject);
        }
        else
        {
            UIHelper.SetActive(true, _score2Tex.gameObject);

            _score2Tex.text = string.Format("+{0}", score2);
        }
    }

    private void handleClick(GameObject go)
    {
        if (go == m_maskBtn)
        {
            closeUI(() =>
            {
                UIHelper.SetActive(false, gameObject);
            }, 0.2f);
        }
    }

    protected override void GameOnDestroy()
    {

    }

    protected override void GameStart()
    {
        UIHelper.OnClick(handleClick, m_maskBtn);
    }

    protected override void GameUpdate()
    {

    }

}
