/*
 * Declares the integer-backed enums shared across the melbeVo namespace, with two currency enums
 * placed in the nested melbeVo.UI_Module namespace. Most enums number their members from zero.
 * Several start at 1 or higher, leave gaps, or give two names to one value, so a default or cast
 * value can fall outside the named members.
 */
namespace melbeVo{

    public enum Enum_CheckMapEnterType
    {
        FromCreate = 0,
        FromJoin,
    }

    /// <summary>
    /// NoOutTime and Timing are aliases of Normal, all equal to 0, so code cannot tell them apart
    /// at run time. A switch cannot list two of them as separate cases, because they would be
    /// duplicate labels.
    /// </summary>
    public enum Enum_DragTimeState
    {
        Normal = 0,
        Ready,
        OutTime,
        Idle,
        NoOutTime = Normal,
        Timing = Normal,
    }

    public enum Enum_DragDirection
    {
        Up = 0,
        Down,
        Left,
        Right,
        None,
    }

    public enum Enum_ColorType
    {
        Green = 0,
        Red,
        Blue,
        Gray,
    }

    public enum Enum_RedDot
    {
        ArenaCount = 0,
        EquipLotteryAvaliable,
        HasTrainFeed,
        MotionUpgradable,
        NewMail,
        NewMessage,
        TalentLotteryAvaliable,
        HasNewEquip,
        TreasuryDone,
        AtlasNew,
        FarmState,
        TrainerCheck,
    }

    /// <summary>
    /// Numbering starts at 1 and None takes 5, so default(Enum_StageDiffcult) is 0, which has no
    /// name.
    /// </summary>
    public enum Enum_StageDiffcult
    {
        ordinary = 1,
        elite = 2,
        StoryGuide = 3,
        pvpGuide = 4,
        None,
    }

    public enum Enum_EnterActionType
    {
        Dance = 0,
        Train,
    }

    public enum Enum_ComboCameraType
    {
        FARAWAY = 0,
        BASE = 1,
        DANCE = 2,
        SHOWTIME = 3,
        OVER = 4,
    }

    public enum Enum_enterActionDetial
    {
        FromEquiped = 0,
        FromNotEquiped = 1,
        FromAction = 2,
        FromShop = 3,
        FromStageDetial = 4,
    }

    public enum Enum_EggType
    {
        ClothEgg = 0,
        TalentEgg = 1,
    }

    public enum Enum_EggState
    {
        Ready = 0,
        Clicked,
        Open,
        ShowReward,
        Opened,
    }

    public enum Enum_ShowFromType
    {
        Shop = 0,
        Room = 1,
        Raise = 2,
        None = 3,
    }

    public enum Enum_propType
    {
        Cloth = 0,
        Feed,
        cookie,
        Furniture,
    }

    public enum Enum_taskType
    {
        Normal = 0,
        Daily,
        Null,       //null from protobuf
        MainMission,
        // 任务目标类型 (任务表 type2 与 taskGoal 的第一项): 通关普通/无尽/困难关卡
        NormalCopyClear = 11,
        InfiniteCopyClear = 12,
        HighCopyClear = 13,
    }

    public enum Enum_ShopItemType
    {
        FromCard = 0,
        FromBox = 1,
        FromMotion = 2,
    }

    public enum Enum_ShopType
    {
        HomeShop = 0,
        ClothShop = 1,
        RaiseShop = 2,
        None,
    }

    public enum Enum_StarType
    {
        Prefab1 = 0,
        Prefab2,
        Prefab3,
    }

    /// <summary>
    /// The digits in the member names are not their values: s2c_2 is 0, s2c_4 is 1 and S2C_LOGIN is
    /// 2.
    /// </summary>
    public enum Enum_S2C
    {
        s2c_2 = 0,
        s2c_4,
        S2C_LOGIN,
    }

    public enum Enum_RewardEnterType
    {
        CommonRewardTips = 0,
        TrainDance = 1,
        CommonReward = 2,
        TrainGame = 3,
    }

