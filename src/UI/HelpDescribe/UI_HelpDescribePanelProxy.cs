/*
 * Builds, once at construction, the two lists of example card groups that the help panel shows,
 * using the CombinationTipVO table. Each row's preinstallCard string is split into entries, each
 * holding a motion id and an effect type. Six battle dog slots are filled, passed through
 * CommonDataMgr.UpdateGroup and stripped of invalid cards, and the group is then classified. Rows
 * of type 1 go to GroupCardList and all other rows to SpecialEffectCardList, each list numbered
 * with its own running index. Every group shares one BattleScoreData.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;

public class UI_HelpDescribePanelProxy : ProxyBasic
{
    public List<CardGroupData> GroupCardList = new List<CardGroupData>();
    public List<CardGroupData> SpecialEffectCardList = new List<CardGroupData>();
    Dictionary<string , CombinationTipVO> combinationTipDic = new Dictionary<string, CombinationTipVO>();
    public BattleScoreData scoreData = new BattleScoreData();
    public UI_HelpDescribePanelProxy(string NAME) : base(NAME)
    {              
        // This single scoreData instance is assigned to every CardGroupData built below.
        scoreData.InitBasicData(null ,GameProxy.m_PlayerInfo.playervo.pet);
        
        combinationTipDic = DataBase.GetDataDictionary<CombinationTipVO>();
        // The table must be loaded before this call; list order follows the dictionary's
        // enumeration order.
        InitCardGroupList();
    }

    public override void OnCreate()
    {

    }

    public override void OnDispose()
    {

    }

    public List<CardGroupData> GetCurDescribeCardList(Enum_DescribeType _type)
    {
        // Any type other than GroupEffect, None included, gets the special effect list.
        if (_type == Enum_DescribeType.GroupEffect)
            return GroupCardList;
        return SpecialEffectCardList;
    }


    #region 开发函数

    void InitCardGroupList()
    {
        int _index1 = 0;
        int _index2 = 0;
        foreach (var _KV in combinationTipDic)
        {
            CardGroupData _groupData = new CardGroupData();
            _groupData.isShowEffect = false;
            _groupData.battleScoreData = scoreData;
            string[] _cardArray = _KV.Value.preinstallCard.StringToTArray<string>(';');
            List<DogBattleData> _dogList = new List<DogBattleData>();
            Enum_FunEffectType _effectType = Enum_FunEffectType.None;
            int _count = _cardArray.Length;
            // There are always six slots: with two entries, slots 0 and 1 get motions and slots 2
            // to 5 get a null motion.
            for (int i = 0; i < 6; i++)
            {
                PetMotionVO _petMotion = null;
                if (i < _count)
                {
                    int[] _pointArray = _cardArray[i].StringToTArray<int>(',');
                    // This is overwritten on each entry, so the effect type of the last parsed
                    // entry is applied to the whole group.
                    _effectType = (Enum_FunEffectType)_pointArray[1];
                    _petMotion = DataBase.GetData<PetMotionVO>(_pointArray[0].ToString());
                }
                _dogList.Add(ConvertDataMgr.InitOneBattleDog(true, _petMotion, CMD_Enum.BattlePet_mine.ToString(), 1, i));
            }
            _dogList = CommonDataMgr.UpdateGroup(_dogList);
            // Iterating backwards keeps removals from shifting the indices still to be visited;
            // only the kept dogs receive funType.
            for (int i = _dogList.Count - 1; i >= 0; i--)
            {
                if (_dogList[i].cardType == Enum_CardType.CT_INVALID)
                {
                    _dogList.Remove(_dogList[i]);
                    continue;
                }
                _dogList[i].funType = _effectType;
            }
            _groupData.dogDatas = _dogList;
            // The category comes from the first remaining dog: a three- or four-card same-colour
            // line gives Shunzi, invalid gives Null, and anything else gives Group.
            _groupData.groupType = (_dogList[0].groupType == Enum_CardType.CT_3_LINE_SAME_COLOR
                || _dogList[0].groupType == Enum_CardType.CT_4_LINE_SAME_COLOR
                ? Enum_GroupType.Shunzi : _dogList[0].groupType == Enum_CardType.CT_INVALID
                    ? Enum_GroupType.Null : Enum_GroupType.Group);
            _groupData.tips = ConvertDataMgr.GetTextByID(_KV.Value.desc);
            _groupData.funEffectType = _effectType;          
            // Indices count per list, so rows of types 1, 2, 1 get indices 0, 0, 1.
            if (_KV.Value.type == 1)
            {
                _groupData.index = _index1;
                GroupCardList.Add(_groupData);
                _index1++;
            }
            else
            {
                _groupData.index = _index2;
                SpecialEffectCardList.Add(_groupData);
                _index2++;
            }
        }
    }

    #endregion




}
