using UnityEngine;

/// <summary>
/// Nested enums plus static settings. The static fields are mutable and shared by every user.
/// </summary>
public class PetEnum
{
    /// <summary>
    /// AI状态
    /// </summary>
    public enum AIState
    {
        /// <summary>
        /// Values are implicit, from None = 0 up to SceneTriggerMake = 15, so inserting a member
        /// renumbers every later one.
        /// </summary>
        None,

        LowFood,    //饥饿值低

        LowWater,   //口渴值低

        LowMood,    //心情值低

        LowClean,   //清洁值快低

        FindMeRest,     //找到自己就返回去待机

        Rest,   //静息

        Interacte,  //互动

        #region MyListenState 通过监听某些值得到的状态

        Mood,

        FoodOrWater,

        Clean,
        #endregion

        ClickedMove,

        Move,

        Sick,

        /// <summary>
        /// 无论其状态怎样（饥饿、口渴、清洁、心情）都不会影响让其跑过去
        /// </summary>
        Free,
        SceneTriggerMake
    }
    /// <summary>
    /// 动画状态
    /// </summary>
    public enum ActState
    {
        /// <summary>
        /// Values count up implicitly between the pinned members, so MoveTree is 0 and Sit2Lie is
        /// 9.
        /// </summary>
        MoveTree,

        /// <summary>
        /// 进食状态
        /// </summary>
        EatDrink,

        StandChild1,

        StandChild2,

        Brushing,

        HomeShow,

        SitChild1,

        SitChild2,

        Sit,

        /// <summary>
        /// Stand2Sit below is pinned to 11, leaving 10 unnamed. Adding two members here would give
        /// the second one 11 as well, and C# accepts duplicate enum values without error.
        /// </summary>
        Sit2Lie,

        /// <summary>
        /// 此状态专指驱动是站立状态；而行走状态属于Move
        /// </summary>
        Stand2Sit = 11,

        Sit2Stand,

        /// <summary>
        /// 趴着状态,一般用做待机状态的方式
        /// </summary>
        Lie,

        LieChild1,

        LieChild2,

        Lie2Lay,

        Lay2Lie,

        Lie2Sit,

        Pounce,

        Pounce2Stand,

        /// <summary>
        /// Pinned to 22, so 21 has no name and Jump follows as 23.
        /// </summary>
        Stand2Pounce = 22,

        /// <summary>
        /// 跳跃，专指站立跳起来
        /// </summary>
        Jump,

        /// <summary>
        /// 左转
        /// </summary>
        TurnLeft,

        /// <summary>
        /// 右转
        /// </summary>
        TurnRight,

        Collect,

        Brushend,

        LevUp,

        Sleep,

        BarkOne,

        BarkTwo,

        /// <summary>
        /// Pinned to 33, so 32 is unnamed and Dismay follows as 34.
        /// </summary>
        Thirsty = 33,

        Dismay,

        Dirty,

        Hungry,

        /// <summary>
        /// 等待吃食（把手伸出来等待宠物主人喂食）
        /// </summary>
        BeforeEatDrink,

        StandChild3,

        StandChild4,

        StandChild5,

        StandChild6,

        StandRefuse,

        ClickHead,

        Play01,
        Play02,
        Play03,
        Play04,

        /// <summary>
        /// Pinned to 51, so 48 to 50 are unnamed after Play04 at 47.
        /// </summary>
        Empty = 51,

        /// <summary>
        /// Pinned to 55. From here the values count up implicitly, ending with HitLay3 at 92.
        /// </summary>
        HitLie3 = 55,

        HitSit3,

        HitStand3,

        HitStand2,

        HitSit1,

        HitLie1,

        HitStand1,

        HitSit2,

        HitLie2,

        /// <summary>
        /// 歪着去趴走
        /// </summary>
        LeftLie2Lie,
        /// <summary>
        /// 从趴转到歪着
        /// </summary>
        Lie2LeftLie,
        /// <summary>
        /// 歪着状态，一般用做待机状态的方式
        /// </summary>
        LeftLie,
        /// <summary>
        /// 静待
        /// </summary>
        LeftLieChild1,
        /// <summary>
        /// 被打击状态
        /// </summary>
        HitLeftLie1,
        /// <summary>
        /// 被重击状态
        /// </summary>
        HitLeftLie2,
        /// <summary>
        /// 进入躺下状态
        /// </summary>
        LeftLie2Lay,
        /// <summary>
        /// 从躺下进入歪着状态
        /// </summary>
        Lay2LeftLie,