    /// <summary>
    /// Three is set to 51, so the following members count on from it: Four is 52, Five 53, Six 54.
    /// The difference Six - Three is 3.
    /// </summary>
    public enum Enum_Graphical
    {
        CanNotUse = 0,
        None = 1,
        Three = 51,
        Four,
        Five,
        Six,
    }

    public enum Enum_FromType
    {
        RaisePet = 0,
        Other,
    }

    public enum Enum_PetOutType
    {
        TrainDance = 0,
        TeamDance,
        WalkPet,
        CommonDance,
        SingleDance,
        None,
    }

    /// <summary>
    /// The values are sparse and set one by one, so an arbitrary int cast to this type is often
    /// unnamed; Enum.IsDefined can check it. Other is one more than FurniturePaper.
    /// </summary>
    public enum Enum_DropType
    {
        Coins = 1,
        Diamond = 2,
        Quan = 3,
        ClothChips = 13,
        TalentChips = 14,
        StarItem = 600,
        Item = 100000,
        Action = 200000,
        Pet = 300000,
        Cloth = 400000,
        Box = 500000,
        DelegateItem = 600000,
        TitleItem = 700000,
        HomeTheme = 800000,
        TalentItem = 900000,
        ClothPaper = 1400000,
        FurniturePaper = 1600000,
        Other = 1600001,
    }

    public enum Enum_FeedType
    {
        Food = 301,
        Water = 302,
        Clean = 303,
        Mood = 304,
    }

    public enum Enum_PetTitleState
    {
        NotOpen = 0,
        NotGet,
        Got,
        InUse,
    }

    /// <summary>
    /// Values run from 1 to 4 in rising order, so ordering comparisons such as value &gt;= GREAT
    /// hold for GREAT and PERFECT. The default 0 has no name.
    /// </summary>
    public enum Enum_Evaluate
    {
        MISS = 1,       //错过
        GOOD = 2,       //良好
        GREAT = 3,      //精彩
        PERFECT = 4,    //完美
    }

    public enum Enum_TargetEnterType
    {
        Top = 0,
        ReadyTips,
        BattleTips,
        Battle,
        Reason,
    }

    public enum Enum_ResultScoreType
    {
        Basic = 0,
        Equip,
        Tag,
        Other,
        Total,
    }

    public enum Enum_challengeType
    {
        ShowMap = 0,
        LeaveTeam = 1,
        StartDance = 2,
        FinishEnd = 3,
    }

    /// <summary>
    /// ApproachToWin and CombatPower share 0 with Boss. For a value shared by several names, .NET
    /// does not define which name Enum.ToString returns.
    /// </summary>
    public enum Enum_TargetType
    {
        Boss = 0,
        TotalScore = 1,
        Tag = 2,
        GoldCup = 3,
        Graphical = 4,
        Lock = 5,
        None = 6,
        ApproachToWin = Boss,
        CombatPower = Boss,
    }

    public enum Enum_ShowRecruitType
    {
        Team = 0,
        Hall = 1,
        All = 2,
    }

    public enum Enum_InviteType
    {
        AllPeople = 0,
        JustInvite = 1,
    }

    public enum Enum_GroupType
    {
        Null = 0,
        Shunzi,
        Group,
    }

    public enum Enum_TagType
    {
        BaQi = 101,
        XuanKu = 102,
        JiZhi = 103,
        WanPi = 104,
        DaiMeng = 105,
        QinHe = 106,
        None = 107,
    }

    public enum Enum_PvpType
    {
        Guide = 0,
        Robot = 1,
        PVP = 2,
        Friend = 3,
        None = 4,
    }

