/*
 * Drives one battle scene by reacting to facade events: it prepares the player and enemy data and
 * battle target, starts each round, plays the released action cards as timed coroutines, and
 * pushes score jumps and effects to the UI as further events. BattleProxy and GameProxy hold all
 * the battle state; this mediator only reads and writes them and dispatches events. The isQuit
 * flag is shared by every handler and coroutine, so once BackFromBattle runs, the remaining round
 * and score events do nothing. In DoublePVP the player's accumulated score is also sent to the
 * server each time the action group starts.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using proto;
using melbeVo;
using AssetBundles;
using melbeVo.Net;

namespace melbeVo
{
    public class BattleMediator : MediatorBasic
    {
        /// <summary>
        /// 判断是否退出战斗的标记
        /// </summary>
        private bool isQuit = false;
      

        /// <summary>
        /// 是否左方获取选中状态
        /// </summary>
        private bool m_isLeftFront = false;

        /// <summary>
        /// 玩家以及敌人狗狗的初始位置
        /// </summary>
        private Vector3 leftPos = Vector3.zero, rightPos = Vector3.zero;

        /// <summary>
        /// 在决斗场登陆时候发送的分数数据
        /// </summary>
        private FightScore myScoreData = new FightScore();

        /// <summary>
        /// Requests the player and enemy data as soon as the mediator is built. The event reaches
        /// GetPlayerAndEnemyDatas only if OnCreate has registered that handler by then.
        /// </summary>
        public BattleMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.GetPlayerAndEnemyDatas.ToString(), null));
        }

        /// <summary>
        /// Registers eleven event handlers. OnDispose removes the same eleven, so any handler added
        /// here needs a matching RemoveEvent there.
        /// </summary>
        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.DragToField.ToString(), DragToField);
            facade.AddEvent(Event_Enum.GetPlayerAndEnemyDatas.ToString(), GetPlayerAndEnemyDatas);
            facade.AddEvent(Event_Enum.NeedInitCanReleaseCard.ToString(), NeedInitCanReleaseCard);
            facade.AddEvent(Event_Enum.InitBattleDogModels.ToString(), InitBattleDogModels);

            facade.AddEvent(Event_Enum.StartOneRound.ToString(), StartOneRound);
            facade.AddEvent(Event_Enum.StartPlayActionGroup.ToString(), StartPlayActionGroup);
            facade.AddEvent(Event_Enum.JumpScoreBySecond.ToString(), JumpScoreBySecond);
            facade.AddEvent(Event_Enum.JumpEquipScoreByRoundEnd.ToString(), JumpEquipScoreByRoundEnd);
            facade.AddEvent(Event_Enum.BackFromBattle.ToString(), BackFromBattle);

            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), Home_RefreshPlayerInfo);
            facade.AddEvent(Event_Enum.ChallengePVP_StartPlayGroupActions.ToString(), ChallengePVP_StartPlayGroupActions);
        }

        /// <summary>
        /// 当每局结束后跳转装备的分数
        /// </summary>
        private bool JumpEquipScoreByRoundEnd(object[] args)
        {
            // After leaving the battle, a round-end event that is still pending must not touch
            // proxy data or the UI.
            if (isQuit)
            {
                return true;
            }
            int enemyTotal = 0; int rightTotal = 0;
            // UpdateScore runs before the per-cloth and total reads, so both values reflect the
            // round that just ended.
            battleProxy().PlayerPetAttr.battleScoreData.UpdateScore();
            int leftEquipScore = (int)battleProxy().PlayerPetAttr.battleScoreData.GetPerClothScore(battleProxy().curRoundNum);
            int leftTotal = (int)battleProxy().PlayerPetAttr.battleScoreData.GetCurTotalScore();
            // Only opponent battle types (neither Single nor PVPChallenge) have an enemy score. In
            // the other types rightTotal stays 0 in the player's event below.
            if (battleProxy().CurBattleType != Enum_BattleType.Single && battleProxy().CurBattleType != Enum_BattleType.PVPChallenge)
            {
                battleProxy().EnemyPetAttr.battleScoreData.UpdateScore();
                enemyTotal = (int)battleProxy().EnemyPetAttr.battleScoreData.GetPerClothScore(battleProxy().curRoundNum);
                rightTotal = (int)battleProxy().EnemyPetAttr.battleScoreData.GetCurTotalScore();
                // The enemy event is dispatched first with side flag false. Its first value is the
                // enemy's per-cloth score for the current round, not a running total.
                facade.DispatchEvent(new GameEvent(Event_Enum.ShowJumpScoreToUI.ToString(), new object[] { enemyTotal, leftTotal, rightTotal, false, true }));
            }
            // The player event carries the player's equip score and running total, plus the enemy
            // total from above (or 0). The fourth element true marks the left side, and the fifth
            // marks this as an end-of-round jump.
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowJumpScoreToUI.ToString(), new object[] { leftEquipScore, leftTotal, rightTotal, true, true }));
            
            if (battleProxy().CurBattleType == Enum_BattleType.DoublePVP)
            {
                DebugTool.LogGreen("重置分数 : ");
                // In DoublePVP, after the local end-of-round scores are shown, the score is reset
                // from the server.
                facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ResetScoreFromServer.ToString(), null));
            }
            battleProxy().PvpGuideGoldCup(false);
            return true;
        }

        /// <summary>
        /// 计分跳出
        /// </summary>
        private bool JumpScoreBySecond(object[] args)
        {
            if (isQuit)
            {
                return true;
            }
            // The second argument false, compared with the true used in CheckIsLeftFrontByScore
            // and GetPreSelfScore, selects a different mode of GetJumpScore for this per-second
            // display.
            int leftScore = battleProxy().GetJumpScore(battleProxy().PlayerPetAttr, false);
            int rightScore = 0;

            // The player's jump is always shown. This event has only four elements, and the
            // right-side total is still 0 at this point.
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowJumpScoreToUI.ToString(), new object[] { leftScore, (int)battleProxy().PlayerPetAttr.battleScoreData.newCurTotalScore, rightScore, true }));

            if (battleProxy().CurBattleType != Enum_BattleType.Single && battleProxy().CurBattleType != Enum_BattleType.PVPChallenge)
            {
                // rScore is the enemy's jump for this tick. rightScore is replaced by the enemy's
                // running total, so the second event carries both sides' totals.
                int rScore = battleProxy().GetJumpScore(battleProxy().EnemyPetAttr, false);
                rightScore = (int)battleProxy().EnemyPetAttr.battleScoreData.newCurTotalScore;
                facade.DispatchEvent(new GameEvent(Event_Enum.ShowJumpScoreToUI.ToString(), new object[] { rScore, (int)battleProxy().PlayerPetAttr.battleScoreData.newCurTotalScore, rightScore, false}));
            }
            return true;
        }

        /// <summary>
        /// 开始计分以及播放动作
        /// </summary>
        private bool StartPlayActionGroup(object[] args)
        {
            if (isQuit)
            {
                return true;
            }
            // Card-type effects are shown for the player's releasable dogs before positions are
            // decided.
            facade.DispatchEvent(new GameEvent(Event_Enum.ShowCardTypeEffectToUI.ToString(), new object[] { battleProxy().PlayerCanReleaseDogList, true, false }));

            Vector3 _posL, _posR;
            // Computes both sides' projected totals and decides which side stands in front. In
            // DoublePVP this call also sends the score to the server, so it runs once per
            // action-group start.
            m_isLeftFront = CheckIsLeftFrontByScore(out _posL, out _posR);
            leftPos = _posL; rightPos = _posR;

            // The bottom bar and function icons are hidden in every type except DoublePVP. A guide
            // tip is also shown when the PVE data is a guide stage, flagged as a story guide when
            // GameProxy.IsStoryGuide is set.
            if (battleProxy().CurBattleType != Enum_BattleType.DoublePVP)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideBottom.ToString(), new object[] { false }));
                facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ResetFunIconState.ToString(), null));
                if (battleProxy().m_PVEData != null && battleProxy().m_PVEData.isGuide)
                {
                    bool _isStoryGuide = false;
                    if (GameProxy.IsStoryGuide)
                    {
                        _isStoryGuide = true;
                    }
                    facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ShowOrHideGuideTip.ToString(), new object[] { _isStoryGuide }));
                }
            }
            // Single battles have no enemy, so camera framing, dog positioning and the enemy
            // coroutine apply only to other types. DoublePVP also skips the quick middle camera
            // move.
            if (battleProxy().CurBattleType != Enum_BattleType.Single)
            {
                if (battleProxy().CurBattleType != Enum_BattleType.DoublePVP)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.BattleCameraCtr.ToString(), new object[] { Enum_BattleCameraType.MiddleQuickly, battleProxy().posL, battleProxy().posR, false, battleProxy().GetCameraArgs(false)}));
                }
                facade.DispatchEvent(new GameEvent(Event_Enum.SetDogPos.ToString(), new object[] { _posL, _posR }));
                
                // The enemy plays without UI effects (is_show_effect false) and in front only when
                // the player is not. This coroutine and the player's below run side by side, each
                // spacing its entries two seconds apart.
                AssetBundleManager.StartCoroutine(waitForPlayAnim(battleProxy().EnemyCanReleaseDogList, false, !m_isLeftFront, false), string.Empty);
            }
            AssetBundleManager.StartCoroutine(waitForPlayAnim(battleProxy().PlayerCanReleaseDogList, true, m_isLeftFront), string.Empty);
            return true;
        }

        /// <summary>
        /// 开始计分以及动作播放(针对于夺宝奇兵)
        /// </summary>
        private bool ChallengePVP_StartPlayGroupActions(object[] args)
        {
            // args[0] must be the List<DogBattleData> for the challenge group; a different type
            // throws an invalid-cast exception.
            List<DogBattleData> _list = (List<DogBattleData>)args[0];
            // The player's pre-action score is computed before playback starts, so the later score
            // displays start from it.
            GetPreSelfScore(_list);

            AssetBundleManager.StartCoroutine(waitForPlayChallengeAnim(_list, true), string.Empty);
            return true;
        }

        /// <summary>
        /// 通过score判断左边还是右边是战胜方
        /// </summary>
        private bool CheckIsLeftFrontByScore(out Vector3 pos_l, out Vector3 pos_r)
        {
            // Both out values must be assigned on every path. In Single only pos_l is replaced
            // (with posL), so pos_r stays at zero.
            pos_l = pos_r = Vector3.zero;

            int _playerJumpTotal = 0;
            // Twelve GetJumpScore calls are summed into the projected jump total. The enemy side
            // below uses the same count.
            for (int i = 0; i < 12; i++)
            {
                _playerJumpTotal += battleProxy().GetJumpScore(battleProxy().PlayerPetAttr, true);
            }
            int _enemyJumptotal = 0;
            bool _isleft = true;

            int _playerActionScore = 0, _enemyActionScore = 0;
            int _playerEquipScore = 0, _enemyEquipScore = 0;
            _playerActionScore = battleProxy().GetTotalActionScore(true);
            // The equip score is derived from the jump and action scores. The total is the sum of
            // all three, e.g. jump 120, action 300 and equip 80 give 500.
            _playerEquipScore = battleProxy().PlayerPetAttr.battleScoreData.GetCurClothScoreByBasicScore(_playerJumpTotal, _playerActionScore);
            int _playerTotal = _playerJumpTotal + _playerActionScore + _playerEquipScore;
            
            int _enemyTotal = 0;
            if (battleProxy().CurBattleType != Enum_BattleType.Single)
            {
                _enemyActionScore = battleProxy().GetTotalActionScore(false);
                for (int i = 0; i < 12; i++)
                {
                    _enemyJumptotal += battleProxy().GetJumpScore(battleProxy().EnemyPetAttr, true);
                }
                _enemyEquipScore = battleProxy().EnemyPetAttr.battleScoreData.GetCurClothScoreByBasicScore(_enemyJumptotal, _enemyActionScore);
                _enemyTotal = _enemyJumptotal + _enemyActionScore + _enemyEquipScore;

                // A tie counts for the player: totals of 500 and 500 keep the player on the left
                // in front.
                if (_playerTotal >= _enemyTotal)
                {
                    _isleft = true;
                }
                else
                {
                    _isleft = false;
                }
                
                // GetPosByScore fills both positions according to the winning side.
                battleProxy().GetPosByScore(_isleft, out pos_l, out pos_r);
            }
            else
            {
                pos_l = battleProxy().posL;
            }

            // This checks the GameProxy battle type, which InitTargetData copies into BattleProxy
            // for DoublePVP. With the numbers above, basic grows by 420, equip by 80 and total by
            // 500 before the cumulative score is sent.
            if (gameproxy().curBattleType == Enum_BattleType.DoublePVP)
            {
                myScoreData.basic += _playerJumpTotal + _playerActionScore; myScoreData.equip += _playerEquipScore;
                myScoreData.total += _playerTotal;

                sendScore();
            }
            return _isleft;
        }

        /// <summary>
        /// 获取获得动作分数前的自己的分数，主要是获得装备基础
        /// </summary>
        private void GetPreSelfScore(List<DogBattleData> _list)
        {
            // Two jump steps are taken per entry: a three-entry list gives six GetJumpScore calls,
            // summed as a float.
            int _stepNum = (_list.Count * 2);
            float _jumpScore = 0f;
            for (int i = 0; i < _stepNum; i++)
            {
                _jumpScore += battleProxy().GetJumpScore(battleProxy().PlayerPetAttr, true);
            }
            int _actionScore = battleProxy().GetCountActionScore(_list);
            // The computed jump and action scores are passed straight into the player's
            // battleScoreData.
            battleProxy().PlayerPetAttr.battleScoreData.GetCurClothScoreByBasicScore(_jumpScore, _actionScore);
        }

        private void sendScore()
        {
            // Wraps the running FightScore in the arena set-score request and sends it with
            // execute.
            C2S_ARENA_SET_SCORE_rqst req = new C2S_ARENA_SET_SCORE_rqst();
            FightScore fs = this.myScoreData;
            C2S_ARENA_SET_SCORE_rqst.ArenaSetScoreRepData redData = new C2S_ARENA_SET_SCORE_rqst.ArenaSetScoreRepData();
            redData.arena_score = fs;
            req.execute(redData);
        }

        private void SetJumpForChallenge(int i)
        {
            // One jump fires at once, and a timer with a one-second value then dispatches more.
            facade.DispatchEvent(new GameEvent(Event_Enum.JumpScoreBySecond.ToString(), null));
            // The key is built left to right as a string, so i = 2 gives "JumpScore121", not
            // "JumpScore13".
            TimerMgr.Register("JumpScore1" + i + 1, 1f, () => {
                facade.DispatchEvent(new GameEvent(Event_Enum.JumpScoreBySecond.ToString(), null));
            }, null, null, -1f);
        }

        /// <summary>
        /// 开始播放动作 直接播放PVPChallenge的
        /// </summary>
        private System.Collections.IEnumerator waitForPlayChallengeAnim(List<DogBattleData> dog_group, bool is_show_single_line = false)
        {
            // Each entry is one step of the challenge playback. The loop stops at the first step
            // where isQuit is set.
            for (int i = 0; i < dog_group.Count; i++)
            {
                DogBattleData _data = dog_group[i];

                if (isQuit)
                {
                    break;
                }
                float wait_time = 0.0f;
                if (i > 0)
                {
                    // The first entry plays immediately. The last waits 2 seconds, and the others
                    // wait 3 seconds when they end a group, otherwise 2. For four entries where
                    // entry 1 ends a group, the waits are 3, 2 and 2 seconds, and entry 3 waits 2
                    // even if it also ends a group.
                    wait_time = (i == dog_group.Count - 1) ? 2 : (_data.isEndIndex ? 3 : 2);
                    yield return new WaitForSeconds(wait_time);
                }
                if (is_show_single_line)
                {
                    if (_data.isFirstIndex)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.ShowCardScaleEffect.ToString(), new object[] { _data, _data.cardIndex }));

                        //飞一张卡
                        facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_ToGetFlyItem.ToString(), new object[] { _data.cardIndex, _data.groupNum }));
                        // This one-second pause between the card flying and the single-line move
                        // happens only for the first entry of a group.
                        yield return new WaitForSeconds(1.0f);

                        //播放一张单行动作动画
                        facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_LineMoveForSingle.ToString(), new object[] { _data.groupNum * 2, _data.cardIndex, _data.groupNum }));

                        //跳分
                        SetJumpForChallenge(i);
                    }
                    else
                    {
                        //跳分
                        SetJumpForChallenge(i);
                    }
                }
                // 设置动作前总分 
                if (battleProxy() != null && !battleProxy().IsQuickToEnd)
                {
                    bool is_show_score = false;
                    List<StageTagData> tag_data = null;
                    float left_total_score = 0f, right_total_score = 0f;
                    List<StageTagData> target_tag_datas = new List<StageTagData>();
                    GetActionScore(true, _data, out is_show_score, out tag_data, out left_total_score, out right_total_score, out target_tag_datas);
                    if (is_show_score)
                        facade.DispatchEvent(new GameEvent(Event_Enum.ShowActionScoreToUI.ToString(), new object[] { tag_data, gameproxy().curBattleType, left_total_score, right_total_score, true, target_tag_datas, _data.groupType }));
                    // 计算动画等待时间 
                    facade.DispatchEvent(new GameEvent(Event_Enum.battling.ToString(), new object[] { _data, i, true, _data.isEndIndex ? (i + 1) : dog_group.Count}));

                    if (_data.isFirstIndex)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.ShowDogEffect.ToString(), new object[] { true, _data }));
                    }
                }
            }
        }

        /// <summary>
        /// 开始播放动作
        /// </summary>
        private System.Collections.IEnumerator waitForPlayAnim(List<DogBattleData> dog_group, bool is_player, bool is_front = false, bool is_show_effect = true, bool is_show_single_line = false)
        {
            // Unlike the challenge playback, every entry after the first waits a fixed two
            // seconds.
            for (int i = 0; i < dog_group.Count; i++)
            {
                DogBattleData _data = dog_group[i];
                if (i > 0)
                {
                    yield return new WaitForSeconds(2.0f);
                }
                // The quit check comes after the wait, so a battle left during the pause
                // dispatches nothing more for this list.
                if (isQuit)
                {
                    break;
                }
                bool is_show_score = false;
                List<StageTagData> tag_data = null;
                float left_total_score = 0f, right_total_score = 0f;
                List<StageTagData> target_tag_datas = new List<StageTagData>();
                GetActionScore(is_player, _data, out is_show_score, out tag_data, out left_total_score, out right_total_score, out target_tag_datas);
                // 设置动作前总分 
                if(battleProxy() != null)
                {
                    if (is_show_score)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.ShowActionScoreToUI.ToString(), new object[] { tag_data, battleProxy().CurBattleType, left_total_score, right_total_score, is_player, target_tag_datas, _data.groupType }));
                        // Card flight and combo effects are only for the player's own coroutine
                        // with effects on. Entries whose groupType is CT_INVALID get only the
                        // scale effect.
                        if (is_show_effect && is_player)
                        {
                            //判断是那种连击组
                            if (_data.groupType != Enum_CardType.CT_INVALID)
                            {
                                if (_data.isFirstIndex)
                                {
                                    //飞一张卡
                                    facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_ToGetFlyItem.ToString(), new object[] { _data.cardIndex, _data.groupNum }));
                                    //  找到保存组里的数据 
                                    facade.DispatchEvent(new GameEvent(Event_Enum.ShowPlayEffectToUI.ToString(), new object[] { dog_group, i }));
                                    facade.DispatchEvent(new GameEvent(Event_Enum.ShowCardTypeEffect.ToString(), new object[] { _data }));
                                }
                            }
                            facade.DispatchEvent(new GameEvent(Event_Enum.ShowCardScaleEffect.ToString(), new object[] { _data, i }));
                        }
                    }
                    // 计算动画等待时间 
                    facade.DispatchEvent(new GameEvent(Event_Enum.battling.ToString(), new object[] { _data, i, true, dog_group.Count }));

                    // During the story guide, two more battling events are sent for each entry.
                    // They use dogs built from the same motion and level under the BattlePet_mine1
                    // and BattlePet_mine2 names, so three dogs act together.
                    if (GameProxy.IsStoryGuide)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.battling.ToString(), new object[] { ConvertDataMgr.InitOneBattleDog(true, _data.petMotion, CMD_Enum.BattlePet_mine1.ToString(), _data.actionLevel, 0), i, true, dog_group.Count }));
                        facade.DispatchEvent(new GameEvent(Event_Enum.battling.ToString(), new object[] { ConvertDataMgr.InitOneBattleDog(true, _data.petMotion, CMD_Enum.BattlePet_mine2.ToString(), _data.actionLevel, 0), i, true, dog_group.Count }));
                    }

                    if (_data.isFirstIndex)
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.ShowDogEffect.ToString(), new object[] { is_player, _data }));
                    }
                }
            }
        }

        private int GetActionScore(bool is_player, DogBattleData data, out bool is_show_score, out List<StageTagData> tag_score, out float left_total_score, out float right_total_score, out List<StageTagData> target_tag_datas)
        {
            // The PVP-for-enemy flag passed to GetActionScore is true only for the enemy side of a
            // DoublePVP battle.
            bool isPVPForEnemy = gameproxy().curBattleType == Enum_BattleType.DoublePVP ? true : false;
            if(is_player)
            {
                isPVPForEnemy = false;
            }
            
            int _score = 0;
            // Every out value gets a default first, so a null proxy or a null card still returns 0
            // with empty totals.
            is_show_score = false;
            tag_score = null;
            left_total_score = 0f;
            right_total_score = 0f;
            target_tag_datas = new List<StageTagData>();
            if (is_player)
            {
                // A card whose isNull flag is set is not scored, but the player's running total
                // and tag list are still read.
                if (!data.isNull)
                {
                    is_show_score = true;
                    _score = battleProxy() == null ? 0 : battleProxy().GetActionScore(battleProxy().PlayerPetAttr, data, false, isPVPForEnemy, out tag_score, false);
                }
                left_total_score = battleProxy() == null ? 0f : battleProxy().PlayerPetAttr.battleScoreData.newCurTotalScore;
                target_tag_datas = battleProxy() == null ? null : battleProxy().PlayerPetAttr.battleScoreData.StageTagScoreList;
            }
            else
            {
                if (!data.isNull)
                {
                    is_show_score = true;
                    _score = battleProxy() == null ? 0 : battleProxy().GetActionScore(battleProxy().EnemyPetAttr, data, false, isPVPForEnemy, out tag_score, false);
                    // On the enemy side the tag list is only read when the card is scored.
                    // Otherwise it stays the empty list created above.
                    target_tag_datas = battleProxy() == null ? null : battleProxy().EnemyPetAttr.battleScoreData.StageTagScoreList;
                }
                right_total_score = battleProxy() == null ? 0f : battleProxy().EnemyPetAttr.battleScoreData.newCurTotalScore;
            }
            return _score;
        }

        /// <summary>
        /// 开始新一轮战斗
        /// </summary>
        private bool StartOneRound(object[] args)
        {
            if (isQuit)
            {
                return true;
            }

            // The UI is told to reset its cards before the proxy rebuilds the releasable card data
            // and dog list that the next dispatches send.
            facade.DispatchEvent(new GameEvent(Event_Enum.ResetCanReleaseCards.ToString(), null));
            battleProxy().InitCanReleaseCardData();
            battleProxy().initDogList();

            facade.DispatchEvent(new GameEvent(Event_Enum.SetDogPos.ToString(), new object[] { battleProxy().posL, battleProxy().posR }));
            facade.DispatchEvent(new GameEvent(Event_Enum.InitCanReleaseCardToUI.ToString(), new object[] { battleProxy().PlayerCanReleaseCardDatas }));
            // Puts card dragging back into the Normal state for the new round.
            battleProxy().SetCardState = Enum_DragTimeState.Normal;
            if(battleProxy().CurBattleType == Enum_BattleType.DoublePVE)
            {
                // Only DoublePVE fetches the enemy's action groups at round start.
                battleProxy().GetEnemyCurActionGroups();   
            }
            if(battleProxy().m_PVEData != null && battleProxy().m_PVEData.isGuide)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Battle_ShowOrHideGuideTip.ToString(), new object[] { true }));
            }
            return true;
        }

        /// <summary>
        /// 加载战斗狗狗模型
        /// </summary>
        private bool InitBattleDogModels(object[] args)
        {
            // args[0] must be the loaded dog GameObject; the proxy builds the battle dog models
            // from it.
            GameObject go = (GameObject)args[0];
            battleProxy().InitBattleDogModels(go);
            return true;
        }

        /// <summary>
        /// 是否初始化卡片
        /// </summary>
        private bool NeedInitCanReleaseCard(object[] args)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.InitCanReleaseCardToUI.ToString(), new object[] { battleProxy().PlayerCanReleaseCardDatas }));
            // After the cards, the single-side UI starts with the battle target's tags and the
            // battle type.
            facade.DispatchEvent(new GameEvent(Event_Enum.StartInitSingleUI.ToString(), new object[] { battleProxy().targetTagArray, battleProxy().CurBattleType }));
            return true;
        }

        public void InitTargetData(object[] target_args)
        {
            // Defaults: four rounds, a finish score of 4000 and no display attributes or score
            // tags. DoublePVP keeps them all.
            int selRoundNum = 4;
            int[] selDisplayAttrs = new int[0];
            int[] selScoreTags = new int[0];
            int finishScore = 4000;
            string selShape = string.Empty;
            
            //夺宝决斗类型
            if (gameproxy().curBattleType == Enum_BattleType.DoublePVP)
            {
                selRoundNum = 4;
                battleProxy().CurBattleType = Enum_BattleType.DoublePVP;
            }
            else if (gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
            {
                battleProxy().CurBattleType = Enum_BattleType.PVPChallenge;
                battleProxy().m_challengeData = new BattleForChallengeData(gameproxy().curBattleLayer);
                // The challenge finish score comes from the PVPChallenge table row keyed by the
                // current layer.
                finishScore = DataBase.GetData<PVPChallengeVO>(gameproxy().curBattleLayer.ToString()).finishScore;
            }
            else
            {
                battleProxy().m_PVEData = new BattleForPVEData();
                StageVO _stageVO = gameproxy().curSelectStageItemData.stageVoData;
                selRoundNum = _stageVO.roundNumber;
                // Display attributes and score tags are comma-separated integer lists in the stage
                // row.
                selDisplayAttrs = UIHelper.StringToTArray<int>(_stageVO.displayAttributeLabel, ',');
                finishScore = _stageVO.finishScore;
                selScoreTags = UIHelper.StringToTArray<int>(_stageVO.LabeScore, ',');
                // A stage with monsterAiId 0 has no AI opponent and becomes Single. Any other id
                // makes DoublePVE and brings the stage's shape.
                if (_stageVO.monsterAiId == 0)
                {
                    battleProxy().CurBattleType = Enum_BattleType.Single;
                    
                }
                else
                {
                    battleProxy().CurBattleType = Enum_BattleType.DoublePVE;
                    selShape = _stageVO.shape;
                }
            }
            BattleTarget targetData = new BattleTarget(selRoundNum, selDisplayAttrs, selScoreTags, finishScore, selShape);
            
            // The target must be in the proxy before InitBattleData, which reads
            // battleTarget.requestTagArray.
            battleProxy().InitTargetData(targetData);
        }

        /// <summary>
        /// 初始化 战斗数据
        /// </summary>
        private void InitBattleData(ARENA_BATTLE_SYNC_NOTICE.FIGHTER left = null, ARENA_BATTLE_SYNC_NOTICE.FIGHTER right = null)
        {
            int _petID = 300001;
            int _petLevel = 1;
            bool isShow = true;
            string titleTxt = "天天向上";
            string titleDescTxt = string.Empty;
            string achieveTime = string.Empty;
            string pvpEnemyActionList = string.Empty;
            string n = string.Empty;
            // In DoublePVP, left and right must be the fighters from the server notice; the
            // default nulls would throw here.
            if (battleProxy().CurBattleType == Enum_BattleType.DoublePVP)
            {
                battleProxy().EnemyPetAttr.initPetAttrForSelf(right.pet);//获取敌人宠物基础数据
                //收藏 称号 荣誉
                battleProxy().EnemyPetAttr.InitFamilyData(isShow, titleTxt, titleDescTxt);
                //构建默认敌人动作列表
                battleProxy().EnemyPetAttr.enemyActionList = new string[] { pvpEnemyActionList };
                n = right.nickname;
            }

            int tempId = 0;
            // The enemy setup below runs only for DoublePVP and DoublePVE.
            if (battleProxy().CurBattleType != Enum_BattleType.Single && battleProxy().CurBattleType != Enum_BattleType.PVPChallenge)
            {
                if (battleProxy().CurBattleType == Enum_BattleType.DoublePVE)
                {
                    // In PVP or Robot mode the enemy id is the random enemy chosen elsewhere, and
                    // it is stored in the proxy. Otherwise the stage's monster AI id is used.
                    if (GameProxy.PvpType == Enum_PvpType.PVP || GameProxy.PvpType == Enum_PvpType.Robot)
                    {
                        tempId = GameProxy.curRandomEnemyID;
                        battleProxy().randomEnemyID = (uint)tempId;
                    }
                    else
                    {
                        tempId = gameproxy().curSelectStageItemData.stageVoData.monsterAiId;
                    }

                    MonsterAiVO mvo = DataBase.GetData<MonsterAiVO>(tempId.ToString());
                    _petID = mvo.petAvatarId;
                    _petLevel = mvo.monsterLevel;
                    // Clothes come from the monster table only when PvpType is None. Otherwise the
                    // random enemy's clothes are used, and the name below is the enemy's account
                    // name instead of the monster's text.
                    string clothids = GameProxy.PvpType == Enum_PvpType.None ? mvo.ClothIds : GameProxy.curRandomEnemyClothID;
                    battleProxy().EnemyPetAttr.InitPVEEnemyPetAttrByType(_petID, _petLevel, mvo.attributePool, mvo.talent, clothids);

                    n = GameProxy.PvpType != Enum_PvpType.None ? gameproxy().enemyPetBattleData.accountName : ConvertDataMgr.GetTextByID(mvo.name);
                }
                battleProxy().initEnemyData(tempId);
                battleProxy().EnemyPetAttr.accountName = n;
                battleProxy().EnemyPetAttr.avatarIcon = gameproxy().enemyPetBattleData.avatarIcon;
                // The enemy's score data uses the same requested tags as the player's.
                battleProxy().EnemyPetAttr.InitScoreData(battleProxy().battleTarget.requestTagArray);
            }

            if (gameproxy().curBattleType == Enum_BattleType.DoublePVP)
            {
                gameproxy().pvpSelfMotionList = left.motion_list;
                battleProxy().pvpEnemyMotionList = right.motion_list;
                gameproxy().selectPetBattleData.petAttr = left.pet;
                gameproxy().selectPetBattleData.selectActionItems = ConvertDataMgr.GetCurActionDatasForSelf(left.pet.motion_list, gameproxy().pvpSelfMotionList);
            }
            else if(gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
            {
                JerryDebug.LogMsg(GameProxy.m_PlayerInfo.playervo);
                gameproxy().selectPetBattleData = battleProxy().m_challengeData.InitChallengePlayerData();
            }
            else if (GameProxy.IsStoryGuide)
            {
                InitStoryPlayerData();
                battleProxy().PlayerPetAttr.selectActionItems = gameproxy().selectActions;
            }
            else
            {
                battleProxy().PlayerPetAttr.petAttr = gameproxy().me.playervo.pet;
                gameproxy().selectActions = ConvertDataMgr.GetSelectMotion(gameproxy().me.playervo.pet.motion_list);
                gameproxy().selectPetBattleData.SetBasicData(gameproxy().selectActions);
                battleProxy().m_PVEData.GetCurGuideData(battleProxy().CurBattleType);
                battleProxy().PlayerPetAttr.selectActionItems.Clear();
                battleProxy().PlayerPetAttr.selectActionItems = gameproxy().selectActions;
            }

            // Whatever branch ran, PlayerPetAttr is replaced here by the GameProxy's selected pet
            // data. Score data and action cards are therefore built on that object, after it is
            // set.
            battleProxy().PlayerPetAttr = gameproxy().selectPetBattleData;
            battleProxy().PlayerPetAttr.InitScoreData(battleProxy().battleTarget.requestTagArray);
            
            // Action card data comes last because it needs the player attributes and selected
            // actions set above.
            battleProxy().initActionCardDatas();
            JerryDebug.LogMsg(GameProxy.m_PlayerInfo.playervo);
        }

        /// <summary>
        /// 初始化引导玩家数据
        /// </summary>
        private void InitStoryPlayerData()
        {
            // Builds a new pet record for the story guide from a fixed avatar id, level and pool
            // string, with clothes taken from the story guide parameter.
            gameproxy().selectPetBattleData = new PetBasicAttribateData();
            string pools = "{101^104}|{102^104}|{103^104}|{104^104}|{105^104}|{106^104}";
            gameproxy().selectPetBattleData.InitPVEEnemyPetAttrByType(300003, 1, pools, string.Empty, battleProxy().storyGuideParamVO.functionValue1);
            battleProxy().m_PVEData.GetCurGuideData(battleProxy().CurBattleType);
            gameproxy().selectPetBattleData.accountName = gameproxy().me.playervo.nickname;
            // The account name comes from the logged-in player, and the basic data from the
            // actions already in GameProxy.selectActions.
            gameproxy().selectPetBattleData.SetBasicData(gameproxy().selectActions);
            DebugTool.LogGreen("id : " + gameproxy().selectPetBattleData.petAttr.id);
        }
        
        /// <summary>
        /// 获取敌人数据以及玩家数据
        /// </summary>
        private bool GetPlayerAndEnemyDatas(object[] enemy_datas)
        {
            // The battle target is set up first so InitBattleData can read its tags.
            InitTargetData(null);
            if (gameproxy().curBattleType == Enum_BattleType.DoublePVP)
            {
                // With no arena sync notice yet, DoublePVP returns without initializing data or
                // checking the pet model.
                if (S2C_ARENA_BATTLE_SYNC_NOTICE_rspn.rsp == null)
                    return true;
                ARENA_BATTLE_SYNC_NOTICE.START start = S2C_ARENA_BATTLE_SYNC_NOTICE_rspn.rsp.start;

                ARENA_BATTLE_SYNC_NOTICE.FIGHTER left = start.self;
                ARENA_BATTLE_SYNC_NOTICE.FIGHTER right = start.oppo;
                InitBattleData(left, right);

            }
            else
            {
                InitBattleData();
            }
            battleProxy().CheckHasPetModel();
            return true;
        }
       
        /// <summary>
        /// 监听退出战斗
        /// </summary>
        private bool BackFromBattle(object[] args)
        {
            // A pending reward command is removed before leaving.
            if (Facade.instance.HasCmd(UI_GetRewardCommand.NAME))
            {
                Facade.instance.RemoveCmd(UI_GetRewardCommand.NAME);
            }

            isQuit = true;
            // 从战斗中退出
            Time.timeScale = 1f;

            // args[0] is the target state as a boxed int. The optional args[1] to args[3] are the
            // story, win and store flags, and each is false when absent. For example, { state,
            // true } gives story true, win false and store false.
            Enum_BackToState _state = (Enum_BackToState)(int)args[0];
            bool _isStory = false;
            if (args.Length > 1)
            {
                _isStory = Convert.ToBoolean(args[1]);
            }
            string _strState = ConvertDataMgr.GetArgsByBackState(_state);
            bool _is_win = args.Length > 2 ? Convert.ToBoolean(args[2]) : false;
            //  判断这里是否为斗箱成功的出来
            bool _is_store = args.Length > 3 ? Convert.ToBoolean(args[3]) : false;
            //  设置退出战斗返回数据 
            gameproxy().me.m_backToData = new BackToData(_state, _strState, _isStory, _is_win, _is_store);

            //  退出战斗重置玩家的战斗数据 
            gameproxy().ResetPlayerBattleData();

            // Both battle pet commands are removed before the next scene is chosen.
            facade.RemoveCmd(CMD_Enum.BattlePet_enemy.ToString());
            facade.RemoveCmd(CMD_Enum.BattlePet_mine.ToString());
            if (_state == Enum_BackToState.Stage || _state == Enum_BackToState.StageSelect)
            {
                ResMgr.battleBGMusic = null;
                // Going to the next stage opens the stage command for the post stage and returns
                // at once, without removing BattleCommand here.
                if (gameproxy().me.m_backToData.isToNext)
                {
                    // 下一关: 关卡地图上打开下一关的详情
                    CommonDataMgr.RegisterStageCommond(Enum_StageDiffcult.None, gameproxy().curSelectStageItemData.stageVoData.postId.ToString());
                    return true;
                }
                facade.RemoveCmd(BattleCommand.NAME);
                this.facade.RegisterCmd(typeof(StageCommand), StageCommand.NAME);

                BundleKit.CreateScene(typeof(StageCommand), Enum_Bundle.stage_bundle.ToString(), "StageScene", CMD_Enum.Stage);
            }
            else if(_state == Enum_BackToState.Battle)
            {
                SceneVO bsVO = DataBase.GetData<SceneVO>(gameproxy().curSelectStageItemData.stageVoData.sceneId.ToString());
                // Replaying needs stamina (sp) at least equal to the stage's action cost.
                // Otherwise only a message naming the resource from ResVO "4" is shown.
                if (gameproxy().me.playervo.sp >= gameproxy().curSelectStageItemData.stageVoData.actionforce)
                {
                    facade.RemoveCmd(BattleCommand.NAME);
                    // BattleCommand is removed and registered again, so the new battle starts with
                    // a fresh command.
                    this.facade.RegisterCmd(typeof(BattleCommand), BattleCommand.NAME);
                    BundleKit.CreateScene(typeof(BattleCommand), bsVO.bundle, bsVO.scene, CMD_Enum.Battle);
                }
                else
                {
                    string spName = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>("4").name.ToString());
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("134", spName));
                }
            }
            else
            {
                ResMgr.battleBGMusic = null;
                facade.RemoveCmd(BattleCommand.NAME);
                this.facade.RegisterCmd(typeof(HomeCommand), HomeCommand.NAME);
                // Any other state goes home, using the first entry of the player's scene list.
                SceneVO sceneVO = gameproxy().myScene[0];
                BundleKit.CreateScene(typeof(HomeCommand), sceneVO.bundle, sceneVO.scene, CMD_Enum.HomeScene);
            }
            return true;
        }

        /// <summary>
        /// 监听拖拽到战斗区
        /// </summary>
        private bool DragToField(object[] args)
        {
            // The argument layout is: [0] the dragged ActionItemData, [1] the releasable slot
            // index, [2] the unit index where the drag ended, [3] the function effect type as an
            // int.
            ActionItemData _actionItemData = (ActionItemData)args[0];
            int canReleaseIndex = (int)args[1];

            int _dragEndUnitIndex = (int)args[2];

            Enum_FunEffectType funEffectType = (Enum_FunEffectType)(int)args[3];
            // The release is recorded against the motion id before a replacement card is drawn, so
            // the draw sees the updated state.
            battleProxy().myActionsMgr.SetLastReleaseIndex(Convert.ToInt32(_actionItemData.petMotion.id), canReleaseIndex);

            ActionItemData _randomActionData = battleProxy().myActionsMgr.RandomOneActionData();
            battleProxy().myActionsMgr.ResetFirstActions();
            // The UI refills the used slot with the random replacement, then receives the dragged
            // card for the release area.
            facade.DispatchEvent(new GameEvent(Event_Enum.UpdateCardStateToUI.ToString(), new object[] { canReleaseIndex, _randomActionData }));
            facade.DispatchEvent(new GameEvent(Event_Enum.DragCardToCanReleaseArea.ToString(), new object[] { _actionItemData, _dragEndUnitIndex, funEffectType }));
            return true;
        }

        private GameProxy gameproxy()
        {
            return (GameProxy)this.facade.GetProxy(GameCommand.NAME);
        }
        /// <summary>
        /// Returns null once BattleCommand is no longer registered. GetActionScore and both
        /// playback coroutines check for this.
        /// </summary>
        private BattleProxy battleProxy()
        {
            if (Facade.instance.HasCmd(BattleCommand.NAME))
            {
                return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
            }
            else return null;
        }

        /// <summary>
        /// 刷新玩家信息
        /// </summary>
        private bool Home_RefreshPlayerInfo(object[] args)
        {
            // Only a single-element argument holding a non-empty change list is processed.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            List<Enum_PlayerInfoChange> _changeList = (List<Enum_PlayerInfoChange>)args[0];
            if (_changeList == null || _changeList.Count <= 0)
            {
                return true;
            }

            foreach (var chan in _changeList)
            {
                switch (chan)
                {
                    // A player level change is the only change handled; it marks the battle proxy
                    // as levelled up.
                    case Enum_PlayerInfoChange.PlayerLev:
                        battleProxy().isUplevel = true;
                        break;
                }
            }
            return true;
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.DragToField.ToString(), DragToField);
            facade.RemoveEvent(Event_Enum.GetPlayerAndEnemyDatas.ToString(), GetPlayerAndEnemyDatas);
            facade.RemoveEvent(Event_Enum.NeedInitCanReleaseCard.ToString(), NeedInitCanReleaseCard);
            facade.RemoveEvent(Event_Enum.InitBattleDogModels.ToString(), InitBattleDogModels);

            facade.RemoveEvent(Event_Enum.StartOneRound.ToString(), StartOneRound);
            facade.RemoveEvent(Event_Enum.StartPlayActionGroup.ToString(), StartPlayActionGroup);
            facade.RemoveEvent(Event_Enum.JumpScoreBySecond.ToString(), JumpScoreBySecond);
            facade.RemoveEvent(Event_Enum.JumpEquipScoreByRoundEnd.ToString(), JumpEquipScoreByRoundEnd);
            facade.RemoveEvent(Event_Enum.BackFromBattle.ToString(), BackFromBattle);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), Home_RefreshPlayerInfo);
            facade.RemoveEvent(Event_Enum.ChallengePVP_StartPlayGroupActions.ToString(), ChallengePVP_StartPlayGroupActions);

            // The battle pet commands are removed on dispose as well as in BackFromBattle.
            facade.RemoveCmd(CMD_Enum.BattlePet_mine.ToString());
            facade.RemoveCmd(CMD_Enum.BattlePet_enemy.ToString());
        }
    }
}
