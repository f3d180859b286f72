/*
 * Keeps a battle's running scores for one pet. InitBasicData clears state, reads tuning values,
 * stores the stage's needed tags and the pet's tag ids, and loads the cloth, suit and equip
 * percentages, so it must run before any scoring call. GetJumpScores and GetActionScores either
 * add into the totals and tag lists, or add only into the newCurTotalScore preview. UpdateScore
 * and UpdatePerClothScore store per-round cloth scores as percentages of jump plus action, and the
 * getters sum the lists and totals into plain totals or a FightScore.
 */
namespace melbeVo
{
	using System;
	using System.Collections.Generic;
	using proto;

	public class BattleScoreData
	{
		public List<StageTagData> StageTagScoreList = new List<StageTagData>();
		public List<StageTagData> TotalTagScoreList = new List<StageTagData>();
		/// <summary>
		/// Per-round lists are indexed by round minus one; each UpdateScore call appends one action
		/// entry and one jump entry.
		/// </summary>
		public List<float> roundClothScoreList = new List<float>();
		public List<float> roundJumpScoreList = new List<float>();
		public List<float> roundActionList = new List<float>();
		public List<float> roundExtraScoreList = new List<float>();
		public Pet petAttr;

		public int TotalClothScore;
		public int TotalJumpScore;
		public int TotalActionScore;
		public int TotalExtraScore;
		public int roundNum = 1;
		/// <summary>
		/// Preview total: scorers and getters add into it when they are not writing into the Total
		/// fields, so each such call adds again.
		/// </summary>
		public float newCurTotalScore;
		public float needTagRate;
		public int second;
		public int secondRate;
		public int[] needTags;
		public int[] petTagIds;

		/// <summary>
		/// Percentages from CommonDataMgr.GetClothScore; initClothTag leaves them unchanged when
		/// the pet has no equip slots, and reset does not clear them.
		/// </summary>
		private float clothRate;
		private float suitRate;
		private float equipRate;

		public BattleScoreData ()
		{
		}

		/// <summary>
		/// Replaces the lists with new instances rather than clearing them, so lists handed out
		/// earlier keep their old contents; roundExtraScoreList and TotalExtraScore are not
		/// touched.
		/// </summary>
		private void reset ()
		{
			roundNum = 1;
			StageTagScoreList = new List<StageTagData> ();
			TotalTagScoreList = new List<StageTagData> ();
			roundClothScoreList = new List<float> ();
			roundJumpScoreList = new List<float> ();
			roundActionList = new List<float> ();
			petAttr = null;
			TotalActionScore = 0;
			TotalJumpScore = 0;
			TotalClothScore = 0;
			newCurTotalScore = 0;
		}

		/// <summary>
		/// 一般战斗放骰子之前初始化基本分数等数据
		/// </summary>
		/// <param name="need_tags">Need tags.</param>
		public void InitBasicData (int[] need_tags = null, Pet pet_attr = null)
		{
			reset ();
			int[] second_and_rate;
			// The config value is a comma-separated pair: the first number goes to second and the
			// other to secondRate, and GetJumpScores divides them to get the rate for tags the
			// stage does not need.
			second_and_rate = UIHelper.StringToTArray<int> (DataBase.GetData<ParamVO> ("252").functionValue, ',');
			second = second_and_rate [0];
			secondRate = second_and_rate [1];
			needTags = need_tags;
			petAttr = pet_attr;
			petTagIds = ConvertDataMgr.GetTalentTagArray (pet_attr);
			ParamVO p_vo;
			//额外加成 角色性格
			p_vo = DataBase.GetData<ParamVO> ("239");
			needTagRate = (float)Convert.ToDouble (p_vo.functionValue);
			// initClothTag relies on petAttr being set just above, and InitData relies on
			// needTags.
			initStageTag (need_tags);
			initClothTag ();
			InitData ();
		}

