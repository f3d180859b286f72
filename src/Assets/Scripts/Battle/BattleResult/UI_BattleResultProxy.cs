/*
 * Carries the data of a finished battle to the result screens. UI_BattleResultProxy only offers a
 * static BackFromBattle that broadcasts the exit state as an event. BattleResultData is built from
 * both players' attributes and the result, then filled by InitResultDatas and InitResultScoreList.
 * InitResultDatas sorts the server's resource list into counters and two drop lists: dropDatas and
 * dropDatasNormal, the list the PVP screen flies on a win. InitResultScoreList builds the four
 * score rows for non-single battles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class UI_BattleResultProxy : ProxyBasic
    {

        #region 赋值

        public UI_BattleResultProxy(string NAME)
            : base(NAME)
        {

        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        #endregion

        /// <summary>
        /// 战斗完毕后返回相关Proxy
        /// </summary>
        /// <param name="_state">返回状态</param>
        /// <param name="is_to_next">跳转到下一波</param>
        public static void BackFromBattle(Enum_BackToState _state, bool is_to_next = false, bool is_need_guide_elite = false, bool is_guide_sweep = false)
        {
            // Sends BackFromBattle with the state and the three flags in this fixed order;
            // listeners read them by position, so the order must not change.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.BackFromBattle.ToString(), new object[] { _state, is_to_next, is_need_guide_elite, is_guide_sweep }));
        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
        }
    }

    /// <summary>
    /// 战斗结束数据
    /// </summary>
    public class BattleResultData
    {
        ///培养师练达等级是否上升
        public bool isUpLevel = false;
        ///战斗类型
        public Enum_BattleType battleType;
        public FightScore arenaScoreData;//勇者竞技场战斗胜负的积分变化

        ///左侧玩家属性数据
        public ResultPlayerItemData LeftPlayerData;
        /// <summary>
        /// Only the player's attributes feed LeftPlayerData, with the boolean flag true and a
        /// trailing 0; the battle type and result are stored as given.
        /// </summary>
        public BattleResultData(PetBasicAttribateData player_attr, PetBasicAttribateData enemy_attr, Battle_Result battle_result, Enum_BattleType battle_type)
        {
            battleType = battle_type;
            LeftPlayerData = new ResultPlayerItemData(player_attr.avatarIcon, player_attr.accountName, true, player_attr.isHasFamily, player_attr.familyIcon, player_attr.familyName, 0);
            BattleResult = battle_result;
        }
        ///战斗结果数据
        public Battle_Result BattleResult;

        public List<dropData> dropDatasNormal = new List<dropData>();
        public List<dropData> dropDatas = new List<dropData>();//胜利后掉落物

        public int medalNum;
        public int goldenCupNum;
        public int goldNum;
        public int diamondNum;
        public int playerLV;
        public int addEXP;
        public int gotCupNum;

        public int curGrade;
        public int totalMedalnum = 0;

        public BattleResultScoreData resultScoreData = new BattleResultScoreData();

        /// <summary>
        /// Clears both drop lists and sets playerLV before checking the input, so a null or empty
        /// list leaves them empty. The counters are only assigned when a matching entry appears and
        /// are not cleared first. Repeated entries of one type overwrite rather than add up. With
        /// is_seperate, coins, diamonds and plain items go to dropDatasNormal; without it, coins
        /// and diamonds only update their counters and plain items go to dropDatas. ShowItemPack
        /// entries always merge into dropDatas.
        /// </summary>
        public void InitResultDatas(List<Res> res_list, Player player_info, bool is_seperate = false)
        {
            dropDatasNormal.Clear();
            dropDatas.Clear();
            playerLV = player_info.lev;

            if (res_list == null || res_list.Count <= 0)
            {
                return;
            }

            List<dropData> _dropList = new List<dropData>();
            List<dropData> _dropDatasNormal = new List<dropData>();

            for (int i = 0; i < res_list.Count; i++)
            {
                ResVO _resVO = DataBase.GetData<ResVO>(res_list[i].id.ToString());
                if (_resVO.enumType == (int)Global.Enum_ResType.Coin)
                {
                    goldNum = res_list[i].amount;
                    if (is_seperate)
                    {
                        dropData _dropData = new dropData();
                        _dropData.InitValue(_resVO.id, res_list[i].amount, 1, 0, 0, false);
                        _dropDatasNormal.Add(_dropData);
                    }
                }
                else if (_resVO.enumType == (int)Global.Enum_ResType.Diamond)
                {
                    diamondNum = res_list[i].amount;
                    if (is_seperate)
                    {
                        dropData _dropData = new dropData();
                        _dropData.InitValue(_resVO.id, res_list[i].amount, 1, 0, 0, false);
                        _dropDatasNormal.Add(_dropData);
                    }
                }
                else if (_resVO.enumType == (int)Global.Enum_ResType.Exp)
                {
                    addEXP = res_list[i].amount;
                }
                else if (_resVO.enumType == (int)Global.Enum_ResType.GoldenCup)
                {
                    goldenCupNum = res_list[i].amount;
                }
                else if (_resVO.enumType == (int)Global.Enum_ResType.Medal)
                {
                    medalNum = res_list[i].amount;
                }
                else if (_resVO.enumType == (int)Global.Enum_ResType.ShowItemPack)
                {
                    _dropList = isContains(_dropList, res_list[i]);
                }
                else if (_resVO.enumType == (int)Global.Enum_ResType.RandomPack)
                {
                    // A RandomPack contributes only its nested drops, which follow the same rules.
                    // A medal inside the pack overwrites medalNum, and a pack with no drops is
                    // skipped.
                    List<Res> _drops = res_list[i].drops;
                    if (_drops == null || _drops.Count <= 0)
                    {
                        continue;
                    }

                    for (int j = 0; j < _drops.Count; j++)
                    {
                        ResVO _itemVO = DataBase.GetData<ResVO>(_drops[j].id.ToString());
                        if (_itemVO.enumType == (int)Global.Enum_ResType.ShowItemPack)
                        {
                            _dropList = isContains(_dropList, _drops[j]);
                        }
                        else if (_itemVO.enumType == (int)Global.Enum_ResType.Medal)
                        {
                            medalNum = _drops[j].amount;
                        }
                        else
                        {
                            dropData _dropData = new dropData();
                            _dropData.InitValue(_drops[j].id.ToString(), _drops[j].amount, 1, 0, 0, false);

                            if (is_seperate)
                            {
                                dropData __dropData = new dropData();
                                __dropData.InitValue(_drops[j].id.ToString(), _drops[j].amount, 1, 0, 0, false);
                                _dropDatasNormal.Add(__dropData);
                            }
                            else
                            {
                                _dropList.Add(_dropData);
                            }
                        }
                    }

                }
                else
                {
                    dropData _dropData = new dropData();
                    _dropData.InitValue(res_list[i].id.ToString(), res_list[i].amount, 1, 0, 0, false);

                    if (is_seperate)
                    {
                        dropData __dropData = new dropData();
                        __dropData.InitValue(_resVO.id, res_list[i].amount, 1, 0, 0, false);
                        _dropDatasNormal.Add(__dropData);
                    }
                    else
                    {
                        _dropList.Add(_dropData);
                    }
                }
            }
            // Both fields get new lists rather than being refilled, so a reference to either list
            // taken before this call keeps the cleared old list.
            dropDatas = _dropList;
            dropDatasNormal = _dropDatasNormal;
        }

        /// <summary>
        /// Merges an action drop into the list. The new entry's amount is added to every Action
        /// drop with the same actionStar or the same item id. If none matches, the new entry is
        /// appended. For example, an existing star-3 action with amount 1 plus a new star-3 action
        /// with amount 2 leaves one entry with amount 3. The same list is returned, after being
        /// changed in place.
        /// </summary>
        List<dropData> isContains(List<dropData> drops, Res _res)
        {
            dropData _data = new dropData();
            _data.InitValue(_res.id.ToString(), _res.amount, 1, 0, 0, false);
            PetMotionVO _motion = DataBase.GetData<PetMotionVO>(_data.dropItemID.ToString());

            bool is_added = false;
            for (int i = 0; i < drops.Count; i++)
            {
                if (drops[i].dropType == Enum_DropType.Action)
                {
                    PetMotionVO _current_motion = DataBase.GetData<PetMotionVO>(drops[i].dropItemID.ToString());
                    if (_current_motion.actionStar == _motion.actionStar || drops[i].dropItemID == _data.dropItemID)
                    {
                        is_added = true;
                        drops[i].amount += _data.amount;
                    }
                }
            }

            if (!is_added)
            {
                drops.Add(_data);
            }
            return drops;
        }

        /// <summary>
        /// Single battles keep the previous resultScoreData untouched. Other types get a new set of
        /// rows in the order total, basic, remainder and equip, each pairing a part with its side's
        /// total. The remainder is the total minus equip and basic. With total 1000, basic 600 and
        /// equip 300, the remainder row shows 100.
        /// </summary>
        public void InitResultScoreList(FightScore _self, FightScore _oppo)
        {
            if (battleType == Enum_BattleType.Single)
            {
                return;
            }

            resultScoreData = new BattleResultScoreData();
            List<BattleResultScoreItemData> _scoreList = new List<BattleResultScoreItemData>();

            BattleResultScoreItemData _petScoreData = new BattleResultScoreItemData(_self.basic, _self.total, _oppo.basic, _oppo.total, ConvertDataMgr.GetTextByID("1315"));
            BattleResultScoreItemData _orlScoreData = new BattleResultScoreItemData(_self.total - _self.equip - _self.basic, _self.total, _oppo.total - _oppo.basic - _oppo.equip, _oppo.total, ConvertDataMgr.GetTextByID("1316"));
            BattleResultScoreItemData _equScoreData = new BattleResultScoreItemData(_self.equip, _self.total, _oppo.equip, _oppo.total, ConvertDataMgr.GetTextByID("1317"));
            BattleResultScoreItemData _totScoreData = new BattleResultScoreItemData(_self.total, _self.total, _oppo.total, _oppo.total, ConvertDataMgr.GetTextByID("1318"));
            _scoreList.Add(_totScoreData);
            _scoreList.Add(_petScoreData);
            _scoreList.Add(_orlScoreData);
            _scoreList.Add(_equScoreData);
            resultScoreData.scoreList.AddRange(_scoreList);
        }
    }

}
