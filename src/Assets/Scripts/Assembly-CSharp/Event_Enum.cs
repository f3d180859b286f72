/*
 * Declares one flat enum of event identifiers and nothing else, grouped by feature only through
 * comments. No member has an explicit value, so values start at 0 and rise by one in declaration
 * order. Inserting, removing or reordering a member renumbers every member after it; adding a
 * member just before the closing brace leaves every existing value unchanged. Each member's name
 * is also its ToString text and is matched case-sensitively by Enum.Parse unless ignoreCase is
 * passed, so renaming a member changes that string too.
 */
using UnityEngine;

public enum Event_Enum
{
    /// <summary>
    /// First member, so its value is 0. That also makes it default(Event_Enum): a field of this
    /// type that is never assigned reads as this member rather than as "no event".
    /// </summary>
    LoadHomeSceneLevUpOn8,
    //-----------
    UI_Lottery_StateII_query,// 夺宝抽奖Popup提示（大奖）
    /// <summary>
    /// A separate member from GetReward_Fly much further down, with its own value. A switch case or
    /// lookup keyed on one of the two never matches the other.
    /// </summary>
    GetReward_Fly_Started,
    EnterChat_TypeWrite, // 进入聊天界面后，输入框冒泡

    //UI聊天界面
    UI_Chat_EnterRoom_back,
    UI_Chat_LeaveRoom_back,
    UI_MessageChat_GET_back,
    UI_Chat_Notice_back,
    UI_Chat_HiddenChannelBtn,

    /// <summary>
    /// Value 9, distinct from UI_Chat_EnterRoom_back at 4. The two names look alike, but code
    /// comparing against one does not react to the other.
    /// </summary>
    Chat_Room_Entered,
    MyChatMsg,
    Chat_QA_Dance,
    Chat_QA_Result_Dance,

    /// <summary>
    /// Value 13. Home_ThemeChange and HomeTheme_UseThemeRsp further down are unrelated members with
    /// their own values; nothing in the enum links them to this one.
    /// </summary>
    Theme_Updated,

    // 隐藏显示版本号
    HiddenVerNumber,
    // 隐藏技能在带有窗口ui在最顶层时
    Stop_UI_SkeyEffect_WhileWindowUI_Opened,

    //---舞蹈 特效前摇

    ComeEffect,  //效果开始播
    /// <summary>
    /// ComeEffect is 16, this member 17 and LeaveEffect 18. They stay adjacent only while nothing
    /// is inserted between them, so any code that relies on their order or spacing depends on
    /// keeping this sequence.
    /// </summary>
    ComeEffect_End,  //效果起作用
    LeaveEffect,   //效果结束了吗？

    /// <summary>
    /// Value 19. The name is lower-case, and enum names are case-sensitive, so a name-based parse
    /// must spell it exactly "version_event".
    /// </summary>
    version_event,//清除并下载版本资源
    Change_DayNight,
    Change_Weather,

    Stage_Init,
    NetConnect,
    LevelLoaded,
    /// <summary>
    /// Value 25, after Stage_Init 22, NetConnect 23 and LevelLoaded 24. Like version_event, its
    /// lower-case start matters to any case-sensitive lookup by name.
    /// </summary>
    getHttp,
    ClickCurrency, //左上角货币
    ClickTrainerPower,//点击捣蛋值
    /// <summary>
    /// Value 28, one above ClickTrainerPower at 27. They are two independent members even though
    /// their trailing comments match.
    /// </summary>
    ClickTrainerPowerRsp,//点击捣蛋值
    //宠物相关

    Leave_UpdatePet,//离开后更新该狗数据

    //--------------
    // 新数据结构
    Game_ProcessDiffPlayer,
    /// <summary>
    /// Game_ProcessDiffPlayer is 30, this member 31 and Game_ReceiveServerTime 32. A new member
    /// inserted here shifts all three after the insertion point.
    /// </summary>
    Game_StartHeartBeat,
    Game_ReceiveServerTime,
    //--------------
    // 竞技场
    HideArenaReward,
    ShowOrHideArenaPanel,
    MatchOk,
    Match_ResetInitState,
    /// <summary>
    /// Twelve consecutive Arena_*_rsp members follow, from Arena_Match_Start_rsp at 37 to
    /// Arena_Finish_rsp at 48, right after Match_ResetInitState at 36.
    /// </summary>
    Arena_Match_Start_rsp,
    Arena_Query_Info_rsp,
    Arena_Fetch_Cup_Chest_rsp,
    Arena_Leave_Match_rsp,
    Arena_GuideStart_rsp,
    Arena_GuideResult_rsp,
    Arena_Robot_Start_rsp,
    Arena_Robot_Finish_rsp,
    Arena_Start_rsp,
    Arena_Prepare_rsp,
    Arena_Perform_rsp,
    Arena_Finish_rsp,


