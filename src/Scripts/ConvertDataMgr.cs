/*
 * Turns config tables read through DataBase, and proto messages from the server, into client-side
 * view data: action (skin) items, stage targets, drop and box-reward lists, battle score colours,
 * localized text and player profile defaults. Most methods look up a VO by an id converted to a
 * string. They then pick one entry out of a '|'-separated field, using a 1-based star or quality
 * value read from a ParamVO as the index. All localized text goes through the private
 * VeryfyLanguage, which GetTextByID and CheckIsContainN wrap, and many other helpers call
 * GetTextByID for their labels. Results depend on GameConfig.LANGUAGE_SETTING for text, and
 * JudgeMoney also reads the player's balances from GameProxy.
 */
using proto;
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;





namespace melbeVo
{
    /// <summary>
    /// Every member besides the empty constructor is static, so callers use the class name directly
    /// and never need an instance.
    /// </summary>
    public class ConvertDataMgr
    {
        public ConvertDataMgr()
        {
        }

       

        
        #region 各个数据格式的转换

        /// <summary>
        /// Linear scan that returns the first entry whose stageID equals _id. It returns null when
        /// nothing matches or the list is empty.
        /// </summary>
        public static StageItemData GetStageItemByID(int _id, List<StageItemData> stage_item_datas)
        {
            for (int i = 0; i < stage_item_datas.Count; i++)
            {
                if (stage_item_datas[i].stageID == _id)
                {
                    return stage_item_datas[i];
                }
            }
            return null;
        }

      

        /// <summary>
        /// Reads the PetMotionLevelVO row keyed by action_level and splits its tagScore on '|'.
        /// star_num is treated as 1-based, so tagScore "10|20|30" with star_num 2 yields 20. A
        /// star_num outside 1..count throws IndexOutOfRangeException.
        /// </summary>
        public static int GetPetTagScore(int star_num, int action_level)
        {
            var levelData = DataBase.GetData<PetMotionLevelVO>(action_level.ToString());
            var scores = UIHelper.StringToTArray<int>(levelData.tagScore, '|');

            int score = scores[star_num - 1];

            return score;
        }

        /// <summary>
        /// 获得某个等级增加的标签分数 value为真则获取升级到下一级的增加数
        /// </summary>
        public static int GetPetTagDeltaScore(int star_num, PetMotionVO pet, int action_level = 1, bool is_front_level = false)
        {
            // With is_front_level false the result is the gain to the next level: at level 3 of a
            // max 5, with scores 30 at level 3 and 45 at level 4, delta is 15. With is_front_level
            // true it is the gain from the previous level instead.
            int delta = 0;
            int cur_score = GetPetTagScore(star_num, action_level);
            if (is_front_level)
            {
                // Level 1 has no previous row, so the lookup of level 0 is skipped and the gain is
                // 0.
                if (action_level <= 1)
                {
                    delta = 0;
                }
                else
                {
                    int last_level_score = ConvertDataMgr.GetPetTagScore(star_num, action_level - 1);
                    delta = cur_score - last_level_score;
                }
            }
            else
            {
                // At or above pet.maxLevel there is no next level, so no row beyond the maximum is
                // read and the gain is 0.
                if (action_level >= pet.maxLevel)
                {
                    delta = 0;
                }
                else
                {
                    int next_level_score = ConvertDataMgr.GetPetTagScore(star_num, action_level + 1); ;
                    delta = next_level_score - cur_score;
                }
            }




            return delta;
        }

        /// <summary>
        /// Chip cost to upgrade from action_level. The row's pointUp list is indexed by the star
        /// type, which is functionValue1 of the ParamVO keyed by the motion's actionStar, taken
        /// 1-based. For example, pointUp "10|20|40" with type 2 gives 20.
        /// </summary>
        public static int GetPointUp(int action_level, PetMotionVO pet_motion)
        {
            var levelData = DataBase.GetData<PetMotionLevelVO>(action_level.ToString());
            var pointUps = UIHelper.StringToTArray<int>(levelData.pointUp, '|');
            var param = DataBase.GetData<ParamVO>(pet_motion.actionStar.ToString());
            var type = Convert.ToInt32(param.functionValue1);

            // Guards only the indexing. An empty pointUp field yields 0 rather than an
            // out-of-range read.
            if (pointUps == null || pointUps.Length == 0)
            {
                return 0;
            }
            int pointUp = pointUps[type - 1];
            return pointUp;
        }

        /// <summary>
        /// Same lookup as GetPointUp, but reads the gold cost column upPuyGold. An empty array
        /// gives 0, and type must lie within 1..count.
        /// </summary>
        public static int GetUpGold(int action_level, PetMotionVO pet_motion)
        {
            var levelData = DataBase.GetData<PetMotionLevelVO>(action_level.ToString());
            var upGoldArray = UIHelper.StringToTArray<int>(levelData.upPuyGold, '|');
            var param = DataBase.GetData<ParamVO>(pet_motion.actionStar.ToString());
            var type = Convert.ToInt32(param.functionValue1);

            int upGold = upGoldArray.Length == 0?0:upGoldArray[type - 1];
            return upGold;
        }

