/*
 * Fills a card group view: it finds its child widgets once, hides the card template, clears
 * earlier cards, then for each dog entry clones a card and shows its graphic, stars, score and
 * optional function effect, and finally writes the summed score.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一组卡牌的说明: 说明文字, 每张卡的图形, 星级和得分, 功能特效
/// </summary>
public class UI_HelpDescribeItem : ViewBasic
{
    protected Text m_tipsTex;
    protected Text m_scoreTex;
    protected Transform m_cardGridTrans;
    protected GameObject m_cardItemGO;

    private void initUI()
    {
        // m_tipsTex marks whether the lookup has run; all four fields are filled together.
        if (m_tipsTex == null)
        {
            m_tipsTex = transform.FindChild("tips").GetComponent<Text>();
            m_scoreTex = transform.FindChild("score").GetComponent<Text>();
            m_cardGridTrans = transform.FindChild("cards");
            m_cardItemGO = m_cardGridTrans.FindChild("card").gameObject;
        }
    }

    public override void InitData(IData data)
    {
        CardGroupData _data = data as CardGroupData;
        initUI();
        // The template is hidden first so it never shows as a card; each clone is activated in
        // createCard.
        UIHelper.SetActive(false, m_cardItemGO);
        UIHelper.DestroyAllChildren(m_cardGridTrans, m_cardItemGO.name);
        // Null data, or data of another type, leaves an empty grid while the old tips and score
        // texts stay.
        if (_data == null)
        {
            return;
        }
        m_tipsTex.text = _data.tips;
        int _total = 0;
        List<DogBattleData> _dogs = _data.dogDatas;
        for (int i = 0; i < _dogs.Count; i++)
        {
            // The total is the sum of the card scores, e.g. cards scoring 30, 0 and 20 give 50.
            _total += createCard(_dogs[i], _data);
        }
        m_scoreTex.text = _total.ToString();
    }

    /// <summary>
    /// 一张卡, 返回它的得分
    /// </summary>
    private int createCard(DogBattleData dog, CardGroupData data)
    {
        GameObject _card = UGUItools.CreateCompByPrefab(m_cardItemGO, m_cardGridTrans.gameObject);
        UIHelper.SetActive(true, _card);
        // An empty slot still gets a visible blank card and adds 0 to the total.
        if (dog.isNull || dog.petMotion == null)
        {
            return 0;
        }
        // The motion's type4 is the key of a ParamVO whose bundle and prefab2 give the card
        // graphic.
        ParamVO _graphical = DataBase.GetData<ParamVO>(dog.petMotion.type4.ToString());
        CommonDataMgr.createPrefab(_card.transform.FindChild("graphical").gameObject, _graphical.bundle, _graphical.prefab2);
        // actionStar is also a ParamVO key; its functionValue1 converted to an int is the star
        // count.
        int _star = System.Convert.ToInt32(DataBase.GetData<ParamVO>(dog.petMotion.actionStar.ToString()).functionValue1);
        UIHelper.SetItemStars(_card.transform.FindChild("star"), _star, UIHelper.Enum_StarUseType.Dance);

        int _score = 0;
        Text _scoreTex = _card.transform.FindChild("score").GetComponent<Text>();
        // Without score data the score stays 0 and the text keeps the color from the prefab.
        if (data.battleScoreData != null)
        {
            Color _color, _outline;
            _score = ConvertDataMgr.GetActionScoreByType(data.battleScoreData, dog, out _color, out _outline);
            _scoreTex.color = _color;
        }
        _scoreTex.text = _score.ToString();

        GameObject _effect = _card.transform.FindChild("effect").gameObject;
        // The effect shows only when the group allows effects and the dog has a function type; its
        // label comes from the SpecialEffectVO keyed by the enum's number.
        bool _has_effect = data.isShowEffect && dog.funType != Enum_FunEffectType.None;
        UIHelper.SetActive(_has_effect, _effect);
        if (_has_effect)
        {
            SpecialEffectVO _effect_vo = DataBase.GetData<SpecialEffectVO>(((int)dog.funType).ToString());
            _effect.GetComponent<Text>().text = ConvertDataMgr.GetTextByID(_effect_vo.name9);
        }
        return _score;
    }
}
