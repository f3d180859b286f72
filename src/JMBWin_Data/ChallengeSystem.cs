/*
 * Holds the setup for one PVP challenge. The constructor loads the challenge record and the pet
 * motion table. The methods then build the starting card slots and the player's data and skill
 * cards, and roll special effects. RandomFunEffectType's counters persist across calls on the same
 * instance.
 */
using UnityEngine; 
using System; 
using System.Collections.Generic; 
 
public class BattleForChallengeData  
{ 
     
    public PVPChallengeVO ChallengeData; 
    public int totalEffectCount; 
    public int curEffectCount; 
    public int totalRandomCount; 
    public int curRandomCardCount; 
    public int totalStepNum; 
    public int[] effectPool; 
	public int jumpScore;
	
    private Dictionary<string, PetMotionVO> challengeDic = new Dictionary<string, PetMotionVO>(); 
    public BattleForChallengeData(int _id) 
    { 
        // The id is looked up as a string key, and the fields below are all read from this record.
        ChallengeData = DataBase.GetData<PVPChallengeVO>(_id.ToString()); 
        challengeDic = DataBase.GetDataDictionary<PetMotionVO>(); 
        curEffectCount = 0; 
        totalEffectCount = Convert.ToInt32(ChallengeData.specialEffect); 
        // The comma-separated effect range is parsed into the pool of effect ids that
        // RandomFunEffectType draws from.
        effectPool = melbeVo.UIHelper.StringToTArray<int>(ChallengeData.specialEffectRange, ',');
        totalRandomCount = ChallengeData.pedometer;
        totalStepNum = ChallengeData.stepNumber;
        curRandomCardCount = 0; 
        jumpScore = ChallengeData.petAttr;
    }  
    //init card in battle 
    public List<melbeVo.BattleCanReleaseActionCardData> GetInitCardDataList()  
    { 
        List<melbeVo.BattleCanReleaseActionCardData> list = new List<melbeVo.BattleCanReleaseActionCardData>(); 
        // Creates six slots, indices 0 to 5, each with the same flags and null data.
        for (int i = 0; i < 6; i++)  
        { 
            melbeVo.BattleCanReleaseActionCardData cardData = new melbeVo.BattleCanReleaseActionCardData(i, true, false, null); 
            list.Add(cardData); 
        } 
        return list; 
    }  
    /// <summary>
    /// Counts calls: the first totalRandomCount calls return None, and the next one rolls and
    /// resets the counter. With totalRandomCount 3, calls 1 to 3 give None, call 4 rolls, and call
    /// 5 starts over.
    /// </summary>
    public Enum_FunEffectType RandomFunEffectType()   
    { 
        Enum_FunEffectType FunEffectType = Enum_FunEffectType.None; 
        if (curRandomCardCount < totalRandomCount)   
        { 
            curRandomCardCount++; 
        } 
        else   
        {          
            if (effectPool == null || effectPool.Length == 0) 
            { 
                FunEffectType = Enum_FunEffectType.None; 
            } 
            else if (curEffectCount < totalEffectCount)  
            { 
                // Integer Random.Range excludes its maximum, so every pool slot can be picked.
                // Picking slot 0 does not use up the effect budget.
                int index = UnityEngine.Random.Range(0, effectPool.Length); 

                if (index > 0)  
                { 
                    curEffectCount++; 
                } 
                FunEffectType = (Enum_FunEffectType)effectPool[index]; 
            }
            // The counter is reset even when the pool is empty or the budget is spent, so those
            // rolls also return None.
            curRandomCardCount = 0; 
        } 
         
        return FunEffectType; 
    } 
     
    /// <summary>
    /// Gathers the motions whose type1 equals the pet id and takes card_num of them through indices
    /// from GetRandomArray over 0 to Count-1. Each one is built as a battle action at card_lv, with
    /// 1 as the second argument.
    /// </summary>
    private List<melbeVo.ActionItemData> GetPetMotion(int pet_id, int card_lv, int card_num) 
    { 
        List<PetMotionVO> blueCardDatas = new List<PetMotionVO>(); 
        foreach(KeyValuePair<string,PetMotionVO> data in challengeDic) 
        { 
            if(data.Value.type1 == pet_id) 
            { 
                blueCardDatas.Add(data.Value); 
            } 
             
        }                          
        int[] blueCardsIndex = melbeVo.UIHelper.GetRandomArray(card_num,0, blueCardDatas.Count -1);  
        List<melbeVo.ActionItemData> list = new List<melbeVo.ActionItemData> (); 
        // 组装卡牌数据
        for (int i = 0; i < blueCardsIndex.Length; i++)   
        { 
            uint cardId = (uint)Convert.ToInt32(blueCardDatas[blueCardsIndex[i]].id); 
            melbeVo.ActionItemData data = melbeVo.ConvertDataMgr.InitOneActionInBattleReady(cardId, 1, card_lv); 
            list.Add(data); 
        } 
 
        return list;        
    } 
     
    // 初始化player对象 
    public melbeVo.PetBasicAttribateData InitChallengePlayerData() 
    { 
        melbeVo.PetBasicAttribateData myBattlePlayerData = new melbeVo.PetBasicAttribateData(); 
        // 设置头像 
        myBattlePlayerData.accountName = melbeVo.GameProxy.m_PlayerInfo.playervo.nickname; 
        myBattlePlayerData.avatarIcon = ConstantUtils.GetIconNameByID(melbeVo.GameProxy.m_PlayerInfo.HeadUrl); 
        int petCardNum = ChallengeData.cardNum; 
        int petCardLv=ChallengeData.cardLV;
        // 设置主控精灵属性 
        myBattlePlayerData.initPetAttrForSelf(melbeVo.GameProxy.m_PlayerInfo.playervo.pet); 
        // 设置主控精灵技能 
        myBattlePlayerData.selectActionItems = GetPetMotion((int)myBattlePlayerData.petAttr.id, petCardLv, petCardNum); 
        return myBattlePlayerData; 
    } 
     
    /// <summary>
    /// Casts whatever proxy is registered under the game command name.
    /// </summary>
    private melbeVo.GameProxy gameProxy()  
    { 
        return (melbeVo.GameProxy) melbeVo.Facade.instance.GetProxy(melbeVo.GameCommand.NAME); 
    }
} 