		/// <summary>
		/// 每轮结算后，更新服装分数
		/// </summary>
		/// <param name="_cur_round">Current round.</param>
		public void UpdatePerClothScore (int _cur_round = 1)
		{
			// Skips the update when the cloth percentage is not positive, even if the suit or
			// equip percentages are set.
			if (clothRate <= 0) {
				return;
			}
			int cur_index = _cur_round - 1;
			cur_index = cur_index < 0 ? 0 : cur_index;
			// Reads this round's jump, action and extra entries, so all three lists must already
			// hold the round or indexing throws.
			float _basic_jump = roundJumpScoreList [cur_index];
			float _basic_action = roundActionList [cur_index] + roundExtraScoreList [cur_index];
			int cur_cloth_score = GetCurClothScoreByBasicScore (_basic_jump, _basic_action);
			// Appends when the round is new and overwrites otherwise: round 2 with one stored
			// entry appends at index 1.
			if (_cur_round > roundClothScoreList.Count) {
				roundClothScoreList.Add (cur_cloth_score);
			} else {
				roundClothScoreList [cur_index] = cur_cloth_score;
			}
		}

		/// <summary>
		/// Applies each percentage to the same base and truncates once at the end: jump 100, action
		/// 50, cloth 10, suit 5 and equip 0 give 15 + 7.5 = 22.5, which is returned as 22.
		/// </summary>
		public int GetCurClothScoreByBasicScore (float basic_jump, float basic_action)
		{
			float _score = 0f;
			float total_mul_tmpscore = basic_jump + basic_action;
			_score += total_mul_tmpscore * clothRate * 0.01f;
			_score += total_mul_tmpscore * suitRate * 0.01f;
			_score += total_mul_tmpscore * equipRate * 0.01f;
			return (int)_score;
		}

		/// <summary>
		/// A tag the stage needs is weighted by the pet's talent value; any other tag, or a stage
		/// with no needed tags, weighs 1.
		/// </summary>
		private float GetTagRate (int tag_id)
		{
			if (needTags == null || needTags.Length == 0) {
				return 1f;
			}
			if (UIHelper.IsContains (needTags, tag_id)) {
				return GetTalent (tag_id);
			}
			return 1f;
		}

		/// <summary>
		/// 放完骰子统计分数
		/// </summary>
		public void UpdateScore ()
		{
			//第一轮只计算跳舞得分，动作得分，服装得分
			if (roundActionList.Count == 0) {
				roundActionList.Add (TotalActionScore);
			} else {
				// TotalActionScore is cumulative, so this round's entry is the total minus all
				// earlier entries: totals of 40 and then 100 store 40 and 60.
				float temp_total_action = TotalActionScore;
				for (int i = 0; i < roundActionList.Count; i++) {
					temp_total_action -= roundActionList [i];
				}
				roundActionList.Add (temp_total_action);
			}
			if (roundJumpScoreList.Count == 0) {
				roundJumpScoreList.Add (TotalJumpScore);
			} else {
				// Every round after the first reuses the first round's jump score.
				roundJumpScoreList.Add (roundJumpScoreList [0]);
			}
			// Recomputes the cloth score of every round from its jump and action entries, leaving
			// out the extra list, and appends where no entry is stored yet.
			for (int i = 0; i < roundJumpScoreList.Count; i++) {
				float _score = GetCurClothScoreByBasicScore (roundJumpScoreList [i], roundActionList [i]);
				if (roundClothScoreList.Count == 0 || roundClothScoreList.Count <= i) {
					roundClothScoreList.Add (_score);
				} else {
					roundClothScoreList [i] = _score;
				}
			}
		}

		/// <summary>
		/// 获得当前积分
		/// </summary>
		/// <returns>The current score.</returns>
		public float GetCurTotalScore ()
		{
			FightScore score_list = GetCurScoreList ();
			return score_list.total;
		}

		public float GetCurTotalScoreForDance ()
		{
			int scrore = 0;
			scrore = TotalJumpScore + TotalActionScore + TotalExtraScore;
			int cloth_tot_score = (int)GetClothScore ();
			scrore += cloth_tot_score;
			return scrore;
		}