        /// <summary>
        /// 歪着去趴走
        /// </summary>
        RightLie2Lie,
        /// <summary>
        /// 从趴转到歪着
        /// </summary>
        Lie2RightLie,
        /// <summary>
        /// 歪着状态，一般用做待机状态的方式
        /// </summary>
        RightLie,
        /// <summary>
        /// 静待
        /// </summary>
        RightLieChild1,
        /// <summary>
        /// 被打击状态
        /// </summary>
        HitRightLie1,
        /// <summary>
        /// 被重击状态
        /// </summary>
        HitRightLie2,
        /// <summary>
        /// 进入躺下状态
        /// </summary>
        RightLie2Lay,
        /// <summary>
        /// 从躺下进入歪着状态
        /// </summary>
        Lay2RightLie,
        /// <summary>
        /// 从躺下到睡眠眨眼
        /// </summary>
        Lay,
         /// <summary>
        /// 睡眠眨眼的动作
        /// </summary>
        LayChild1,
        /// <summary>
        /// 睡眠睡觉动作
        /// </summary>
        LayChild2,

        HitLay1,

        HitLay2,

        Sick,

        SitChild3,
        SitChild4,
        SitRefuse,
        LieRefuse,
        HitLeftLie3,
        HitRightLie3,
        HitLay3,
    }
    /// <summary>
    /// 动画触发的语音，直接转换成枚举数值
    /// </summary>
    public enum AudioID
    {
        /// <summary>
        /// Every value is explicit. 0, 17, 31, 32 and 35 have no member, so default(AudioID) is an
        /// unnamed 0, not None.
        /// </summary>
        None = -1,

        HomeShow = 1,

        /// <summary>
        /// 开始刷毛
        /// </summary>
        Brushing2 = 2,

        /// <summary>
        /// 正在刷毛
        /// </summary>
        Brushing3 = 3,

        /// <summary>
        /// 故障
        /// </summary>
        Brushing4 = 4,

        Dismay = 5,

        Hungry = 6,

        HitAnimal = 7,

        KillAnimal = 8,

        /// <summary>
        /// 刷毛结束
        /// </summary>
        Brushend = 9,

        /// <summary>
        /// 进行刷毛
        /// </summary>
        Brushing1 = 10,

        Dirty = 11,

        Drink = 12,

        Eat = 13,

        Jump = 14,

        SitChild1 = 15,

        StandChild1 = 16,

        Turn = 18,

        Sick = 19,

        Refuse = 20,

        LieChild1 = 21,

        LeftLieChild1 = 22,

        RightLieChild1 = 23,

        LayChild1 = 24,

        Play01 = 25,
        Play02 = 26,
        Play03 = 27,
        Play04 = 28,

        StandChild2 = 29,

        LieChild2 = 30,

        LayChild2 = 33,

        Collect = 34,

        SitChild2 = 36,

        SitChild3 = 37,

        SitChild4 = 38,

        StandChild3 = 39,

        StandChild4 = 40,

        StandChild5 = 41,

        StandChild6 = 42,

        Thirsty = 43,

        Hit1 = 44,

        Hit2 = 45,

        Hit3 = 46,

        LevUp = 47

    }
    /// <summary>
    /// 动画动作ID
    /// </summary>
    public enum ActID
    {
        /// <summary>
        /// All values are explicit and sparse. Casting a number that has no member gives an unnamed
        /// ActID rather than an error.
        /// </summary>
        Empty = -1,

        Lie2Lay = 1,

        Lay2Lie = 2,

        Stand2Hungry = 5,

        Stand2Thirsty = 6,

        Stand2HomeShow = 9,

        /// <summary>
        /// 升级
        /// </summary>
        Stand2LevUp = 10,

        Jump = 12,

        /// <summary>
        /// 待机左转
        /// </summary>
        TurnLeft = 13,

        /// <summary>
        /// 待机右转
        /// </summary>
        TurnRight = 14,

        Play01 = 15,
        Play02 = 16,
        Play03 = 17,
        Play04 = 18,

        /// <summary>
        /// 捡起飞碟
        /// </summary>
        Collect = 19,


        Stand2Dismay = 21,

        Stand2Dirty = 22,

        /// <summary>
        /// 坐到坐（坐下伸懒腰）
        /// </summary>
        Sit2SitChild1 = 23,

        /// <summary>
        /// 坐到坐（坐下摸头）
        /// </summary>
        Sit2SitChild2 = 24,

        SitChild12Sit = 25,

        SitChild22Sit = 26,

        /// <summary>
        /// 趴下到趴下（眨眼）
        /// </summary>
        Lie2LieChild1 = 27,

        /// <summary>
        /// 趴下到趴下（转圈圈）
        /// </summary>
        Lie2LieChild2 = 28,

        LieChild12Lie = 29,

        LieChild22Lie = 30,