    /// <summary>
    /// Value 49, directly after Arena_Finish_rsp at 48. The two blank lines above add nothing to
    /// the numbering.
    /// </summary>
    Mission_Fetch_Rewards_rsp,
    UpdateTaskPanel,

    Mission_GetQueryList,
    Mission_InitMissionUI,
    
    // 农场主界面
    Home_TryPlayAudioZhong,
    Home_ShowOrHideYardSpace,
    Home_HomeDataReady,
    /// <summary>
    /// Home_TryPlayAudioZhong is 53, Home_ShowOrHideYardSpace 54, Home_HomeDataReady 55 and this
    /// member 56.
    /// </summary>
    Home_SwitchCamera, // 切换主界面使用客人的摄像机  ChallengePVP  PetInfo 用

    Home_RefreshPlayerInfo,
    Home_SpFlagChange,
    Home_RedDotChange,
    Home_AnimalClick,
    Home_PlayClickPetAnimalEffect,
    Home_PlayTouchScreenEffect,
    Home_ShowOrHideClickFloorEffect,
    Home_ClickRefuseAction,
    Home_SceneOrNpcRefreshRsp,
    Home_YardPetCreated,

    Home_PlayAudio,
    /// <summary>
    /// Home_PlayAudio directly above and Pet_PlayAudio further down are separate members. Handlers
    /// for one are not triggered by raising the other.
    /// </summary>
    Home_ThemeChange,

    // 用于主UI退出动画临时使用
    UIHome_ShowOrHideMask,
    UIHome_ShowOrHideUIHomeDelay,
    UIHome_StartCollectGuider,
    UIHome_SendStoreBtnCmd,// GotoMissionHomeSecondLev - PlayMakerFSM 用

    ClickOneAction,
    ActionUplevel,
    ShowActionUplevelPanel,
    HideActionDetial,
    UpdateActionPanel,

    PetDance,

    ClickButtonItem,

    UpdateActionByIndex,
    slideUpDown,

    Motion_Query_Rsp,
    Motion_Upgrade_Rsp,
    Motion_Viewed_Rsp,
    Action_ClickCheckBtn,
    Action_ShowOpenOrLockTips,

    Pet_Buy_rsp,

    SwapeActionPetModel,
    ShowOrHideActionPanel, // 用于控制动作系统界面隐藏或者显示
    Action_UpdateActionState, //用于刷新Action左下角状态图标




    /************************
     *               
     *            舞蹈相关 
     * 
     * *********************/

    // 舞蹈相关

    CreatePetOver,
    UpdateCardStateToUI,

    //---------
    //3D相关
    InitBattleCamera,
    BattleReadyStartOver,
    /// <summary>
    /// Lower-case name, and a distinct member from battle-related names such as BattleOver and
    /// BattleReadyStartOver. Name-based parsing needs the exact casing.
    /// </summary>
    battling,
    GetPlayerAndEnemyDatas,
    InitBattleDogModels,
    DestroyAllCardEffect,

    //----------
    //bottom相关
    NeedInitCanReleaseCard,
    InitCanReleaseCardToUI,
    ResetCanReleaseCards,
    StartOneRound,
    DragToField,
    DragCardToCanReleaseArea,
    /// <summary>
    /// A single member covers both showing and hiding. Compare this with Battle_HideGroupTips and
    /// Battle_ShowGroupTips further down, which use two separate members for the two directions.
    /// </summary>
    ShowOrHideBottom,
    HideOrShowAllCards,

    //-----------
    //舞蹈结束计算分数
    BattleOver,
    StartPlayActionGroup,
    SetDogPos,
    ResetDogRotation,
    ShowActionScoreToUI,
    ShowCardScaleEffect,
    ShowCardTypeEffect,
    ShowCardTypeEffectToUI,
    ShowPlayEffectToUI,
    DestroyCardEffectFromUI,
    JumpScoreBySecond,
    JumpEquipScoreByRoundEnd,
    ShowJumpScoreToUI,
    ShowGoldCup,
    //---
    //结算
    StartInitSingleUI, //用于结算优化
    ResetCanClickState, //用于关闭canclick
    //-----------
    //舞蹈提示关闭
    PauseBattle,
    ShowDogEffect,
    LineMoveIsPause,

    //------------

    HideUIBattle,

