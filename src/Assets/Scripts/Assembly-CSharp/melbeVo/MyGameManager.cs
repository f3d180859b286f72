/*
 * Declares nine value-only enums in the melbeVo namespace, with no logic. All but Battle_Result
 * number their members implicitly from 0.
 */
using System;
using UnityEngine;
using CoreGameLib;

namespace melbeVo
{
    // 大按钮状态
    public enum Enum_ButtonState
    {
        Normal,
        Ready,// 选择
        Ready1, // 开始界面第一个按钮
        Start,
    }

    // 舞蹈战斗状态
    public enum Enum_BattleType
    {
        None,
        Single,
        DoublePVE,
        DoublePVP,
        PVPChallenge,     //挑战赛状态
        Combo,            //combo王
    }

    // 战斗结束，返回状态
    public enum Enum_BackToState
    {
        None,
        Home, // Yard
        Action,
        Stage,
        StageSelect,
        Battle,
        Cloth,
        Match,
        GetTip,
        ChallengePVP,
        Trainer,
        ToFeed,
        ToTrain,   // 返回主界面训练状态, 考虑封装
    }

    // 3D摄像机 状态
    public enum Enum_BattleCameraType
    {
        Left,
        Middle,
        Right,
        LeftQuickly,
        RightQuickly,
        MiddleQuickly,
        RotateCameraMiddle,    //用于Combo动画播放
        RotateCameraLeft,      //用于Combo动画播放
        RotateCameraRight,     //用于Combo动画播放
        ForComboCameraInit,    //修复Combo动画播放后偏移问题
    }

    // 摄像机 大中小
    // 目前新舞蹈场景使用
    public enum Enum_CameraSize
    {
        Big,
        Middle,
        Small,
    }

    // 背景音乐类型
    public enum Enum_BgMusicType
    {
        None,
        PVE,
        PVP,
        PVPChallenge,
        TrainDance,
        TeamDance,
    }

    // 购买类型
    public enum Enum_BuyType
    {
        Card,
        Box,
        Food,
        Water,
        Clean,
        Mood,
        Cloth,
        HomeTitle,
        Vit,
        Cookie,
        ClothEgg,
        Furniture,
        /// <summary>
        /// Null is last, with value 12, so the default value 0 is Card, not Null.
        /// </summary>
        Null,
    }

    public enum Enum_Card
    {
        /// <summary>
        /// Being first, None is 0 and therefore also the default.
        /// </summary>
        None,
        CardA1,
        CardA2,
        CardA3,
        CardA4
    }

    // 战斗结果类型
    public enum Battle_Result
    {
        /// <summary>
        /// Explicit values run from 3 to 8, so default(Battle_Result) is 0, which names no member.
        /// A field that is never assigned is neither None nor S, and Enum.IsDefined returns false
        /// for it.
        /// </summary>
        S = 3,
        A = 4,
        B = 5,
        F = 6,
        Victory = 7,
        None = 8
    }
}