		public List<FightScore.AttrScore> GetTagScoreList ()
		{
			// Returns null when no needed tags were stored, even though the list built below comes
			// from TotalTagScoreList.
			if (StageTagScoreList == null || StageTagScoreList.Count == 0) {
				return null;
			}
			List<FightScore.AttrScore> tag_list = new List<FightScore.AttrScore> ();
			for (int i = 0; i < TotalTagScoreList.Count; i++) {
				FightScore.AttrScore tag_score = new FightScore.AttrScore ();
				tag_score.attr = (FIGHT_ATTR)TotalTagScoreList [i].TagID;
				tag_score.val = TotalTagScoreList [i].totalScore;
				tag_list.Add (tag_score);
			}
			return tag_list;
		}

		public FightScore GetCurScoreList ()
		{
			// basic is the jump score and equip is the cloth sum; total adds jump, action, extra
			// and cloth.
			int jump_num = TotalJumpScore;
			int cloth_tot_score = (int)GetClothScore ();
			int action_num = (TotalActionScore + TotalExtraScore);
			int tot = 0;
			FightScore res = new FightScore ();
			res.basic = jump_num;
			res.equip = cloth_tot_score;
			tot = jump_num + action_num + cloth_tot_score;
			res.total = tot;
			List<FightScore.AttrScore> tag_list = GetTagScoreList ();
			if (tag_list != null && tag_list.Count > 0) {
				res.attr_list.AddRange (tag_list);
			}
			return res;
		}

		public float GetPerClothScore (int round_index = 1)
		{
			// round_index is 1-based. In a PVPChallenge battle the last stored round is used
			// whatever index is passed; otherwise a round past the end of the list gives 0. Each
			// call that returns a score also adds it to newCurTotalScore.
			float _socre = 0f;
			round_index--;
			if (roundClothScoreList == null || roundClothScoreList.Count == 0) {
				return 0;
			}
			if (battleProxy ().CurBattleType == Enum_BattleType.PVPChallenge) {
				_socre = roundClothScoreList [roundClothScoreList.Count - 1];
				newCurTotalScore += _socre;
				return _socre;
			}
			if (roundClothScoreList.Count - 1 < round_index) {
				return 0f;
			}
			_socre = roundClothScoreList [round_index];
			newCurTotalScore += _socre;
			return _socre;
		}

		public float getPerScore (int round_num)
		{
			// round_num is 1-based, and all three lists must hold that round or indexing throws;
			// extra scores are not included.
			round_num--;
			return roundJumpScoreList [round_num] + roundActionList [round_num] + roundClothScoreList [round_num];
		}

		public float GetClothScore ()
		{
			float score = 0f;
			for (int i = 0; i < roundClothScoreList.Count; i++) {
				score += roundClothScoreList [i];
			}
			return score;
		}

		/// <summary>
		/// 将随机到的关卡性格属性存起来
		/// </summary>
		/// <param name="need_tags">Need tags.</param>
		private void initStageTag (int[] need_tags)
		{
			StageTagScoreList.Clear ();
			if (need_tags == null || need_tags.Length == 0) {
				return;
			}
			for (int i = 0; i < need_tags.Length; i++) {
				// Zero tag ids are skipped.
				if (need_tags [i] != 0) {
					StageTagData tag_data = new StageTagData (need_tags [i], true);
					StageTagScoreList.Add (tag_data);
				}
			}
		}
		/// <summary>
		/// 获得玩家身上的服装得分属性
		/// </summary>
		private void initClothTag ()
		{
			if (petAttr == null || petAttr.equip_slot_list == null || petAttr.equip_slot_list.Count == 0) {
				return;
			}
			CommonDataMgr.GetClothScore (petAttr, out clothRate, out suitRate, out equipRate);
		}