    PetForResultIdle,
    ResetScore,
    //-----------
    // 新数据结构服务舞蹈系统
    Battle_ChangeGuider,
    /// <summary>
    /// This member and the next form a pair of separate values. Raising one does not imply the
    /// other, so code expecting a toggle must use both.
    /// </summary>
    Battle_HideGroupTips,
    Battle_ShowGroupTips,
    Battle_UpdateCanDragCards,
    Battle_UpdateRoundUI,
    Battle_ResetScoreFromServer,
    Battle_ClickSkipStory1,
    Battle_ResetFunIconState,
    Battle_PlaySpecialEffect,
    Battle_ResetDogDatas,
    Battle_ResetCardUI,
    Battle_ShowExtraScore,
    Battle_SetBottomCardUnDrag,
    Battle_ShowOrHideGuideTip,
    Battle_FlyTianShiEffect,
    Battle_UpdateGraphical,

    Battle_SetEffectToBottomUI,
    Battle_InitPool,


    /// <summary>
    /// Stands outside both the Battle_ prefix group above and the window group below. Searching by
    /// the Battle_ prefix does not find it.
    /// </summary>
    BackFromBattle,

    //窗口
    ShowCalculate,

    BattleResult_ShowScoreList,
    BattleResult_HideScoreList,

    ResultPetDanceByTime,


    /************************
     *               
     *            舞蹈结束 
     * 
     * *********************/

    //跳转到剧情
    SelectStageDiffcult,
    JumpToStage,
    EnterToStage,
    ClickOneStagePoint,
    ShowBattleReadyTargetTips,
    InitStagePoint,

    // 新剧情消息
    Stage_Query_Rsp,
    Stage_Pass_Rsp,
    Stage_Fight_Rsp,
    Stage_BuyVit_Rsp,

    stageSelectHideCenter,
    ShowRecover,
    SelectToStart,

    Stage_EasyPassRsp,
    Stage_UpdatePoint,

    StageSelect_UpdateSwape,//切换地图状态

    Stage_ShowOrHideMap, // 用于get reward和剧情之间的UI切换
    Stage_ShoeOrHideTip, // 用于get reward和剧情之间的UI切换
    // Atlas相关
    Stage_UpdateAtlasState,
    Login_PlayComicFinish,

    //---------------------


    Raise_StartLookBowl,

    /// <summary>
    /// The Raise_ members here are separate from the later DoRaise_ group. For example,
    /// Raise_ShowOrHideRaise and DoRaise_ShowOrHideRaise have different values and are not
    /// interchangeable.
    /// </summary>
    Raise_QueryRsp,
    Raise_OnRaiseAddAttr,
    Raise_ChangeValue,
    Raise_ValueCheckNotice,
    Raise_ShowOrHideRaise,
    Raise_OpenOrCloseValueChangeNotice,
    Raise_AddUseValue,
    Raise_StartShowPlayEffect,


    //---------------
    // 训练小狗
    RaisePet_InitTrain, // 用于将界面数据传递给小狗
    RaisePet_ShowOrHide, // 用于隐藏或显示数宠物数据
    RaisePet_PetRunToRaiseReached, // 用于判断小狗是否到达给出信号训练

    // 新消息训练
    PetTrain_ReachPetMission,
    PetTrain_FinishPetMission,
    PetTrain_PetReached, // 小狗到达终点
    PetTrain_TaskRsp,
    PetTrain_AwardRsp,
    PetTrain_Awarded,

    //----------------
    // 捡垃圾
    SceneInteraction_Notice,
    SceneInteraction_FetchRsp,
    SceneInteraction_AnimalDead,
    SceneInteraction_PlayCollectEffect,
    SceneInteraction_SpPickRsp, //先遭遇shop返回值，没拾取到，再回应UIstore的

    //---------------
    //宠物相关
    PetAddExp_AddExp,
    Pet_MarkToLastPos,
    Pet_WantLeaveSick,
    Pet_LeaveSick,
    Pet_LeavedSick,
    Pet_SetLookAtPos,
    Pet_SetLookType,
    Pet_ClickHomeUI,
    Pet_PlayAudio,
    Pet_PlayAnimalAudio,
    Pet_PlayStopGestureEffect,
    Pet_PlayEffect,
    Pet_ClickMove,
    Pet_StopPetMove,
    Pet_SwitchPet, // 舞蹈系统专用

    Pet_FsmPetClick,
    Pet_RefreshYardPetCloth,
    Pet_ShowOrHideCloth,
    Pet_ActBorn,
    Pet_BornEnd,