        /// <summary>
        /// 睡觉
        /// </summary>
        Stand2Sleep = 31,

        /// <summary>
        /// 睡觉
        /// </summary>
        Sleep2Stand = 32,

        Drink = 38,

        Brushing = 39,

        BeforeEatDrink2EatDrink = 40,

        /// <summary>
        /// 坐到趴
        /// </summary>
        Sit2Lie = 41,

        Stand2Sit = 43,

        Sit2Stand = 44,

        /// <summary>
        /// 趴到坐
        /// </summary>
        Lie2Sit = 46,

        Move = 50,

        Stand2StandChild2 = 52,

        Stand2StandChild1 = 53,

        Stand2Pounce = 63,

        Pounce2Stand = 68,

        /// <summary>
        /// 待命状态下伸手使手中拿着点心
        /// </summary>
        Stand2BeforeEatDrink = 69,

        /// <summary>
        /// 从待命状态到接受点心
        /// </summary>
        BeforeEatDrink2Stand = 70,

        HitStand22HitStand2 = 71,

        HitStand2 = 72,
        HitSit1 = 73,
        HitLie1 = 74,
        HitStand1 = 75,
        HitStand12HitStand1 = 76,
        HitSit12HitSit1 = 77,
        HitSit2 = 78,
        HitLie12HitLie1 = 79,
        HitLie2 = 80,

        StandChild12Stand = 81,

        StandChild22Stand = 82,

        Lie2LeftLie = 83,          //从趴转到歪着
        LeftLie2Lie = 84,          //歪着去趴走

        /// <summary>
        /// 被打击状态
        /// </summary> 
        HitLeftLie1 = 85,
        HitLeftLie12HitLeftLie1 = 86,

        /// <summary>
        /// 被重击状态
        /// </summary> 
        HitLeftLie2 = 87,

        /// <summary>
        /// 进入躺下状态
        /// </summary>        
        LeftLie2Lay = 88,      //从歪着变为躺下
        /// <summary>
        /// 从躺下进入歪着状态
        /// </summary>
        Lay2LeftLie = 89,

        LeftLie2LeftLieChild1 = 90,
        LeftLieChild12LeftLie = 91,


        Lie2RightLie = 92,          //从趴转到歪着
        RightLie2Lie = 93,          //歪着去趴走

        /// <summary>
        /// 被打击状态
        /// </summary> 
        HitRightLie1 = 94,
        HitRightLie12HitRightLie1 = 95,

        /// <summary>
        /// 被重击状态
        /// </summary> 
        HitRightLie2 = 96,

        /// <summary>
        /// 进入躺下状态
        /// </summary>        
        RightLie2Lay = 97,      //从歪着变为躺下
        /// <summary>
        /// 从躺下进入歪着状态
        /// </summary>
        Lay2RightLie = 98,

        RightLie2RightLieChild1 = 99,
        RightLieChild12RightLie = 100,


        Lay2LayChild1 = 101,
        LayChild12Lay = 102,

        Lay2LayChild2 = 103,
        LayChild22Lay = 104,

        /// <summary>
        /// 被打击状态
        /// </summary>
        HitLay1 = 105,
        HitLay12HitLay1 = 106,

        /// <summary>
        /// 被重击状态
        /// </summary> 
        HitLay2 = 107,

        /// <summary>
        /// 站起来
        /// </summary>
        Dismay2Stand = 108,
        Dirty2Stand = 109,
        Hungry2Stand = 110,

        Any2Sick = 111,
        Sick2Stand = 112,
        
        
        Stand2StandChild3 = 113,
        StandChild32Stand = 114,
        Stand2StandChild4 = 115,
        StandChild42Stand = 116,
        Stand2StandChild5 = 117,
        StandChild52Stand = 118,
        Stand2StandChild6 = 119,
        StandChild62Stand = 120,
        Stand2StandRefuse = 121,
        Sit2SitChild3 = 122,
        SitChild32Sit = 123,
        Sit2SitChild4 = 124,
        SitChild42Sit = 125,
        Sit2SitRefuse = 126,
        Lie2LieRefuse = 127,

        Thirsty2Stand = 128,

        HitStand3 = 129,
        HitSit22HitSit2 = 130,
        HitSit3 = 131,
        HitLie22HitLie2 = 132,
        HitLie3 = 133,
        HitLeftLie22HitLeftLie2 = 134,
        HitLeftLie3 = 135,
        HitRightLie22HitRightLie2 = 136,
        HitRightLie3 = 137,
        HitLay22HitLay2 = 138,
        HitLay3 = 139,
        /// <summary>
        /// Listed last but valued 0, so default(ActID) and any unset ActID field read as
        /// Guider_Null, not Empty.
        /// </summary>
        Guider_Null = 0,
    }

