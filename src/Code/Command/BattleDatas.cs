/*
 * Data holders for the card battle. DogBattleData is one card or action; its card type comes from
 * config, and its group fields mark membership of a combo. BattleTarget, EnemyData and CameraArgs
 * hold stage goals, per-round enemy moves and camera offsets. BattleActionDataMgr deals a hand of
 * four plus a preview card, drawing at random from the deck while avoiding the card just played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo
{
	/// <summary>
	/// 关卡图形目标 (PetMotionVO.type4)
	/// </summary>
	public enum Enum_Graohical
	{
		Bird = 51,
		Cat = 52,
		Dog = 53,
		Rabbit = 54,
	}

	/// <summary>
	/// 剧情引导战斗中宠物的服装序号 (ParamVO 314 按 '|' 分开)
	/// </summary>
	public enum Enum_PetStoryType
	{
		Dog = 0,
		CSG1 = 1,
		CSG2 = 2,
	}

	/// <summary>
	/// 战斗中的一张卡 (一个宠物动作), 或只带动作序号和宠物名的动作事件参数
	/// </summary>
	public class DogBattleData
	{
		/// <summary>
		/// 动作序号 (动画)
		/// </summary>
		public int actID;
		/// <summary>
		/// 做动作的宠物 (PetMediator 名)
		/// </summary>
		public string mediatorName;
		public bool isLeft;

		/// <summary>
		/// isNull starts true, so a freshly made card counts as empty until ResetDogData is given a
		/// motion.
		/// </summary>
		public bool isNull = true;
		public PetMotionVO petMotion;
		public int actionLevel = 1;
		/// <summary>
		/// 牌值: 颜色(星级) * 0x10 + 图形点数, 无卡为 CT_INVALID
		/// </summary>
		public Enum_CardType cardType = Enum_CardType.CT_INVALID;
		public int cardIndex;
		public int basicScore;
		public int dragCount;

		public Enum_FunEffectType funType = Enum_FunEffectType.None;

		#region 组
		public Enum_CardType groupType = Enum_CardType.CT_INVALID;
		public int groupNum;
		/// <summary>
		/// -1 marks "in no group", the same value SetGroupNone writes.
		/// </summary>
		public int GroupIndex = -1;
		public bool isFirstIndex;
		public bool isEndIndex;
		public Enum_FunEffectType groupFunType = Enum_FunEffectType.None;
		public Enum_FunEffectPermutationType permutationType = Enum_FunEffectPermutationType.None;
		public bool isMainCard;
		#endregion

		public DogBattleData()
		{
		}

		/// <summary>
		/// Event form: only actID and mediatorName are set, while isNull stays true and cardType
		/// stays CT_INVALID.
		/// </summary>
		public DogBattleData(int act_id, string mediator_name)
		{
			actID = act_id;
			mediatorName = mediator_name;
		}

		/// <summary>
		/// cardIndex is set before ResetDogData, which never touches it.
		/// </summary>
		public DogBattleData(PetMotionVO pet_motion, int action_level, int card_index = 0)
		{
			cardIndex = card_index;
			ResetDogData(pet_motion, action_level);
		}

		/// <summary>
		/// 换成另一个动作 (null 为空卡)
		/// </summary>
		public void ResetDogData(PetMotionVO pet_motion, int action_level)
		{
			petMotion = pet_motion;
			actionLevel = action_level;
			// A null motion gives actID 0 and CT_INVALID; SetCardNone relies on this.
			isNull = pet_motion == null;
			actID = pet_motion == null ? 0 : pet_motion.actionId;
			cardType = GetCardType(pet_motion);
		}

		/// <summary>
		/// 清空这张卡
		/// </summary>
		public void SetCardNone()
		{
			// The level goes back to 1, while cardIndex, mediatorName and isLeft are kept, so the
			// card keeps its slot.
			ResetDogData(null, 1);
			basicScore = 0;
			dragCount = 0;
			funType = Enum_FunEffectType.None;
			SetGroupNone();
		}

		/// <summary>
		/// groupFunType, permutationType and isMainCard are left as they are; only SetGroupNone
		/// clears them.
		/// </summary>
		public void SetGroupData(Enum_CardType group_type, bool is_first, bool is_end, int group_index, int group_num)
		{
			groupType = group_type;
			isFirstIndex = is_first;
			isEndIndex = is_end;
			GroupIndex = group_index;
			groupNum = group_num;
		}

		public void SetGroupNone()
		{
			groupType = Enum_CardType.CT_INVALID;
			isFirstIndex = false;
			isEndIndex = false;
			GroupIndex = -1;
			groupNum = 0;
			groupFunType = Enum_FunEffectType.None;
			permutationType = Enum_FunEffectPermutationType.None;
			isMainCard = false;
		}

		/// <summary>
		/// 颜色取 actionStar 参数的 functionValue1, 点数取图形参数 (type4) 的 functionValue (十六进制)
		/// </summary>
		public static Enum_CardType GetCardType(PetMotionVO pet_motion)
		{
			// If either parameter row is missing, the result is CT_INVALID instead of a failed
			// lookup.
			if (pet_motion == null || !DataBase.HasData<ParamVO>(pet_motion.actionStar.ToString()) || !DataBase.HasData<ParamVO>(pet_motion.type4.ToString()))
			{
				return Enum_CardType.CT_INVALID;
			}
			int color = Convert.ToInt32(DataBase.GetData<ParamVO>(pet_motion.actionStar.ToString()).functionValue1);
			// The point is read as hex and the colour as decimal; colour "2" with point "A" gives
			// 2 * 0x10 + 10 = 0x2A.
			int point = Convert.ToInt32(DataBase.GetData<ParamVO>(pet_motion.type4.ToString()).functionValue, 16);
			return (Enum_CardType)(color * 0x10 + point);
		}
	}

	/// <summary>
	/// 卡上的功能特效
	/// </summary>
	public class FunEffectData
	{
		public Enum_FunEffectType funType = Enum_FunEffectType.None;
		public int index;
		public ActionItemData actionData;

		public FunEffectData()
		{
		}

		public FunEffectData(Enum_FunEffectType fun_type, int _index, ActionItemData action_data)
		{
			funType = fun_type;
			index = _index;
			actionData = action_data;
		}
	}

	/// <summary>
	/// 一组卡牌的说明 (战斗中的组合提示, 帮助面板)
	/// </summary>
	public class CardGroupData : IData
	{
		public int index;
		public string tips = string.Empty;
		public List<DogBattleData> dogDatas = new List<DogBattleData>();
		public Enum_GroupType groupType = Enum_GroupType.Null;
		public Enum_FunEffectType funEffectType = Enum_FunEffectType.None;
		public BattleScoreData battleScoreData;
		public bool isShowEffect = true;
	}

	/// <summary>
	/// 组合加成提示: 组合参数和加成分
	/// </summary>
	public class GroupEffectUIData : IData
	{
		public ParamVO _params;
		public string score = string.Empty;
	}

	/// <summary>
	/// 关卡目标
	/// </summary>
	public class BattleTarget
	{
		public int roundNum;
		public int[] requestTagArray;
		public int[] requestTagScoreArray;
		public int requestTotalScore;
		public string graphicalTarget;

		public BattleTarget(int round_num, int[] request_tags, int[] request_tag_scores, int request_total_score, string graphical_target)
		{
			roundNum = round_num;
			// Null arrays become empty ones, so callers can loop over them without null checks.
			requestTagArray = request_tags ?? new int[0];
			requestTagScoreArray = request_tag_scores ?? new int[0];
			requestTotalScore = request_total_score;
			graphicalTarget = graphical_target;
		}
	}

	/// <summary>
	/// PVE 敌人每回合出的动作和等级 (MonsterAiVO: petMotionGroup1 每回合以 '|' 分开, actionLevel 同)
	/// </summary>
	public class EnemyData
	{
		public int enemyID;
		public string[] actionArray = new string[0];
		public string[] actionLevel = new string[0];

		public void initEnemyData(int enemy_id)
		{
			enemyID = enemy_id;
			// An unknown id or an empty group keeps the empty arrays, but enemyID is still set.
			if (!DataBase.HasData<MonsterAiVO>(enemy_id.ToString()))
			{
				return;
			}
			MonsterAiVO vo = DataBase.GetData<MonsterAiVO>(enemy_id.ToString());
			if (string.IsNullOrEmpty(vo.petMotionGroup1))
			{
				return;
			}
			actionArray = vo.petMotionGroup1.Split('|');
			// With no level string, every action gets level 1.
			string[] levels = string.IsNullOrEmpty(vo.actionLevel) ? new string[] { "1" } : vo.actionLevel.Split('|');
			actionLevel = new string[actionArray.Length];
			// With petMotionGroup1 "a,b|c" and actionLevel "2,3", the result is ["2,3", "2"].
			// Round 1 reuses the last round's levels, cut to its single action.
			for (int i = 0; i < actionArray.Length; i++)
			{
				//每个动作一个等级, 不够的取最后一个
				string[] round_levels = levels[Math.Min(i, levels.Length - 1)].Split(',');
				int count = actionArray[i].Split(',').Length;
				string[] _levels = new string[count];
				for (int j = 0; j < count; j++)
				{
					_levels[j] = round_levels[Math.Min(j, round_levels.Length - 1)];
				}
				actionLevel[i] = string.Join(",", _levels);
			}
		}
	}

	/// <summary>
	/// 镜头相对目标的偏移
	/// </summary>
	public class CameraArgs
	{
		public float deltaX;
		public float deltaY;
		public float back;
		public float up;

		public CameraArgs()
		{
		}

		public CameraArgs(float delta_x, float delta_y, float _back, float _up)
		{
			deltaX = delta_x;
			deltaY = delta_y;
			back = _back;
			up = _up;
		}
	}

	/// <summary>
	/// 战斗中玩家的卡组: 开局底部的卡, 下一张卡, 出牌后随机补牌
	/// </summary>
	public class BattleActionDataMgr
	{
		/// <summary>
		/// This is the number of cards in the hand.
		/// </summary>
		public const int FIRST_NUM = 4;

		private List<ActionItemData> allActions = new List<ActionItemData>();
		public List<ActionItemData> FirstRandomActions = new List<ActionItemData>();
		public ActionItemData NextActionData;
		private ActionItemData lastNextData;
		private int lastReleaseActionID;
		private int lastReleaseIndex = -1;

		public void InitData(List<ActionItemData> actions)
		{
			// The list is copied, so later changes to the caller's list do not alter the deck.
			allActions = actions == null ? new List<ActionItemData>() : new List<ActionItemData>(actions);
			FirstRandomActions.Clear();
			lastReleaseIndex = -1;
			lastReleaseActionID = 0;
			// lastReleaseActionID is 0 here, so the opening deal skips only motion id 0 when other
			// cards exist; the same card may appear more than once in the hand.
			for (int i = 0; i < FIRST_NUM; i++)
			{
				FirstRandomActions.Add(randomOne());
			}
			NextActionData = randomOne();
		}

		/// <summary>
		/// 记下刚出的牌 (动作ID) 和它在底部的位置
		/// </summary>
		public void SetLastReleaseIndex(int action_id, int index)
		{
			lastReleaseActionID = action_id;
			lastReleaseIndex = index;
		}

		/// <summary>
		/// 随机出新的下一张卡, 原来的下一张补到刚出牌的位置
		/// </summary>
		public ActionItemData RandomOneActionData()
		{
			// The old preview is kept for ResetFirstActions. The expected order is
			// SetLastReleaseIndex, then this method (whose draw avoids the played card), then
			// ResetFirstActions.
			lastNextData = NextActionData;
			NextActionData = randomOne();
			return NextActionData;
		}

		public void ResetFirstActions()
		{
			// Nothing happens until a card has been played and the preview rotated, and an
			// out-of-range index is ignored.
			if (lastReleaseIndex >= 0 && lastReleaseIndex < FirstRandomActions.Count && lastNextData != null)
			{
				FirstRandomActions[lastReleaseIndex] = lastNextData;
			}
		}

		public ActionItemData RandomOneActionForChallenge()
		{
			// Challenge draws do not change NextActionData or lastNextData.
			return randomOne();
		}

		/// <summary>
		/// 随机一张, 卡组多于一种时不出刚出过的那张
		/// </summary>
		private ActionItemData randomOne()
		{
			if (allActions.Count == 0)
			{
				return null;
			}
			// Cards without a motion always stay in the pool. With ids 1, 2, 2 and 2 just played,
			// the pool is {1}; a deck of only 2s empties the pool, so the next lines fall back to
			// the whole deck.
			List<ActionItemData> pool = allActions.FindAll(a => a.petMotion == null || Convert.ToInt32(a.petMotion.id) != lastReleaseActionID);
			if (pool.Count == 0)
			{
				pool = allActions;
			}
			// The integer Range excludes its upper bound, so every index in the pool can be drawn.
			return pool[UnityEngine.Random.Range(0, pool.Count)];
		}
	}
}