    /// <summary>
    /// Sits apart from the Pet_ run above it, after a blank line. The gap only affects readability,
    /// not its value, which is one more than Pet_BornEnd.
    /// </summary>
    Pet_ShowOrHideYardPet,
    // YardCloth
    YardCloth_RenameRsp,
    YardCloth_Enter,
    YardCloth_Refresh,
    YardCloth_ShowOrHidePetAndClothForTalentEgg,
    YardCloth_SelectOnePet,
    YardCloth_SelectOne,
    YardCloth_SelectOneWearCloth,
    YardCloth_ShowDetail,
    YardCloth_ShowAboutOrProperty,
    YardCloth_HideYardCloth,

    //个人信息
    PlayerInfo_ShowModify,
    PlayerInfo_ModifyOK,
    PlayerInfo_ShowChangeHead,
    PlayerInfo_ChangeHeadOK,
    PlayerInfo_ClickHeadItem,
    PlayerInfo_PlayerRenameOK,

    //引导相关
    GameGuider_CheckUIGameGuider,
    GameGuider_OnReplacementOnClick,
    GameGuider_Inited,
    GameGuider_ChangeDir,
    GameGuider_HideDir,
    GameGuider_PetTrainArrowJudge,
    GameGuider_OpenCloseStagePoint,
    GameGuider_StopGuider,
    GameGuider_RemoveOtherUI, //移除其他任何UI，礼包点击时触发

    //Story1:3D
    Story1_Start,
    Story1_UIOK,
    Story1_End,
    Story1_DanceResOK,
    Story1_DanceStart,
    Story1_DanceEnd,


    //Story2:UI
    Story2_Start,
    UIStory2_ShowUI,
    UIStory2_SelectOne,
    Story2_Skip,


    // 商店---------------

    UIShop_ChangeClothItemSelectState,
    ClickShopBoxItem,
    ClickClothItem,
    ClickShopRaiseItem,

    // 新消息处理
    Shop_Query_rsp,
    Shop_Buy_rsp,

    /// <summary>
    /// The space before the comma is ordinary whitespace and has no effect on the member or its
    /// value.
    /// </summary>
    ShopClickBuyBtn ,
    ShowShopCardDetial,
    ShopRewardBack,
    ShopBoxDetialBack,
    ShopBackHome,
    SwapeReadyDog,
    ChangeDancePetCloth,
    Shop_ShowPropDetial,

    // 合成衣服片碎
    Shop_UpdateClothPiece,
    Shop_UpdateClothPet,
    //-------------

    GetReward_Over,         //消息入口退出通知
    GetReward_LeaveEnterModel,
    GetReward_UpdateCountTime,

    GetReward_Fly, //显示获取奖励（cookie/soul/vit）的飞动效果


    /************************
     *               
     *               系统 舞蹈
     * 
     * *********************/

    Dance_StopTrain,

    //--------------

    TrainDance_CheckBtn,
    TrainDance_PlayOverOne,
    TrainDance_CheckReward,

    // -- 请求服务器部分
    TrainDance_StartDanceRSP,		        // 1. 请求开始训练
    /// <summary>
    /// Trailing numbers in these comments describe a sequence in the comments only. The enum values
    /// of the TrainDance_ members are set purely by their position in the file.
    /// </summary>
    TrainDance_CanNotStart,                 // 2. 不可以开始

    //--

    TrainDance_BackToCommon,                // 训练结束
    TrainDance_TrainRewardRSP,		        // 3. 训练奖励消息

    //--
    TrainDance_CheckRSP,

    //--
    TrainDance_StartQuestionRSP,
    TrainDance_AnswerRSP,

    //--------------
    TrainDance_PopularityNoticeRSP,
    TrainDance_QuesTimeOverRsp,

    //--------------
    Social_AddAward,
    Social_ClearReward,
    Social_LeavaThisModel,
    Social_ShowOrHideTips,      // 用于决定是否显示描述
    Social_ToDanceModelByType,  // 跳转舞蹈系统
    Social_ShowDescTip,         // 用于显示Centre区域的描述
    Social_ShowOrHideCenter,

    //--------------
    Dance_CalculateActionScore,
    Dance_CalculateJumpScore,
    Dance_CalculateEquipScore,
    Dance_UpdateTargetScrollData,
    Dance_RemoveOne,
    Dance_ResetPosMove,

    Dance_UpdateTargetScrollToUI,
    Dance_TrainPet,
    Dance_TotalStartTrain,


    // 组队事件-------------

    Team_SelectMapOK,
    Team_ClickStartDance,

    //舞蹈训练组队Result人数变化消息
    Team_ResultRSP,