    /// <summary>
    /// 宠物要执行的下一个动作，外部传下一个要执行的动作。
    /// </summary>
    public static ActID m_CurPlayActID = ActID.Move;

    /// <summary>
    /// 宠物播规则
    /// </summary>
    public enum RefuseAction
    {
        /// <summary>
        /// Implicit values 0 to 2.
        /// </summary>
        None,

        CollectLowSp,

        ClickMoveOutBounds,

    }

    public enum FSMClickUI
    {
        /// <summary>
        /// Implicit values 0 to 3, so reordering the members changes them.
        /// </summary>
        Feed,

        Water,

        Mood,

        Clean,
    }

    //默认地面层、宠物层
    public static string PetLayer = Enum_Layer.pet1.ToString();
    /// <summary>
    /// Like PetLayer above, these hold Enum_Layer member names as strings, not numbers. They are
    /// computed once at type initialisation.
    /// </summary>
    public static string AnimalLayer = Enum_Layer.Animals.ToString();
    public static string FloorLayer = Enum_Layer.Floor.ToString();

    public enum PetType
    {
        /// <summary>
        /// None is 0 and the others are pinned to 10, 11 and 12, so 1 to 9 have no member.
        /// </summary>
        None,
        /// <summary>
        /// 自己宠物，可编辑和操作
        /// </summary>
        HomePet = 10,

        /// <summary>
        /// 朋友宠物，对方的
        /// </summary>
        FriendHe = 11,

        /// <summary>
        /// 朋友宠物，自己的
        /// </summary>
        FriendMy = 12,

    }

    public enum BodyPart
    {
        None,

        /// <summary>
        /// 协调差
        /// </summary>
        Head = 1,

        /// <summary>
        /// 协调平衡
        /// </summary>
        Body = 2,
    }

    //从左下开始（Right2Left，屏幕看到），达到割刷毛效果
    //对应SitState和StandState
    public enum SpecialTrain
    {
        /// <summary>
        /// Implicit values 0 to 2.
        /// </summary>
        None,

        /// <summary>
        /// 割右边地毯，割左边身体，用于检测左边还是右边
        /// </summary>
        LeftSide,

        /// <summary>
        /// 割左边地毯，割右边身体
        /// </summary>
        RightSide,
    }

    public static int ClickPetCnt1 = 3;
    public static int ClickPetCnt2 = 6;

    /// <summary>
    /// Set to None explicitly because the default, 0, is not a named AudioID.
    /// </summary>
    public static AudioID m_CurCleanAudioID = AudioID.None;

    public static int ActionLayer = 0;

    /// <summary>
    /// The parameter name is hashed once here. Animator calls that take this int skip hashing the
    /// string on every use.
    /// </summary>
    public static int ActIDHash = Animator.StringToHash("ActID");

    /// <summary>
    /// 一打开就到Born(只在第一次打开有效，要想第一次有效，ForceBornPos必须设为true)
    /// </summary>
    public static bool BornToLastPos = false;

    /// <summary>
    /// 出生在上一次的位置
    /// </summary>
    public static Vector3 BornLastPos = new Vector3(-0.56f, 0f, -0.95f);
    /// <summary>
    /// 出生方向角度
    /// </summary>
    public static Vector3 BornLastRot = new Vector3(0, 180, 0);

    /// <summary>
    ///  //后院宠物生病位置
    /// </summary>
    public static Vector3 m_YardPetSickBornPos = new Vector3(-0.56f, 0f, -2.2261f);

    /// <summary>
    /// 后院宠物普通位置
    /// </summary>
    public static Vector3 m_YardPetBornPos = new Vector3(-0.56f, 0f, -0.95f);

    /// <summary>
    /// 好友宠物站的位置
    /// </summary>
    public static Vector3 m_FriendHeBornPos = new Vector3(-1.288f, 0f, 0.248f);

    /// <summary>
    /// 出生方向角度
    /// </summary>
    public static Vector3 m_YardPetBornRot = new Vector3(0, 180, 0);

    /// <summary>
    /// 清洁食物只下降到一定等级（这里是1级）才会过来
    /// </summary>
    public static int m_LowSpCleanToPlay = 1;

    /// <summary>
    /// 割地毯的走过去的位置(面朝较远飞碟位置，走到面朝较近飞碟位置后)
    /// </summary>
    public static Vector3 m_PosToPlaceClean = new Vector3(-3.3f, 0f, -3.026f);

    /// <summary>
    /// 吃饭喝水的走过去的位置（面朝骨头水果位置）
    /// </summary>
    public static Vector3 m_PosToPlaceFood = new Vector3(0f, 0f, -2.14f);
}
