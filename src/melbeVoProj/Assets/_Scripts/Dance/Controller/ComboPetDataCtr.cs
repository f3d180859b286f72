/*
 * Runs a pet dance session that builds stage data for each given pet entry, spawns the pets, plays
 * their dance routines and keeps a running score for the UI. The constructor reads tuning values
 * from DataBase, fills the formation and camera presets, creates one TrainPetData per pet and
 * registers four Facade event handlers. Dispose must be called to remove those handlers. Pets
 * exist in the scene only after initDog runs and the CreatePetOver event attaches each pet's
 * DancePet; until then StartAll, PlayShowTime and StopAll skip that pet, and PlayResult skips it
 * too. The action, jump and equip scoring events update each pet's BattleScoreData and then
 * dispatch a recomputed total, scaled by the perfect, great, good and miss counts held in the
 * static _comboDateCtr.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using proto;
using melbeVo;

public class ComboPetDataCtr : DanceTargetMgr
{
	/// <summary>
	/// Static and replaced by each constructor, so every instance shares the latest counter;
	/// GetRealyScore reads its per-grade counts.
	/// </summary>
	public static ComboDateCtr _comboDateCtr = new ComboDateCtr();
	/// <summary>
	/// Static pool of round tags, refilled with 101 to 106 by the constructor and drawn without
	/// replacement by initRoundTag.
	/// </summary>
	private static List<int> tagArray = new List<int>();
	/// <summary>
	/// Parsed by the constructor from the comma-separated value of param "410"; the next two fields
	/// come from "411" and "412".
	/// </summary>
	public float[] clickLimitArray;
	public float[] pressLimitArray;
	public float clickDeltaTime;
	public List<TrainPetData> trainPetDatas = new List<TrainPetData>();
	/// <summary>
	/// Pet count set by InitTrainPetData; GetCameraArgs uses it to choose a camera preset.
	/// </summary>
	private int petNum;
	/// <summary>
	/// Holds all eight stage points; posOne to posFive are the formations for one to five pets and
	/// share the same point objects.
	/// </summary>
	private List<PetPointData> posList = new List<PetPointData>();
	private List<PetPointData> posOne = new List<PetPointData>();
	private List<PetPointData> posTwo = new List<PetPointData>();
	private List<PetPointData> posThree = new List<PetPointData>();
	private List<PetPointData> posFour = new List<PetPointData>();
	private List<PetPointData> posFive = new List<PetPointData>();
	public BattleMgr battleMgr = new BattleMgr();

	public int curRoundNum = 1;
	/// <summary>
	/// Total number of graded actions, used as the denominator in GetRealyScore; if it is zero,
	/// those float divisions give NaN or infinity.
	/// </summary>
	private int evaluateBasicCount;
	/// <summary>
	/// Weights for perfect, great, good and miss, in that order, loaded from params 413 to 416.
	/// </summary>
	public ParamVO[] evaluateVO = new ParamVO[4];

	private int comboCount;
	/// <summary>
	/// Bonus factor from param "429": the full combo score raises the base score by this fraction.
	/// </summary>
	private float comboRate;

	/// <summary>
	/// Both camera lists are indexed by petNum minus one.
	/// </summary>
	private List<CameraArgs> cameraInitList = new List<CameraArgs>();
	private List<CameraArgs> cameraDanceList = new List<CameraArgs>();

	/// <summary>
	/// Tag of the current round, chosen by initRoundTag and passed to battleMgr when effects are
	/// created.
	/// </summary>
	public int tag = 101;

	private int play_result;
	private GameObject dogParent;

	private List<proto.TRAINER_START_RSP.ENTRY> petList = new List<TRAINER_START_RSP.ENTRY> ();

	/// <summary>
	/// The order matters: petList and initPosData must be set before InitTrainPetData, which reads
	/// both. pet_list needs one to five entries, because a larger count gets an empty formation and
	/// indexing it throws.
	/// </summary>
	public ComboPetDataCtr(int combo_data_count,List<TRAINER_START_RSP.ENTRY> pet_list)
	{
		tagArray = new List<int>();
		comboRate = (float)Convert.ToDouble(DataBase.GetData<ParamVO>("429").functionValue);
		_comboDateCtr = new ComboDateCtr();

		petList = pet_list;
		// Fills the pool with the six tags 101 through 106.
		for(int i=0;i<6;i++){
			tagArray.Add(101 + i);
		}

		initPosData();

		InitTrainPetData(pet_list.Count);

		// Dispose removes these same four handlers, so the two lists must stay in step.
		Facade.instance.AddEvent(Event_Enum.Dance_CalculateActionScore.ToString(), calculateActionScore);
		Facade.instance.AddEvent(Event_Enum.Dance_CalculateJumpScore.ToString(), CalculateJumpScore);
		Facade.instance.AddEvent(Event_Enum.Dance_CalculateEquipScore.ToString(), CalculateEquipScore);
        Facade.instance.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);

		int index = 0;
		// Loads params 413 to 416 into evaluateVO[0] to evaluateVO[3].
		for (int i = 413; i < 417; i++)
		{
			evaluateVO[index] = DataBase.GetData<ParamVO>(i.ToString());
			index++;
		}

		evaluateBasicCount = combo_data_count;

		clickLimitArray = UIHelper.StringToTArray<float>(DataBase.GetData<ParamVO>("410").functionValue, ',');
		pressLimitArray = UIHelper.StringToTArray<float>(DataBase.GetData<ParamVO>("411").functionValue, ',');
		clickDeltaTime = (float)Convert.ToDouble(DataBase.GetData<ParamVO>("412").functionValue);

		initCameraArgs();
	}


	public void Dispose()
	{
		// These are static, so after this call GetRealyScore and initRoundTag fail for any
		// instance until a new one is constructed.
		_comboDateCtr = null;
		tagArray = null;

		Facade.instance.RemoveEvent(Event_Enum.Dance_CalculateActionScore.ToString(), calculateActionScore);
		Facade.instance.RemoveEvent(Event_Enum.Dance_CalculateJumpScore.ToString(), CalculateJumpScore);
		Facade.instance.RemoveEvent(Event_Enum.Dance_CalculateEquipScore.ToString(), CalculateEquipScore);
        Facade.instance.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
	}

	/// <summary>
	/// Picks a random remaining tag and removes it from the pool so that no later round reuses it.
	/// After six calls the pool is empty, and indexing it throws.
	/// </summary>
	public void initRoundTag(int round_num)
	{
		int index = UnityEngine.Random.Range(0, tagArray.Count);
		tag = tagArray[index];
		
		// Tags in the pool are unique, so this loop removes exactly one entry.
		for (int i = 0; i < tagArray.Count;i++) {
			if(tagArray[i] == tag){
				tagArray.Remove(tag);
			}
		}
	}

	/// <summary>
	/// Five presets per list, one for each formation size; only the five-pet entry differs from the
	/// others.
	/// </summary>
	private void initCameraArgs()
	{
		CameraArgs camera_1 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0,
			back = 2,
			up = 0.5F
		};
		CameraArgs camera_2 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0,
			back = 2,
			up = 0.5F
		};
		CameraArgs camera_3 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0,
			back = 2,
			up = 0.5F
		};
		CameraArgs camera_4 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0,
			back = 2,
			up = 0.5F
		};
		CameraArgs camera_5 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0,
			back = 3.2F,
			up = 0.35F
		};

		cameraInitList.Add(camera_1);
		cameraInitList.Add(camera_2);
		cameraInitList.Add(camera_3);
		cameraInitList.Add(camera_4);
		cameraInitList.Add(camera_5);

		CameraArgs danceCamera_1 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0.5F,
			back = 3.2F,
			up = 0.5F		
		};
		CameraArgs danceCamera_2 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0.5F,
			back = 3.2F,
			up = 0.5F		
		};
		CameraArgs danceCamera_3 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0.5F,
			back = 3.2F,
			up = 0.5F		
		};
		CameraArgs danceCamera_4 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 0.5F,
			back = 3.2F,
			up = 0.5F		
		};
		CameraArgs danceCamera_5 = new CameraArgs()
		{
			deltaX = 0,
			deltaY = 7.24F,
			back = 3.2F,
			up = 0.35F		
		};
		
		cameraDanceList.Add(danceCamera_1);
		cameraDanceList.Add(danceCamera_2);
		cameraDanceList.Add(danceCamera_3);
		cameraDanceList.Add(danceCamera_4);
		cameraDanceList.Add(danceCamera_5);

	}

	/// <summary>
	/// Maps petNum 1 to 5 onto the list index, so three pets use index 2. Any other count returns
	/// null.
	/// </summary>
	public CameraArgs GetCameraArgs(bool is_get_init = true)
	{
		switch(petNum)
		{
		case 1:
			return is_get_init?cameraInitList[0]:cameraDanceList[0];
		case 2:
			return is_get_init?cameraInitList[1]:cameraDanceList[1];
		case 3:
			return is_get_init?cameraInitList[2]:cameraDanceList[2];
		case 4:
			return is_get_init?cameraInitList[3]:cameraDanceList[3];
		case 5:
			return is_get_init?cameraInitList[4]:cameraDanceList[4];
		default:
			return null;
		}
	}

	/// <summary>
	/// Scales the pets' summed score by the combo quality. For example, with weights 10, 6, 3 and
	/// 0, counts of 5 perfect, 2 great, 1 good and 2 miss, and a total of 10: tmp = 65 and max =
	/// 100. With comboRate 0.5 and allScore 1000, the score is (1 + 0.5 * 0.65) * 1000 = 1325.
	/// </summary>
	public ComboResultData GetRealyScore(bool is_normal = true)
	{
		int allScore = GetAllScore(trainPetDatas);
		
		float scorePerfect = (float)Convert.ToDouble(evaluateVO[0].functionValue);
		float scoreGreat = (float)Convert.ToDouble(evaluateVO[1].functionValue);
		float scoreGood = (float)Convert.ToDouble(evaluateVO[2].functionValue);
		float scoreMiss = (float)Convert.ToDouble(evaluateVO[3].functionValue);

		int totalCount = evaluateBasicCount;

		float comboScoretmp = scorePerfect * _comboDateCtr._perfectNum + scoreGreat * _comboDateCtr._greatNum + scoreGood * _comboDateCtr._goodNum + scoreMiss * _comboDateCtr._missNum;
		float maxComboSocre = totalCount * scorePerfect;

		// The cast truncates toward zero.
		int score = (int)((1.0f + comboRate * comboScoretmp / maxComboSocre) * allScore);

		// Share of perfect grades, e.g. 5 of 10 gives 0.5.
		float starRate = (float)_comboDateCtr._perfectNum / totalCount;
        ComboResultData data = new ComboResultData();
        data.starRate = starRate;
        data.score = score;
		// Only the non-normal call builds the detailed breakdown; updateScore uses the default and
		// gets only score and starRate.
		if(!is_normal)
		{
            data.isFirst = true;
            data.highestScore = 0;
            // Share of non-miss grades as a percentage, e.g. 8 of 10 gives 80.
            data.completePercent = (_comboDateCtr._perfectNum + _comboDateCtr._goodNum + _comboDateCtr._greatNum) * 1.0f / totalCount * 100;

            // The combo bonus is whatever the score gained over the base pet score.
            data.operateScore = score - allScore;
            data.petScore = allScore;
            data.typeDataList = new List<ComboTypeData>();
			data.typeDataList.Add(new ComboTypeData(){isEvaluate = false, num = _comboDateCtr.highComboNum});
			data.typeDataList.Add(new ComboTypeData(){isEvaluate = true, type = Enum_Evaluate.PERFECT, num = _comboDateCtr._perfectNum});
			data.typeDataList.Add(new ComboTypeData(){isEvaluate = true, type = Enum_Evaluate.GREAT, num = _comboDateCtr._greatNum});
			data.typeDataList.Add(new ComboTypeData(){isEvaluate = true, type = Enum_Evaluate.GOOD, num = _comboDateCtr._goodNum});
			data.typeDataList.Add(new ComboTypeData(){isEvaluate = true, type = Enum_Evaluate.MISS, num = _comboDateCtr._missNum});
		}

		return data;

	}

	/// <summary>
	/// Rescores jumps for every pet that has data, and pushes a new total only when at least one
	/// pet was updated.
	/// </summary>
	private bool CalculateJumpScore(object[] args)
	{
		bool is_header = Convert.ToBoolean(args[0]);
	
		bool need_upadte = false;
		for(int i=0;i<trainPetDatas.Count;i++)
		{
			if(trainPetDatas[i].petData!=null)
			{
				need_upadte = true;
				trainPetDatas[i].battleScoreData.GetJumpScores(trainPetDatas[i].petData, true);
			}
		}
		if(need_upadte){
			updateScore();
		}

		return true;
	}

	/// <summary>
	/// Recomputes each pet's scores and always dispatches the total.
	/// </summary>
	private bool CalculateEquipScore(object[] args)
	{
		for(int i=0;i<trainPetDatas.Count;i++)
		{
			if(trainPetDatas[i].battleScoreData!=null){
				trainPetDatas[i].battleScoreData.UpdateScore();
			}
		}
		updateScore();
		return true;
	}

	/// <summary>
	/// Rescores only the pet whose mediator name matches the action's, then dispatches the total
	/// for all pets.
	/// </summary>
	private bool calculateActionScore(object[] agrs)
    {
        DogBattleData bsd = (DogBattleData)agrs[0];
		for(int i=0;i<trainPetDatas.Count;i++)
		{
			if(trainPetDatas[i].petData!=null && trainPetDatas[i].structPet.mediatorName.Equals(bsd.mediatorName)){
				List<StageTagData> tag_combo;
				trainPetDatas[i].battleScoreData.GetActionScores(bsd, true, false, out tag_combo, true, false);
			}
		}
        updateScore();

        return true;
    }

    /// <summary>
    /// Simulates a full three-round performance on a fresh BattleScoreData. Each round scores jumps
    /// twelve times, scores a random grouped set of actions and then updates. Because the actions
    /// are random, repeated calls can differ. Returns null when the pet has no data.
    /// </summary>
    public FightScore GetSelfScoreData(TrainPetData _pet_data)
	{
        BattleScoreData battleScore = new BattleScoreData();
        FightScore selfScoreAll = null;
        if (_pet_data.petData != null)
        {
            battleScore.InitBasicData(null, _pet_data.petData);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    battleScore.GetJumpScores(_pet_data.petData, true);
                }
                List<DogBattleData> dogBattleDataList = InitPetDanceData(_pet_data.structPet.mediatorName, _pet_data.baseActionDatas, i + 1, false);
				for(int j=0;j<dogBattleDataList.Count;j++)
				{
					DogBattleData bsd = dogBattleDataList[j];
                    List<StageTagData> tag_combo = null;
                    battleScore.GetActionScores(bsd, true, false, out tag_combo, true, false);
				}
				battleScore.UpdateScore();
			}
            selfScoreAll = battleScore.GetCurScoreList();
			DebugTool.LogGreen("    GetSelfScoreData ()::   basic : "+ selfScoreAll.basic + "  equip : " + selfScoreAll.equip + "  total : " + selfScoreAll.total);
		}
        return selfScoreAll;
    }

    /// <summary>
    /// Show time takes three random actions and leaves them ungrouped; other rounds take six and
    /// regroup them through CommonDataMgr.UpdateGroup.
    /// </summary>
    public List<DogBattleData> InitPetDanceData(string mediator_name, List<ActionItemData> actions_list, int round_num, bool is_for_show_time = false)
    {
        List<ActionItemData> actions = randomAction(actions_list, round_num, is_for_show_time);
        List<DogBattleData> dog_battle_data_list = new List<DogBattleData>();

        for (int i = 0; actions != null && i < actions.Count; i++)
        {
            DogBattleData combo_data = ConvertDataMgr.InitOneBattleDog(true, actions[i].petMotion, mediator_name, actions[i].curLevel);
            dog_battle_data_list.Add(combo_data);
        }
		if(!is_for_show_time){
			dog_battle_data_list = CommonDataMgr.UpdateGroup(dog_battle_data_list);
		}
        return dog_battle_data_list;
    }

    /// <summary>
    /// Returns null for a missing or empty list. Otherwise it maps indices from
    /// UIHelper.GetRandomArray over the list's index range back to items.
    /// </summary>
    private List<ActionItemData> randomAction(List<ActionItemData> datas, int round_num, bool is_for_show_time = false)
    {
        if (datas == null || datas.Count == 0)
        {
            return null;
        }

        List<ActionItemData> result = new List<ActionItemData>();

        int[] random_indexs = is_for_show_time?UIHelper.GetRandomArray(3, 0, datas.Count - 1):UIHelper.GetRandomArray(6, 0, datas.Count - 1);

        for (int i = 0; i < random_indexs.Length; i++)
        {
            result.Add(datas[random_indexs[i]]);
        }

        return result;
    }

    /// <summary>
    /// Pushes the current normal-mode score to the combo UI.
    /// </summary>
    private void updateScore()
    {
        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComboUI_ChangePetScore.ToString(), GetRealyScore().score));
    }

	/// <summary>
	/// Mediator names must be unique because scoring and spawn events find pets by them. The first
	/// pet gets the plain enum name and later pets get it with their index appended, e.g. index 2
	/// gives "BattlePet_mine2". The list is appended to and not cleared, so a second call adds
	/// duplicates.
	/// </summary>
	public void InitTrainPetData(int count = 2)
	{
		petNum = count;
		
		List<PetPointData> posDataList = GetCurWithOutMinePointList(count);

		for (int i = 0; i < petList.Count; i++)
		{
			TrainPetData trainPetData = GetTrainPetData(null, i, posDataList[i], Vector3.one, i==0?CMD_Enum.BattlePet_mine.ToString():CMD_Enum.BattlePet_mine.ToString()+i, petList[i].pet, true, true, petList[i].motion_list);
			trainPetDatas.Add(trainPetData);
		}
	}

	/// <summary>
	/// A null point places the pet at the origin. The pet is tilted 10 degrees and turned 180
	/// degrees, and its shadow index also decides its layer. The pet's id must have a PetVO entry,
	/// because bundle and prefab come from it. Its action list is shuffled once here, and later
	/// rounds draw from that list.
	/// </summary>
	private TrainPetData GetTrainPetData(int[] need_tag, int shadow_index, PetPointData _point_data, Vector3 _scale, string mediator_name, Pet _pet, bool is_header, bool is_self, List<Motion> motion = null)
	{
        StructPet structPet = new StructPet();
		structPet.pos = _point_data == null ? Vector3.zero : _point_data.pos;
		structPet.rotate = new Vector3(10.0f, 180, 0);
        structPet.scale = _scale;
        structPet.mediatorName = mediator_name;
        structPet.shadowType = Shadow.ShadowType.Simple;
        structPet.shadowDelayShow = false;
		structPet.shadowIndex = shadow_index;
        structPet.poseType = ClothMgr.PoseType.LikeHuman;
		structPet.petLayer = ConvertDataMgr.petLayerByShaowIndex(shadow_index);

		TrainPetData result = new TrainPetData();
		result.structPet = structPet;
		result.isHeader = is_header;
		result.isSelf = is_self;

		BattleScoreData battleScoreData = new BattleScoreData();
		battleScoreData.InitBasicData(null, _pet);

		result.battleScoreData = battleScoreData;
		result.curPoint = _point_data;

		PetVO petVO = DataBase.GetData<PetVO>(_pet.id.ToString());
		List<ActionItemData> actions = ConvertDataMgr.GetCurActionDatasForSelf(_pet.motion_list, motion);

		actions = UIHelper.GetRandomList(actions);

		result.structPet.bundle = petVO.bundle;
		result.structPet.prefab = petVO.prefabBattle;

		result.baseActionDatas = actions;

		result.petData = _pet;
		return result;
	}

    /// <summary>
    /// Counts 0 and 1 share the single-pet formation, and any other count outside 2 to 5 gives an
    /// empty list. The stored list itself is returned, so changes to it alter the formation.
    /// </summary>
    public List<PetPointData> GetCurWithOutMinePointList(int total_count)
	{
		List<PetPointData> result = new List<PetPointData>();
		if(total_count == 1 || total_count == 0){
			result = posOne;
		}else if(total_count == 2){
			result = posTwo;
		}else if(total_count == 3){
			result = posThree;
		}else if(total_count == 4){
			result = posFour;
		}else if(total_count == 5){
			result = posFive;
		}


		return result;
	}

	/// <summary>
	/// Points are reused across formations, e.g. two pets stand at x = -0.25 and 0.25 at depth
	/// -2.5, and four or five pets add the back-row points.
	/// </summary>
	private void initPosData()
	{
        PetPointData pd_1 = new PetPointData(PetPointData.POSTION.SELF, new Vector3(-0.25F, 0.00F, -2.5F));
        PetPointData pd_2 = new PetPointData(PetPointData.POSTION.SELF, new Vector3(0.25F, 0.00F, -2.5F));
        PetPointData pd_3 = new PetPointData(PetPointData.POSTION.SELF, new Vector3(-0.4F, 0.00F, -2.1F));
        PetPointData pd_4 = new PetPointData(PetPointData.POSTION.SELF, new Vector3(0F, 0.00F, -2.6F));
        PetPointData pd_5 = new PetPointData(PetPointData.POSTION.SELF, new Vector3(0.4F, 0.0F, -2.1F));
        PetPointData pd_6 = new PetPointData(PetPointData.POSTION.SELF, new Vector3(-0.64F, 0.0F, -2.76F));
        PetPointData pd_7 = new PetPointData(PetPointData.POSTION.SELF, new Vector3(0.0F, 0.0F, -2.76F));
        PetPointData pd_8 = new PetPointData(PetPointData.POSTION.SELF, new Vector3(0.64F, 0.0F, -2.76F));
		
		posList.Add(pd_1);
		posList.Add(pd_2);
		posList.Add(pd_3);
		posList.Add(pd_4);
		posList.Add(pd_5);
		posList.Add(pd_6);
		posList.Add(pd_7);
		posList.Add(pd_8);

		posOne.Add(pd_4);

		posTwo.Add(pd_1);
		posTwo.Add(pd_2);

		posThree.Add(pd_4);
		posThree.Add(pd_3);
		posThree.Add(pd_5);

		posFour.Add(pd_1);
		posFour.Add(pd_2);
		posFour.Add(pd_6);
		posFour.Add(pd_8);
		
		posFive.Add(pd_1);
		posFive.Add(pd_2);
		posFive.Add(pd_6);
		posFive.Add(pd_7);
		posFive.Add(pd_8);
	}
	
	/// <summary>
	/// Action 4 also spawns a hand effect on the pet's object and stops its running routine; that
	/// path needs petAnimationCtr, which CreatePetOver sets. Every pet then gets the idle event
	/// carrying the action id.
	/// </summary>
	public void PlaySpecialAction(int action_id)
	{
		for (int i = 0; i < trainPetDatas.Count; i++)
		{
			if (trainPetDatas[i].petData != null)
			{
				if(action_id == 4)
				{
					battleMgr.CreateHandEffect(tag, trainPetDatas[i].petData.id.ToString(), (trainPetDatas[i].petAnimationCtr).gameObject, 26);
					trainPetDatas[i].petAnimationCtr.StopCoroutine("waitForPlayTrainAnim");
				}
				Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(action_id, trainPetDatas[i].structPet.mediatorName), false));
			}
		}
	}



	/// <summary>
	/// One effect variant from 0 to 2 is chosen per call and shared by all pets. Each routine is
	/// stopped by name before it restarts, so only one runs per pet.
	/// </summary>
	public void PlayShowTime()
	{
		int random = UnityEngine.Random.Range(0, 3);
		for (int i = 0; i < trainPetDatas.Count; i++)
		{
			if (trainPetDatas[i].petData != null)
			{
				trainPetDatas[i].trainPetDatas = InitPetDanceData(trainPetDatas[i].structPet.mediatorName, trainPetDatas[i].baseActionDatas, 1, true);
				TrainActionArgs _args = new TrainActionArgs();
				_args.isCalculate = false;
				_args.trainPetData = trainPetDatas[i];
				_args.isAll = true;
				_args.trainPetDanceDatas = _args.trainPetData.trainPetDatas;
				if (_args.trainPetData != null && _args.trainPetData.petAnimationCtr != null)
				{
					battleMgr.CreatePetBGEffect(tag, _args.trainPetData.petAnimationCtr.gameObject, 6F, random);
					_args.trainPetData.petAnimationCtr.StopCoroutine("waitForPlayTrainAnim");
					_args.trainPetData.petAnimationCtr.StartCoroutine("waitForPlayTrainAnim", _args);
				}
			}
		}
	}

    /// <summary>
    /// Builds six grouped actions for the round and restarts each created pet's routine; pets not
    /// yet spawned get new data but no playback.
    /// </summary>
    public void StartAll(int round_num = 1)
    {
		for (int i = 0; i < trainPetDatas.Count; i++)
        {
			if (trainPetDatas[i].petData != null)
            {
				trainPetDatas[i].trainPetDatas = InitPetDanceData(trainPetDatas[i].structPet.mediatorName, trainPetDatas[i].baseActionDatas, round_num, false);
				TrainActionArgs _args = new TrainActionArgs();
				_args.trainPetData = trainPetDatas[i];
				_args.isAll = true;
				_args.trainPetDanceDatas = _args.trainPetData.trainPetDatas;
				if(_args.trainPetData!= null && _args.trainPetData.petAnimationCtr!=null)
				{
					_args.trainPetData.petAnimationCtr.StopCoroutine("waitForPlayTrainAnim");
					_args.trainPetData.petAnimationCtr.StartCoroutine("waitForPlayTrainAnim", _args);
				}
			}
		}
		
    }

	/// <summary>
	/// Stops each spawned pet's routine and announces the stop under the controller's NAME.
	/// </summary>
	public void StopAll()
	{
		for (int i = 0; i < trainPetDatas.Count; i++)
		{
			if (trainPetDatas[i].petAnimationCtr != null)
			{
				trainPetDatas[i].petAnimationCtr.StopCoroutine("waitForPlayTrainAnim");
				Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Dance_StopTrain.ToString(), trainPetDatas[i].petAnimationCtr.NAME));
			}
		}
	}

	/// <summary>
	/// Sends result action 6 to every spawned pet and counts each dispatch in play_result.
	/// </summary>
	public void PlayResult(bool is_fail = true)
	{
        int action_id = 6;

        for (int i = 0; i < trainPetDatas.Count; i++)
        {
            if (trainPetDatas[i] != null && trainPetDatas[i].petAnimationCtr != null)
            {
                string name = trainPetDatas[i].petAnimationCtr.NAME;
				Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetForResultIdle.ToString(), new DogBattleData(action_id, name), false));
                play_result++;
            }
        }
	}


	/// <summary>
	/// Reuses a scene object named "dogParent" or creates one, then spawns the pets in a coroutine
	/// hosted by AssetBundleManager.
	/// </summary>
	public void initDog(bool is_first = false)
	{
		
		if(dogParent == null){
			dogParent = GameObject.Find("dogParent");
		}
		if(dogParent == null){
			dogParent = UGUItools.createObjTo("dogParent");
		}
		AssetBundles.AssetBundleManager.StartCoroutine(WaitForInitDog());
		
	}
	
	/// <summary>
	/// Every entry gets the parent, but only pets with data are built. Spawning waits one
	/// end-of-frame per pet, so several pets spread over several frames.
	/// </summary>
	private IEnumerator WaitForInitDog()
	{
		for (int i = 0; i < trainPetDatas.Count; i++)
		{
			trainPetDatas[i].structPet.parent = dogParent;
			if (trainPetDatas[i].petData!=null)
			{
				trainPetDatas[i].structPet.clothIDs = ConvertDataMgr.GetClothIDs(trainPetDatas[i].petData.equip_slot_list);
				trainPetDatas[i].structPet.scale = DataBase.GetData<PetVO>(trainPetDatas[i].petData.id.ToString()).scaleBattle * Vector3.one;
				CommonDataMgr.CreateDog(trainPetDatas[i].structPet);
				yield return new WaitForEndOfFrame();
			}
		}
	}

    /// <summary>
    /// Returns null on a miss, but index is then 0, the same as a hit on the first pet, so callers
    /// must check the return value.
    /// </summary>
    public TrainPetData GetPetDataByMediator(string mediator_name, out int index)
    {
		index = 0;
		for (int i = 0; i < trainPetDatas.Count; i++)
		{
			if (trainPetDatas[i].petData != null && mediator_name.Equals(trainPetDatas[i].structPet.mediatorName))
            {
				index = i;
				return trainPetDatas[i];
			}
		}


        return null;
    }

    /// <summary>
    /// Handles each spawned pet: args[0] is the object and args[1] its mediator name. Names that
    /// belong to no pet of this controller are ignored. A match caches the DancePet, which the
    /// playback methods need.
    /// </summary>
    private bool CreatePetOver(object[] args)
    {
		GameObject pet = (GameObject)args[0];
        string mediator_name = args[1].ToString();
        int index = 0;
        TrainPetData trainPetData = GetPetDataByMediator(mediator_name, out index);
		if(trainPetData==null)return true;

		bool is_self = trainPetData.isSelf;

		if(mediator_name.Equals(trainPetData.structPet.mediatorName)){
            pet.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			trainPetData.petAnimationCtr = pet.GetComponent<DancePet>();
			trainPetDatas[index] = trainPetData;
		}

        return true;
    }

	/// <summary>
	/// Casts the proxy registered under GameCommand.NAME.
	/// </summary>
	private GameProxy gameProxy()
	{
		return (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
	}
}