    //舞蹈训练组队发给服务器
    Team_SelectOneMap,//修改地图
    Team_LeaveTeam,//离开组队
    Team_OneLeaveTeamRSP,//自己离开
    Team_AddInRSP,
    Team_AddOneUpdate,
    Team_KickOut,
    Team_ChangeMap, // 修改
    Team_CreateTeamOk_rsp, //创建队伍成功
    Team_TotalStartDanceNoticeRSP, //别人开始
    Team_leaveRSP, //别人离开
    Team_CleanTeamProgressRSP,//重置成团人数

    Team_ShowQueryStartRSP,

    Team_ChangeTeamSyncRSP,
    Team_GetChallengeCountRsp,

    TeamDance_ChangeInTeamState,
    TeamDance_RecruitPerson,
    TeamDance_EnterTeamByLink, // 如果在组队Dance界面则发送消息直接进入
    TeamDance_Leave,

    SelectMap_createTeam,

    SelectMap_Join,

    //--------------
    // 舞蹈公共
    CommonDance_ShowOrHideScene,

    //------------
    //PerName
    //重建小狗name
    PetName_ResetPetNameState,
    PetName_ResetHeader,

    //组队红包
    RedPacket_CheckPacket,

    // 变身
    ChangeSet_ClickChange,
    
    ChangeSet_ChangePet,
    ChangeSet_ActivePet,

    /// <summary>
    /// Declared among the ChangeSet_ members, so it takes the value between ChangeSet_ActivePet and
    /// ChangeSet_UpdateChangeBtn despite its different prefix.
    /// </summary>
    Fight_Ready_Query_rsp,// 开启
    ChangeSet_UpdateChangeBtn,

    //
    MainMission_ShowOrHide,

    MainMission_QueryRsp,
    MainMission_AwardRsp,
    MainMission_DataReady,
    OrderMission_QueryBack,
    OrderMission_CloseUI,
    OrderMission_ShowOrHide,
    OrderMission_SelectOne,
    OrderMission_SendBack,
    OrderMission_DeleteBack,
    OrderMission_CleanCDBack,
    OrderMission_RefreshOneHead,
    OrderMission_BackpackRsp,
    OrderMission_BuyCapacityRsp,
    OrderMission_GiveUpItemRsp,

    WalkPet_RefreshPetSp,

    WalkPet_LBSGetLocationRsp,
    WalkPet_LBSCloseWalkPet,
    WalkPet_LBSFollowFriend,
    WalkPet_LBSSearchNearBy,
    WalkPet_LBSSearchTreaure,
    WalkPet_LBSSearchTreaureTeam,
    WalkPet_WalkEventBeginNotice,
    WalkPet_WalkStopNotice,
    WalkPet_WalkEventEndNotice,
    WalkPet_Start,
    WalkPet_FinishInter,

    UIWalkPet_WalkRewardNotice,
    UIWalkPet_ShowOrHideName,
    UIWalkPet_ShowTalk,
    UIWalkPet_ShowTip,
    UIWalkPet_ShowReadyRewards,

    // home theme
        HomeTheme_Exit,
        /// <summary>
        /// The deeper indentation of the two HomeTheme_ members changes nothing; they are numbered
        /// exactly like their neighbours.
        /// </summary>
        HomeTheme_UseThemeRsp,


        //------------
    PetInfo_SubModuleOK,
    PetInfo_UpdateTrainPetDataCurPetOK,
    PetInfo_ExitPetInfo,
    PetInfo_HidePetInfo,
    PetInfo_ClickTrain,
    PetInfo_ClickActionUp,
    PetInfo_SwitchPetFinish,
    PetInfo_PetInfoDataReady,
    PetInfo_CurPetBuyFinish,
    PetInfo_ShowOrHidePetsInfo,
    PetInfo_ChangeEquip,
    PetInfo_ChangeEquipFinish,
    PetInfo_EquipRsp,
    PetInfo_ChangeStateFinish,
    PetInfo_BuyOnePetFinish,
    PetInfo_QueryPetsRsp,
    PetInfo_CurPetRenameFinish,
    PetInfo_SelectOnePet,
    PetInfo_ActivePetRsp,
    PetInfo_MotionUpgrade,
    PetInfo_TitleChange,
    PetInfo_HideModelByType,
    PetInfo_ClickMask,
    
    CollectGuider_ReachedTar,
    CollectGuider_DoNext,

    GetTip_Enter,
    HelpItem_Enter,
    HelpDescribe_Move,
    HelpDescribe_MoveOver,
    PassFriend_GetFriend,


    //------------
    GetPet_HomeShowEnd,
    GetPet_FsmReady,
    GetPet_PlayHomeShow,
    GetPet_ShowDialog,