        /// <summary>
        /// Compares the motion's string id with _id's decimal string, so id 7 matches the string
        /// "7". It returns the first match, or null when there is none.
        /// </summary>
        public static ActionItemData GetActionByID(int _id, List<ActionItemData> _actions)
        {
            for (int i = 0; i < _actions.Count; i++)
            {
                if (_actions[i].petMotion.id == _id.ToString())
                {
                    return _actions[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The ParamVO keyed by the motion's type4 holds a string that is split on 'x'. The text
        /// after the first 'x' is read as hexadecimal, so "0x1A" would give 26 and the Enum_Card
        /// member with that value. The string must contain at least one 'x', or value[1] throws.
        /// </summary>
        public static Enum_Card SwapeCard(PetMotionVO pet)
        {
            if (pet == null) return Enum_Card.None;
            Enum_Card cardType = Enum_Card.None;
            var param = DataBase.GetData<ParamVO>(pet.type4.ToString());
            var value = param.functionValue.Split('x');
            // The boxed enum is unboxed to int and cast back so the result is typed as Enum_Card.
            object type = ConvertDataMgr.HexStringToEnumValue(typeof(Enum_Card), value[1]);
            cardType = (Enum_Card)((int)type);

            return cardType;
        }

        /// <summary>
        /// Parses the hex text into a short, maps that value to the member's name, then parses the
        /// name back into a boxed enum of protocolType. A value with no matching member makes
        /// Enum.GetName return null, and Enum.Parse then throws. Hex above 7FFF overflows short and
        /// also throws.
        /// </summary>
        public static object HexStringToEnumValue(Type protocolType, string hexString)
        {
            var value = short.Parse(hexString, System.Globalization.NumberStyles.AllowHexSpecifier);
            var name = Enum.GetName(protocolType, value);
            var result = Enum.Parse(protocolType, name);
            return result;
        }

        /// <summary>
        /// 根据标签ID返回标签分 。其中有一些标签分的计算是动态的。如度量单位标签
        /// </summary>
        /// <param name="pet_attr">宠物属性数据</param>
        /// <param name="tag_type">标签类型 如霸气威武</param>
        /// <param name="tag_id">标签ID 如 106</param>
        /// <returns></returns>
        public static int GetAttrScoreByPet(proto.Pet pet_attr, Enum_TagType tag_type, out int tag_id)
        {
            // tag_id stays 0 for None and unknown tags. Each known tag maps to a fixed id from 101
            // to 106 and to the fight_attr entry at positions 0 to 5; for example, QinHe gives
            // tag_id 106 and list[5].total. Only an empty list is guarded, so a list shorter than
            // six entries throws for the later tags.
            tag_id = 0;
            if (pet_attr.fight_attr.list.Count == 0) return 0;
            switch (tag_type)
            {
                case Enum_TagType.BaQi:
                    tag_id = 101;
                    return pet_attr.fight_attr.list[0].total;
                case Enum_TagType.XuanKu:
                    tag_id = 102;
                    return pet_attr.fight_attr.list[1].total;
                case Enum_TagType.JiZhi:
                    tag_id = 103;
                    return pet_attr.fight_attr.list[2].total;
                case Enum_TagType.WanPi:
                    tag_id = 104;
                    return pet_attr.fight_attr.list[3].total;
                case Enum_TagType.DaiMeng:
                    tag_id = 105;
                    return pet_attr.fight_attr.list[4].total;
                case Enum_TagType.QinHe:
                    tag_id = 106;
                    return pet_attr.fight_attr.list[5].total;
                case Enum_TagType.None:
                    return 0;
                default:
                    return 0;
            }


        }

        /// <summary>
        /// 翻译本地不需要通过后台发送数据库的枚举类型使用Enum_languageVO
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public static string VeryfyLocalLanguage(string _id)
        {
            // Unlike VeryfyLanguage, this does not check HasData first; it reads the
            // LocalLanguageVO row directly and returns the column for the current language
            // setting.
            var data = DataBase.GetData<LocalLanguageVO>(_id);
            string language = string.Empty;
            switch (GameConfig.LANGUAGE_SETTING)
            {

                case Enum_Language.SimplifiedChinese:
                    language = data.SimplifiedChinese;
                    break;
                case Enum_Language.English:
                    language = data.English;
                    break;
                case Enum_Language.French:
                    language = data.French;
                    break;
                case Enum_Language.Arabic:
                    language = data.Arabic;
                    break;
                case Enum_Language.German:
                    language = data.German;
                    break;
                
                case Enum_Language.Italian:
                    language = data.Italian;
                    break;
                case Enum_Language.Japanese:
                    language = data.Japanese;
                    break;
                
                case Enum_Language.Korean:
                    language = data.Korean;
                    break;
                case Enum_Language.Portuguese:
                    language = data.Portuguese;
                    break;
                
                case Enum_Language.Russian:
                    language = data.Russian;
                    break;
                case Enum_Language.Spanish:
                    language = data.Spanish;
                    break;
                case Enum_Language.TraditionalChinese:
                    language = data.TraditionalChinese;
                    break;
                case Enum_Language.Turkish:
                    language = data.Turkish;
                    break;
                // Languages without their own case fall back to the SimplifiedChinese column.
                default:
                    language = data.SimplifiedChinese;
                    break;
            }
            return language;
        }

        /// <summary>
        /// 翻译可以通过后台发送数据库的枚举类型使用Enum_languageVO
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        private static string VeryfyLanguage(string _id)
        {
            // HasData is checked first, so a missing id logs the id and an error and returns an
            // empty string instead of calling GetData. Every GetTextByID caller therefore gets ""
            // for unknown text ids.
            var data = DataBase.HasData<LanguageVO>(_id) ? DataBase.GetData<LanguageVO>(_id) : null;
            if (data == null)
            {
                DebugTool.LogGreen("_id : " + _id);
                DebugTool.LogError("Read LanguageVO Error!");
                return string.Empty;
            }
            string language = string.Empty;
            switch (GameConfig.LANGUAGE_SETTING)
            {

                case Enum_Language.SimplifiedChinese:
                    language = data.SimplifiedChinese;
                    break;
                case Enum_Language.English:
                    language = data.English;
                    break;
                case Enum_Language.French:
                    language = data.French;
                    break;
                case Enum_Language.Arabic:
                    language = data.Arabic;
                    break;
                case Enum_Language.German:
                    language = data.German;
                    break;
               
                case Enum_Language.Italian:
                    language = data.Italian;
                    break;
                case Enum_Language.Japanese:
                    language = data.Japanese;
                    break;
             
                case Enum_Language.Korean:
                    language = data.Korean;
                    break;
                case Enum_Language.Portuguese:
                    language = data.Portuguese;
                    break;
                
                case Enum_Language.Russian:
                    language = data.Russian;
                    break;
                case Enum_Language.Spanish:
                    language = data.Spanish;
                    break;
                case Enum_Language.TraditionalChinese:
                    language = data.TraditionalChinese;
                    break;
                case Enum_Language.Turkish:
                    language = data.Turkish;
                    break;
                default:
                    language = data.SimplifiedChinese;
                    break;
            }
            return language;
        }

        /// <summary>
        /// Splits the translated text on '|' into separate strings; for example, "A|B" gives
        /// ["A","B"].
        /// </summary>
        public static string[] CheckIsContainN(string _id)
        {
            var language = VeryfyLanguage(_id);
            var strings = UIHelper.StringToTArray<string>(language, '|');
            return strings;
        }
		        
		/// <summary>
		/// Converts '|' to line breaks and then fills '*' placeholders. Because '|' is converted
		/// first, '|' inside replace_content is kept as is.
		/// </summary>
		public static string GetTextByID(string _id, string replace_content = "")
        {
            var language = VeryfyLanguage(_id);
            if (language.Contains("|"))
            {
                language = language.Replace("|", "\n");
            }
            if (language.Contains("*"))
            {                
                //必须拆成数组放到替换...

                var s_array = language.Split('*');
                // Two or more '*' give more than two pieces. replace_content is then split on ','
                // and interleaved with the pieces: "Get * gold and * gems" with "5,3" becomes "Get
                // 5 gold and 3 gems". Placeholders beyond the number of values become empty.
                if (s_array.Length > 2)
                {
                    var r_array = UIHelper.StringToTArray<string>(replace_content, ',');
                    language = string.Empty;
                    for(int i = 0;i< s_array.Length ;i++)
                    {
                        language += s_array[i];
                        if (i < r_array.Length)
                        {
                            language += r_array[i];
                        }
                    }
                }
                else
                {
                    // With exactly one '*', the whole replace_content replaces it, commas
                    // included.
                    language = language.Replace("*", replace_content);
                }               
            }
            return language;
        }
                
        #endregion
        /// <summary>
        /// Builds a '|'-joined chain of command names, starting with Home, that leads back to the
        /// given screen. For example, StageSelect gives Home, Stage and StageSelect names in that
        /// order. GetTip returns only its own name. Battle, Cloth and unlisted states return null.
        /// </summary>
        public static string GetArgsByBackState(Enum_BackToState back_state)
        {
            switch (back_state)
            {
                case Enum_BackToState.Home:
                    return HomeCommand.NAME;
                  
                case Enum_BackToState.Action:
                    return HomeCommand.NAME + "|" + UI_ActionCommand.NAME;
                 
                case Enum_BackToState.Stage:
                    return HomeCommand.NAME + "|" + StageCommand.NAME;
                   
                case Enum_BackToState.StageSelect:
                    return HomeCommand.NAME + "|" + StageCommand.NAME + "|" + UI_StageSelectCommand.NAME;
                  
                case Enum_BackToState.Battle:
                    return null;
                case Enum_BackToState.Cloth:
                    return null;
                case Enum_BackToState.Match:
                    return HomeCommand.NAME + "|" +UI_MatchCommand.NAME;
                case Enum_BackToState.ChallengePVP:
                    return HomeCommand.NAME + "|" + UI_PVPChallengeCommand.NAME;
                case Enum_BackToState.GetTip:
                    return UI_GetTipCommand.NAME;
                
                case Enum_BackToState.Trainer:
                    return HomeCommand.NAME + "|" + TrainerCommand.NAME;
                   
                default:
                    return null;
                   
            }
        }

        #region Action数据方面的转换

        /// <summary>
        /// 初始化皮肤数据
        /// </summary>
        /// <param name="pet"></param>
        /// <returns></returns>
       
        public static ActionItemData InitOneActionData(PetMotionVO pet, int[] init_res_ids, out int index, out bool is_contains)
        {
            // ActionItemData links the table row to ownership state. UIHelper.IsContains reports
            // through index and is_contains where the motion's numeric id appears in init_res_ids.
            ActionItemData actionData = new ActionItemData();
            actionData.petMotion = pet;
            is_contains = UIHelper.IsContains(init_res_ids,Convert.ToInt32(actionData.petMotion.id),out index);
            // Owned items keep whatever curLevel and chipCount the new object has, leaving them
            // for the caller to fill. Unowned items are reset to level 1 with no chips.
            if (is_contains)
            {
                actionData.isGet = true;
            }
            else
            {
                actionData.isGet = false;
                actionData.curLevel = 1;
                actionData.chipCount = 0;
            }
            // type4's string form is parsed into Enum_Graphical, and starNum is functionValue1 of
            // the ParamVO keyed by actionStar. InitOneActionInBattleReady derives both fields the
            // same way.
            actionData.graphicalType = (Enum_Graphical)Enum.Parse(typeof(Enum_Graphical), actionData.petMotion.type4.ToString());
            actionData.starNum = Convert.ToInt32(DataBase.GetData<ParamVO>(actionData.petMotion.actionStar.ToString()).functionValue1);
            return actionData;
        }

        /// <summary>
        /// Builds an owned item straight from a motion id, for example for a battle line-up. Id 0
        /// returns null. Levels below 1 are raised to 1, so _lv 0 gives 1 and _lv 7 stays 7.
        /// </summary>
        public static ActionItemData InitOneActionInBattleReady(uint action_id, int _amount, int _lv)
        {
            if (action_id == 0)
            {
                return null;
            }
            PetMotionVO pet = DataBase.GetData<PetMotionVO>(action_id.ToString());
            ActionItemData actionData = new ActionItemData();
            actionData.isGet = true;
            actionData.petMotion = pet;
            actionData.chipCount = _amount;            
            actionData.curLevel = _lv <= 1? 1 : _lv;            
            actionData.graphicalType = (Enum_Graphical)Enum.Parse(typeof(Enum_Graphical), actionData.petMotion.type4.ToString());
            actionData.starNum = Convert.ToInt32(DataBase.GetData<ParamVO>(actionData.petMotion.actionStar.ToString()).functionValue1);

            return actionData;
        }

        /// <summary>
        /// True only when the item is below maxLevel, has at least the chips listed for its star
        /// type in the current level's pointUp, and gold covers the matching upPuyGold entry. For
        /// example, at level 3 with type 2, pointUp "10|20|40" and upPuyGold "100|200|400", it
        /// needs 20 chips and 200 gold.
        /// </summary>
        public static bool IsActionCanUpdate(ActionItemData _data, int gold)
        {
            if (_data.curLevel < _data.petMotion.maxLevel)
            {
                var petMotionLevelVO = DataBase.GetData<PetMotionLevelVO>(_data.curLevel.ToString());
                var pointUps = UIHelper.StringToTArray<int>(petMotionLevelVO.pointUp, '|');
                var pointUpGold = UIHelper.StringToTArray<int>(petMotionLevelVO.upPuyGold, '|');
                var param = DataBase.GetData<ParamVO>(_data.petMotion.actionStar.ToString());
                var type = Convert.ToInt32(param.functionValue1);
                if (_data.chipCount >= pointUps[type - 1] && pointUpGold[type - 1] <= gold)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Counts one item into its star bucket: totalCardNum always grows, while gotCardNum, the
        /// owned count and the level sum grow only for owned items. The caller passes its running
        /// totals in and receives the updated values through the out parameters.
        /// </summary>
        private static ActionStarData GetStarData(int star, ActionItemData _action_data, ActionStarData _star_data, int _cur_total_got, int _total_got_lv, out int total_got_lv , out int total_got)
        {
            _star_data.starNum = star;
            total_got_lv = _total_got_lv;
            total_got = _cur_total_got;
            _star_data.totalCardNum++;
            if (_action_data.isGet)
            {
                _star_data.gotCardNum++;
                total_got++;
                total_got_lv += _action_data.curLevel;
            }
            return _star_data;         
        }

        /// <summary>
        /// 处理服务器下发数据
        /// </summary>
        /// <param name="actions">背包中的数据</param>
        /// <param name="info">类型</param>
        /// <returns></returns>
        public static ActionTypeData GetPetActionData(List<ActionItemData> actions,  UI_PetInfoProxy.PetInfo info)
        {
            // Filters the actions by petMotion.type1 equal to info.ID and tallies them into five
            // star buckets. An action whose actionStar matches none of the bucket values is still
            // listed but adds nothing to the counts or the level sum.
            List<ActionItemData> m_list = new List<ActionItemData>();
            int num_total_lv = 0;
            int getNum = 0;
            ActionTypeData _data = null;
            List<ActionStarData> _star_datas = new List<ActionStarData>();
            //初始化五星相关的数据
            for (int i = 261; i < 266; i++)
            {
                _star_datas.Add(new ActionStarData(i));
            }
            for (int i = 0; i < actions.Count; ++i)
            {
                if (actions[i].petMotion.type1 == info.ID)
                {
                    m_list.Add(actions[i]);
                    for(int m = 0; m < _star_datas.Count; m++)
                    {
                        if (actions[i].petMotion.actionStar == _star_datas[m].starNum)
                        {
                            // The same accumulators are both passed in and written out, and the
                            // returned bucket is stored back into its slot. For example, owned
                            // items at levels 3 and 5 leave getNum at 2 and num_total_lv at 8.
                            _star_datas[m] = GetStarData(_star_datas[m].starNum, actions[i], _star_datas[m], getNum, num_total_lv, out num_total_lv, out getNum);
                        }
                    }
                }                
            }
            // ActionTypeData receives the filtered list and owned count here. InitNum then
            // receives the per-star buckets and the summed levels of owned items.
            _data = new ActionTypeData(info.State, m_list, getNum);
            _data.petID = info.ID;
            _data.pet = info.PetData;
            _data.petName = info.Name;
            _data.InitNum(_star_datas, num_total_lv);
            return _data;
        }

        /// <summary>
        /// 根据通关后的地块注册的通关标签和通关方式初始化这个方式要达到的通关要求
        /// 对于每一种类型的地块，如主线一number，有不同的类型的地块，通过dungeontype来区分
        /// </summary>
        /// <param name="tag_array"></param>
        /// <param name="battle_type"></param>
        /// <param name="tag_score_array"></param>
        /// <param name="total_score"></param>
        /// <param name="enter_type"></param>
        /// <param name="graphical_target"></param>
        /// <returns></returns>
        public static List<StageTargetData> createTotalTarget(int[] tag_array, Enum_BattleType battle_type, int[] tag_score_array, int total_score, Enum_TargetEnterType enter_type, string graphical_target)
        {
            // Builds the list of stage goals for a battle type. DoublePVE gets a boss goal, then
            // tag goals, then graphical goals. DoublePVP gets a boss goal and a gold-cup goal.
            // Single gets a total-score goal carrying total_score, then tag goals. The list is
            // then padded to at least three entries.
            List<StageTargetData> target_datas = new List<StageTargetData>();
            if (battle_type == Enum_BattleType.DoublePVE)
            {
                Enum_TargetType type_boss = Enum_TargetType.Boss;
                StageTargetData boss = new StageTargetData(GetTextByID("140"), string.Empty, type_boss, enter_type, battle_type);
                target_datas.Add(boss);
                if (tag_array != null && tag_array.Length > 0)
                {
                    List<StageTargetData> tag_targets = GetTagTargetDatas(tag_array, tag_score_array, enter_type, battle_type);
                    target_datas.AddRange(tag_targets);
                }
                if (!string.IsNullOrEmpty(graphical_target))
                {
                        // graphical_target is ';'-separated pairs of comma-separated ints. In
                        // "3,5;4,2", the second number of each pair becomes the displayed value
                        // and the first is passed as the last constructor argument. Empty
                        // segments, such as after a trailing ';', are skipped.
                        var graphicalItems = UIHelper.StringToTArray<string>(graphical_target, ';');
                        for (int i = 0; i < graphicalItems.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(graphicalItems[i]))
                            {
                                int[] g_data = UIHelper.StringToTArray<int>(graphicalItems[i], ',');
                                var graphical = new StageTargetData(string.Empty, g_data[1].ToString(), Enum_TargetType.Graphical, enter_type, battle_type, g_data[0]);
                                target_datas.Add(graphical);
                            }
                        }
                }
            }
            else if (battle_type == Enum_BattleType.DoublePVP)
            {
                Enum_TargetType type_boss = Enum_TargetType.Boss;
                StageTargetData boss = new StageTargetData(GetTextByID("140"), string.Empty, type_boss, enter_type, battle_type);
                target_datas.Add(boss);
                //金杯AI
                Enum_TargetType cup_enum = Enum_TargetType.GoldCup;
                StageTargetData cup = new StageTargetData(GetTextByID("143"), string.Empty, cup_enum, enter_type, battle_type);
                target_datas.Add(cup);
            }
            else if (battle_type == Enum_BattleType.Single)
            {
                Enum_TargetType type_boss = Enum_TargetType.TotalScore;
                StageTargetData boss = new StageTargetData(GetTextByID("142"), total_score.ToString(), type_boss, enter_type, battle_type);
                target_datas.Add(boss);
                if (tag_array != null && tag_array.Length > 0)
                {
                    List<StageTargetData> tag_targets = GetTagTargetDatas(tag_array, tag_score_array, enter_type, battle_type);
                    target_datas.AddRange(tag_targets);
                }
            }
            // Padding with locked placeholders: DoublePVP has two entries, so one Lock goal is
            // added. Lists of three or more are left unchanged, and any other battle type gets
            // three Lock goals.
            int extraNum = 3 - target_datas.Count;
            if (extraNum > 0)
            {
                for (int i = 0; i < extraNum; i++)
                {
                    StageTargetData extra = new StageTargetData(GetTextByID("144"), "？？？", Enum_TargetType.Lock, enter_type, battle_type);
                    target_datas.Add(extra);
                }
            }
            return target_datas;
        }

       

        /// <summary>
        /// Returns null for a null or empty tag_array. The array is read up to its first 0, so
        /// [101,103,0,104] yields two targets and 104 is ignored. Each label is the translated
        /// ResVO name. tag_score_array must have an entry for every tag read, except under
        /// DoublePVP, where the value is always "0".
        /// </summary>
        public static List<StageTargetData> GetTagTargetDatas(int[] tag_array, int[] tag_score_array, Enum_TargetEnterType enter_type, Enum_BattleType battle_type)
        {
            List<StageTargetData> tag_targets = new List<StageTargetData>();
            if (tag_array == null || tag_array.Length == 0)
            {
                return null;
            }
            for (int i = 0; i < tag_array.Length; i++)
            {
                if (tag_array[i] == 0)
                {
                    break;
                }
                var resVo = DataBase.GetData<ResVO>(tag_array[i].ToString());
                StageTargetData resTarget;
                if (battle_type == Enum_BattleType.DoublePVP)
                {
                    resTarget = new StageTargetData(GetTextByID(resVo.name.ToString()), "0", Enum_TargetType.Tag, enter_type, battle_type, tag_array[i]);
                }
                else
                {
                    resTarget = new StageTargetData(GetTextByID(resVo.name.ToString()), tag_score_array[i].ToString(), Enum_TargetType.Tag, enter_type, battle_type, tag_array[i]);
                }

                tag_targets.Add(resTarget);
            }
            return tag_targets;
        }
        #endregion

        /// <summary>
        /// 根据装备列表返回左右耳朵装备数组
        /// </summary>
        /// <param name="equip_slot_list"></param>
        /// <returns></returns>
        public static uint[] GetClothIDs(List<proto.Pet.EquipSlot> equip_slot_list)
        {
            // Collects the equipment ids from the slots in order, skipping null slots, slots
            // without equipment and id 0. It returns null for a null or empty list, and an empty
            // array when no slot holds equipment.
            if (equip_slot_list == null || equip_slot_list.Count == 0) return null;
            List<uint> re_clothids = new List<uint>();
            for (int i = 0; i < equip_slot_list.Count; i++)
            {
                if (equip_slot_list[i] != null && equip_slot_list[i].equip != null && equip_slot_list[i].equip.id != 0)
                {
                    re_clothids.Add(equip_slot_list[i].equip.id);
                }              
            }
            return re_clothids.ToArray();
        }

        public static string GetClothID(List<proto.Pet.EquipSlot> lists)
        {
            string id_string = string.Empty;
            if (lists == null || lists.Count == 0)
            {
                id_string = string.Empty;
            }
            // GetClothIDs returns null for null or empty input, so the check below covers that
            // case as well as lists without any equipment.
            var ids = GetClothIDs(lists);
            if (ids == null || ids.Length == 0)
            {
                return string.Empty;
            }
            // Joins the ids with commas and no trailing separator; for example, [11,42] gives
            // "11,42".
            for (int i = 0; i < ids.Length; i++)
            {
                id_string += ids[i].ToString();
                if (i < ids.Length - 1)
                {
                    id_string += ",";
                }
            }
            return id_string;
        }

        /// <summary>
        /// Each id becomes an owned item with one chip at level 1. Id 0 produces a null entry,
        /// because InitOneActionInBattleReady returns null for it.
        /// </summary>
        public static List<ActionItemData> GetSelectMotion(List<uint> pet_motion_list)
        {
            List<ActionItemData> temp = new List<ActionItemData>();
            for (int i = 0; i < pet_motion_list.Count; i++)
            {
                ActionItemData _a = InitOneActionInBattleReady(pet_motion_list[i], 1, 1);
                temp.Add(_a);
            }
            return temp;
        }

        /// <summary>
        /// Parses a comma-separated id list. Items are built at level 1, then set to 25 unless
        /// is_reset_lv asks for level 1; for example, "5,9" gives two level-25 items by default.
        /// </summary>
        public static List<ActionItemData> GetSelectMotionByPool(string action_pool, bool is_reset_lv = false)
        {
            var ids = UIHelper.StringToTArray<int>(action_pool, ',');
            List<ActionItemData> valueId = new List<ActionItemData>();

            for (int i = 0; i < ids.Length; i++)
            {
                ActionItemData item = null;
                item = ConvertDataMgr.InitOneActionInBattleReady((uint)ids[i], 1, 1);

                if (is_reset_lv)
                {
                    item.curLevel = 1;
                }
                else
                {
                    item.curLevel = 25;
                }
                valueId.Add(item);
            }
            return valueId;
        }

        /// <summary>
        /// Reads functionValue, not functionValue1 (which the star lookups use), from the ParamVO
        /// keyed by the item's actionStar, and returns it as the level.
        /// </summary>
        public static int InitActionLevelByQuality( ActionItemData data)
        {
            var lv = Convert.ToInt32(DataBase.GetData<ParamVO>(data.petMotion.actionStar.ToString()).functionValue);
            return lv;
        }

        /// <summary>
        /// Flattens the rewards with Res2DropData, merging cards by pet and star. Non-action drops
        /// go to drops_box_datas unchanged. Action drops are grouped into one BoxRewardData per
        /// distinct PetMotionVO.type1, in order of first appearance. For example, drops A (type1
        /// 7), B (type1 9) and C (type1 7) give group 7 with [A,C] and group 9 with [B].
        /// </summary>
        public static List<BoxRewardData> GetBoxRewardDatas(List<proto.Res> res_list, proto.Player player_info, out List<dropData> drops_box_datas)
        {
            drops_box_datas = new List<dropData>();
            List<BoxRewardData> all_1_reward_ids = new List<BoxRewardData>();

            List<dropData> reward_list = Res2DropData(res_list, true);

            List<int> action_ids = new List<int>();
            for (int i = 0; i < reward_list.Count; i++)
            {
                var data = DataBase.GetData<PetMotionVO>(reward_list[i].dropItemID.ToString());
                if (reward_list[i].dropType != Enum_DropType.Action)
                {
                    //非皮肤类型
                    drops_box_datas.Add(reward_list[i]);
                }
                else
                {
                    bool is_contains = false;
                    // Records each pet type only once, so the second pass below builds exactly one
                    // group per type.
                    for (int m = 0; m < action_ids.Count; m++)
                    {
                        if (data.type1 == action_ids[m])
                        {
                            is_contains = true;
                        }
                    }
                    if (!is_contains)
                    {
                        action_ids.Add(data.type1);
                    }
                }
            }
            for (int i = 0; i < action_ids.Count; i++)
            {
                List<dropData> drops = new List<dropData>();
                for (int m = 0; m < reward_list.Count; m++)
                {
                    var data = DataBase.GetData<PetMotionVO>(reward_list[m].dropItemID.ToString());
                    if (reward_list[m].dropType == Enum_DropType.Action && data.type1 == action_ids[i])
                    {
                        drops.Add(reward_list[m]);
                    }
                }
                BoxRewardData _one_reward = new BoxRewardData(action_ids[i], drops);
                all_1_reward_ids.Add(_one_reward);
            }
           
            return all_1_reward_ids;
        }

        /// <summary>
        /// 判断是否包含相同颜色的卡
        /// </summary>
        /// <param name="drops"></param>
        /// <param name="_res"></param>
        /// <param name="is_by_pet"></param>
        /// <returns></returns>
        private static List<dropData> isContainsSameColorCard(List<dropData> drops, proto.Res _res, bool is_by_pet)
        {
            // Builds a drop entry from _res. It then either adds its amount to a matching entry in
            // drops or appends it, and returns the same list. With is_by_pet, a match needs the
            // same pet type and star; without it, the same star or the same item id is enough. In
            // that mode, a different card of an already-listed star is absorbed into the existing
            // entry and its own id is not kept.
            dropData _this_data = new dropData();
            _this_data.InitValue(_res.id.ToString(), _res.amount, 1, 0, 0);
            var action_data = DataBase.GetData<PetMotionVO>(_this_data.dropItemID.ToString());

            bool is_has_same_type = false;
            // Entries are appended only when nothing matches, so under one flag each key occurs
            // once and at most one entry takes the added amount.
            for (int m = 0; m < drops.Count; m++)
            {
                var data = DataBase.GetData<PetMotionVO>(drops[m].dropItemID.ToString());
                if (is_by_pet)
                {
                    if (data.type1 == action_data.type1 && data.actionStar == action_data.actionStar)
                    {
                        is_has_same_type = true;
                        drops[m].amount += _this_data.amount;
                    }
                }
                else
                {
                    if (data.actionStar == action_data.actionStar || drops[m].dropItemID == _this_data.dropItemID)
                    {
                        is_has_same_type = true;
                        drops[m].amount += _this_data.amount;
                    } 
                }
            }
            if (!is_has_same_type)
            {
                drops.Add(_this_data);
            }
            return drops;
        }

        /// <summary>
        /// Returns the config row of the first resource whose ResVO.enumType is 500000, the same
        /// value Res2DropData expands. It returns null for an empty list or when none qualifies.
        /// </summary>
        public static ResVO GetResBoxVO(List<proto.Res> res_list)
        {
            if (res_list == null || res_list.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < res_list.Count; i++)
            {
                ResVO vo = DataBase.GetData<ResVO>(res_list[i].id.ToString());
                if (vo.enumType == 500000)
                {
                    return vo;
                }
            }
            return null;
        }

        /// <summary>
        /// CT_INVALID has no row and returns null; every other card type looks up the ParamVO keyed
        /// by its integer value.
        /// </summary>
        public static ParamVO GetGroupEffectDataByType(Enum_CardType _type)
        {
            if (_type == Enum_CardType.CT_INVALID)
            {
                return null;
            }
            string _type_string = ((int)_type).ToString();
            return DataBase.GetData<ParamVO>(_type_string);
        }

        /// <summary>
        /// 找到当前卡牌 提供ID列表
        /// </summary>
        /// <param name="action_list"></param>
        /// <returns></returns>
        public static List<ActionItemData> GetCurActionDatasForSelf(List<uint> action_list, List<proto.Motion> motion_list)
        {
            // Rebuilds the current line-up from ids. Each item takes its level from motion_list,
            // defaulting to 1, and holds zero chips.
            List<ActionItemData> m = new List<ActionItemData>();
            for (int i = 0; i < action_list.Count; i++)
            {
                int level = getLevelByActionID((int)action_list[i], motion_list);
                ActionItemData data = InitOneActionInBattleReady(action_list[i], 0, level);
                m.Add(data);
            }
            return m;

        }

        /// <summary>
        /// Returns the lev of the first motion with the given id. It returns 1 when the list is
        /// null, empty or has no match.
        /// </summary>
        public static int getLevelByActionID(int action_id, List<proto.Motion> motion_list = null )
        {
            if (motion_list == null || motion_list.Count == 0)
            {
                return 1;
            }
            for (int m = 0; m < motion_list.Count; m++)
            {
                if (action_id == (int)motion_list[m].id)
                {
                    return motion_list[m].lev;
                }

            }
            return 1;
        }

        #region dropDATA相关的转换

        /// <summary>
        /// ActionType转换
        /// </summary>
        /// <param name="res_list"></param>
        /// <returns></returns>
        public static List<dropData> Res2DropData(List<proto.Res> res_list, bool is_by_pet = false)
        {
            // Flattens server resources into drop entries. A resource whose ResVO.enumType is
            // 500000 is opened one level deep. Inside it, and at the top level, enumType 200000
            // entries are merged as cards, and everything else becomes a plain entry. A nested
            // 500000 entry is therefore kept as a plain entry, not opened.
            if (res_list == null || res_list.Count <= 0)
            {
                return null;
            }
            List<dropData> re_value = new List<dropData>();
            List<dropData> card_data = new List<dropData>();

            for (int i = 0; i < res_list.Count; i++)
            {
                ResVO vo = DataBase.GetData<ResVO>(res_list[i].id.ToString());
                if (vo.enumType == 500000)
                {
                    List<proto.Res> drop_ids = res_list[i].drops;
                    if (drop_ids != null && drop_ids.Count > 0)
                    {
                        for (int j = 0; j < drop_ids.Count; j++)
                        {
                            ResVO _vo = DataBase.GetData<ResVO>(drop_ids[j].id.ToString());
                            if (_vo.enumType == 200000)
                            {
                                // isContainsSameColorCard returns the same list it was given, so
                                // the reassignment keeps the merged list.
                                card_data = isContainsSameColorCard(card_data, drop_ids[j], is_by_pet);
                            }
                            else
                            {
                                //非action类型，step1：则是非皮肤类型 一般是钻石类
                                dropData _data = new dropData();
                                _data.InitValue(_vo.id.ToString(), drop_ids[j].amount, 1, 0, 0);
                                re_value.Add(_data);
                            }
                        }
                    }
                }
                else if (vo.enumType == 200000)
                {                    
                    card_data = isContainsSameColorCard(card_data, res_list[i], is_by_pet);
                }
                else
                {
                    //非action类型，step1：则是皮肤类型  是皮肤碎片类
                    dropData _data = new dropData();
                    _data.InitValue(vo.id.ToString(), res_list[i].amount, 1, 0, 0);
                    re_value.Add(_data);
                }
            }
            // Plain entries keep their input order and are followed by all merged card entries.
            // Null or empty input returns null rather than an empty list.
            re_value.AddRange(card_data);
            return re_value;
        }
        #endregion


        #region 战斗相关的转换
        /// <summary>
        /// 战斗数据转换
        /// </summary>
        /// <param name="atk_actin_id"></param>
        /// <param name="is_self"></param>
        /// <returns></returns>
        public static DogBattleData InitOneBattleDog(bool is_self, PetMotionVO pet_action, string mediator_name, int action_level = 1, int card_index = 0)
        {
            // is_self decides which side the unit is on; the mediator name is stored for the
            // battle view that owns this unit.
            DogBattleData data = new DogBattleData(pet_action, action_level, card_index);            
            data.mediatorName = mediator_name;
            data.isLeft = is_self;
            return data;
        }

        /// <summary>
        /// 判断有没有标签的得分数据
        /// </summary>
        /// <param name="_score_data"></param>
        /// <param name="_data"></param>
        /// <returns></returns>
        public static int GetActionScoreByType(BattleScoreData _score_data, DogBattleData _data, out Color _color ,out Color _color_outline ,bool is_use_basic_from_server =false)
        {
            // GetActionScores reports through fips the tag data used for the score; any entry
            // flagged isTargetTag selects the first highlight pair. Otherwise a card with a valid
            // group type gets the second pair. Without either, the text is white with a grey
            // outline.
            List<StageTagData> fips;

            var score = _score_data.GetActionScores(_data, false, is_use_basic_from_server, out fips);
            _color = Color.white;
            _color_outline = new Color32(118, 116, 116, 255);
            bool is_has_color = false;
            for (int i = 0; i < fips.Count; i++)
            {
                is_has_color = is_has_color || fips[i].isTargetTag;                
            }
            if (is_has_color)
            {
                _color = new Color32(110,192,60,255);
                _color_outline = Color.white;
            }
            else if(_data.groupType != Enum_CardType.CT_INVALID)
            {
                _color = new Color32(189,65,241,255);
                _color_outline = Color.white;
            }
                
            return score;
        }
        #endregion


        /// <summary>
        /// 当前UI加成分数
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public static string GetGroupScore(Enum_CardType _type)
        {
            ParamVO _param_vo = DataBase.GetData<ParamVO>(((int)_type).ToString());
            float groupEf = (float)Convert.ToDouble(_param_vo.functionValue);
            float g_value = (groupEf * 100);
            string _groupscore = string.Format("+{0}%", g_value);
            return _groupscore; 
        }


        /// <summary>
        /// 获取投影的顺序
        /// </summary>
        /// <returns>The level by shaow index.</returns>
        /// <param name="_index">Index.</param>
        public static Enum_Layer petLayerByShaowIndex(int _index)
        {
            // Indices 0 to 4 map to pet1 to pet5, and any other index, negative ones included,
            // falls back to pet1.
            if (_index == 0)
            {
                return Enum_Layer.pet1;
            }
            else if (_index == 1)
            {
                return Enum_Layer.pet2;
            }
            else if (_index == 2)
            {
                return Enum_Layer.pet3;
            }
            else if (_index == 3)
            {
                return Enum_Layer.pet4;
            }
            else if (_index == 4)
            {
                return Enum_Layer.pet5;
            }
            return Enum_Layer.pet1;
        }

        /// <summary>
        /// 返回star
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static int GetStarNumByResult(Battle_Result result)
        {
            // S, A and B give 3, 2 and 1 stars; every other result gives 0.
            int num = 0;
            if (result == Battle_Result.S)
            {
                num = 3;
            }
            else if (result == Battle_Result.A)
            {
                num = 2;
            }
            else if (result == Battle_Result.B)
            {
                num = 1;
            }
            return num;
        }

        /// <summary>
        /// 根据天赋查询球
        /// </summary>
        /// <returns></returns>
        public static int[] GetTalentArray(proto.Pet pet_attr)
        {
            // Collects base_id from every slot that holds a talent with a non-zero id. It returns
            // an empty array, never null, when the pet or its slot list is missing.
            List<int> _talent = new List<int>();
            if (pet_attr != null && pet_attr.talent_slot_list != null && pet_attr.talent_slot_list.Count > 0)
            {
                for (int i = 0; i < pet_attr.talent_slot_list.Count; i++)
                {
                    if (pet_attr.talent_slot_list[i] != null && pet_attr.talent_slot_list[i].talent != null && pet_attr.talent_slot_list[i].talent.base_id != 0)
                    {
                        _talent.Add((int)pet_attr.talent_slot_list[i].talent.base_id);
                    }
                }
            }
            return _talent.ToArray();
        }

        /// <summary>
        /// Uses the same filter and order as GetTalentArray, but maps each base_id to
        /// TalentVO.fight_id. Both arrays therefore line up index by index for the same pet.
        /// </summary>
        public static int[] GetTalentTagArray(proto.Pet pet_attr)
        {
            List<int> _talent = new List<int>();
            if (pet_attr != null && pet_attr.talent_slot_list != null && pet_attr.talent_slot_list.Count > 0)
            {
                for (int i = 0; i < pet_attr.talent_slot_list.Count; i++)
                {
                    if (pet_attr.talent_slot_list[i] != null && pet_attr.talent_slot_list[i].talent != null && pet_attr.talent_slot_list[i].talent.base_id != 0)
                    {
                        TalentVO data = DataBase.GetData<TalentVO>(pet_attr.talent_slot_list[i].talent.base_id.ToString());
                        _talent.Add(data.fight_id);
                    }
                }
            }
            return _talent.ToArray();
        }

        /// <summary>
        /// 获取所有标签ID
        /// </summary>
        /// <returns></returns>
        public static int[] GetAllTagIDs()
        {
            // The ids 101 to 106 are the same tag ids GetAttrScoreByPet assigns.
            List<int> _sz = new List<int>();
            for (int i = 101; i <= 106; i++)
            {
                _sz.Add(i);
            }
            return _sz.ToArray();
        }

        /// <summary>
        /// A null date is replaced with a fixed default date. A date with any zero field has all
        /// three fields overwritten in place, so a date whose only missing part is the day also
        /// loses its year and month.
        /// </summary>
        public static proto.Date CheckBirth(proto.Date date)
        {
            if (date == null)
            {
                date = new proto.Date() { year = 2016, month = 1, day = 1 };
            }
            else if (date.year == 0 || date.month == 0 || date.day == 0)
            {
                date.year = 2016;
                date.month = 1;
                date.day = 1;
            }
            return date;
        }
        /// <summary>
        /// An unset sex is treated as female; CheckSex is used by GetSexColor.
        /// </summary>
        public static proto.SEX CheckSex(proto.SEX sex)
        {
            if (sex == proto.SEX.SEX_INIT)
            {
                sex = proto.SEX.SEX_FEMALE;
            }
            return sex;
        }
        /// <summary>
        /// A theme of 0 is replaced by the default theme id 800001.
        /// </summary>
        public static uint CheckTheme(uint theme)
        {
            if (theme == 0)
            {
                theme = 800001;
            }
            return theme;
        }
        /// <summary>
        /// Returns an "#RRGGBBAA" colour string. Offline players always get the first colour.
        /// Online players get one of two colours by sex, and an unset sex counts as female through
        /// CheckSex.
        /// </summary>
        public static string GetSexColor(proto.SEX sex, bool online = true)
        {
            if (!online)
            {
                return "#989999FF";
            }
            return CheckSex(sex) == SEX.SEX_FEMALE ? "#EA7273FF" : "#799CEDFF";
        }
        /// <summary>
        /// An empty or null avatar reference is replaced with "1".
        /// </summary>
        public static string CheckHeadUrl(string headurl)
        {
            if (string.IsNullOrEmpty(headurl))
            {
                headurl = "1";
            }
            return headurl;
        }
        /// <summary>
        /// An empty signature is replaced with the localized text for id "718".
        /// </summary>
        public static string CheckSignature(string signature)
        {
            if (string.IsNullOrEmpty(signature))
            {
                signature = ConvertDataMgr.GetTextByID("718");
            }
            return signature;
        }
        /// <summary>
        /// A given name wins. Otherwise the pet's table name is translated, and if no PetVO is
        /// returned the original null or empty name comes back.
        /// </summary>
        public static string CheckPetName(uint petId, string petName)
        {
            if (!string.IsNullOrEmpty(petName))
            {
                return petName;
            }
            var petVO = DataBase.GetData<PetVO>(petId.ToString());
            if (petVO != null)
            {
                return ConvertDataMgr.GetTextByID(petVO.name9);
            }
            return petName;
        }
      
        /// <summary>
        /// JudgeMoney handles only Gold, Diamond and SP; Voucher and Cash reach its default case,
        /// do nothing and never invoke the callback.
        /// </summary>
        public enum MoneyType
        {
            Gold,
            Diamond,
            Voucher,
            SP,
            Cash
        }

        static Action JudgeMoneyGold;
		static Action JudgeMoneyDiamond;
		static Action JudgeMoneySP;

        /// <summary>
        /// The callback runs synchronously only when the balance is at least needAmount: with 500
        /// gold, a cost of 300 or 500 runs it. Otherwise a confirm box opens, and confirming it
        /// leads to recharge for gold or diamonds and to the common buy flow for SP. The callback
        /// is not called on that path.
        /// </summary>
        public static void JudgeMoney(MoneyType type, int needAmount, Action callback)
        {
            switch(type)
            {
                case MoneyType.Gold:
                    if (GameProxy.m_PlayerInfo.playervo.gold >= needAmount)
                    {
                        callback();
                    }
                    else
                    {
                        MessageBox.SendConfirmMsg(GetTextByID("576"), () =>
                        {
                            UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Gold);
                        });
                    }
                    break;
                case MoneyType.Diamond:
                    if (GameProxy.m_PlayerInfo.playervo.diamond >= needAmount)
                    {
                        callback();
                    }
                    else
                    {
                        MessageBox.SendConfirmMsg(GetTextByID("733"), () =>
                        {
                            UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Diamond);
                        });
                    }
                    break;
                case MoneyType.SP:
                    if (GameProxy.m_PlayerInfo.playervo.sp >= needAmount)
                    {
                        callback();
                    }
                    else
                    {
                        MessageBox.SendConfirmMsg(GetTextByID("2204"), () =>
                        {
                            CommonDataMgr.RegisterCommonBuy(0);
                        });
                    }
                    break;
                default:
                break;
            }

        }

        #region 从VO MASTER Object出来赋值

        /// <summary>
        /// Returns prefab3 of the ParamVO keyed by the card type, or an empty string when no row is
        /// returned.
        /// </summary>
        public static string GetCardTypeAudioByType(int _type)
        {
            string re_value = string.Empty;
            var cardVO = DataBase.GetData<ParamVO>(_type.ToString());
            if (cardVO != null)
            {
                re_value = cardVO.prefab3;
            }
            return re_value;
        }

        //拼玩家的等级 文字
        public static void GetMedalAndLV(int lv, string name, int grade, int medal_num, out string _player_lv, out string _player_medal)
        {
            // The level text keeps three trailing spaces, so lv 12 gives "Lv.12   ".
            _player_lv = string.Format("Lv.{0}   ", lv, name);
            string medaltext;
            // Grade 0 means no medal name. With medal_num 8 the result is then ".8" followed by
            // the text for id "765"; otherwise the PvpVO name for the grade is translated and put
            // in front.
            if (grade != 0)
            {
                PvpVO pvpVO = DataBase.GetData<PvpVO>(grade.ToString());
                medaltext = GetTextByID(pvpVO.name9.ToString());
            }
            else
            {
                medaltext = string.Empty;
            }
            _player_medal = string.Format("{0}.{1}{2}", medaltext, medal_num, GetTextByID("765"));
        }
        #endregion


        #region 特殊单独计算的
        /// <summary>
        /// Returns one quality's value from an atlas level table. A star or level of 0 or below
        /// returns 0 before any lookup. _atlas_type 1 reads the furniture table, 2 reads the cloth
        /// table, and any other value reads no table.
        /// </summary>
        public static int GetLevelNum(int _star,int _lev,int _atlas_type, Enum_LevelDataType _type)
        {
            if (_star <= 0 || _lev <= 0)
            {
                return 0;
            }
            string data_str = string.Empty;
            if (_atlas_type == 1)
            {
                // A missing level row is handled through HasData, leaving the chosen field null
                // instead of failing in GetData.
                var data = DataBase.HasData<FurnitureAtlasLevelVO>(_lev.ToString())
                ? DataBase.GetData<FurnitureAtlasLevelVO>(_lev.ToString())
                : null;
                switch (_type)
                {
                    case Enum_LevelDataType.PointUp:
                        data_str = data == null ? null : data.pointUp;
                        break;
                    case Enum_LevelDataType.UpPay:
                        data_str = data == null ? null : data.upPuyGold;
                        break;
                    case Enum_LevelDataType.Score:
                        data_str = data == null ? null : data.score;
                        break;
                    default:
                        break;
                }
            }
            else if (_atlas_type == 2)
            {
                var data = DataBase.HasData<ClothAtlasLevelVO>(_lev.ToString())
                ? DataBase.GetData<ClothAtlasLevelVO>(_lev.ToString())
                : null;
                switch (_type)
                {
                    case Enum_LevelDataType.PointUp:
                        data_str = data == null ? null : data.pointUp;
                        break;
                    case Enum_LevelDataType.UpPay:
                        data_str = data == null ? null : data.upPuyGold;
                        break;
                    case Enum_LevelDataType.Score:
                        data_str = data == null ? null : data.score;
                        break;
                    default:
                        break;
                }
            }
            // Only a field of exactly three entries is used, indexed by the 1-based star: pointUp
            // "5|10|20" with _star 2 gives 10. Any other count gives 0, and a _star above 3
            // throws.
            var qualityData = UIHelper.StringToTArray<int>(data_str, '|');
            if (qualityData.Length == 3)
            {
                return qualityData[_star - 1];
            }
            return 0;
        }
        #endregion
    }


}
