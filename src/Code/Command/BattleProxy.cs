/*
 * Keeps the state of one card battle: six card slots for each side, the scores drawn from them,
 * camera framing, the grading of the result, and the random special effects that PvP rounds carry.
 * The constructor reads the story cloth sets and the PvP guide flag. OnCreate sets the starting
 * round, creates the battle manager and subscribes resetDogDatas to the reset event.
 * InitTargetData loads the stage goals and, for DoublePVP, plans which rounds get an effect.
 * PlayerCanReleaseCardDatas holds the card UI slots and PlayerCanReleaseDogList holds the battle
 * data per slot; the two share slot indices and are regrouped through CommonDataMgr.UpdateGroup
 * after each change. CheckBattleResult grades the battle at the end, and OnDispose clears the data
 * and removes the event subscription.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace melbeVo
{
	public class BattleProxy : ProxyBasic
	{
		#region car guid
		/// <summary>
		/// 车重新部署参数
		/// </summary>
		public ParamVO storyGuideParamVO;

		/// <summary>
		/// 车重新部署宠物归属类型
		/// </summary>
		public string[] _pets_cloths;
		#endregion

		#region pvp
		/// <summary>
		/// Mediator names for the player's and the enemy's side; initOneDogBattle stamps them onto
		/// each DogBattleData, and InitBattleDogModels uses the same names for the models it
		/// creates, so the data and the model of one side share a name.
		/// </summary>
		private static string DOG_LEFT = CMD_Enum.BattlePet_mine.ToString();
		private static string DOG_RIGHT = CMD_Enum.BattlePet_enemy.ToString();
		/// <summary>
		/// Static, so the flags outlive a single proxy instance; CheckNeedShowPVPGuide can set the
		/// first, and OnDispose resets both to false.
		/// </summary>
		public static bool isNeedGuidePvpGuide = false;
		public static bool hadGuidePVP = false;
		/// <summary>
		/// Lookup list that GetCurActionGroups uses to find the level of each enemy action it
		/// receives.
		/// </summary>
		public List<proto.Motion> pvpEnemyMotionList = new List<proto.Motion>();
		/// <summary>
		/// Spawn positions for the two extra models that InitBattleDogModels creates only in
		/// story-guide mode.
		/// </summary>
		public Vector3 posMineL = new Vector3(-.4f, 0f, -2.1f);
		public Vector3 posMineR = new Vector3(0.4f, 0f, -2.1f);
		public uint randomEnemyID = 0;
		/// <summary>
		/// Default of 12, replaced by PvpVO.time when InitTargetData runs for DoublePVP.
		/// </summary>
		public int prepareTime = 12;
		/// <summary>
		/// Candidate effect IDs parsed from a comma list in InitTargetData; it stays null outside
		/// DoublePVP, and setRandomSpecialEffectID then returns at once.
		/// </summary>
		private int[] pvpEffectPool;
		/// <summary>
		/// How many of the four rounds are given an effect by setRandomSpecialEffectID.
		/// </summary>
		private int pvpEffectNum = 0;
		/// <summary>
		/// Four effect slots; 0 marks a free slot, and setRandomSpecialEffectID only writes into
		/// slots that still hold 0.
		/// </summary>
		public List<int> cacheSpecialEffectList = new List<int>() { 0, 0, 0, 0 };
		/// <summary>
		/// Maps each of the four round indices to a slot index in cacheSpecialEffectList, or to -1
		/// when the round has no effect; GetRandomEffect reads it.
		/// </summary>
		public List<int> cacheRoundList = new List<int>() { 0, 0, 0, 0 };
		#endregion


		/// <summary>
		/// 基础数据
		/// </summary>
		public BattleActionDataMgr myActionsMgr = new BattleActionDataMgr();

		#region datas
		/// <summary>
		/// Base model positions, set by ResetPos from the battle type and offset forward or back by
		/// GetPosByScore.
		/// </summary>
		public Vector3 posL;
		public Vector3 posR;
		/// <summary>
		/// Index i here describes the same slot as PlayerCanReleaseCardDatas[i]; most methods below
		/// index both lists with one loop counter.
		/// </summary>
		public List<DogBattleData> PlayerCanReleaseDogList = new List<DogBattleData>(); //玩家卡牌
		public List<DogBattleData> EnemyCanReleaseDogList = new List<DogBattleData>(); //敌人卡牌
		public BattleCameraCtr battleCameraCtr;
		#endregion

		#region config

		#region action
		/// <summary>
		/// 宠物已有卡片
		/// </summary>
		public List<BattleActionCardData> ToSelfActionCardData = new List<BattleActionCardData>();
		/// <summary>
		/// 当前可用卡片
		/// </summary>
		public List<BattleCanReleaseActionCardData> PlayerCanReleaseCardDatas = new List<BattleCanReleaseActionCardData>();
		#endregion

		/// <summary>
		/// 当前帧数
		/// </summary>
		public int curRoundNum = 0;

		/// <summary>
		/// 总帧数
		/// </summary>
		public int totalRoundNum = 0;

		/// <summary>
		/// 当前关卡目标数组1,2,3
		/// </summary>
		public int[] targetTagArray;
		/// <summary>
		/// 当前目标分值数组
		/// </summary>
		public int[] targetTagScoreArray;

		/// <summary>
		/// 当前分值数组
		/// </summary>
		public int targetTotalScore;

		/// <summary>
		/// 目标关卡图形
		/// </summary>
		public string graphicalTarget;

		/// <summary>
		/// 关卡图形内容编号
		/// </summary>
		public List<int> graphicalNum = new List<int>() { 0, 0, 0, 0 };

		/// <summary>
		/// 因为目标选择完后没有发送setdata协议，所以挑战结束后用里面数据
		/// </summary>
		public BattleTarget battleTarget;
		#endregion

		#region 宠物属性数据
		//基础属性数据
		public PetBasicAttribateData PlayerPetAttr = new PetBasicAttribateData();
		#endregion
		#region 敌人对象
		/// <summary>
		/// Created by initEnemyData; GetEnemyCurActionGroups reads one row of its action and level
		/// strings per round.
		/// </summary>
		public EnemyData enemyData;
		//基础属性数据
		public PetBasicAttribateData EnemyPetAttr = new PetBasicAttribateData();
		#endregion
		#region 结果数据
		/// <summary>
		/// Built by InitBattleResultData after the battle has been graded.
		/// </summary>
		public BattleResultData battleResultData;
		#endregion
		/// <summary>
		/// Created in OnCreate and disposed and nulled in ClearData; CheckBattleResult calls its
		/// getResult to test tag targets.
		/// </summary>
		public BattleMgr m_battleMgr;
		/// <summary>
		/// When this is null, InitCanReleaseCardData falls back to six empty cards.
		/// </summary>
		public BattleForPVEData m_PVEData;
		public BattleForChallengeData m_challengeData;
		/// <summary>
		/// Drives the model positions, the result rules, whether an enemy model is created and
		/// whether changed cards are sent to the server.
		/// </summary>
		public Enum_BattleType CurBattleType = Enum_BattleType.Single;
		public Battle_Result curBattleResult = Battle_Result.None;
		public Enum_DragTimeState SetCardState = Enum_DragTimeState.Idle;
		/// <summary>
		/// Set by CheckHasPetModel from the larger of the two pets.
		/// </summary>
		public Enum_CameraSize normalCameraSize;
		/// <summary>
		/// Written by GetPosByScore and read by GetCameraArgs when it is not framing the player's
		/// pet directly.
		/// </summary>
		public bool isLeftFront = true;//当前摄像头聚焦在左侧
		public bool isUplevel = false;//当前机器人是否升级
		public int curGroupNum;
		public bool IsQuickToEnd;
		/// <summary>
		/// Checked when the delayed model-creation callback fires; if it is set by then, no models
		/// are created.
		/// </summary>
		public bool isSkip;
		/// <summary>
		/// Reads a config entry by a fixed key and splits its functionValue on '|' into cloth-ID
		/// strings that are indexed by Enum_PetStoryType, then decides whether the PvP guide is
		/// needed. When GameProxy.IsNeedGuidePVP is set, that check reads the stage selected in
		/// GameProxy, so that proxy is expected to be available.
		/// </summary>
		public BattleProxy ( string NAME ) : base ( NAME )
		{	
			storyGuideParamVO = DataBase.GetData<ParamVO>("314");
			_pets_cloths = UIHelper.StringToTArray<string>(storyGuideParamVO.functionValue,'|');

			CheckNeedShowPVPGuide();
		}
		/// <summary>
		/// Releases the per-battle managers; it calls OnDispose on m_battleMgr, so OnCreate must
		/// have run first, and after this call initActionCardDatas has no action manager to work
		/// with.
		/// </summary>
		private void ClearData()
		{
			ToSelfActionCardData.Clear();
			myActionsMgr = null;
			m_battleMgr.OnDispose();
			m_battleMgr = null;
		}
		/// <summary>
		/// Resets the round counter and creates a fresh BattleMgr. The Battle_ResetDogDatas
		/// subscription added here is removed in OnDispose, so every OnCreate should be paired with
		/// one OnDispose.
		/// </summary>
		public override void OnCreate ()
		{
			// Reads GameProxy's battle type, not this proxy's CurBattleType field. DoublePVP
			// counts rounds from 0, and other types count from 1, because GetEnemyCurActionGroups
			// indexes the enemy rows with curRoundNum - 1.
			if(gameproxy().curBattleType == Enum_BattleType.DoublePVP)
			{
				curRoundNum = 0;
			}
			else
			{
				curRoundNum = 1;
			}
			m_battleMgr = new BattleMgr ();
			Facade.instance.AddEvent(Event_Enum.Battle_ResetDogDatas.ToString(),resetDogDatas);
		}
		#region 图形获得判断
		/// <summary>
		/// 设置这个图形
		/// </summary>
		/// <param name="is_set"></param>
		/// <returns></returns>
		public int SetGraphicalNum(int graphical_id,bool is_set = true)
		{
			// Maps the shape ID to counter index 0 to 3 (Bird, Cat, Dog, Rabbit), increments it
			// when is_set is true and returns the count. CheckBattleResult passes false to read
			// the count without changing it, and an ID that matches no case returns 0. Example:
			// two set calls for Cat leave graphicalNum[1] at 2, and both calls return the new
			// value, 1 and then 2.
			int _num_graphical = 0;
			switch (graphical_id)
			{
				case (int)Enum_Graohical.Bird:
					if (is_set)
						graphicalNum[0]++;
					_num_graphical = graphicalNum[0];
					break;
				case (int)Enum_Graohical.Cat:
					if (is_set)
						graphicalNum[1]++;
					_num_graphical = graphicalNum[1];
					break;
				case (int)Enum_Graohical.Dog:
					if (is_set)
						graphicalNum[2]++;
					_num_graphical = graphicalNum[2];
					break;
				case (int)Enum_Graohical.Rabbit:
					if (is_set)
						graphicalNum[3]++;
					_num_graphical = graphicalNum[3];
					break;
			}
			return _num_graphical;
		}
		#endregion

		/// <summary>
		/// 获得当前组数据
		/// </summary>
		/// <param name="_player_dogs"></param>
		/// <param name="_index"></param>
		/// <returns></returns>
		public List<DogBattleData> GetGroupDatas(List<DogBattleData> _player_dogs, int _index, out int start_index)
		{
			// Returns the slots of the group that contains _index and reports the first slot of
			// that group through start_index. An empty slot or an ungrouped slot gives an empty
			// list with start_index 0.
			start_index = 0;
			List<DogBattleData> _group_datas = new List<DogBattleData>();
			DogBattleData _data_cur = _player_dogs[_index];
			if (!_data_cur.isNull && _data_cur.groupType != Enum_CardType.CT_INVALID)
			{
				if (_data_cur.isFirstIndex)
				{
					// The first card of a group takes groupNum slots forward, so it relies on that
					// many slots existing from _index onward.
					int _c = _index + _data_cur.groupNum;
					for (int i = _index; i < _c; i++)
					{
						_group_datas.Add(_player_dogs[i]);
					}
					start_index = _index;
				}
				else if (_data_cur.isEndIndex)
				{
					// The last card of a group walks back groupNum - 1 slots. Example: _index 5
					// with groupNum 3 gives slots 3, 4 and 5. Indices outside the list are
					// skipped.
					int _start = _index + 1 - _data_cur.groupNum;
					for (int i = _start; i < _index + 1; i++)
					{
						if (i < _player_dogs.Count && i >= 0)
						{
							_group_datas.Add(_player_dogs[i]);
						}
					}
					start_index = _start;
				}
				else
				{
					// For a middle card, the code walks left up to and including the slot marked
					// isFirstIndex, then walks right from _index up to the slot marked isEndIndex.
					// Example: group slots 1 to 4 and _index 3 collect 2 and 1 on the left,
					// reversed to 1 and 2, then 3 and 4 on the right, giving 1, 2, 3, 4 with
					// start_index 1.
					bool _has_find_left = true;
					bool _has_find_right = true;
					for (int i = _index - 1; i >= 0; i--)//往左找组索引
					{
						if (_has_find_left)
						{
							_group_datas.Add(_player_dogs[i]);
							if (_player_dogs[i].isFirstIndex)
							{
								_has_find_left = false;
								start_index = i;
							}
						}
					}
					// The left walk adds slots in descending order, so they are reversed into slot
					// order before the right part is appended; a single entry needs no reversal.
					if (_group_datas.Count > 1)
					{
						List<DogBattleData> _result_datas = new List<DogBattleData>();
						for (int a = _group_datas.Count - 1; a >= 0; a--)
						{
							_result_datas.Add(_group_datas[a]);
						}
						_group_datas = _result_datas;
					}
					for (int i = _index; i < _player_dogs.Count; i++)//往右找组尾数
					{
						if (_has_find_right)
						{
							_group_datas.Add(_player_dogs[i]);
							if (_player_dogs[i].isEndIndex)
							{
								_has_find_right = false;
							}
						}
					}
				}
			}
			return _group_datas;
		}

		/// <summary>
		/// 创建特效
		/// </summary>
		/// <param name="_dog_datas"></param>
		/// <param name="_index"></param>
		public void CreateSpecialEffect(List<DogBattleData> _dog_datas, int start_index)
		{
			// Does nothing for an empty group or an ungrouped one. Otherwise it waits for the
			// longer of the two effect times from the SpecialEffectVO keyed by the effect type's
			// integer value, or 0 for no effect type, and hands off to CheckSpecialEffect.
			if (_dog_datas == null || _dog_datas.Count == 0 || _dog_datas[0].groupType == Enum_CardType.CT_INVALID)
			{
				return;
			}
			Enum_FunEffectType _fun_type = Enum_FunEffectType.None;
			float wait_time = 0;
			_fun_type = _dog_datas[0].groupFunType;
			if (_fun_type != Enum_FunEffectType.None)
			{
				SpecialEffectVO _effect_vo = DataBase.GetData<SpecialEffectVO>(((int)_fun_type).ToString());
				wait_time = _effect_vo.EffectTime1 > _effect_vo.effectTime2 ? _effect_vo.EffectTime1 : _effect_vo.effectTime2;
			}
			CheckSpecialEffect(_dog_datas, start_index, _fun_type, wait_time);
		}
		/// <summary>
		/// Both counters are appended to a timer key and are incremented when the matching callback
		/// runs.
		/// </summary>
		int check_special_effect_index = 0;
		int reset_card_ui_index = 0;
		/// <summary>
		/// After 0.05 s it plays the group effect, locks the bottom cards for wait_time for Angel,
		/// BlackHole and Bomb, and then calls resetDogDatas directly with the same group. The Angel
		/// bonus below runs at once, while the timer is still pending, so GetFunGroupScore reads
		/// the slots before resetDogDatas clears them.
		/// </summary>
		private void CheckSpecialEffect(List<DogBattleData> _dog_datas, int _index, Enum_FunEffectType _fun_type, float wait_time = 0)
		{
			if (_dog_datas == null || _dog_datas.Count == 0)
			{
				return;
			}
			TimerMgr.Register("check_special_effect_index" + check_special_effect_index, 0.05f, () =>
			{
				check_special_effect_index++;
				facade.DispatchEvent(new GameEvent(Event_Enum.Battle_PlaySpecialEffect.ToString(), _dog_datas, _index));
				if (_fun_type == Enum_FunEffectType.Angel || _fun_type == Enum_FunEffectType.BlackHole || _fun_type == Enum_FunEffectType.Bomb)
				{
					facade.DispatchEvent(new GameEvent(Event_Enum.Battle_SetBottomCardUnDrag.ToString(), wait_time));
				}
				resetDogDatas(new object[] { _dog_datas, _index });
			});
			if (_dog_datas[0].permutationType == Enum_FunEffectPermutationType.AllGroup || _dog_datas[0].permutationType == Enum_FunEffectPermutationType.Other)
			{
				if (_dog_datas[0].groupFunType == Enum_FunEffectType.Angel)
				{
					GetFunGroupScore(_index, _dog_datas[0].groupNum);
				}
			}
		}
		/// <summary>
		/// Picks the largest pet size of the two sides: Big beats Middle and Middle beats Small. If
		/// neither pet matches any of these sizes, normalCameraSize keeps its previous value.
		/// </summary>
		public void CheckHasPetModel()
		{
			if (PlayerPetAttr.petSize == Enum_PetSize.Big || EnemyPetAttr.petSize == Enum_PetSize.Big)
			{
				normalCameraSize = Enum_CameraSize.Big;
			}
			else if (PlayerPetAttr.petSize == Enum_PetSize.Middle || EnemyPetAttr.petSize == Enum_PetSize.Middle)
			{
				normalCameraSize = Enum_CameraSize.Middle;
			}
			else if (PlayerPetAttr.petSize == Enum_PetSize.Small || EnemyPetAttr.petSize == Enum_PetSize.Small)
			{
				normalCameraSize = Enum_CameraSize.Small;
			}
		}
		/// <summary>
		/// 获得Camera坐标
		/// </summary>
		/// <returns></returns>
		public CameraArgs GetEnemyCameraArgs(bool is_left_quick = true)
		{
			// Small and Middle enemies get a distance of 1.2 and Big enemies get 1.8; any other
			// size returns null, so callers must handle a null result.
			CameraArgs _result = null;
			if (EnemyPetAttr.petSize == Enum_PetSize.Small)
			{
				_result = new CameraArgs(0, 0, 1.2f, 0.5f);
			}
			if (EnemyPetAttr.petSize == Enum_PetSize.Middle)
			{
				_result = new CameraArgs(0, 0, 1.2f, 0.5f);
			}
			else if (EnemyPetAttr.petSize == Enum_PetSize.Big)
			{
				_result = new CameraArgs(0, 0, 1.8f, 0.5f);
			}
			return _result;
		}
		/// <summary>
		/// With is_left_quick set, the player's pet is framed at 1.45 for Small and Middle or at 2
		/// for Big. Otherwise the side that GetPosByScore last placed in front is framed through
		/// GetCameraArgsByPetSize. An unmatched size returns null.
		/// </summary>
		public CameraArgs GetCameraArgs(bool is_left_quick = true)
		{
			CameraArgs _result = null;
			if (is_left_quick)
			{
				if (PlayerPetAttr.petSize == Enum_PetSize.Small)
				{
					_result = new CameraArgs(0, 0, 1.45f, 0.5f);
				}
				else if (PlayerPetAttr.petSize == Enum_PetSize.Middle)
				{
					_result = new CameraArgs(0, 0, 1.45f, 0.5f);
				}
				else if (PlayerPetAttr.petSize == Enum_PetSize.Big)
				{
					_result = new CameraArgs(0, 0, 2f, 0.5f);
				}
			}
			else
			{
				if (isLeftFront)
				{
					_result = GetCameraArgsByPetSize(PlayerPetAttr.petSize);
				}
				else
				{
					_result = GetCameraArgsByPetSize(EnemyPetAttr.petSize);
				}
			}
			return _result;
		}

		/// <summary>
		/// Front-side framing: 1.5 for Small and Middle, 2.2 for Big, and null for any other size.
		/// </summary>
		private CameraArgs GetCameraArgsByPetSize(Enum_PetSize pet_size)
		{
			CameraArgs ceremra = null;
			switch (pet_size)
			{
				case Enum_PetSize.Small:
					ceremra = new CameraArgs(0, 0, 1.5f, 0.5f);
					break;
				case Enum_PetSize.Middle:
					ceremra = new CameraArgs(0, 0, 1.5f, 0.5f);
					break;
				case Enum_PetSize.Big:
					ceremra = new CameraArgs(0, 0, 2.2f, 0.5f);
					break;
				default:
					ceremra = null;
					break;
			}
			return ceremra;
		}
		/// <summary>
		/// Delegates to the pet's score data, which works from the pet's own attributes.
		/// </summary>
		public int GetJumpScore(PetBasicAttribateData pet_attr, bool is_add_in)
		{
			int _num = 0;
			_num = pet_attr.battleScoreData.GetJumpScores(pet_attr.petAttr, is_add_in);
			return _num;
		}
		/// <summary>
		/// 获得总分值
		/// </summary>
		/// <returns></returns>
		public int GetTotalActionScore(bool is_player)
		{
			// DoublePVP scores use the basic scores the server sent, and other battle types do
			// not. The loops below add up only the slots that are not empty, and the tag data of
			// each call is discarded.
			bool is_use_basic = CurBattleType == Enum_BattleType.DoublePVP ? true : false;
			int _score = 0;
			List<StageTagData> tag_data = null;
			if (is_player)
			{
				for (int i = 0; i < PlayerCanReleaseDogList.Count; i++)
				{
					if (!PlayerCanReleaseDogList[i].isNull)
					{
						_score += GetActionScore(PlayerPetAttr, PlayerCanReleaseDogList[i], true, is_use_basic, out tag_data);
					}
				}
			}
			else
			{
				for (int i = 0; i < EnemyCanReleaseDogList.Count; i++)
				{
					if (!EnemyCanReleaseDogList[i].isNull)
					{
						_score += GetActionScore(EnemyPetAttr, EnemyCanReleaseDogList[i], true, is_use_basic, out tag_data);
					}
				}
			}
			return _score;
		}
		/// <summary>
		/// 获取动作分
		/// </summary>
		/// <returns></returns>
		public int GetActionScore(PetBasicAttribateData pet_attr, DogBattleData _data, bool is_add_in_list, bool is_use_basic_from_server, out List<StageTagData> tag_data, bool is_extra = false)
		{
			// Passes true as the fifth flag of GetActionScores; GetFunGroupScore calls the same
			// method with false there and true for the extra flag.
			int _score = pet_attr.battleScoreData.GetActionScores(_data, is_add_in_list, is_use_basic_from_server, out tag_data, true, is_extra);
			return _score;
		}
		/// <summary>
		/// 初始化当前可以操作的数据
		/// </summary>
		public void InitCanReleaseCardData()
		{
			// Rebuilds the card slots for the current round: guide stages use the preset cards,
			// and other stages build cards from the pet's selected actions.
			PlayerCanReleaseCardDatas.Clear();
			if (m_PVEData != null)
			{
				if (m_PVEData.isGuide)
				{
					PlayerCanReleaseCardDatas = m_PVEData.InitCanReleaseCardDataWithAdvance(curRoundNum);
				}
				else
				{
					PlayerCanReleaseCardDatas = m_PVEData.GetFunEffectCardList(curRoundNum, PlayerPetAttr.selectActionItems);
				}

				// Counts the shape of each equipped card into graphicalNum. The counters are not
				// reset here, so every call adds to the counts left by earlier calls.
				for (int i = 0; i < PlayerCanReleaseCardDatas.Count; i++)
				{
					if (PlayerCanReleaseCardDatas[i].isEquiped)
					{
						int _type = PlayerCanReleaseCardDatas[i].actionData.petMotion.type4;
						this.SetGraphicalNum(_type);
					}
				}
			}
			else
			{
				// With no PVE data, six empty card slots are created with indices 0 to 5.
				for (int i = 0; i < 6; i++)
				{
					BattleCanReleaseActionCardData _data_card = new BattleCanReleaseActionCardData(i, true, false, null);
					PlayerCanReleaseCardDatas.Add(_data_card);
				}
			}
		}
		/// <summary>
		/// Copies the stage goals into the fields that CheckBattleResult reads and sets the base
		/// positions, so CurBattleType must already be set.
		/// </summary>
		public void InitTargetData(BattleTarget _target)
		{

			battleTarget = _target;
			totalRoundNum = _target.roundNum;
			targetTagArray = _target.requestTagArray;
			targetTagScoreArray = _target.requestTagScoreArray;
			targetTotalScore = _target.requestTotalScore;
			graphicalTarget = _target.graphicalTarget;
			ResetPos();
			#region PVP Speical
			if (CurBattleType == Enum_BattleType.DoublePVP)
			{
				// For DoublePVP, the effect pool, the number of effect rounds and the prepare time
				// come from the PvpVO of the player's arena grade, and the effect rounds are
				// planned at once.
				PvpVO pvp_vo = DataBase.GetData<PvpVO>(gameproxy().me.playervo.arena_grade.ToString());
				pvpEffectPool = UIHelper.StringToTArray<int>(pvp_vo.specialEffectRange, ',');
				pvpEffectNum = pvp_vo.num;
				prepareTime = pvp_vo.time;
				setRandomSpecialEffectID();
			}

			#endregion
		}
		/// <summary>
		///战斗结果数据
		/// </summary>
		/// <param name="result"></param>
		public void InitBattleResultData(Battle_Result result, List<bool> result_list = null,int _cur_grade = 1,int _total_medal = 100)
		{
			// The cup count is the number of true entries in result_list. The result passed in
			// goes to the constructor, but BattleResult is then overwritten with curBattleResult,
			// so CheckBattleResult should run first. ChangeData then writes the new grade and
			// medals back to GameProxy.
			int cup_num = GetCupNum(result_list);
			battleResultData = new BattleResultData(PlayerPetAttr, EnemyPetAttr, result, CurBattleType);
			battleResultData.arenaScoreData = PlayerPetAttr.battleScoreData.GetCurScoreList();
			battleResultData.BattleResult = curBattleResult;
            battleResultData.gotCupNum = cup_num;
			battleResultData.curGrade = _cur_grade;
			battleResultData.totalMedalnum = _total_medal;
			ChangeData(_cur_grade,_total_medal);
		}

		/// <summary>
		/// A null _pet gives an empty slot; this is how every method here creates or resets an
		/// empty slot at a given index.
		/// </summary>
		private DogBattleData initOneDogBattle(bool is_left, PetMotionVO _pet, int action_level = 1, int index = 1)
		{
			DogBattleData data = new DogBattleData(_pet, action_level, index);
			data.mediatorName = is_left ? DOG_LEFT : DOG_RIGHT;
			data.isLeft = is_left;
			return data;
		}
		#region guideVersion
		/// <summary>
		/// Single and PVPChallenge create only the player's model (see InitBattleDogModels), so
		/// both base positions sit at x = 0; other types place the two sides 0.33 apart on each
		/// side of the centre.
		/// </summary>
		public void ResetPos()
		{
			if (CurBattleType == Enum_BattleType.Single || CurBattleType == Enum_BattleType.PVPChallenge)
			{
				posL = new Vector3(0f, 0f, -2.6f);
				posR = new Vector3(0f, 0f, -2.6f);
			}
			else
			{
				posL = new Vector3(-.33f, 0f, -2.6f);
				posR = new Vector3(0.33f, 0f, -2.6f);
			}
		}
		/// <summary>
		/// 得分高的一方站到前面 (离镜头近), 镜头跟随前面的一方
		/// </summary>
		public void GetPosByScore(bool is_left_front, out Vector3 pos_l, out Vector3 pos_r)
		{
			// Shifts the front side by -0.3 on z and the other side by +0.3. Example: with posL
			// (-0.33, 0, -2.6), posR (0.33, 0, -2.6) and the left side in front, pos_l becomes z
			// -2.9 and pos_r becomes z -2.3.
			isLeftFront = is_left_front;
			Vector3 _front = new Vector3(0f, 0f, -0.3f);
			pos_l = is_left_front ? posL + _front : posL - _front;
			pos_r = is_left_front ? posR - _front : posR + _front;
		}
		#endregion

		/// <summary>
		/// Counts the true entries; a null or empty list gives 0. Example: true, false, true gives
		/// 2.
		/// </summary>
		public int GetCupNum(List<bool> result_list = null)
		{
			int _get_cup_num = 0;
			if (result_list == null || result_list.Count == 0)
			{
				_get_cup_num = 0;
			}
			else
			{
				for (int i = 0; i < result_list.Count; i++)
				{
					if (result_list[i])
					{
						_get_cup_num++;
					}
				}
			}
			return _get_cup_num;
		}
		
		/// <summary>
		/// Chooses round indices from 0 to 3 through UIHelper.GetRandomArray. Each chosen round
		/// gets a random free slot in cacheSpecialEffectList, holding a random ID from the pool,
		/// and every other round is marked -1. The cache lists are not cleared first, so slots
		/// already holding an effect from an earlier call are not picked again.
		/// </summary>
		public void setRandomSpecialEffectID()
		{
			if (pvpEffectPool == null || pvpEffectPool.Length == 0)
			{
				return;
			}
			//必出的特效回合
			int[] _rounds = UIHelper.GetRandomArray(pvpEffectNum, 0, cacheRoundList.Count - 1);
			for (int i = 0; i < cacheRoundList.Count; i++)
			{
				bool is_in_round = UIHelper.IsContains<int>(_rounds, i);
				if (is_in_round)
				{
					List<int> _is_can_get_list = new List<int>();
					for (int j = 0; j < cacheSpecialEffectList.Count; j++)
					{
						if (cacheSpecialEffectList[j] == 0)
						{
							_is_can_get_list.Add(j);
						}
					}
					// Picks only from slots that still hold 0, so two rounds chosen in the same
					// call do not share a slot.
					int _index_rd = UnityEngine.Random.Range(0, _is_can_get_list.Count);
					int _index_real = _is_can_get_list[_index_rd];
					int _index_rd_effect = UnityEngine.Random.Range(0, pvpEffectPool.Length);
					int _effect_id = pvpEffectPool[_index_rd_effect];
					cacheSpecialEffectList[_index_real] = _effect_id;
					cacheRoundList[i] = _index_real;
				}
				else
				{
					cacheRoundList[i] = -1;
				}
			}
		}
		/// <summary>
		/// 当回合若要有技能，把技能ID传出
		/// </summary>
		/// <param name="_round"></param>
		public int[] GetRandomEffect(int _round_index)
		{
			// _round_index must be 0 to 3. It returns the slot and effect ID as a two-element
			// array, or null when the round has no slot or its slot still holds 0.
			int _index = cacheRoundList[_round_index];
			if (_index == -1)
			{
				return null;
			}
			if (cacheSpecialEffectList[_index] == 0)
			{
				return null;
			}
			else
			{
				int[] _set_get = new int[2] { _index, cacheSpecialEffectList[_index] };
				return _set_get;
			}
		}
		/// <summary>
		/// 检查卡槽是否已经完全被满
		/// </summary>
		/// <returns></returns>
		public bool CheckIsDragFull()
		{
			// The slots count as full only when no plain slot is empty and no slot carries an
			// Angel, Bomb or BlackHole group effect, since resetDogDatas clears those slots. A
			// slot with another effect type counts as filled.
			for (int i = 0; i < PlayerCanReleaseDogList.Count; i++)
			{
				if (PlayerCanReleaseDogList[i].groupFunType == Enum_FunEffectType.None)
				{
					if (PlayerCanReleaseDogList[i].isNull)
					{
						return false;
					}
				}
				else if(PlayerCanReleaseDogList[i].groupFunType == Enum_FunEffectType.Angel
					|| PlayerCanReleaseDogList[i].groupFunType == Enum_FunEffectType.Bomb
					|| PlayerCanReleaseDogList[i].groupFunType == Enum_FunEffectType.BlackHole)
				{
					return false;
				}
			}
			return true;
		}

		#region PVP 过关斩将模式

		/// <summary>
		/// Needs m_challengeData; the dog list is rebuilt from the cards it returns so the two
		/// lists match slot for slot.
		/// </summary>
		public void InitPVPChallengeData()
		{
			PlayerCanReleaseCardDatas = m_challengeData.GetInitCardDataList();
			initDogList();
		}
		/// <summary>
		/// Scans from the last slot down and reports the highest unequipped index. Example:
		/// equipped flags T, T, F, T, F, T give 4. It returns false with 0 when every slot is
		/// equipped.
		/// </summary>
		public bool GetCurFlyIndex(out int cur_index)
		{
			bool _has_find = false;
			cur_index = 0;
			for (int i = PlayerCanReleaseCardDatas.Count - 1; i >= 0; i--)
			{
				if (!PlayerCanReleaseCardDatas[i].isEquiped)
				{
					cur_index = i;
					return true;
				}
			}
			return _has_find;
		}

		/// <summary>
		/// Either empties one slot or fills it with the given action. Both paths replace the slot's
		/// DogBattleData, and the whole list is then regrouped, because a change to one slot can
		/// make or break a group next to it.
		/// </summary>
		public void ResetCanReleaseData(bool is_to_null, int _index, ActionItemData _data, FunEffectData _fun_effect = null)
		{
			if (is_to_null)
			{
				PlayerCanReleaseCardDatas[_index].isEquiped = false;
				PlayerCanReleaseCardDatas[_index].funEffectData = null;
				PlayerCanReleaseCardDatas[_index].actionData = null;
				PlayerCanReleaseDogList[_index].isNull = true;
				PlayerCanReleaseDogList[_index] = initOneDogBattle(true, null, 1, _index);
			}
			else
			{
				PlayerCanReleaseCardDatas[_index].isEquiped = true;
				PlayerCanReleaseCardDatas[_index].actionData = ConvertDataMgr.InitOneActionInBattleReady((uint)Convert.ToInt32(_data.petMotion.id), 1, _data.curLevel);
				// The effect is copied into a new FunEffectData, so the card slot does not hold
				// the caller's object.
				PlayerCanReleaseCardDatas[_index].funEffectData = _fun_effect == null ? null : new FunEffectData(_fun_effect.funType, _fun_effect.index, _fun_effect.actionData);
				PlayerCanReleaseDogList[_index] = initOneDogBattle(true, _data.petMotion, _data.curLevel, _index);
				PlayerCanReleaseDogList[_index].funType = PlayerCanReleaseCardDatas[_index].funEffectData == null ? Enum_FunEffectType.None : PlayerCanReleaseCardDatas[_index].funEffectData.funType;
			}
			PlayerCanReleaseDogList = CommonDataMgr.UpdateGroup(PlayerCanReleaseDogList);
		}
		/// <summary>
		/// Applies the moves in list order and regroups only once at the end; the order from
		/// GetRemoveCardDatasByGroup matters because a later move can target a slot that an earlier
		/// move emptied.
		/// </summary>
		public void UpdateCanReleaseByRemove(List<RemoveCardData> _remove_datas)
		{
			DebugToolCardList();
			for (int i = 0; i < _remove_datas.Count; i++)
			{
				UpdateCanReleaseByRemoveData(_remove_datas[i]);
			}
			PlayerCanReleaseDogList = CommonDataMgr.UpdateGroup(PlayerCanReleaseDogList);
			DebugToolCardList();
		}
		public void DebugToolCardList()
		{
		}

		/// <summary>
		/// Moves one card from fromIndex to toIndex. The action is rebuilt from the source's ID and
		/// level (ID 0 and level 1 when the source is empty), its effect is re-created with the new
		/// index, and the source card is emptied.
		/// </summary>
		private void UpdateCanReleaseByRemoveData(RemoveCardData _data)
		{
			int from_index = _data.fromIndex;
			int to_index = _data.toIndex;
			int action_id = PlayerCanReleaseCardDatas[from_index].actionData == null ?
				0 : Convert.ToInt32(PlayerCanReleaseCardDatas[from_index].actionData.petMotion.id);
			int action_level = PlayerCanReleaseCardDatas[from_index].actionData == null ?
				1 : PlayerCanReleaseCardDatas[from_index].actionData.curLevel;
			ActionItemData action_data = ConvertDataMgr.InitOneActionInBattleReady((uint)action_id, 1, action_level);
			FunEffectData funEffect = PlayerCanReleaseCardDatas[from_index].funEffectData;
			PlayerCanReleaseCardDatas[to_index].cardIndex = to_index;
			PlayerCanReleaseCardDatas[to_index].actionData = action_data;
			PlayerCanReleaseCardDatas[to_index].funEffectData = funEffect == null ? null : new FunEffectData(funEffect.funType, to_index, action_data);
			PlayerCanReleaseCardDatas[to_index].isEquiped = true;

			PlayerCanReleaseCardDatas[from_index].isEquiped = false;
			PlayerCanReleaseCardDatas[from_index].funEffectData = null;
			PlayerCanReleaseCardDatas[from_index].actionData = null;

			// The moved dog data is copied with groupType CT_INVALID, so the regroup afterwards
			// works out its group again; the source slot gets a fresh empty entry.
			DogBattleData _to_dog = PlayerCanReleaseDogList[from_index];
			DogBattleData _new_dog = new DogBattleData()
			{
				actID = _to_dog.actID,
				mediatorName = _to_dog.mediatorName,
				isNull = _to_dog.isNull,
				petMotion = _to_dog.petMotion,
				actionLevel = _to_dog.actionLevel,
				cardType = _to_dog.cardType,
				cardIndex = to_index,

				funType = _to_dog.funType,
				basicScore = _to_dog.basicScore,
				groupType = Enum_CardType.CT_INVALID,
			};
			PlayerCanReleaseDogList[to_index] = _new_dog;
			PlayerCanReleaseDogList[from_index] = initOneDogBattle(true, null, 1, from_index);
		}

		/// <summary>
		/// Builds moves that pack equipped cards against the right end. The first empty slot found
		/// from the right is the target, and each equipped slot to its left gets the next target
		/// down. Example: equipped T, T, F, T, F, F gives the moves 3→5, 1→4 and 0→3, which leave
		/// slots 3 to 5 full when applied in order.
		/// </summary>
		public List<RemoveCardData> GetRemoveCardDatasByGroup()
		{
			bool is_free_space_index = false;
			int free_space_index = 0;
			List<RemoveCardData> _remove_list = new List<RemoveCardData>();
			List<int> not_null_list = new List<int>();
			for (int i = PlayerCanReleaseCardDatas.Count - 1; i >= 0; i--)
			{
				if (!PlayerCanReleaseCardDatas[i].isEquiped)
				{
					if (!is_free_space_index)
					{
						is_free_space_index = true;
						free_space_index = i;
					}
				}
				else
				{
					if (is_free_space_index)
					{
						not_null_list.Add(i);
					}
				}
			}
			for (int i = 0; i < not_null_list.Count; i++)
			{
				RemoveCardData _data = new RemoveCardData();
				_data.fromIndex = not_null_list[i];
				_data.toIndex = free_space_index - i;
				_remove_list.Add(_data);
			}
			return _remove_list;
		}

		/// <summary>
		/// True as soon as any player slot belongs to a group.
		/// </summary>
		public bool CheckIsHasGroup()
		{
			for (int i = 0; i < PlayerCanReleaseDogList.Count; i++)
			{
				if (PlayerCanReleaseDogList[i].groupType != Enum_CardType.CT_INVALID)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Splits the list into one sub-list per group, starting at each first card and taking
		/// groupNum slots; ungrouped slots appear in no sub-list.
		/// </summary>
		public List<List<DogBattleData>> GetChallengeActionList(List<DogBattleData> _list_data)
		{
			List<List<DogBattleData>> _final_challenge_action_list = new List<List<DogBattleData>>();
			for (int i = 0; i < _list_data.Count; i++)
			{
				if (_list_data[i].isFirstIndex)
				{
					DogBattleData _dog_data = _list_data[i];
					List<DogBattleData> _arena_role_list = new List<DogBattleData>();
					for (int j = i; j < i + _dog_data.groupNum; j++)
					{
						_arena_role_list.Add(_list_data[j]);
					}
					_final_challenge_action_list.Add(_arena_role_list);
				}
			}
			return _final_challenge_action_list;
		}

		/// <summary>
		/// Collects the slots whose group effect's SpecialEffectVO has isHasDestroy set to 1 into
		/// _true_list, notes where each group starts within that list, and slices it into one list
		/// per group. The return value tells whether any such slot was found.
		/// </summary>
		public bool CheckHasSpecialEffect(out List<List<DogBattleData>> dog_list)
		{
			bool _has_destroy = false;
			List<int> _remove_ids = new List<int>();
			List<DogBattleData> _true_list = new List<DogBattleData>();
			List<int> star_indexs = new List<int>();
			for (int i = 0; i < PlayerCanReleaseDogList.Count; i++)
			{
				if (PlayerCanReleaseDogList[i].groupFunType != Enum_FunEffectType.None)
				{
					int _type = (int)PlayerCanReleaseDogList[i].groupFunType;
					SpecialEffectVO SpecialEffectVO = DataBase.GetData<SpecialEffectVO>(_type.ToString());
					if (SpecialEffectVO.isHasDestroy == 1)
					{
						_has_destroy = true;
						_true_list.Add(PlayerCanReleaseDogList[i]);
						if (PlayerCanReleaseDogList[i].isFirstIndex)
						{
							// Positions are stored relative to _true_list, not to slot indices;
							// slicing works because whole groups are appended in slot order.
							star_indexs.Add(_true_list.Count - 1);
						}

						if (PlayerCanReleaseDogList[i].groupFunType == Enum_FunEffectType.BlackHole)
						{
							if (!PlayerCanReleaseDogList[i].isMainCard)
							{
								_remove_ids.Add(i);
							}
						}
						else
						{
							_remove_ids.Add(i);
						}
					}
				}
			}
			dog_list = new List<List<DogBattleData>>();
			for (int i = 0; i < star_indexs.Count; i++)
			{
				List<DogBattleData> _single_list = new List<DogBattleData>();
				for (int j1 = 0; j1 < _true_list.Count; j1++)
				{
					int _index = star_indexs[i];
					// Example: a destroying group at slots 0 to 2 followed by plain slots gives
					// _true_list [0, 1, 2], starts [0] and one group [0, 1, 2].
					int end_index = star_indexs[i] + _true_list[_index].groupNum - 1;
					if (j1 >= _index && j1 <= end_index)
					{
						_single_list.Add(_true_list[j1]);
					}
				}
				dog_list.Add(_single_list);
			}
			return _has_destroy;
		}

		/// <summary>
		/// Copies every grouped slot (forced to the left side, with cardIndex set to the slot) and
		/// empties the matching card slot; the dog list itself is left unchanged. Example: groups
		/// at slots 0 to 2 and 3 to 5 give six copies, remove_ids 0 to 5 and group_count 2.
		/// </summary>
		public List<DogBattleData> GetRemoveCardList(out List<int> remove_ids, out int group_count)
		{
			List<DogBattleData> _list_to_ready = new List<DogBattleData>();
			remove_ids = new List<int>();
			group_count = 0;
			for (int i = 0; i < PlayerCanReleaseDogList.Count; i++)
			{
				if (PlayerCanReleaseDogList[i].groupType != Enum_CardType.CT_INVALID)
				{
					if (PlayerCanReleaseDogList[i].isFirstIndex)
					{
						group_count++;
					}
					DogBattleData _old_data = PlayerCanReleaseDogList[i];
					DogBattleData _dog_battle_data = new DogBattleData()
					{
						actID = _old_data.actID,
						mediatorName = _old_data.mediatorName,
						isNull = _old_data.isNull,
						isLeft = true,
						petMotion = _old_data.petMotion,
						actionLevel = _old_data.actionLevel,
						cardType = _old_data.cardType,
						groupType = _old_data.groupType,
						groupNum = _old_data.groupNum,
						isFirstIndex = _old_data.isFirstIndex,
						isEndIndex = _old_data.isEndIndex,
						GroupIndex = _old_data.GroupIndex,

						funType = _old_data.funType,
						permutationType = _old_data.permutationType,
						groupFunType = _old_data.groupFunType,
						isMainCard = _old_data.isMainCard,
						cardIndex = i,
						basicScore = _old_data.basicScore

					};
					_list_to_ready.Add(_dog_battle_data);
					remove_ids.Add(i);
					PlayerCanReleaseCardDatas[i].actionData = null;
					PlayerCanReleaseCardDatas[i].funEffectData = null;
					PlayerCanReleaseCardDatas[i].isEquiped = false;
				}
			}
			return _list_to_ready;
		}

		/// <summary>
		/// 获得分组总分
		/// </summary>
		/// <param name="_dog_list"></param>
		/// <returns></returns>
		public int GetCountActionScore(List<DogBattleData> _dog_list)
		{
			// Adds up the player's score for each card in the given group without the server's
			// basic scores; the tag data is discarded.
			List<StageTagData> tag_data = null;
			int _count_score = 0;
			for (int i = 0; i < _dog_list.Count; i++)
			{
				int _score = this.GetActionScore(PlayerPetAttr, _dog_list[i], true, false, out tag_data);
				_count_score += _score;
			}
			return _count_score;
		}
		#endregion

		/// <summary>
		/// Looks up the shared GameProxy by its command name and casts it.
		/// </summary>
		private GameProxy gameproxy()
		{
			return (GameProxy)facade.GetProxy(GameCommand.NAME);
		}

		/// <summary>
		/// 获得分组信息，准备放到网络，将字符串解析成为动作ARRAY
		/// </summary>
		/// <returns></returns>
		public void GetCurActionGroups(List<proto.ArenaMotion> left,List<proto.ArenaMotion> right)
		{
			// The enemy list is rebuilt from scratch with Add, while the player list is updated in
			// place by index, so it must already hold as many slots as left (or 6). A null entry
			// or an ID of 0 means an empty slot. Enemy levels come from pvpEnemyMotionList, and
			// the player's come from GameProxy.pvpSelfMotionList.
			EnemyCanReleaseDogList.Clear();
			if (right == null || right.Count == 0)
			{
				for (int i = 0; i < 6; i++)
				{
					EnemyCanReleaseDogList.Add(initOneDogBattle(false, null, 1, i));
				}
			}
			else
			{
				for (int i = 0; i < right.Count; i++)
				{
					DogBattleData _dog_battle = null;
					if (right[i] == null || right[i].id == 0)
					{
						_dog_battle = initOneDogBattle(false, null, 1, i);
					}
					else
					{
						PetMotionVO _pet_vo = DataBase.GetData<PetMotionVO>(right[i].id.ToString());
						int _level = ConvertDataMgr.getLevelByActionID((int)right[i].id, pvpEnemyMotionList);
						_dog_battle = initOneDogBattle(false, _pet_vo, _level, i);
						_dog_battle.basicScore = right[i].basic_score;
					}
					EnemyCanReleaseDogList.Add(_dog_battle);
				}
			}
			if (left == null || left.Count == 0)
			{
				for (int i = 0; i < 6; i++)
				{
					PlayerCanReleaseDogList[i] = initOneDogBattle(true, null, 1, i);
				}
			}
			else
			{
				for (int i = 0; i < left.Count; i++)
				{
					if (left[i] == null || left[i].id == 0)
					{
						PlayerCanReleaseDogList[i] = initOneDogBattle(true, null, 1, i);
					}
					else
					{
						PetMotionVO _pet_vo = DataBase.GetData<PetMotionVO>(left[i].id.ToString());
						int _level = ConvertDataMgr.getLevelByActionID((int)left[i].id, gameproxy().pvpSelfMotionList);
						// A filled player slot keeps its existing DogBattleData and only has its
						// motion, level and basic score replaced before both lists are regrouped.
						PlayerCanReleaseDogList[i].petMotion = _pet_vo;
						PlayerCanReleaseDogList[i].actionLevel = _level;
						PlayerCanReleaseDogList[i].basicScore = left[i].basic_score;
					}
				}
			}
			PlayerCanReleaseDogList = CommonDataMgr.UpdateGroup(PlayerCanReleaseDogList);
			EnemyCanReleaseDogList = CommonDataMgr.UpdateGroup(EnemyCanReleaseDogList);
		}
		/// <summary>
		/// Empties every slot of both lists in place, so both keep their slot counts.
		/// </summary>
		public void ResetDogActionList()
		{
			for (int i = 0; i < PlayerCanReleaseDogList.Count; i++)
			{
				PlayerCanReleaseDogList[i] = initOneDogBattle(true, null, 1, i);
			}
			for (int i = 0; i < EnemyCanReleaseDogList.Count; i++)
			{
				EnemyCanReleaseDogList[i] = initOneDogBattle(true, null, 1, i);
			}
		}
		/// <summary>
		/// Builds one entry per slot, including empty ones (ID 0, score 0), so the server's list
		/// keeps the slot positions.
		/// </summary>
		private List<proto.ArenaMotion> GetCurActionList()
		{
			List<proto.ArenaMotion> _list = new List<proto.ArenaMotion>();
			for (int i = 0; i < PlayerCanReleaseDogList.Count; i++)
			{
				proto.ArenaMotion _act = new proto.ArenaMotion();
				if (PlayerCanReleaseDogList[i].isNull) //这是根据GROUP设置的而不是CanreleaseList分数
				{
					_act.basic_score = 0;
					_act.id = 0;
				}
				else
				{
					_act.id = (uint)Convert.ToInt32(PlayerCanReleaseDogList[i].petMotion.id);
					_act.basic_score = PlayerPetAttr.battleScoreData.GetActionBasicScore(PlayerCanReleaseDogList[i]);
				}
				_list.Add(_act);
			}
			return _list;
		}
		/// <summary>
		/// Sends the current player slots, in slot order, as the arena motion list.
		/// </summary>
		public void SetCardListToServer()
		{
			List<proto.ArenaMotion> array = GetCurActionList();
			C2S_ARENA_SET_MOTION_rqst _rqst = new C2S_ARENA_SET_MOTION_rqst();
			_rqst.execute(new C2S_ARENA_SET_MOTION_rqst.SetMotionReqData()
			{
				motionList = array
			});
		}
		/// <summary>
		/// Adds the extra score of each slot from start_index to start_index + total_num - 1 and
		/// reports the running totals of both sides after each slot; then one Angel fly effect is
		/// fired for the whole range. The range must lie within the player's slots.
		/// </summary>
		public int GetFunGroupScore(int start_index, int total_num)
		{
			int _score = 0;
			for (int i = start_index; i < start_index + total_num; i++)
			{
				DogBattleData _data = PlayerCanReleaseDogList[i];
				List<StageTagData> tag_data = new List<StageTagData>();
				_score += PlayerPetAttr.battleScoreData.GetActionScores(_data, true, false, out tag_data, false, true);
				facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ShowExtraScore.ToString(), tag_data, CurBattleType, PlayerPetAttr.battleScoreData.newCurTotalScore, EnemyPetAttr.battleScoreData.newCurTotalScore, true, PlayerPetAttr.battleScoreData.StageTagScoreList, _data.groupType));
			}
			facade.DispatchEvent(new GameEvent(Event_Enum.Battle_FlyTianShiEffect.ToString(), start_index, total_num));
			return _score;
		}
		/// <summary>
		/// 将datas传进去， 重置界面上的Card
		/// </summary>
		/// <param name="datas"></param>
		/// <param name="start_index"></param>
		private bool resetDogDatas(params object[] args)
		{
			List<DogBattleData> datas = (List<DogBattleData>)args[0];
			int start_index = Convert.ToInt32(args[1]);
			int _length = datas.Count;
			Enum_FunEffectType _fun_type = datas[0].groupFunType;
			int bomb_score = 0;
			bool is_reset_set_data = false;
			// BlackHole first adds up the scores of the group's filled slots, before they are
			// cleared. Example: slots 2 to 4 scoring 30, 40 and 50 give bomb_score 120.
			if (_fun_type == Enum_FunEffectType.BlackHole)
			{
				for (int i = start_index; i < start_index + _length; i++)
				{
					List<StageTagData> _tag_data;
					if (!PlayerCanReleaseDogList[i].isNull)
					{
						bomb_score += PlayerPetAttr.battleScoreData.GetActionScores(PlayerCanReleaseDogList[i], false, false, out _tag_data, false, false);
					}
				}
			}
			int k = 0;
			for (int i = 0; i < PlayerCanReleaseCardDatas.Count; i++)
			{
				DogBattleData cur_dog_data = PlayerCanReleaseDogList[i];
				PlayerCanReleaseCardDatas[i].isEquiped = cur_dog_data.petMotion == null ? false : true;
				PlayerCanReleaseCardDatas[i].actionData = cur_dog_data.petMotion == null ? null : ConvertDataMgr.InitOneActionInBattleReady((uint)Convert.ToInt32(PlayerCanReleaseDogList[i].petMotion.id), 1, PlayerCanReleaseDogList[i].actionLevel);
				// The inner loop only tests whether slot i lies in the group range; k counts the
				// matches, so datas[k] is the group entry for slot i.
				for (int j = start_index; j < start_index + _length; j++)
				{
					if (i == j)
					{
						// Bomb and Angel empty every slot of the group, both the dog data and the
						// card.
						if (_fun_type == Enum_FunEffectType.Bomb || _fun_type == Enum_FunEffectType.Angel)
						{
							is_reset_set_data = true;
							PlayerCanReleaseDogList[i].SetCardNone();

							PlayerCanReleaseCardDatas[i] = new BattleCanReleaseActionCardData(i, true, false, null);
						}
						else if (_fun_type == Enum_FunEffectType.BlackHole)
						{
							is_reset_set_data = true;
							// BlackHole empties every slot but the main card. The main card keeps
							// its action, takes bomb_score as its basic score and loses its group
							// markers and effect, so it then scores as a lone card. In the example
							// above, slot 2 ends with basic score 120 and slots 3 and 4 are empty.
							if (!PlayerCanReleaseDogList[i].isMainCard)
							{
								PlayerCanReleaseDogList[i].SetCardNone();
								PlayerCanReleaseCardDatas[i] = new BattleCanReleaseActionCardData(i, true, false, null);
							}
							//如果是第一张
							else
							{
								PlayerCanReleaseDogList[i].basicScore = bomb_score;
								PlayerCanReleaseDogList[i].groupType = Enum_CardType.CT_INVALID;
								PlayerCanReleaseDogList[i].isFirstIndex = false;
								PlayerCanReleaseDogList[i].isEndIndex = false;
								PlayerCanReleaseDogList[i].groupNum = 0;
								PlayerCanReleaseDogList[i].funType = Enum_FunEffectType.None;
								PlayerCanReleaseCardDatas[i].funEffectData = null;
							}
						}
						else if (_fun_type == Enum_FunEffectType.Devil)
						{
							// Devil rebuilds the card from the passed group data at the same slot,
							// without clearing the slot.
							ActionItemData _data = ConvertDataMgr.InitOneActionInBattleReady((uint)Convert.ToInt32(datas[k].petMotion.id), 1, datas[k].actionLevel);
							PlayerCanReleaseCardDatas[i] = new BattleCanReleaseActionCardData(i, true, true, _data);
						}
						k++;
					}
				}
			}
			// Only clearing effects set is_reset_set_data, so Devil does not cause a server
			// update.
			if (CurBattleType == Enum_BattleType.DoublePVP && is_reset_set_data)
			{
				SetCardListToServer();
			}
			float wait_time = 0;
			if (_fun_type != Enum_FunEffectType.None)
			{
				SpecialEffectVO _effect_vo = DataBase.GetData<SpecialEffectVO>(((int)_fun_type).ToString());
				wait_time = _effect_vo.EffectTime1 > _effect_vo.effectTime2 ? _effect_vo.EffectTime1 : _effect_vo.effectTime2;
			}
			// The card UI refresh waits for the longer of the effect's two times, so it follows
			// the effect animation time.
			TimerMgr.Register("reset_card_ui_index" + reset_card_ui_index, wait_time, () =>
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ResetCardUI.ToString(), PlayerCanReleaseCardDatas));
				reset_card_ui_index++;
			});
			return true;
		}

		/// <summary>
		/// 获得当前组宠物信息
		/// </summary>
		public void GetEnemyCurActionGroups()
		{
			// Builds the enemy slots for the current round from row curRoundNum - 1 of the enemy's
			// comma-separated action IDs and levels; an enemy without rows gets six empty slots.
			EnemyCanReleaseDogList.Clear();
			if (enemyData.actionArray == null || enemyData.actionArray.Length == 0)
			{
				for (int i = 0; i < 6; i++)
				{
					DogBattleData temp_model = initOneDogBattle(false, null, 1, i);
					EnemyCanReleaseDogList.Add(temp_model);
				}
			}
			else
			{
				int _index = curRoundNum - 1;
				int[] _get_array = UIHelper.StringToTArray<int>(enemyData.actionArray[_index], ',');
				int[] _get_level_array = UIHelper.StringToTArray<int>(enemyData.actionLevel[_index], ',');
				// With fewer than six actions, UIHelper.GetRequestNumByCount gives the 1-based
				// positions to leave empty, and the actions fill the other slots in order.
				// Example: four actions with positions 2 and 5 leave slots 1 and 4 empty and fill
				// slots 0, 2, 3 and 5.
				int _null_number = 6 - _get_array.Length;
				if (_null_number > 0) 
				{
					int _cur_action_num = 0;
					int[] _null_array = UIHelper.GetRequestNumByCount(_null_number, 6);
					for (int i = 0; i < 6; i++)
					{
						bool _is_null = UIHelper.IsContains(_null_array, i + 1);
						if (_is_null)
						{
							DogBattleData temp_model = initOneDogBattle(false, null, 1, i);
							EnemyCanReleaseDogList.Add(temp_model);
						}
						else
						{
							PetMotionVO _pet_motion = DataBase.GetData<PetMotionVO>(_get_array[_cur_action_num].ToString());
							DogBattleData temp_model = initOneDogBattle(false, _pet_motion, _get_level_array[_cur_action_num], i);
							EnemyCanReleaseDogList.Add(temp_model);
							_cur_action_num++;
						}
					}
				}
				else
				{
					// With six or more actions, each action gets its own slot in order, so the
					// list has one slot per action.
					for (int i = 0; i < _get_array.Length; i++)
					{
						PetMotionVO _pet_motion = DataBase.GetData<PetMotionVO>(_get_array[i].ToString());
						DogBattleData temp_model = initOneDogBattle(false, _pet_motion, _get_level_array[i],i);
						EnemyCanReleaseDogList.Add(temp_model);
					}
				}
			}
			EnemyCanReleaseDogList = CommonDataMgr.UpdateGroup(EnemyCanReleaseDogList);
		}

		/// <summary>
		/// Rebuilds the player's dog list from the card slots, carrying over each card's effect
		/// type, then regroups it.
		/// </summary>
		public void initDogList()
		{
			PlayerCanReleaseDogList.Clear();
			for (int i = 0; i < PlayerCanReleaseCardDatas.Count; i++)
			{
				ActionItemData temp = PlayerCanReleaseCardDatas[i].actionData;
				DogBattleData temp_model;
				if (temp != null)
				{
					temp_model = initOneDogBattle(true, temp.petMotion, temp.curLevel, i);
					temp_model.funType = PlayerCanReleaseCardDatas[i].funEffectData == null ? Enum_FunEffectType.None : PlayerCanReleaseCardDatas[i].funEffectData.funType;
				}
				else
				{
					temp_model = initOneDogBattle(true, null, 1, i);
				}
				PlayerCanReleaseDogList.Add(temp_model);
			}
			PlayerCanReleaseDogList = CommonDataMgr.UpdateGroup(PlayerCanReleaseDogList);
		}

		#region CreateDog
		/// <summary>
		/// Registers the pet commands for both sides at once, but creates the models only when a 1
		/// s timer fires; isSkip set before then cancels the creation.
		/// </summary>
		public void InitBattleDogModels(GameObject parent)
		{
			facade.RegisterCmd(typeof(PetCommand), CMD_Enum.BattlePet_mine.ToString());
			facade.RegisterCmd(typeof(PetCommand), CMD_Enum.BattlePet_enemy.ToString());
			TimerMgr.Register("registerDog", 1, () =>
			{
				if(isSkip)
				{
					return;
				}
				string _id = PlayerPetAttr.petAttr.id.ToString();
				PetVO _vo = DataBase.GetData<PetVO>(_id);
				// Story-guide mode dresses the player's pet in the Dog cloth set from the
				// constructor's config; otherwise the pet's own cloth IDs are used.
				uint[] _cloth_ids = GameProxy.IsStoryGuide
					? UIHelper.StringToTArray<uint>(_pets_cloths[(int)Enum_PetStoryType.Dog], ',')
					: UIHelper.StringToTArray<uint>(PlayerPetAttr.clothIDs, ',');
				StructPet structPet = CommonDataMgr.InitStructPetData(parent, posL, new Vector3(0, 180, 0), Vector3.one * _vo.scaleBattle, DOG_LEFT, _vo.bundle, _vo.prefabBattle,
					_cloth_ids, ClothMgr.PoseType.LikeHuman, ConvertDataMgr.petLayerByShaowIndex(0), Shadow.ShadowType.Camera, 0);
				CommonDataMgr.CreateDog(structPet);
				// Story-guide mode also creates two extra models from fixed PetVO keys at posMineL
				// and posMineR, with shadow indices 1 and 2.
				if (GameProxy.IsStoryGuide)
				{
					facade.RegisterCmd(typeof(PetCommand), CMD_Enum.BattlePet_mine1.ToString());
					facade.RegisterCmd(typeof(PetCommand), CMD_Enum.BattlePet_mine2.ToString());
					//铲屎官1
					PetVO _csg_1 = DataBase.GetData<PetVO>("300006");
					StructPet structPet_csg_1 = CommonDataMgr.InitStructPetData(parent, posMineL, new Vector3(0, 180, 0), Vector3.one * _csg_1.scaleBattle, CMD_Enum.BattlePet_mine1.ToString(), _csg_1.bundle, _csg_1.prefabBattle,
							UIHelper.StringToTArray<uint>(_pets_cloths[(int)Enum_PetStoryType.CSG1], ','), ClothMgr.PoseType.LikeHuman, ConvertDataMgr.petLayerByShaowIndex(1), Shadow.ShadowType.Camera, 1);
					CommonDataMgr.CreateDog(structPet_csg_1);
					//铲屎官2
					PetVO _csg_2 = DataBase.GetData<PetVO>("300007");
					StructPet structPet_csg_2 = CommonDataMgr.InitStructPetData(parent, posMineR, new Vector3(0, 180, 0), Vector3.one * _csg_2.scaleBattle, CMD_Enum.BattlePet_mine2.ToString(), _csg_2.bundle, _csg_2.prefabBattle,
							UIHelper.StringToTArray<uint>(_pets_cloths[(int)Enum_PetStoryType.CSG2], ','), ClothMgr.PoseType.LikeHuman, ConvertDataMgr.petLayerByShaowIndex(2), Shadow.ShadowType.Camera, 2);
					CommonDataMgr.CreateDog(structPet_csg_2);
				}
				// An enemy model exists only for battle types other than Single and PVPChallenge;
				// it uses shadow index 1, the same as the first story model.
				if (CurBattleType != Enum_BattleType.Single && CurBattleType != Enum_BattleType.PVPChallenge)
				{
					string _enemy_id = EnemyPetAttr.petAttr.id.ToString();
					PetVO _enemy_vo = DataBase.GetData<PetVO>(_enemy_id);
					StructPet structPet_enemy = CommonDataMgr.InitStructPetData(parent, posR, new Vector3(0, 180, 0), Vector3.one * _enemy_vo.scaleBattle, DOG_RIGHT, _enemy_vo.bundle, _enemy_vo.prefabBattle,
						UIHelper.StringToTArray<uint>(EnemyPetAttr.clothIDs,','), ClothMgr.PoseType.LikeHuman, ConvertDataMgr.petLayerByShaowIndex(1), Shadow.ShadowType.Camera, 1);
					CommonDataMgr.CreateDog(structPet_enemy);
				}
			});
		}
		#endregion

		#region 初始化PVE数据
		/// <summary>
		/// Replaces any earlier enemy with a new EnemyData loaded by ID.
		/// </summary>
		public void initEnemyData(int enemy_id)
		{
			int _enemy_id = enemy_id;
			enemyData = new EnemyData();
			enemyData.initEnemyData(_enemy_id);
		}
		#endregion

		#region InitDatas
		/// <summary>
		/// Needs myActionsMgr, which ClearData sets to null, and the player's selected action
		/// items.
		/// </summary>
		public void initActionCardDatas()
		{
			myActionsMgr.InitData(PlayerPetAttr.selectActionItems);
			InitBottomCardData();
		}
		/// <summary>
		/// 初始化底部数据
		/// </summary>
		private void InitBottomCardData()
		{
			// Appends four bottom cards without clearing the list; ClearData is what empties it,
			// so a second call without ClearData leaves eight.
			for (int i = 0; i < 4; i++)
			{
				BattleActionCardData _card_data = new BattleActionCardData(i, true, false);
				ToSelfActionCardData.Add(_card_data);
			}
		}
		#endregion

		#region 得起结果
		/// <summary>
		/// 获得结果
		/// </summary>
		/// <returns></returns>
		public Battle_Result CheckBattleResult(bool is_pvp_win = false)
		{
			float cur_total_score = PlayerPetAttr.battleScoreData.newCurTotalScore;
			List<StageTagData> _cur_tag_list = PlayerPetAttr.battleScoreData.StageTagScoreList;
			// Single has no enemy score, so its enemy total counts as 0.
			float enemey_total_score = CurBattleType == Enum_BattleType.Single ? 0 : EnemyPetAttr.battleScoreData.newCurTotalScore;
			Battle_Result _result_battle = Battle_Result.None;
			if (GameProxy.PvpType != Enum_PvpType.None)
			{
				if (cur_total_score < enemey_total_score)
				{
					_result_battle = Battle_Result.F;
				}
				else
				{
					_result_battle = Battle_Result.Victory;
				}
			}
			//如果是单人PVE模式
			else if (CurBattleType == Enum_BattleType.Single || CurBattleType == Enum_BattleType.PVPChallenge)
			{
				if (cur_total_score >= targetTotalScore)
				{
					_result_battle = Battle_Result.Victory;
				}
				else
				{
					_result_battle = Battle_Result.F;
				}
			}
			//如果是ＰＶＰ
			else if (CurBattleType == Enum_BattleType.DoublePVP)
			{
				if (is_pvp_win)
				{
					_result_battle = Battle_Result.Victory;
				}
				else
				{
					_result_battle = Battle_Result.F;
				}
			}
			//如果是ＰＶＥ
			else if (CurBattleType == Enum_BattleType.DoublePVE)
			{
				if (cur_total_score < enemey_total_score)
				{
					_result_battle = Battle_Result.F;
				}
				else
				{
					//获得当前标签
					string[] _graphical = UIHelper.StringToTArray<string>(graphicalTarget, ';');
					// With no tag targets: no shape target gives S, one shape entry gives S when
					// met and A when not, and two entries give S when both are met, A when one is
					// and B when none is. Example: entry "X,3" with a count of 3 for shape X gives
					// S.
					if (targetTagArray.Length == 0)
					{
						if (string.IsNullOrEmpty(graphicalTarget))
						{
							_result_battle = Battle_Result.S;
						}
						else
						{
							int[] _a = UIHelper.StringToTArray<int>(_graphical[0], ',');
							bool have_rpg = SetGraphicalNum(_a[0], false) >= _a[1] ? true : false;
							if (_graphical.Length == 1)
							{
								if (have_rpg)
								{
									_result_battle = Battle_Result.S;
								}
								else
								{
									_result_battle = Battle_Result.A;
								}
							}
							else
							{
								int[] _b = UIHelper.StringToTArray<int>(_graphical[1], ',');
								bool have_dog = SetGraphicalNum(_b[0],false) >= _b[1] ? true : false;
								if (have_rpg && have_dog)
								{
									_result_battle = Battle_Result.S;
								}
								else if (have_rpg || have_dog)
								{
									_result_battle = Battle_Result.A;
								}
								else
								{
									_result_battle = Battle_Result.B;
								}
							}
						}
					}
					else if (targetTagArray.Length == 1)
					{
						// With one tag target, the first tag result from getResult is combined
						// with the first shape entry in the same S, A or B way, or alone gives S
						// or A when there is no shape target.
						bool _is_tag_1_ok = m_battleMgr.getResult(_cur_tag_list, targetTagScoreArray)[0];
						if (string.IsNullOrEmpty(graphicalTarget))
						{
							if (_is_tag_1_ok)
							{
								_result_battle = Battle_Result.S;
							}
							else
							{
								_result_battle = Battle_Result.A;
							}
						}
						else
						{
							int[] _a = UIHelper.StringToTArray<int>(_graphical[0], ',');
							int _num = SetGraphicalNum(_a[0],false);
							DebugTool.LogGreen("_graphical[0] : " + _graphical[0]);
							bool _is_graphical_ok = _num >= _a[1] ? true : false;
							if (_is_tag_1_ok && _is_graphical_ok)
							{
								_result_battle = Battle_Result.S;
							}
							else if (_is_tag_1_ok || _is_graphical_ok)
							{
								_result_battle = Battle_Result.A;
							}
							else
							{
								_result_battle = Battle_Result.B;
							}
							DebugTool.LogGreen("is_tag_ok　：" + _is_tag_1_ok + "   is_graphical_ok :　" + _is_graphical_ok);
						}
					}
					else if (targetTagArray.Length == 2)
					{
						// With two tag targets, both tag results decide S, A or B, and shape
						// targets are not checked; three or more tag targets leave the result at
						// None.
						bool _is_tag_1_ok = m_battleMgr.getResult(_cur_tag_list, targetTagScoreArray)[0];
						bool _is_tag_2_ok = m_battleMgr.getResult(_cur_tag_list, targetTagScoreArray)[1];
						if (_is_tag_1_ok && _is_tag_2_ok)
						{
							_result_battle = Battle_Result.S;
						}
						else if (_is_tag_1_ok || _is_tag_2_ok)
						{
							_result_battle = Battle_Result.A;
						}
						else
						{
							_result_battle = Battle_Result.B;
						}
					}
				}
			}
			curBattleResult = _result_battle;
			return _result_battle;
		}

		#endregion
		/// <summary>
		/// Resets the static guide flags, releases the managers, clears the shared reward queue,
		/// drops both pets' attribute data and removes the event subscription added in OnCreate.
		/// After this the proxy holds no pet data, so OnCreate and the init methods must run again
		/// before the next battle.
		/// </summary>
		public override void OnDispose()
		{
			hadGuidePVP = false;
			isNeedGuidePvpGuide = false;
			ClearData();
			CommonDataMgr.rewardQueue.Clear();
			PlayerPetAttr = null;
			EnemyPetAttr = null;

			Facade.instance.RemoveEvent(Event_Enum.Battle_ResetDogDatas.ToString(),resetDogDatas);
		}
		/// <summary>
		/// Per-round win flags that PvpGuideGoldCup collects; its last call puts the overall result
		/// at the front.
		/// </summary>
		public List<bool> selfGoldCup = new List<bool>();
		/// <summary>
		/// Only acts while a PvP type is set. Each round compares the two sides' scores for
		/// curRoundNum, and with is_end set it compares their totals. A win needs a strictly higher
		/// score, so a tie counts as a loss here. Example: rounds T, F followed by an overall win
		/// give T, T, F.
		/// </summary>
		public void PvpGuideGoldCup(bool is_end = false)
		{
			if (GameProxy.PvpType != Enum_PvpType.None)
			{
				float _self_score;
				float _enemy_score;
				if (is_end)
				{
					_self_score = PlayerPetAttr.battleScoreData.GetCurTotalScore();
					_enemy_score = EnemyPetAttr.battleScoreData.GetCurTotalScore();
				}
				else
				{
					_self_score = PlayerPetAttr.battleScoreData.getPerScore(curRoundNum);
					_enemy_score = EnemyPetAttr.battleScoreData.getPerScore(curRoundNum);
				}
				bool is_win = _self_score > _enemy_score ? true : false;
				facade.DispatchEvent(new GameEvent(Event_Enum.ShowGoldCup.ToString(), is_win));
				if (is_end)
				{
					List<bool> _result = new List<bool>();
					_result.Add(is_win);
					_result.AddRange(selfGoldCup);
					selfGoldCup = _result;
				}
				else
				{
					selfGoldCup.Add(is_win);
				}
			}
		}
		/// <summary>
		/// The player's medal change is subtracted from the enemy's medals. Example: old 100 and
		/// new 112 give a change of 12, so the enemy loses 12; the player then gets 112 and the new
		/// grade.
		/// </summary>
		public void ChangeData(int _grade,int _medal)
		{
			int _change_medal = _medal - gameproxy().selectPetBattleData.medal;
			gameproxy().enemyPetBattleData.medal -= _change_medal;
			gameproxy().selectPetBattleData.medal = _medal;
			gameproxy().selectPetBattleData.grade = _grade;
		}
		/// <summary>
		/// Sets the guide flag only for one fixed stage ID that has guide data, and only while
		/// GameProxy.IsNeedGuidePVP is true. The flag is static and not cleared here, so a true
		/// value left from before still loads the tip; OnDispose is what resets it.
		/// </summary>
		private void CheckNeedShowPVPGuide()
		{
			if (GameProxy.IsNeedGuidePVP 
				&& DataBase.HasData<StageGuideVO>(gameproxy().curSelectStageItemData.stageVoData.id))
			{
				if (Convert.ToInt32(gameproxy().curSelectStageItemData.stageVoData.id) == 50000001)
				{
					isNeedGuidePvpGuide = true;
				}
				if (isNeedGuidePvpGuide)
				{
					StageGuideVO stage_guide_vo = DataBase.GetData<StageGuideVO>(gameproxy().curSelectStageItemData.stageVoData.id);
					pvpGuideTip = ConvertDataMgr.GetTextByID(stage_guide_vo.guidetip);
				}
			}
		}
		/// <summary>
		/// Text of the PvP guide tip, loaded by CheckNeedShowPVPGuide from the stage's guide entry.
		/// </summary>
		public static string pvpGuideTip;
	}
}