    // Talent
    Talent_SelectOneTalentNode,
    Talent_HideItemSelect,
    Talent_RefreshTalentNode,
    Talent_ShowItemDetail,
    Talent_QueryPackRsp,
    Talent_BreakTalentRsp,
    Talent_RefreshPack,
    Talent_UseOneTalentItemRsp,
    Talent_BuyEggRsp,
    Talent_UpdateTipFlag,

    //---------
    UpradeCloth_UpgradeEquipSlotRsp,
    UpgradeCloth_QueryEquipPieceRsp,
    UpgradeCloth_RefreshEquipPiece,
    UpgradeCloth_UpgradeClothRsp,

    Potion_InitUIData,
    Potion_ClickPotion,
    Potion_UsePotionRsp,
    Potion_QueryRsp,
    Potion_UpdateTrainPetData, 

    VisitFriend_FriendMy2FindMeRest,
    VisitFriend_AfterJudgeSick,
    VisitFriend_RefreshPet,
    VisitFriend_PetCreated,
    UIVisitFriend_ShowOrHideMainUI,
    UIVisitFriend_HitOneTime,
    UIVisitFriend_RefreshHomeData,
    UIVisitFriend_RefreshCounter,
    UIVisitFriend_FirstRefreshHomeUI,
    UIVisitFriend_RefreshLoveData,
    UIVisitFriend_RefreshFriendInfo,
    UIVisitFriend_RefreshLoveUI,
    UIVisitFriend_FriendInfoDiff,


    // 称号
    Title_QueryRsp,
    Title_InitTitleData,
    Title_UnlockTitle,
    Title_UpdateTitle,

    // 剧情大狗宠物蛋
    Egg_GetResList,     // 获取蛋的资源列表
    Egg_HideEgg,        // 隐藏剧情里蛋
    Egg_NotEnough,      // 剧情更换宠物间提示购买金币

    // 充值信息
    Recharge_BuyGoldRsp,
    Recharge_BuyGoldQueryRsp,
    Recharge_BuyGoldQueryDataOK,
    Recharge_SwitchChargeTab,

 

    Friend_BeforeChangeSceneToVisitFriend,

    UIFriend_RefreshFriendList,
    UIFriend_FriendListRsp,

    UIFindFriend_FindRsp,
    UIFindFriend_FindBack,
    UIFindFriend_UpdateFindItemInfo,

    UIFriendInfo_FollowBack,
    UIFriendInfo_UnfollowBack,
    UIFriendInfo_QueryInfoRsp,

    //打工笔记
    UIWorkNote_QueryRsp,
    UIWorkNote_QueryBack,

    UIFriendHit_HitRsp,

    //工作
    UIWork_WorkRefreshRsp,
    UIWork_WorkRefreshOK,

    UIWork_FetchRsp,
    UIWork_RobRsp,

    //邮件
    Email_EmailQueryRsp,
    Email_EmailDataReady,
    Email_SetReadRsp,
    Email_SetReadRefreshList,

    // 通用购买界面 
    CommonBuy_GetBuySpLimit,//限时特卖商品数据已准备好

    /// <summary>
    /// Twenty ChallengePVP_ members run consecutively from here through ChallengePVP_Over.
    /// Inserting one inside the run renumbers the rest of the run and everything after it.
    /// </summary>
    ChallengePVP_Pass,              //PVP界面开始推进
    ChallengePVP_FlyCard,           //PVP飞卡片
    ChallengePVP_FlyOneCard,        //PVP一个卡片飞卡片
    ChallengePVP_FlyEnd,            //PVP飞卡结束
    ChallengePVP_ShowRemove,        //PVP移除选择界面
    ChallengePVP_ClickRemoveBtn,    //PVP按下移除按钮
    ChallengePVP_RemoveCardUI,      //PVP卡片消失UI方法
    ChallengePVP_RemoveAllGroupCards,   //PVP一组卡片排出动画
    ChallengePVP_StartPlayGroupActions,    //PVP开始PlayGroup动作
    ChallengePVP_UpdateRemoveNum,   //更新移除次数
    ChallengePVP_RandomFlyCard,     //随机卡片选择
    ChallengePVP_UpdataCanReleaseCardList,  //更新当前可释放列表
    ChallengePVP_GetQueryRsp, //查询rsp
    ChallengePVP_ToStartRsp,    //开始挑战返回
    ChallengePVP_ToFinishRsp,   //完成挑战返回
    ChallengePVP_ToGetRewardRsp,   //玩家成功返回
    ChallengePVP_LineMoveForSingle, //当前个数全部完成
    ChallengePVP_ToGetFlyItem,     //玩家成功后飞道具
    ChallengePVP_ToCreateFlyItem,   //玩家成功后飞道具,此时从特效节点飞出
    ChallengePVP_Over,              //玩家成功后飞道具,此时从特效节点飞出