		private void InitData ()
		{
			//默认加载所有属性
			TotalTagScoreList.Clear ();
			// Creates an entry for each tag id from 101 to 106, six in all, and flags the ones in
			// needTags; the jump and action scorers add into these entries.
			for (int i = 101; i <= 106; i++) {
				int tag_id = i;
				bool target_tag = UIHelper.IsContains (needTags, tag_id);
				StageTagData data = new StageTagData (tag_id, target_tag);
				TotalTagScoreList.Add (data);
			}
		}

		/// <summary>
		/// Both helpers look the proxy up from the facade on every call.
		/// </summary>
		private GameProxy gameProxy ()
		{
			GameProxy game_proxy = (GameProxy)Facade.instance.GetProxy (GameCommand.NAME);
			return game_proxy;
		}

		private BattleProxy battleProxy ()
		{
			BattleProxy battle_proxy = (BattleProxy)Facade.instance.GetProxy (BattleCommand.NAME);
			return battle_proxy;
		}

		/// <summary>
		/// In a PVPChallenge battle the challenge data's jump score is taken as it is. Otherwise
		/// each tag's pet attribute score is multiplied by needTagRate for a needed tag, or by
		/// second / secondRate for any other tag (float division, so 3 and 2 give 1.5), and the
		/// results are summed. is_add_in chooses between adding the truncated sum to TotalJumpScore
		/// and adding it only to newCurTotalScore.
		/// </summary>
		public int GetJumpScores (Pet pet_attr, bool is_add_in)
		{
			float tmp_score = 0;
			float _single_score = 0f;
			if (gameProxy ().curBattleType == Enum_BattleType.PVPChallenge) {
				tmp_score = battleProxy ().m_challengeData.jumpScore;
			} else {
				for (int i = 0; i < TotalTagScoreList.Count; i++) {
					_single_score = 0f;
					int need_multi = 0;
					int one_attr_basic_score = ConvertDataMgr.GetAttrScoreByPet (pet_attr, TotalTagScoreList [i].tagType, out need_multi);
					float final_rate;
					if (UIHelper.IsContains (needTags, TotalTagScoreList [i].TagID)) {
						final_rate = needTagRate;
					} else {
						final_rate = (float)second / secondRate;
					}
					_single_score = one_attr_basic_score * final_rate;
					tmp_score += _single_score;
				}
			}
			if (!is_add_in) {
				newCurTotalScore += tmp_score;
			} else {
				TotalJumpScore += (int)tmp_score;
			}
			return (int)tmp_score;
		}

		/// <summary>
		/// Adds the same score into every stage tag entry with a matching tag type; InitAddData
		/// accumulates totalScore, so each call adds once more.
		/// </summary>
		private void CheckIsContains (StageTagData data)
		{
			for (int i = 0; i < StageTagScoreList.Count; i++) {
				if (StageTagScoreList [i].tagType == data.tagType) {
					StageTagScoreList [i].InitAddData (data.canAddScore, data.basicScore, data.addRate, data.groupRate);
				}
			}
		}

