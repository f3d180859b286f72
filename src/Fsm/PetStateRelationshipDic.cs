/*
 * Holds static lookup tables that tell the pet's state machine which action to issue next, and
 * which sound goes with an action. Animator states are keyed by Animator.StringToHash of the
 * PetEnum.ActState member name. Each key therefore equals the hash Unity gives for an Animator
 * state with exactly that name, so renaming an enum member or the matching Animator state quietly
 * breaks the lookup. StateDicToJump gives the action that moves a state toward Jump. The two
 * StateDicToMove tables give the action that moves a state back toward standing or moving.
 * Act2AudioID is keyed by action, not by state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All tables are built once, when the type is first used. Because they use collection
/// initializers, a repeated key makes Add throw and the type initializer fail, so each state may
/// appear only once per table. The two return tables share most entries but differ for lying poses.
/// The Full table sends the LeftLie, RightLie and Lay states, with their child, hit and transition
/// states, through LeftLie2Lie, RightLie2Lie or Lay2LeftLie. The NonFull table lists Lie2Lay and
/// Lay2Lie instead and sends the Lay states through Lay2Lie. Read entry by entry, Lie gives
/// Lie2Sit, Lie2Sit gives Sit2Stand, and Sit2Stand gives Move.
/// </summary>
public class PetAIState {
    /// <summary>
    /// Maps an action to the sound for it. Several actions can share one sound: TurnLeft and
    /// TurnRight both give Turn. Only ten actions have entries, so others such as Move or Sit2Stand
    /// have no sound here. The indexer throws KeyNotFoundException for them, while TryGetValue
    /// returns false. StateDicToJump has just four states (MoveTree, Pounce, Pounce2Stand and
    /// Stand2Pounce), so the same miss handling applies to every other state. All these
    /// dictionaries are public, static and mutable, so an entry added or replaced at run time is
    /// seen by all code that reads them.
    /// </summary>
    public static Dictionary<PetEnum.ActID, PetEnum.AudioID> Act2AudioID = new Dictionary<PetEnum.ActID, PetEnum.AudioID>()
    {
        {PetEnum.ActID.Collect,PetEnum.AudioID.Collect},///收集
        {PetEnum.ActID.Stand2StandChild2,PetEnum.AudioID.StandChild2},///无抚摸
        {PetEnum.ActID.Stand2StandChild1,PetEnum.AudioID.StandChild1},///有抚摸
        {PetEnum.ActID.Stand2StandChild3,PetEnum.AudioID.StandChild3},///有抚摸+打扰
        {PetEnum.ActID.Stand2StandChild4,PetEnum.AudioID.StandChild4},///无抚摸+抖动
        {PetEnum.ActID.Stand2StandChild5,PetEnum.AudioID.StandChild5},///无抚摸出汗
        {PetEnum.ActID.Stand2StandChild6,PetEnum.AudioID.StandChild6},///正常
        {PetEnum.ActID.Stand2StandRefuse,PetEnum.AudioID.Refuse},
        {PetEnum.ActID.TurnLeft,PetEnum.AudioID.Turn},
        {PetEnum.ActID.TurnRight,PetEnum.AudioID.Turn},
    }; ///状态转移后对应的音效编号，通过PetAction查音效             

/// <summary>
/// 状态转换到Jump的跳转表
/// </summary>
    public static Dictionary<int, PetEnum.ActID> StateDicToJump = new Dictionary<int, PetEnum.ActID>()
    {
		{Animator.StringToHash(PetEnum.ActState.MoveTree.ToString()), PetEnum.ActID.Stand2Pounce},///通行
		{Animator.StringToHash(PetEnum.ActState.Pounce.ToString()), PetEnum.ActID.Jump},///跳转，跳转中
		{Animator.StringToHash(PetEnum.ActState.Pounce2Stand.ToString()), PetEnum.ActID.Stand2Pounce},///跳转回来，跳转
		{Animator.StringToHash(PetEnum.ActState.Stand2Pounce.ToString()), PetEnum.ActID.Jump},///正常
    };

/// <summary>
/// 全状态返回动作的对应表
/// </summary>
    public static Dictionary<int, PetEnum.ActID> StateDicToMoveFull = new Dictionary<int, PetEnum.ActID>()
    {
		{Animator.StringToHash(PetEnum.ActState.MoveTree.ToString()), PetEnum.ActID.Move},///通行
		{Animator.StringToHash(PetEnum.ActState.EatDrink.ToString()), PetEnum.ActID.BeforeEatDrink2Stand},///吃喝，吃喝前
		{Animator.StringToHash(PetEnum.ActState.BeforeEatDrink.ToString()), PetEnum.ActID.BeforeEatDrink2Stand},///吃喝前，吃喝前
		{Animator.StringToHash(PetEnum.ActState.Sit.ToString()), PetEnum.ActID.Sit2Stand},///坐立，坐立
		{Animator.StringToHash(PetEnum.ActState.Sit2Lie.ToString()), PetEnum.ActID.Lie2Sit},///趴下，趴下
		
		{Animator.StringToHash(PetEnum.ActState.Stand2Sit.ToString()), PetEnum.ActID.Sit2Stand},///站坐过程1，坐立
		{Animator.StringToHash(PetEnum.ActState.Sit2Stand.ToString()), PetEnum.ActID.Move},///坐立回来，吃喝前、摸
		{Animator.StringToHash(PetEnum.ActState.Lie.ToString()), PetEnum.ActID.Lie2Sit},///趴下，趴立中
		{Animator.StringToHash(PetEnum.ActState.Lie2Sit.ToString()), PetEnum.ActID.Sit2Stand},///趴下回来，坐立
		
		{Animator.StringToHash(PetEnum.ActState.Pounce.ToString()), PetEnum.ActID.Pounce2Stand},///跳转，跳转中
		{Animator.StringToHash(PetEnum.ActState.Pounce2Stand.ToString()), PetEnum.ActID.Move},///跳转回来，跳转
		{Animator.StringToHash(PetEnum.ActState.Stand2Pounce.ToString()), PetEnum.ActID.Pounce2Stand},///正常，跳转
	
    	{Animator.StringToHash(PetEnum.ActState.Dismay.ToString()), PetEnum.ActID.Dismay2Stand},///惊吓，烦躁
    	{Animator.StringToHash(PetEnum.ActState.Dirty.ToString()), PetEnum.ActID.Dirty2Stand},///脏，吃喝前
    	{Animator.StringToHash(PetEnum.ActState.Hungry.ToString()), PetEnum.ActID.Hungry2Stand},///饿，吃喝前
    	{Animator.StringToHash(PetEnum.ActState.Thirsty.ToString()), PetEnum.ActID.Thirsty2Stand},///渴，吃喝前
    	
    	{Animator.StringToHash(PetEnum.ActState.ClickHead.ToString()), PetEnum.ActID.Move},///收集，摸
    	{Animator.StringToHash(PetEnum.ActState.Brushing.ToString()), PetEnum.ActID.Move},///刷牙中，摸
    	{Animator.StringToHash(PetEnum.ActState.Brushend.ToString()), PetEnum.ActID.Move},///刷牙结束，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild1.ToString()), PetEnum.ActID.Move},///有抚摸，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild2.ToString()), PetEnum.ActID.Move},///无抚摸，摸
    	{Animator.StringToHash(PetEnum.ActState.SitChild1.ToString()), PetEnum.ActID.Sit2Stand},///有抚摸，坐立
    	{Animator.StringToHash(PetEnum.ActState.SitChild2.ToString()), PetEnum.ActID.Sit2Stand},///无抚摸，坐立
    	{Animator.StringToHash(PetEnum.ActState.LieChild1.ToString()), PetEnum.ActID.Lie2Sit},///有抚摸，趴下
    	{Animator.StringToHash(PetEnum.ActState.LieChild2.ToString()), PetEnum.ActID.Lie2Sit},///无抚摸，趴下
        {Animator.StringToHash(PetEnum.ActState.Jump.ToString()), PetEnum.ActID.Pounce2Stand},///200步跳转，特殊的跳转
    	{Animator.StringToHash(PetEnum.ActState.TurnLeft.ToString()), PetEnum.ActID.Pounce2Stand},///左转，跳转
    	{Animator.StringToHash(PetEnum.ActState.TurnRight.ToString()), PetEnum.ActID.Pounce2Stand},///右转，跳转
    	
    	{Animator.StringToHash(PetEnum.ActState.HitStand1.ToString()), PetEnum.ActID.Move},///打扰，摸
    	{Animator.StringToHash(PetEnum.ActState.HitStand2.ToString()), PetEnum.ActID.Move},///打扰，摸
    	{Animator.StringToHash(PetEnum.ActState.HitStand3.ToString()), PetEnum.ActID.Move},///打扰，摸
    	{Animator.StringToHash(PetEnum.ActState.HitSit1.ToString()), PetEnum.ActID.Sit2Stand},///打扰，坐立
    	{Animator.StringToHash(PetEnum.ActState.HitSit2.ToString()), PetEnum.ActID.Sit2Stand},///打扰，坐立
    	{Animator.StringToHash(PetEnum.ActState.HitSit3.ToString()), PetEnum.ActID.Sit2Stand},///打扰，坐立
    	{Animator.StringToHash(PetEnum.ActState.HitLie1.ToString()), PetEnum.ActID.Lie2Sit},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.HitLie2.ToString()), PetEnum.ActID.Lie2Sit},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.HitLie3.ToString()), PetEnum.ActID.Lie2Sit},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.LeftLie2Lie.ToString()), PetEnum.ActID.LeftLie2Lie},///左转，侧躺
    	{Animator.StringToHash(PetEnum.ActState.Lie2LeftLie.ToString()), PetEnum.ActID.LeftLie2Lie},///左转回来，趴下
    	{Animator.StringToHash(PetEnum.ActState.LeftLie.ToString()), PetEnum.ActID.LeftLie2Lie},///左转，侧躺中
    	{Animator.StringToHash(PetEnum.ActState.LeftLieChild1.ToString()), PetEnum.ActID.LeftLie2Lie},///抚摸，侧躺
    	{Animator.StringToHash(PetEnum.ActState.HitLeftLie1.ToString()), PetEnum.ActID.LeftLie2Lie},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.HitLeftLie2.ToString()), PetEnum.ActID.LeftLie2Lie},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.HitLeftLie3.ToString()), PetEnum.ActID.LeftLie2Lie},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.LeftLie2Lay.ToString()), PetEnum.ActID.LeftLie2Lie},///左转，躺
    	{Animator.StringToHash(PetEnum.ActState.Lay2LeftLie.ToString()), PetEnum.ActID.LeftLie2Lie},///左转回来，侧躺
    	{Animator.StringToHash(PetEnum.ActState.RightLie2Lie.ToString()), PetEnum.ActID.RightLie2Lie},///右转，侧躺
    	{Animator.StringToHash(PetEnum.ActState.Lie2RightLie.ToString()), PetEnum.ActID.RightLie2Lie},///右转回来，侧躺
    	{Animator.StringToHash(PetEnum.ActState.RightLie.ToString()), PetEnum.ActID.RightLie2Lie},///右转，侧躺
    	{Animator.StringToHash(PetEnum.ActState.RightLieChild1.ToString()), PetEnum.ActID.RightLie2Lie},///抚摸，侧躺
    	{Animator.StringToHash(PetEnum.ActState.HitRightLie1.ToString()), PetEnum.ActID.RightLie2Lie},///打扰，侧躺
    	{Animator.StringToHash(PetEnum.ActState.HitRightLie2.ToString()), PetEnum.ActID.RightLie2Lie},///打扰，侧躺
    	{Animator.StringToHash(PetEnum.ActState.HitRightLie3.ToString()), PetEnum.ActID.RightLie2Lie},///打扰，侧躺
    	{Animator.StringToHash(PetEnum.ActState.RightLie2Lay.ToString()), PetEnum.ActID.RightLie2Lie},///右转，躺
    	{Animator.StringToHash(PetEnum.ActState.Lay2RightLie.ToString()), PetEnum.ActID.RightLie2Lie},///右转回来，侧躺
    	{Animator.StringToHash(PetEnum.ActState.Lay.ToString()), PetEnum.ActID.Lay2LeftLie},///躺，侧左
    	{Animator.StringToHash(PetEnum.ActState.LayChild1.ToString()), PetEnum.ActID.Lay2LeftLie},///抚摸，侧左
    	{Animator.StringToHash(PetEnum.ActState.LayChild2.ToString()), PetEnum.ActID.Lay2LeftLie},///抚摸，侧左
    	{Animator.StringToHash(PetEnum.ActState.HitLay1.ToString()), PetEnum.ActID.Lay2LeftLie},///打扰，躺
    	{Animator.StringToHash(PetEnum.ActState.HitLay2.ToString()), PetEnum.ActID.Lay2LeftLie},///打扰，躺
    	{Animator.StringToHash(PetEnum.ActState.HitLay3.ToString()), PetEnum.ActID.Lay2LeftLie},///打扰，躺
    	{Animator.StringToHash(PetEnum.ActState.Sleep.ToString()), PetEnum.ActID.Sleep2Stand},///睡眠，睡眠
    	{Animator.StringToHash(PetEnum.ActState.Play01.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.Play02.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.Play03.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.Play04.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.BarkOne.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.BarkTwo.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.Collect.ToString()), PetEnum.ActID.Move},///收集，摸
    	{Animator.StringToHash(PetEnum.ActState.HomeShow.ToString()), PetEnum.ActID.Move},///脏，收集
    	{Animator.StringToHash(PetEnum.ActState.Sick .ToString()), PetEnum.ActID.Sick2Stand},///生病，生病
    	{Animator.StringToHash(PetEnum.ActState.StandChild3.ToString()), PetEnum.ActID.StandChild32Stand},///有抚摸+打扰，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild4.ToString()), PetEnum.ActID.StandChild42Stand},///无抚摸+抖动，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild5.ToString()), PetEnum.ActID.StandChild52Stand},///无抚摸出汗，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild6.ToString()), PetEnum.ActID.StandChild62Stand},///正常，摸
    	{Animator.StringToHash(PetEnum.ActState.SitChild3.ToString()), PetEnum.ActID.SitChild32Sit},///正常，坐立
    	{Animator.StringToHash(PetEnum.ActState.SitChild4.ToString()), PetEnum.ActID.SitChild42Sit},///正常，坐立
		{Animator.StringToHash(PetEnum.ActState.StandRefuse.ToString()), PetEnum.ActID.Move},///拒绝，摸
		{Animator.StringToHash(PetEnum.ActState.SitRefuse.ToString()), PetEnum.ActID.Sit2Stand},///拒绝，坐立
		{Animator.StringToHash(PetEnum.ActState.LieRefuse.ToString()), PetEnum.ActID.Lie2Sit},///拒绝，坐立
    };

/// <summary>
/// 非全状态返回动作的对应表
/// </summary>
    public static Dictionary<int, PetEnum.ActID> StateDicToMoveNonFull = new Dictionary<int, PetEnum.ActID>() 
    {
		{Animator.StringToHash(PetEnum.ActState.MoveTree.ToString()), PetEnum.ActID.Move},///通行
		{Animator.StringToHash(PetEnum.ActState.EatDrink.ToString()), PetEnum.ActID.BeforeEatDrink2Stand},///吃喝，吃喝前
		{Animator.StringToHash(PetEnum.ActState.BeforeEatDrink.ToString()), PetEnum.ActID.BeforeEatDrink2Stand},///吃喝前，吃喝前
		{Animator.StringToHash(PetEnum.ActState.Sit.ToString()), PetEnum.ActID.Sit2Stand},///坐立，坐立
		{Animator.StringToHash(PetEnum.ActState.Sit2Lie.ToString()), PetEnum.ActID.Lie2Sit},///趴下，趴下
		
		{Animator.StringToHash(PetEnum.ActState.Stand2Sit.ToString()), PetEnum.ActID.Sit2Stand},///站坐过程1，坐立
		{Animator.StringToHash(PetEnum.ActState.Sit2Stand.ToString()), PetEnum.ActID.Move},///坐立回来，吃喝前、摸
		{Animator.StringToHash(PetEnum.ActState.Lie.ToString()), PetEnum.ActID.Lie2Sit},///趴下，趴立中
		{Animator.StringToHash(PetEnum.ActState.Lie2Sit.ToString()), PetEnum.ActID.Sit2Stand},///趴下回来，坐立
		
		{Animator.StringToHash(PetEnum.ActState.Pounce.ToString()), PetEnum.ActID.Pounce2Stand},///跳转，跳转中
		{Animator.StringToHash(PetEnum.ActState.Pounce2Stand.ToString()), PetEnum.ActID.Move},///跳转回来，跳转
		{Animator.StringToHash(PetEnum.ActState.Stand2Pounce.ToString()), PetEnum.ActID.Pounce2Stand},///正常，跳转
	
    	{Animator.StringToHash(PetEnum.ActState.Dismay.ToString()), PetEnum.ActID.Dismay2Stand},///惊吓，烦躁
    	{Animator.StringToHash(PetEnum.ActState.Dirty.ToString()), PetEnum.ActID.Dirty2Stand},///脏，吃喝前
    	{Animator.StringToHash(PetEnum.ActState.Hungry.ToString()), PetEnum.ActID.Hungry2Stand},///饿，吃喝前
    	{Animator.StringToHash(PetEnum.ActState.Thirsty.ToString()), PetEnum.ActID.Thirsty2Stand},///渴，吃喝前
    	
    	{Animator.StringToHash(PetEnum.ActState.ClickHead.ToString()), PetEnum.ActID.Move},///收集，摸
    	{Animator.StringToHash(PetEnum.ActState.Brushing.ToString()), PetEnum.ActID.Move},///刷牙中，摸
    	{Animator.StringToHash(PetEnum.ActState.Brushend.ToString()), PetEnum.ActID.Move},///刷牙结束，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild1.ToString()), PetEnum.ActID.Move},///有抚摸，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild2.ToString()), PetEnum.ActID.Move},///无抚摸，摸
    	{Animator.StringToHash(PetEnum.ActState.SitChild1.ToString()), PetEnum.ActID.Sit2Stand},///有抚摸，坐立
    	{Animator.StringToHash(PetEnum.ActState.SitChild2.ToString()), PetEnum.ActID.Sit2Stand},///无抚摸，坐立
    	{Animator.StringToHash(PetEnum.ActState.LieChild1.ToString()), PetEnum.ActID.Lie2Sit},///有抚摸，趴下
    	{Animator.StringToHash(PetEnum.ActState.LieChild2.ToString()), PetEnum.ActID.Lie2Sit},///无抚摸，趴下
        {Animator.StringToHash(PetEnum.ActState.Jump.ToString()), PetEnum.ActID.Pounce2Stand},///200步跳转，特殊的跳转
    	{Animator.StringToHash(PetEnum.ActState.TurnLeft.ToString()), PetEnum.ActID.Pounce2Stand},///左转，跳转
    	{Animator.StringToHash(PetEnum.ActState.TurnRight.ToString()), PetEnum.ActID.Pounce2Stand},///右转，跳转
    	
    	{Animator.StringToHash(PetEnum.ActState.HitStand1.ToString()), PetEnum.ActID.Move},///打扰，摸
    	{Animator.StringToHash(PetEnum.ActState.HitStand2.ToString()), PetEnum.ActID.Move},///打扰，摸
    	{Animator.StringToHash(PetEnum.ActState.HitStand3.ToString()), PetEnum.ActID.Move},///打扰，摸
    	{Animator.StringToHash(PetEnum.ActState.HitSit1.ToString()), PetEnum.ActID.Sit2Stand},///打扰，坐立
    	{Animator.StringToHash(PetEnum.ActState.HitSit2.ToString()), PetEnum.ActID.Sit2Stand},///打扰，坐立
    	{Animator.StringToHash(PetEnum.ActState.HitSit3.ToString()), PetEnum.ActID.Sit2Stand},///打扰，坐立
    	{Animator.StringToHash(PetEnum.ActState.HitLie1.ToString()), PetEnum.ActID.Lie2Sit},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.HitLie2.ToString()), PetEnum.ActID.Lie2Sit},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.HitLie3.ToString()), PetEnum.ActID.Lie2Sit},///打扰，趴下
    	{Animator.StringToHash(PetEnum.ActState.Lie2Lay.ToString()), PetEnum.ActID.Lay2Lie},///趴下，躺
    	{Animator.StringToHash(PetEnum.ActState.Lay2Lie.ToString()), PetEnum.ActID.Lie2Sit},///躺，趴下
    	{Animator.StringToHash(PetEnum.ActState.Lay.ToString()), PetEnum.ActID.Lay2Lie},///躺，躺
    	{Animator.StringToHash(PetEnum.ActState.LayChild1.ToString()), PetEnum.ActID.Lay2Lie},///抚摸，躺
    	{Animator.StringToHash(PetEnum.ActState.LayChild2.ToString()), PetEnum.ActID.Lay2Lie},///抚摸，躺
    	{Animator.StringToHash(PetEnum.ActState.HitLay1.ToString()), PetEnum.ActID.Lay2Lie},///打扰，躺
    	{Animator.StringToHash(PetEnum.ActState.HitLay2.ToString()), PetEnum.ActID.Lay2Lie},///打扰，躺
    	{Animator.StringToHash(PetEnum.ActState.HitLay3.ToString()), PetEnum.ActID.Lay2Lie},///打扰，躺
    	{Animator.StringToHash(PetEnum.ActState.Sleep.ToString()), PetEnum.ActID.Sleep2Stand},///睡眠，睡眠
    	{Animator.StringToHash(PetEnum.ActState.Play01.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.Play02.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.Play03.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.Play04.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.BarkOne.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.BarkTwo.ToString()), PetEnum.ActID.Move},///玩耍，摸
    	{Animator.StringToHash(PetEnum.ActState.Collect.ToString()), PetEnum.ActID.Move},///收集，摸
    	{Animator.StringToHash(PetEnum.ActState.HomeShow.ToString()), PetEnum.ActID.Move},///脏，收集
    	{Animator.StringToHash(PetEnum.ActState.Sick .ToString()), PetEnum.ActID.Sick2Stand},///生病，生病
    	{Animator.StringToHash(PetEnum.ActState.StandChild3.ToString()), PetEnum.ActID.StandChild32Stand},///有抚摸+打扰，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild4.ToString()), PetEnum.ActID.StandChild42Stand},///无抚摸+抖动，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild5.ToString()), PetEnum.ActID.StandChild52Stand},///无抚摸出汗，摸
    	{Animator.StringToHash(PetEnum.ActState.StandChild6.ToString()), PetEnum.ActID.StandChild62Stand},///正常，摸
    	{Animator.StringToHash(PetEnum.ActState.SitChild3.ToString()), PetEnum.ActID.SitChild32Sit},///正常，坐立
    	{Animator.StringToHash(PetEnum.ActState.SitChild4.ToString()), PetEnum.ActID.SitChild42Sit},///正常，坐立
		{Animator.StringToHash(PetEnum.ActState.StandRefuse.ToString()), PetEnum.ActID.Move},///拒绝，摸
		{Animator.StringToHash(PetEnum.ActState.SitRefuse.ToString()), PetEnum.ActID.Sit2Stand},///拒绝，坐立
		{Animator.StringToHash(PetEnum.ActState.LieRefuse.ToString()), PetEnum.ActID.Lie2Sit},///拒绝，坐立
    };
}