    // 用于动画控制摩摩feed 单独使用
    UIFriendSub_ShowOrHideFriendSub,
    UIFriendSub_MoMoEnd,
    UIFriendSub_DoMoMo,

    // 私聊
    PrivateChat_NewChatNotice,  // 跳出提示新消息action，询问是否打开聊天
    PrivateChat_ClickLinkForceClose,
    PrivateChat_RefreshNewFlag,

    PrivateChatDetail_GetNewChats,
    PrivateChatDetail_HideChatDetail,


    //排行榜
    LeaderBoard_Query_rspn,
    LeaderBoard_ClickRankToggle,

    //场景动画触发器
    SceneTrigger_Clicked,       //点击动画触发
    SceneTrigger_Ready,         //动画触发器准备好了
    SceneTrigger_ResetPetLook,  //动画结束时，宠物看向设置
    SceneTrigger_SetCamera,     //动画结束时，摄像机设定
    SceneTrigger_ToEnd,         //动画开始后到终止的操作
    SceneTrigger_AfterCollect,  //动画触发后棒子捡垃圾的操作
    SceneTrigger_ShowOrHideMenu, //显示或隐藏吹泡泡按钮
    SceneTrigger_UpdateGarbageState,//更新垃圾状态

    // UI操作保留霜烤箱Raise用
    DoRaise_SelectOneItem,
    DoRaise_ChangeCleanState,
    /// <summary>
    /// Separate from Raise_ShowOrHideRaise earlier in the enum, with its own value. Handlers
    /// registered for one do not see the other.
    /// </summary>
    DoRaise_ShowOrHideRaise,
    DoRaise_UseRaiseItem,
    DoRaise_UseRaiseRsp,
    DoRaise_ToPlayRaiseAnim,
    DoRaise_RaiseAnimFinish,
    DoRaise_RaiseFinish,
    DoRaise_CurRaiseReady,
    DoRaise_BuyRsp,

    // 限时任务
    DailyTask_GoTo,
    DailyTask_InitDailyTaskUI,
    DailyTask_GetActiveReward,

    // 过关奖励
    PassStageReward_ClickReward,
    PassStageReward_fetchRsp,

    Stage_UpdatePetTitle, // 更新过关后剧情标题

    LevUp_PetReady,
    LevUp_ShowOrHideOtherUIWhenLevUp,
    
    // 签到
    SignIn_ClickSignIn,
    SignIn_SignInRSP,

    // 组队邀请
    TeamInvite_SendInvite,
    TeamInvite_SelectOneFriend,
    TeamInvite_GetFriendRsp,
    TeamInvite_UpdateFriendState,

    // 自由模式
    AutoFeed_QueryRsp,
    AutoFeed_QueryOK,

    // 剧情对话
    StageDialog_Over,
    StageDialog_DialogMark_Rsp,

    // 图谱
    StageAtlas_ClickItem,
    StageAtlas_GetAtlasQueryRsp,
    StageAtlas_GetResRsp,
    StageAtlas_UpdateNewGetAtlasState,

    // Combo
    Combo_AddNumByType,
    Combo_AddComboNum,
    Combo_ChangeCamera,
    Combo_ToNext,
    Combo_ShowGuide,
    Combo_ClickGuide,
    Combo_ToStart,

    ComboUI_ChangeEvaluateNum,
    ComboUI_ChangePetScore,
    ComboUI_ShowComboEffect,
    ComboUI_UpdateTime,
    ComboUI_FlyUI,
    ComboUI_ShowGuideTip,

    // 捣蛋排行榜
    TrainerRank_QueueRsp,
    TrainerRank_BoxRewardRsp,
    TrainerRank_UpdateRankData,

    // 捣蛋
    Trainer_UpdateCdTime,
    Trainer_Close,
    Trainer_CheckRsp,
    Trainer_StartRsp,
    Trainer_FinishRsp,
    Trainer_Change,

    Trainer_ClickStart,
    Trainer_LeaveTrainer,

    /// <summary>
    /// Declared between the Trainer_ and Camera_ groups, so its value falls between
    /// Trainer_LeaveTrainer and Camera_RotateCamera.
    /// </summary>
    BattleCameraCtr,

    Camera_RotateCamera,
    Camera_SetCameraByArgs,