		/// <summary>
		/// Gets the action scores.
		/// </summary>
		/// <returns>The action scores.</returns>
		/// <param name="_data">Data.</param>
		/// <param name="is_add_in_list">If set to <c>true</c> is add in list.</param>
		/// <param name="is_use_basic_from_server">If set to <c>true</c> is use basic from server.</param>
		/// <param name="tag_lists">Tag lists.</param>
		/// <param name="is_before_get">If set to <c>true</c> is before get.</param>
		/// <param name="is_extra">If set to <c>true</c> is extra.</param>
		public int GetActionScores (DogBattleData _data, bool is_add_in_list, bool is_use_basic_from_server, out List<StageTagData> tag_lists, bool is_before_get = true, bool is_extra = false)
		{
			// With no pet tags, one score is taken with tag id 0. Otherwise every pet tag the
			// stage needs is scored and summed, and if none match only the first pet tag is
			// scored: pet tags 102 and 105 with needed tag 105 score 105 alone, and with needed
			// tag 101 score 102 alone. tag_lists gets one entry per scored tag, which is null when
			// _data is null or isNull.
			tag_lists = new List<StageTagData> ();
			int tag_tmp_tot = 0;
			bool tag_is_cointain = false;
			bool is_have_tags = true;
			if (petTagIds == null || petTagIds.Length == 0) {
				is_have_tags = false;
			}
			if (!is_have_tags) {
				StageTagData tag_data = null;
				tag_tmp_tot += GetOneTagActionScores (0, _data, is_add_in_list, is_use_basic_from_server, out tag_data, is_before_get, is_extra);
				tag_lists.Add (tag_data);
			} else {
				for (int i = 0; i < petTagIds.Length; i++) {
					bool is_contain = UIHelper.IsContains (needTags, petTagIds [i]); 
					tag_is_cointain = tag_is_cointain || is_contain;
					if (is_contain) {
						StageTagData tag_data;
						tag_tmp_tot += GetOneTagActionScores (petTagIds [i], _data, is_add_in_list, is_use_basic_from_server, out tag_data, is_before_get, is_extra);
						tag_lists.Add (tag_data);
					}
				}
				if (!tag_is_cointain) {
					StageTagData tag_data;
					tag_tmp_tot += GetOneTagActionScores (petTagIds [0], _data, is_add_in_list, is_use_basic_from_server, out tag_data, is_before_get, is_extra);
					tag_lists.Add (tag_data);
				}
			}
			return tag_tmp_tot;
		}

		public int GetActionBasicScore (DogBattleData _data)
		{
			int tmp_score = 0;
			ParamVO a_param;
			// The multiplier comes from the ParamVO row keyed by the motion's actionStar, and
			// defaults to 1 when the row or its functionValue1 is absent.
			a_param = DataBase.GetData<ParamVO> (_data.petMotion.actionStar.ToString ());
			int need_multi;
			if (a_param == null || string.IsNullOrEmpty (a_param.functionValue1)) {
				need_multi = 1;
			} else {
				need_multi = Convert.ToInt32 (a_param.functionValue1);
			}
			tmp_score = ConvertDataMgr.GetPetTagScore (need_multi, _data.actionLevel);
			//扩展：此动作是否有用来实现保底模式的后台配置得分
			if (_data.basicScore != 0) {
				// A nonzero configured basicScore replaces the computed score, and the function
				// effects below still apply to it.
				tmp_score = _data.basicScore;
			}
			//再根据功能属性设置得分
			tmp_score = GetScoreByFunType (tmp_score, _data);
			return tmp_score;
		}

		private float GetTalent (int _tag_id)
		{
			// Needs petAttr to be set; the first talent slot whose fight_id matches gives val /
			// 100, so 150 gives 1.5, and no match gives 1.
			List<Pet.TalentSlot> slots = petAttr.talent_slot_list;
			for (int i = 0; i < slots.Count; i++) {
				if (slots [i].talent != null) {
					TalentVO t_v = DataBase.GetData<TalentVO> (slots [i].talent.base_id.ToString ());
					if (t_v.fight_id == _tag_id) {
						return slots [i].talent.val * 0.01f;
					}
				}
			}
			return 1f;
		}