    /// <summary>
    /// Apart from CT_INVALID at 0, the members fill the contiguous range 231–244. The default value
    /// of the type is therefore CT_INVALID.
    /// </summary>
    public enum Enum_CardType
    {
        CT_INVALID                  = 0,//错误类型
        CT_DOUBLE_SAME_COLOR        = 231,  //双相连同色
        CT_3_LINE_SAME_COLOR        = 232,  //3连相连同色
        CT_4_LINE_SAME_COLOR        = 233,  //4连相连同色
        CT_3_SAME_COLOR             = 234,  //3张同色
        CT_4_SAME_COLOR             = 235,  //4张同色
        CT_5_SAME_COLOR             = 236,  //5张同色
        CT_6_SAME_COLOR             = 237,  //6张同色
        CT_DOUBLE                   = 238,  //双张类型
        CT_3_LINE                   = 239,  //3连相连类型
        CT_4_LINE                   = 240,  //4连相连类型
        CT_3_SAME                   = 241,  //3张同类型 
        CT_4_SAME                   = 242,  //4张同类型
        CT_5_SAME                   = 243,  //5张同类型
        CT_6_SAME                   = 244,  //6张同类型

    }

	public enum Enum_LevelDataType
	{
		PointUp,
		UpPay,
        Score,
	}

    /// <summary>
    /// Declared internal, so only code in the same assembly can use this enum.
    /// </summary>
    internal enum Enum_MoveDirect
    {
        UP,
        DOWN,
        NONE
    }

    public enum GameGuiderState
    {
        None = 0,
        Story,
        UI,
    }

    public enum GameGuiderUIAnimType
    {
        None = 0,
        Click,      
        DragCard,      //拖动手上的牌   
        DragFood,     //拖动道具   
        Dir_Up,     
        Dir_Down,
        Dir_Left,
        Dir_Right,
        DragCardLeft,//拖动手上的牌  不显示Arrow 
        Click2,        //旧版ResultPage 的点击
    }

    public enum GameGuiderUIFollowType
    {
        None = 0,
        Frame,
        Time,
    }

    public enum GameGuiderUIType
    {
        None = 0,
        Click,
        DragCard,
        Dir,
        DragFood,
        Click2,   //旧版ResultPage 的点击
        Other,

    }

    /// <summary>
    /// None is -1, so default(GameGuiderUITypeDir) is Left rather than None. The order Left, Right,
    /// Up, Down differs from Enum_DragDirection, so casting between the two by value changes the
    /// direction.
    /// </summary>
    public enum GameGuiderUITypeDir
    {
        None = -1,
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3
    }

    /// <summary>
    /// Numbering starts at 1, so Msg is 2 and Mask is 3, and 0 is unnamed.
    /// </summary>
    public enum GameGuiderUIBeginEndType
    {
        Auto = 1,
        Msg,
        Mask
    }

    public enum Enum_PetSize
    {
        Small = 1,
        Middle = 2,
        Big = 3,
    }

    /// <summary>
    /// Every value is implicit, running 0 to 18 in declaration order. Inserting or reordering a
    /// member shifts every later value.
    /// </summary>
    public enum Enum_PlayerInfoChange
    {
        PlayerHead = 0,
        PlayerSex,
        PlayerLev,
        PlayerExp,
        PlayerNickName,
        SwitchPet,
        ChangeCloth,
        MoneyChange,
        PetLevExpChange,
        PetSpChange,
        PetHead,
        OrderMissionFlagChange,
        MainMissionFlagChange,
        ChangeTheme,
        NormalTaskFlagChange,
        DailyTaskFlagChange,
        TalentFlagChange,
        VipCardChange,
        TrainerChange,
    }

    namespace UI_Module{
        public enum Enum_CurrencyType
        {
            A = 0,
            B = 1,
            None
        }

        /// <summary>
        /// The members are listed out of numeric order but carry explicit values, so the values
        /// stay Item 0, GOLD 1, DIAMOND 2, VOUCHER 3, SP 4 and SCORE 5 whatever order they appear
        /// in.
        /// </summary>
        public enum Enum_CurrencyItemType
        {
            Item = 0,
            SP = 4,
            VOUCHER = 3,
            GOLD = 1,
            DIAMOND = 2,
            SCORE = 5,
        }
    }
}