    // 家装 
    Room_QueryRsp,
    Room_QueryRspFriend,
    Room_UpdateMyPetPos,
    Room_QueryMyPetPos,
    Room_PutOnRsp,
    Room_TakeOffRsp,
    Room_RefreshCtrListAfterChange,
    Room_BuyFurn,
    Room_SetFurnUniqID,
    Room_QueryDataOK,
    Room_AdjustCamera2SeeDecoration,
    Room_AdjustCamera2Pos,
    Room_EnterOrExitMakingCamera,
    Room_SimClickFacility,
    Room_SetOneFurn,
    Room_SetFurn2Pos,
    Room_CancelSetFurn,
    Room_SetFurn2Package,
    Room_EnterOrExitEditMode,
    Room_Delete3DChest,
    /// <summary>
    /// Carries the UIRoom_ prefix but sits inside the Room_ run, so its value falls between
    /// Room_Delete3DChest and Room_CanClick3D.
    /// </summary>
    UIRoom_RefreshEvaluate,
    Room_CanClick3D,
    Room_ShowOrHidePets,
    Room_BackTmpFurns,

    UIRoom_ShowOrHideUIRoom,
    UIRoomCtr_SelectOneFurnItem,
    UIRoomCtr_EnterDataIsOK,
    UIRoomCtr_SelectOneFurn,
    UIRoomCtr_TmpSetOrBack,
    UIRoomCtr_TmpBackAll,
    UIRoomCtr_TmpYes,
    UIRoomCtr_Exit,
    UIRoomCtr_ShowOrHideWallFloorTip,
    UIRoomCtr_ChangeFacilities,
    UIRoomCtr_CancelFacilities,
    UIRoomCtr_ShowOrHideFurnTip,
    UIRoomCtr_Tip2RefreshPos,
    UIRoomCtr_CleanTmpId,

    // 农场
    Farm_GuiderCamera2Pos,
    Farm_Click3DObj,
    Farm_Click3DDown,
    Farm_QueryRsp,
    Farm_SetOnlyClickFarmGridID,
    Farm_FarmLandDataOK,
    Farm_ShowOrHideSelect,
    Farm_ChangeOneLand,
    Farm_TryShowSpeedUpToNext,

    UIFarmCtr_ShowOrHide,
    UIFarmCtr_ShowAward,
    UIFarmCtr_CancelDrag2ReShowIcon,
    UIFarmCtr_DragCameraHideTip,

    // 作坊
    UICombine_QueryRsp,
    UICombine_QueryDataOK,
    UICombine_SelectOneItem,
    UICombine_ShowOrHideTip,
    UICombine_ShowMaking,
    UICombine_NewCropData,
    UICombine_RefreshCropData,
    UICombine_OutputOne,
    UICombine_Return,
    UICombine_AutoClickCombineItem,

    // 竞答
    Question_ShowRank,
    Question_RankRsp,




    HouseAtlas_ShowByType,
    HouseAtlas_ShowHouseAtlasUI,
    HouseAtlas_UpdateUI,
    HouseAtlas_QueryRsp,

    HouseCate_ShowByType,
    HouseCate_ClickToggleItem,
    HouseCate_ClickCateItem,
    HouseCate_CateRsp,
    HouseCate_UpdateUI,
    HouseCate_UpdateAfterBuyGold,
    HouseCate_ToMake,
    HouseCate_ClickMark,
    HouseCate_MarkRsp,

    HouseDetial_ClickUp,
    HouseDetial_ClickNext,
    HouseDetial_UpLevelRsp,

    /// <summary>
    /// The three LOTTERY_ members are upper-case. Case-sensitive name lookups must use that casing,
    /// and they are unrelated to UI_Lottery_StateII_query near the top.
    /// </summary>
    LOTTERY_QUERY_BACK, // 抽奖查询返回
    LOTTERY_RUN_BACK, // 摇奖返回
    LOTTERY_RESET_BACK, // 重置返回


    //shop 界面的摇一摇抽奖奖励
    EvaluateStar_SelectStar,
    EvaluateStar_ChestFetchRsp,
    FriendsUpdateTeamStatus,
    MR_P_SYNC_HERO_RECRUIT_PERSON_TIME,
    /// <summary>
    /// A separate member from the PetInfo_ run further up. Its value comes after all of them,
    /// because it is declared here near the end.
    /// </summary>
    PetInfo_RefreshInfoPanel,
    TeamInvite_GetFriendList,
    /// <summary>
    /// Last member, so every other member's value is below its own. The trailing comma lets a new
    /// member be appended after it, and appending here is the one change that keeps all existing
    /// values.
    /// </summary>
    TeamInvite_RefreshFriend,
};