		private int GetOneTagActionScores (int tag_id, DogBattleData _data, bool is_add_in_list, bool is_use_basic_from_server, out StageTagData tag_data, bool is_check_front_get = true, bool is_extra = false)
		{
			int action_tmp_socre = 0;
			tag_data = null;
			if (_data == null || _data.isNull) {
				return 0;
			}

			int basic_score = 0;
			//先判断是否使用前后台校验的结果
			if (is_use_basic_from_server) {
				// The server value is used as it is, without the function-effect adjustment that
				// GetActionBasicScore applies.
				basic_score = _data.basicScore;
			} else {
				basic_score = GetActionBasicScore (_data);
			}

			float tag_rate = GetTagRate (tag_id);
			float group_rate = GetRateByGroupType (_data.groupType);
			// Truncates after both rates are applied: basic 200, tag rate 1.5 and group rate 1.2
			// give 360.
			action_tmp_socre = (int)(basic_score * tag_rate * group_rate);
			//如果是对应的标签，将其标记
			bool target_tag = UIHelper.IsContains (needTags, tag_id);

			tag_data = new StageTagData (tag_id, target_tag);
			tag_data.canAddScore = action_tmp_socre;
			tag_data.basicScore = basic_score;
			tag_data.addRate = tag_rate;
			tag_data.groupRate = group_rate;

			// Adding in updates the matching total and stage tag entries and the running totals;
			// an extra score also goes into newCurTotalScore, but an ordinary action score does
			// not. Without adding in, is_check_front_get decides whether the score goes into
			// newCurTotalScore alone.
			if (is_add_in_list) {
				for (int i = 0; i < TotalTagScoreList.Count; i++) {
					if (TotalTagScoreList [i].TagID == tag_id) {
						TotalTagScoreList [i].InitAddData (action_tmp_socre, basic_score, tag_rate, group_rate);
					}
				}
				CheckIsContains (tag_data);
				if (is_extra) {
					TotalExtraScore += action_tmp_socre;
					newCurTotalScore += action_tmp_socre;
				} else {
					TotalActionScore += action_tmp_socre;
				}
			} else if (is_check_front_get) {
				newCurTotalScore += action_tmp_socre;
			}
			return action_tmp_socre;
		}

		private int SetScoreBySelfFunType (int basic_score, Enum_FunEffectType _type)
		{
			// DoubleScore doubles the score, Devil and Shit set it to 0, and any other effect
			// leaves it unchanged.
			if (_type == Enum_FunEffectType.DoubleScore) {
				basic_score *= 2;
			} else if (_type == Enum_FunEffectType.Devil || _type == Enum_FunEffectType.Shit) {
				basic_score = 0;
			}
			return basic_score;
		}

		/// <summary>
		/// 根据功能属性，得到分数
		/// </summary>
		/// <returns>The score by function type.</returns>
		/// <param name="basic_action_score">Basic action score.</param>
		/// <param name="_data">Data.</param>
		private int GetScoreByFunType (int basic_action_score, DogBattleData _data)
		{
			int tmp_score = basic_action_score;
			// Other applies the card's own effect and then the group effect, so two DoubleScore
			// effects give four times the score. AllSingle uses only the card's effect. Any other
			// permutation type uses the group effect when it is not None.
			if (_data.permutationType == Enum_FunEffectPermutationType.Other) {
				//总牌型和每种牌型的规则都加持
				int one_score = SetScoreBySelfFunType (tmp_score, _data.funType);
				tmp_score = SetScoreBySelfFunType (one_score, _data.groupFunType);
			} else if (_data.permutationType == Enum_FunEffectPermutationType.AllSingle) {
				tmp_score = SetScoreBySelfFunType (tmp_score, _data.funType);
			} else {
				if (_data.groupFunType != Enum_FunEffectType.None) {
					tmp_score = SetScoreBySelfFunType (basic_action_score, _data.groupFunType);
				} else {
					tmp_score = SetScoreBySelfFunType (tmp_score, _data.funType);
				}
			}
			return tmp_score;
		}

		/// <summary>
		/// 根据牌型组得到对应的倍数
		/// </summary>
		/// <returns>The rate by group type.</returns>
		/// <param name="group_type">Group type.</param>
		private float GetRateByGroupType (Enum_CardType group_type)
		{
			// An invalid group weighs 1; a valid group reads its multiplier from the ParamVO row
			// keyed by the enum's numeric value.
			float group_rate = 1f;
			if (group_type != Enum_CardType.CT_INVALID) {
				group_rate = (float)Convert.ToDouble (DataBase.GetData<ParamVO> (((int)group_type).ToString ()).functionValue);
			}
			return group_rate;
		}
	}
}
