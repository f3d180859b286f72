/*
 * Drives the battle heads-up display: the score bar at the top, the sliding card tab at the
 * bottom, pet head icons, guide overlays and story tips. GameStart looks up child transforms,
 * attaches helper components, parks both bars off screen and subscribes handlers to facade events,
 * and GameOnDestroy removes those same subscriptions. Score events carry their numbers in object
 * arrays. Each handler routes them to the single-stage panel (Single or PVPChallenge) or to the
 * two-sided panel, rolling the text numbers and feeding the left side's share to the progress
 * grid. curBattleType is set only by the StartInitSingleUI event, so that event must arrive before
 * score routing works as intended. The card lists load 1.5 seconds after start, and guide arrows
 * follow indices sent with Battle_ChangeGuider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

namespace melbeVo
{
    /// <summary>
    /// The facade field and the GameAwake, GameStart, GameUpdate, GameOnDestroy and Show hooks come
    /// from ViewBasic; this class fills in the hooks and adds no public state of its own.
    /// </summary>
    public class UI_Battle : ViewBasic
    {
        /// <summary>
        /// Root of the top score bar. It is moved between score_up_pos (hidden) and score_down_pos
        /// (shown). ForSingleScoreTrans is looked up later, in StartInitSingleUI, not in GameStart.
        /// </summary>
        Transform topScoreTrans;
        Transform ForSingleScoreTrans;
        Transform forDoubleScoreTrans;

        //double trans
        Transform double_tagOneTrans;
        Text double_tagOneTagNameTex;
        Text double_tagOneTagScoreTex;
        Transform double_tagOneTagParent;

        Transform double_tagTwoTrans;
        Text double_tagTwoTagNameTex;
        Text double_tagTwoTagScoreTex;
        Transform double_tagTwoTagParent;

        Transform leftGoldTrans;
        Transform rightGoldTrans;
        GameObject goldCupGO;

        /// <summary>
        /// Grid whose ScoreSmoothCtr shows the left side's share of the combined score as a bar;
        /// GetPercents is its only feeder after GameStart.
        /// </summary>
        GridLayoutGroup scoreProgerssTrans;
        ScoreSmoothCtr ScoreSmoothCtrl;

        Transform leftTotalScoreTrans;
        Transform rightTotalScoreTrans;
        /// <summary>
        /// Both texts must hold integer strings, because ChangeTopScores and the RollNumber calls
        /// parse them back with Convert.ToInt32 to get the roll's start value.
        /// </summary>
        Text leftTotalNumTex;
        Text rightTotalNumTex;

        GameObject pauseBtn;

        Transform leftHeadTrans;
        Transform rightHeadTrans;

        Transform leftHeadParentTrans;
        Transform rightHeadParentTrans;

        Text leftHeadNameTex;
        Text rightHeadNameTex;

        Animation leftHeadAnim;
        Animation rightHeadAnim;
        

        /// <summary>
        /// Anchors for floating score tips. For Single and PVPChallenge, GameStart moves the left
        /// ones to local (0, -100, 0).
        /// </summary>
        Transform leftJumpScorePoint;
        Transform rightJumpScorePoint;
        Transform leftEquipScorePoint;//装备加分位置


        /// <summary>
        /// Guide arrow overlay. GameStart hands it to UIHelper.ResetForFrontPos with the down root
        /// canvas, and GameOnDestroy destroys its GameObject explicitly.
        /// </summary>
        Transform m_guideTrans;
        Animator m_guiderAnimator;
        Transform m_guideTipsTrans;
        Text m_guideTex;
        Transform m_StoryGuideTipsTrans;
        Text m_StoryGuideTipsTex;
        GameObject m_storyTipGO;
        GameObject m_overBtn;
        Text m_overTex;

        //btm
        Transform singleNextTrans;

        //top comp
        Text totalScoreTex;
        Text tagOneScoreTex;
        Text tagTwoScoreTex;
        Text totalNameTex;
        Text tagOneNameTex;
        Text tagTwoNameTex;
        

        Transform SingleTotalScoreTrans;
        Transform SingleTagOneScoreTrans;
        Transform SingleTagTwoScoreTrans;

        /// <summary>
        /// Assigned only in StartInitSingleUI; every score handler branches on it.
        /// </summary>
        Enum_BattleType curBattleType;

        
        /// <summary>
        /// Counters appended to TimerMgr keys, so each registration gets its own name, for example
        /// ResetScore1, then ResetScore2.
        /// </summary>
        int _drag_index = 0;
        int reset_score_index = 0;

        Canvas m_Canvas;
        /// <summary>
        /// World positions of the two dogs, set by SetDogPos and converted to canvas points for
        /// tips and card effects; they stay Vector3.zero until that event arrives.
        /// </summary>
        Vector3 posL;
        Vector3 posR;

        /// <summary>
        /// Card type from the latest action or extra-score event; it is passed on to the tag score
        /// tips.
        /// </summary>
        Enum_CardType curCardType = Enum_CardType.CT_INVALID;

        /// <summary>
        /// Tab and score bar slide targets, derived in GameStart. If the tab starts at y = -500,
        /// bottom_down_pos is y = -681 and bottom_bottom_pos is y = -841; score_up_pos is 400 above
        /// the score bar's start.
        /// </summary>
        Vector3 score_up_pos;
        Vector3 score_down_pos;
        Vector3 bottom_up_pos;
        Vector3 bottom_down_pos;
        Vector3 bottom_bottom_pos;

        /// <summary>
        /// tagNum is the length of the target tag array and shapeNum is the count of ';'-separated
        /// graphical targets. UpdateGraphicalNum uses both to pick the same slots InitDoubleTagName
        /// filled.
        /// </summary>
        int tagNum = 0;
        int shapeNum = 0;

        /// <summary>
        /// Each _shape array is one "id,count" pair parsed from the graphical target string: [0] is
        /// a ParamVO id and [1] is the required count shown as the denominator.
        /// </summary>
        string[] _graphical;
        int[] _shape;
        int[] _shape1;

        string ui_bundle = Enum_Bundle.ui_bundle.ToString();
        //slect card
        private Transform skillTab;
        private GameObject ActionItem;
        UI_BattleActionDetail ui_battleSkillDetial;
        UI_BattleCanReleaseActionDetial ui_battleCanReleaseActionDetial;
        GameObject ReadyStartEffect;
        GameObject cardItem;
        GameObject canReleaseCardItem;
        /// <summary>
        /// Set by Story1_DanceStart; during the story guide, ShowOrHideGuideTip changes tip
        /// visibility only after this is true.
        /// </summary>
        bool is_can_show;
        //单人关卡记分方式
        private RollNumberForBattle rollForSingleTotalScore;

        /// <summary>
        /// Running tag totals for the player. Each matching target tag adds its canAddScore, and
        /// the roll animates toward the new sum.
        /// </summary>
        int _last_tag_one_score = 0;
        int _last_tag_two_score = 0;

        public UI_Battle() { }
        protected override void GameAwake()
        {
        }

        /// <summary>
        /// Order matters: the text lookups and the "0" assignments must come before InitScoreData
        /// at the end, because ChangeTopScores parses those texts.
        /// </summary>
        protected override void GameStart()
        {
            skillTab = this.transform.FindChild("BattleSkillTab");
            // The detail controllers are added as components at runtime on existing children of
            // the tab, not looked up.
            ui_battleSkillDetial = skillTab.FindChild("BattleSkillCtr").gameObject.AddComponent<UI_BattleActionDetail>();
            ui_battleCanReleaseActionDetial = skillTab.FindChild("CanReleaseCard").gameObject.AddComponent<UI_BattleCanReleaseActionDetial>();

            //top
            topScoreTrans = this.transform.FindChild("topScore");
            forDoubleScoreTrans = topScoreTrans.FindChild("DoubleScoreCtr");

            leftJumpScorePoint = this.topScoreTrans.FindChild("leftJumpScorePoint");
            rightJumpScorePoint = this.topScoreTrans.FindChild("rightJumpScorePoint");

            leftEquipScorePoint = this.topScoreTrans.FindChild("leftEquipScorePoint");

            leftGoldTrans = forDoubleScoreTrans.FindChild("leftGold");
            rightGoldTrans = forDoubleScoreTrans.FindChild("rightGold");
            goldCupGO = forDoubleScoreTrans.FindChild("goldCup").gameObject;


            scoreProgerssTrans = this.forDoubleScoreTrans.FindChild("ScoreLineChange/grid").GetComponent<GridLayoutGroup>();
            ScoreSmoothCtrl = (scoreProgerssTrans).gameObject.AddComponent<ScoreSmoothCtr>();
            // Starts the bar at an even split; GetPercents later calls InitData with the same 400.
            ScoreSmoothCtrl.InitData(0.5f, 400);

            leftTotalScoreTrans = forDoubleScoreTrans.FindChild("leftNum");
            rightTotalScoreTrans = forDoubleScoreTrans.FindChild("rightNum");
            leftHeadTrans = forDoubleScoreTrans.FindChild("Scoresbar1/playerHead");
            rightHeadTrans = forDoubleScoreTrans.FindChild("Scoresbar1/EnemyHead");


            leftHeadParentTrans = leftHeadTrans.FindChild("parent");
            rightHeadParentTrans = rightHeadTrans.FindChild("parent");
            leftHeadNameTex = leftHeadTrans.FindChild("name").GetComponent<Text>();
            rightHeadNameTex = rightHeadTrans.FindChild("name").GetComponent<Text>();


            leftTotalNumTex = leftTotalScoreTrans.FindChild("Text").GetComponent<Text>();
            rightTotalNumTex = rightTotalScoreTrans.FindChild("Text").GetComponent<Text>();

            // Tag one sits under the left total and tag two under the right total; both belong to
            // the player's targets in the two-sided layout.
            double_tagOneTrans = leftTotalScoreTrans.FindChild("tagOne");
            double_tagOneTagNameTex = double_tagOneTrans.FindChild("name").GetComponent<Text>();
            double_tagOneTagScoreTex = double_tagOneTrans.FindChild("score").GetComponent<Text>();
            double_tagOneTagParent = double_tagOneTrans.FindChild("parent");

            double_tagTwoTrans = rightTotalScoreTrans.FindChild("tagTwo");
            double_tagTwoTagNameTex = double_tagTwoTrans.FindChild("name").GetComponent<Text>();
            double_tagTwoTagScoreTex = double_tagTwoTrans.FindChild("score").GetComponent<Text>();
            double_tagTwoTagParent = double_tagTwoTrans.FindChild("parent");

            m_guideTrans = this.transform.FindChild("GuiderParent");
            m_guiderAnimator = m_guideTrans.FindChild("UI_GameGuider_Type").GetComponent<Animator>();
            m_guideTipsTrans = skillTab.FindChild("GuideTips");
            m_guideTex = m_guideTipsTrans.FindChild("Text").GetComponent<Text>();
            // Reparented out of skillTab so the tip stays put when the tab slides, since Unity
            // children move with their parent.
            m_guideTipsTrans.SetParent(this.transform);

            m_StoryGuideTipsTrans = skillTab.FindChild("StoryGuideTips");
            m_StoryGuideTipsTex = m_StoryGuideTipsTrans.FindChild("Text").GetComponent<Text>();
            // Same reparenting as the guide tips, for the story tip panel and its over button.
            m_StoryGuideTipsTrans.SetParent(this.transform);
            m_storyTipGO = m_StoryGuideTipsTrans.FindChild("tip").gameObject;
            m_overBtn = m_StoryGuideTipsTrans.FindChild("over").gameObject;
            m_overTex = m_overBtn.transform.FindChild("Text").GetComponent<Text>();
            // The over button label comes from the text table through ConvertDataMgr, with an
            // empty fallback.
            m_overTex.text = ConvertDataMgr.GetTextByID("2063", string.Empty);


            UIHelper.ResetForFrontPos(m_guideTrans, UGUItools.RootCanvasGo_DOWN.transform);
            // Must be set before InitScoreData below; ChangeTopScores converts these strings to
            // integers.
            leftTotalNumTex.text = "0";
            rightTotalNumTex.text = "0";

            pauseBtn = topScoreTrans.transform.FindChild("Pause").gameObject;


            bottom_up_pos = skillTab.transform.localPosition;
            // The hidden tab position is 181 units below its start, and the fully hidden one is a
            // further 160 below.
            bottom_down_pos = bottom_up_pos + new Vector3(0, -181, 0);
            bottom_bottom_pos = bottom_down_pos + new Vector3(0, -160, 0);


            score_down_pos = topScoreTrans.transform.localPosition;

            score_up_pos = score_down_pos + new Vector3(0, 400, 0);
            // Parks both bars off screen until BattleReadyStartOver slides them in through
            // playUpDownEffect.
            initUpDownPos();

            // Each of the thirteen subscriptions here has a matching RemoveEvent in GameOnDestroy;
            // a new handler needs both.
            facade.AddEvent(Event_Enum.BattleReadyStartOver.ToString(), BattleReadyStartOver);
            facade.AddEvent(Event_Enum.ShowOrHideBottom.ToString(), ShowOrHideBottom);
            facade.AddEvent(Event_Enum.ShowActionScoreToUI.ToString(), ShowActionScoreToUI);
            facade.AddEvent(Event_Enum.ShowCardTypeEffect.ToString(), ShowCardTypeEffect);
            facade.AddEvent(Event_Enum.Battle_ShowExtraScore.ToString(), ShowExtraScore);
            facade.AddEvent(Event_Enum.Battle_ShowOrHideGuideTip.ToString(), ShowOrHideGuideTip);
            facade.AddEvent(Event_Enum.ShowJumpScoreToUI.ToString(), ShowJumpScoreToUI);
            facade.AddEvent(Event_Enum.SetDogPos.ToString(), SetDogPos);

            facade.AddEvent(Event_Enum.StartInitSingleUI.ToString(), StartInitSingleUI);
            facade.AddEvent(Event_Enum.ShowGoldCup.ToString(), ShowGoldCup);
            facade.AddEvent(Event_Enum.ResetScore.ToString(), ResetScore);
            facade.AddEvent(Event_Enum.Battle_ChangeGuider.ToString(), Battle_ChangeGuider);


            facade.AddEvent(Event_Enum.Story1_DanceStart.ToString(), Story1_DanceStart);
            
            // One click handler serves both buttons and tells them apart by reference.
            UIHelper.OnClick(handleClick, pauseBtn, m_overBtn);

            // The pause button is hidden for any PvP type, during the story guide and in
            // DoublePVP, and shown otherwise.
            if (GameProxy.PvpType!=Enum_PvpType.None || GameProxy.IsStoryGuide || battleProxy().CurBattleType == Enum_BattleType.DoublePVP)
            {
                UIHelper.SetActive(false, pauseBtn);
            }
            else
            {
                UIHelper.SetActive(true, pauseBtn);
            }

            // Card lists load after a 1.5 second delay (see nextFunc and loadCard).
            StartCoroutine(nextFunc());

            // With both scores zero, ChangeTopScores falls back to the "0" texts, rolls the left
            // from 0 to 0, and GetPercents sets the bar to 0.5.
            InitScoreData(0, 0, true);

            m_Canvas = GameConfig.CANVAS;

            // Single-player layouts have no dog-relative left column, so the left tip anchors drop
            // to a fixed spot.
            if (battleProxy().CurBattleType == Enum_BattleType.Single || battleProxy().CurBattleType == Enum_BattleType.PVPChallenge)
            {
                leftJumpScorePoint.transform.localPosition = new Vector3(0f, -100, 0);
                leftEquipScorePoint.transform.localPosition =new Vector3(0, -100, 0);
            }

        }

        /// <summary>
        /// args[0] is read as a bool telling whether the battle is jumping to its end. Single
        /// battles skip the reset entirely. Otherwise a timer rewrites both totals after 0 seconds
        /// (to end) or 1 second. Returns true, like every handler here.
        /// </summary>
        bool ResetScore(params object[] args)
        {
            bool is_to_end = System.Convert.ToBoolean(args[0]);
            if (curBattleType != Enum_BattleType.Single)
            {
                reset_score_index++;

                float delta_time = is_to_end ? 0 : 1;

                TimerMgr.Register(string.Format("ResetScore{0}", reset_score_index), delta_time, () => {

                    // The timer can fire after this view is destroyed or the battle command is
                    // removed; both cases end the callback before any field or proxy is touched.
                    if (this == null || !Facade.instance.HasCmd((BattleCommand.NAME)))
                        return;

                    float show_score_l = 0;
                    float show_score_r = 0;

                    // At the end, the totals already stored in newCurTotalScore are shown.
                    // Otherwise they are recomputed with GetCurTotalScore and written back to
                    // newCurTotalScore for the later end path.
                    if (is_to_end)
                    {
                        show_score_l = battleProxy().PlayerPetAttr.battleScoreData.newCurTotalScore;
                        show_score_r = battleProxy().EnemyPetAttr.battleScoreData.newCurTotalScore;
                    }
                    else
                    {
                        show_score_l = battleProxy().PlayerPetAttr.battleScoreData.GetCurTotalScore();
                        show_score_r = battleProxy().EnemyPetAttr.battleScoreData.GetCurTotalScore();
                        battleProxy().PlayerPetAttr.battleScoreData.newCurTotalScore = show_score_l;
                        battleProxy().EnemyPetAttr.battleScoreData.newCurTotalScore = show_score_r;
                    }


                    // Any RollNumber on either total is destroyed before the texts are set
                    // directly, so the reset writes the number instead of rolling to it.
                    if (leftTotalNumTex.GetComponent<RollNumber>() != null)
                        GameObject.Destroy(leftTotalNumTex.GetComponent<RollNumber>());

                    if (rightTotalNumTex.GetComponent<RollNumber>() != null)
                        GameObject.Destroy(rightTotalNumTex.GetComponent<RollNumber>());

                    leftTotalNumTex.text = show_score_l.ToString();
                    rightTotalNumTex.text = show_score_r.ToString();

                    GetPercents(show_score_l, show_score_r);

                    CheckScoreToTarget(show_score_l);

                }, null);

            }

            return true;
        }

        /// <summary>
        /// Returns null when no battle command is registered. Callers that use the result without a
        /// check assume a battle is running.
        /// </summary>
        BattleProxy battleProxy()
        {
            if (Facade.instance.HasCmd(BattleCommand.NAME))
            {
                return (BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME);
            }

            return null;
        }

        /// <summary>
        /// Pause dispatches PauseBattle with true; the over button dispatches ChallengePVP_Over
        /// with no arguments.
        /// </summary>
        private void handleClick(GameObject go)
        {
            if (go == pauseBtn)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.PauseBattle.ToString(), new object[] { true }));
            }
            else if (go == m_overBtn)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_Over.ToString(), null));
            }
        }

        /// <summary>
        /// args[0] and args[1] are unboxed as Vector3, so anything else throws here.
        /// </summary>
        bool SetDogPos(params object[] args)
        {
            posL = (Vector3)args[0];
            posR = (Vector3)args[1];
            return true;
        }

        bool ShowCardTypeEffect(params object[] args)
        {
            // Unity cannot start a coroutine on an inactive GameObject, so the event is dropped
            // while the view is hidden.
            if (!this.gameObject.activeInHierarchy)
                return true;

            DogBattleData _data = (DogBattleData)args[0];
            StartCoroutine(waitForCreateCardEffect(_data));
            return true;
        }

        /// <summary>
        /// After 0.2 seconds, the group effect is created only for data flagged isFirstIndex, at
        /// the canvas point of the left or right dog.
        /// </summary>
        IEnumerator waitForCreateCardEffect(DogBattleData _data)
        {
            yield return new WaitForSeconds(0.2f);

            if (_data.isFirstIndex)
            {
                Vector2 new_pos;
                if (_data.isLeft)
                {
                    new_pos = UIHelper.PosWorld2Canvas(posL, m_Canvas);
                }
                else
                {
                    new_pos = UIHelper.PosWorld2Canvas(posR, m_Canvas);
                }

                battleProxy().m_battleMgr.CreateCardGroupEffect(_data, new_pos, this.gameObject);
            }
        }

        /// <summary>
        /// args: [0] this hit's score, [1] the acting side's total, [2] the other side's total
        /// (ints, unboxed), [3] whether it is the player. Any fifth argument, whatever its value,
        /// marks an equipment bonus.
        /// </summary>
        bool ShowJumpScoreToUI(params object[] args)
        {
            
            if (this == null || !this.gameObject.activeInHierarchy)
                return true;

            int one_score = (int)args[0];
            int sum_score = (int)args[1];
            int other_score = (int)args[2];
            bool is_player = Convert.ToBoolean(args[3]);

            bool is_equip = false;
            if (args.Length > 4)
                is_equip = true;

            if (is_player)
            {
                if (is_equip)
                {
                    // Equipment tips float 0.58 world units above the dog. In single layouts the
                    // player's tip is pinned to x = 60 in canvas space and keeps its height.
                    Vector2 new_pos = UIHelper.PosWorld2Canvas(posL + new Vector3(0, 0.58f, 0), m_Canvas); 
                    if(curBattleType == Enum_BattleType.Single|| curBattleType == Enum_BattleType.PVPChallenge)
                    {
                        new_pos = new Vector3(60, new_pos.y, 0);
                    }
                    if (battleProxy() != null && !battleProxy().IsQuickToEnd)
                        battleProxy().m_battleMgr.createScoreTips(new_pos, this.gameObject, one_score, false, 0, null, is_equip);
                }
                else
                {
                    // Non-equipment player tips are parented to leftJumpScorePoint at a 20-unit
                    // offset.
                    if (battleProxy() != null && !battleProxy().IsQuickToEnd)
                        battleProxy().m_battleMgr.createScoreTips(new Vector3(20, 0, 0), leftJumpScorePoint.gameObject, one_score, false, 0, null, is_equip);
                }
            }
            else
            {
                if (is_equip)
                {
                    Vector2 new_pos = UIHelper.PosWorld2Canvas(posR + new Vector3(0, 0.58f, 0), m_Canvas);

                    if (battleProxy() != null && !battleProxy().IsQuickToEnd)
                        battleProxy().m_battleMgr.createScoreTips(new_pos, this.gameObject, one_score, false, 0, null, is_equip);
                }
                else
                {
                    // Enemy tips shift left by digit count so wide numbers stay inside the bar:
                    // 1234 has 4 digits and moves to x = -20, 12345 moves to x = -40, and other
                    // lengths stay at zero.
                    int _score_length = one_score.ToString().Length;

                    UI_BattleScoreTips tips = null;

                    if (battleProxy() != null && !battleProxy().IsQuickToEnd)
                        tips = battleProxy().m_battleMgr.createScoreTips(Vector2.zero, rightJumpScorePoint.gameObject, one_score, false, 0, null, is_equip);


                    if (tips != null)
                    {
                        if (_score_length == 4)
                        {
                            tips.transform.localPosition = new Vector3(-20, 0, 0);
                        }
                        else if (_score_length == 5)
                        {
                            tips.transform.localPosition = new Vector3(-40, 0, 0);
                        }
                    }

                }
            }



            // Single layouts show only the acting total; the others update the two-sided totals
            // and the bar.
            if (curBattleType == Enum_BattleType.Single || curBattleType == Enum_BattleType.PVPChallenge)
            {
                ChangeSingleScore(sum_score, false);
            }
            else
            {
                InitScoreData(sum_score, other_score, is_player);
            }

            // Every jump score also replays both head animations.
            ShowHeadEff();
            return true;
        }

        /// <summary>
        /// Same argument layout as ShowActionScoreToUI: [0] tag list, [2] and [3] boxed floats, [4]
        /// is-player, [6] boxed int card type; [1] and [5] are not read. Unlike that handler, it
        /// spawns no tips and does not check whether the view is active.
        /// </summary>
        bool ShowExtraScore(params object[] args)
        {
            List<StageTagData> tag_datas = (List<StageTagData>)args[0];
            float sum_score = (float)args[2];
            float other_score = (float)args[3];
            bool is_player = Convert.ToBoolean(args[4]);
            curCardType = (Enum_CardType)((int)args[6]);
            if (curBattleType == Enum_BattleType.Single || curBattleType == Enum_BattleType.PVPChallenge)
            {
                ChangeSingleScore((int)sum_score, true, tag_datas);
            }
            else
            {
                if (is_player)
                {
                    // Tag totals advance only for the player; updateTagScore also returns early
                    // for the enemy.
                    updateTagScore(tag_datas, is_player);
                }

                InitScoreData(sum_score, other_score, is_player);
            }
            return true;
        }

        /// <summary>
        /// Spawns one floating tip per tag over the acting dog, then updates the totals the same
        /// way ShowExtraScore does. Hidden views drop the event so no coroutine starts on an
        /// inactive object.
        /// </summary>
        bool ShowActionScoreToUI(params object[] args)
        {
            if (!this.gameObject.activeInHierarchy)
                return true;

            List<StageTagData> tag_datas = (List<StageTagData>)args[0];
            float sum_score = (float)args[2];
            float other_score = (float)args[3];
            bool is_player = Convert.ToBoolean(args[4]);
            curCardType = (Enum_CardType)((int)args[6]);

            // Starting height of the first tag tip above the dog; each later tag sits 0.16 lower,
            // so three tags land at 0.58, 0.42 and 0.26.
            float _delta_y = 0.58f;

            StartCoroutine(waitForShowAddScore(is_player, tag_datas, curCardType, _delta_y));

            if (curBattleType == Enum_BattleType.Single || curBattleType == Enum_BattleType.PVPChallenge)
            {
                ChangeSingleScore((int)sum_score, true, tag_datas);
            }
            else
            {
                if (is_player)
                {
                    updateTagScore(tag_datas, is_player);
                }

                InitScoreData(sum_score, other_score, is_player);
            }
            return true;
        }

        /// <summary>
        /// Waits 0.05 seconds, then creates a tag tip for each entry in list order. The loop stops
        /// early if the battle proxy disappears or the view is destroyed or hidden. No tips are
        /// created while the battle is quick-ending.
        /// </summary>
        IEnumerator waitForShowAddScore(bool is_player, List<StageTagData> data_tag, Enum_CardType card_type, float _delta_y)
        {
            yield return new WaitForSeconds(0.05f);
            for (int i = 0; i < data_tag.Count; i++)
            {
                if (battleProxy() == null)
                    break;

                if (this == null || !this.gameObject.activeInHierarchy)
                    break;

                StageTagData data = data_tag[i];

                if (is_player)
                {
                    Vector2 new_pos = UIHelper.PosWorld2Canvas(posL + new Vector3(0, _delta_y, 0), m_Canvas);

                    if (battleProxy() != null && !battleProxy().IsQuickToEnd)
                        battleProxy().m_battleMgr.createScoreTips(new_pos, this.gameObject, 0, true, data.TagID, data, false, card_type);
                }
                else
                {
                    Vector2 new_pos = UIHelper.PosWorld2Canvas(posR + new Vector3(0, _delta_y, 0), m_Canvas);

                    if (battleProxy() != null && !battleProxy().IsQuickToEnd)
                        battleProxy().m_battleMgr.createScoreTips(new_pos, this.gameObject, 0, true, data.TagID, data, false, card_type);
                }

                _delta_y -= 0.16f;
            }
        }

        /// <summary>
        /// args[0] true slides the tab to its shown position and false to its hidden one, over 0.2
        /// seconds linearly.
        /// </summary>
        bool ShowOrHideBottom(params object[] args)
        {
            if (Convert.ToBoolean(args[0]))
            {
                UIHelper.MoveTo(skillTab.gameObject, bottom_up_pos, 0.2f, iTween.EaseType.linear, iTween.LoopType.none);
            }
            else
            {
                UIHelper.MoveTo(skillTab.gameObject, bottom_down_pos, 0.2f, iTween.EaseType.linear, iTween.LoopType.none);
            }
            return true;
        }


        /// <summary>
        /// Called when the ready animation ends. Fills the two-sided tag labels, slides the score
        /// bar in, and loads head icons. In PVPChallenge the tab stays at the lower position;
        /// otherwise it rises fully.
        /// </summary>
        void playUpDownEffect()
        {
            InitDoubleTagName();

            if (gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
            {
                UIHelper.MoveTo(skillTab.gameObject, bottom_down_pos, 0.2f, iTween.EaseType.linear, iTween.LoopType.none);
            }
            else
            {
                UIHelper.MoveTo(skillTab.gameObject, bottom_up_pos, 0.2f, iTween.EaseType.linear, iTween.LoopType.none);
            }
           

            UIHelper.MoveTo(topScoreTrans.gameObject, score_down_pos, 0.2f, iTween.EaseType.linear, iTween.LoopType.none);

            CreatePetHeadIcon();
        }

        /// <summary>
        /// Reverse of playUpDownEffect: the tab drops and the score bar rises off screen.
        /// </summary>
        public void PlayFlyBottom()
        {
            UIHelper.MoveTo(skillTab.gameObject, bottom_down_pos, 0.2f, iTween.EaseType.linear, iTween.LoopType.none);
            UIHelper.MoveTo(topScoreTrans.gameObject, score_up_pos, 0.2f, iTween.EaseType.linear, iTween.LoopType.none);
        }

        void initUpDownPos()
        {
            // Uses a fixed y of -1100 rather than bottom_bottom_pos.y, so the tab starts below all
            // three slide targets.
            skillTab.transform.localPosition = new Vector3(bottom_bottom_pos.x, -1100, bottom_bottom_pos.z);
            topScoreTrans.transform.localPosition = score_up_pos;
        }


        /// <summary>
        /// Loads the player's pet head prefab by its ResVO entry. Each callback clears the parent
        /// first, so repeated calls leave one icon. The enemy head and both names are filled only
        /// in DoublePVE and DoublePVP.
        /// </summary>
        void CreatePetHeadIcon()
        {
            ResVO leftvo = DataBase.GetData<ResVO>((battleProxy().PlayerPetAttr.petAttr.id.ToString()));

            StartCoroutine(UIHelper.LoadPrefab(leftvo.bundle, leftvo.prefab1, (obj) => {

                UIHelper.DestroyAllChildren(leftHeadParentTrans, string.Empty);
                GameObject _go = UGUItools.CreateCompByPrefab(obj, leftHeadParentTrans.gameObject, false, false);
                _go.transform.localScale *= 1f;
                UIHelper.SetActive(true, _go.gameObject);
            }));

            if (battleProxy().CurBattleType == Enum_BattleType.DoublePVE || battleProxy().CurBattleType == Enum_BattleType.DoublePVP)
            {
                ResVO rightvo = DataBase.GetData<ResVO>((battleProxy().EnemyPetAttr.petAttr.id.ToString()));
                StartCoroutine(UIHelper.LoadPrefab(rightvo.bundle, rightvo.prefab1, (obj) => {

                    UIHelper.DestroyAllChildren(rightHeadParentTrans, string.Empty);
                    GameObject _go = UGUItools.CreateCompByPrefab(obj, rightHeadParentTrans.gameObject, false, false);
                    _go.transform.localScale *= 1f;
                    UIHelper.SetActive(true, _go.gameObject);
                }));

                leftHeadNameTex.text = GameProxy.m_PlayerInfo.playervo.nickname;
                rightHeadNameTex.text = battleProxy().EnemyPetAttr.accountName;
            }

        }

        #region doubledata

        /// <summary>
        /// Sets curBattleType from the proxy, finds the single-score container, and then either
        /// fills the single panel or shows the two-sided panel and hides the single one.
        /// </summary>
        bool StartInitSingleUI(params object[] args)
        {
            int[] target_tag_array = battleProxy().targetTagArray;
            curBattleType = battleProxy().CurBattleType;
            ForSingleScoreTrans = topScoreTrans.FindChild("SingleScoreCtr");
            singleNextTrans = ForSingleScoreTrans.FindChild("target");
            if (curBattleType == Enum_BattleType.Single || curBattleType == Enum_BattleType.PVPChallenge)
            {
                initSingleData(target_tag_array);
            }
            else
            {
                UIHelper.SetActive(true, forDoubleScoreTrans.gameObject);
                UIHelper.SetActive(false, ForSingleScoreTrans.gameObject);
            }


            return true;
        }

        /// <summary>
        /// args[0] true puts a cup on the left and false on the right. Each call clones goldCupGO
        /// again, so repeated events add more cups.
        /// </summary>
        bool ShowGoldCup(params object[] args)
        {
            bool is_new = Convert.ToBoolean(args[0]);
            if (is_new)
            {
                GameObject goldCup = UGUItools.CreateCompByPrefab(goldCupGO, leftGoldTrans.gameObject, true, false);
                UIHelper.SetActive(true, goldCup.gameObject);
            }
            else
            {
                GameObject goldCup = UGUItools.CreateCompByPrefab(goldCupGO, rightGoldTrans.gameObject, true, false);
                UIHelper.SetActive(true, goldCup.gameObject);
            }

            return true;
        }

        /// <summary>
        /// Mirrors the subscriptions in GameStart. The guide overlay is destroyed here because
        /// GameStart passed it to ResetForFrontPos under the down root canvas.
        /// </summary>
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.BattleReadyStartOver.ToString(), BattleReadyStartOver);
            facade.RemoveEvent(Event_Enum.ShowOrHideBottom.ToString(), ShowOrHideBottom);
            facade.RemoveEvent(Event_Enum.ShowActionScoreToUI.ToString(), ShowActionScoreToUI);
            facade.RemoveEvent(Event_Enum.ShowCardTypeEffect.ToString(), ShowCardTypeEffect);
            facade.RemoveEvent(Event_Enum.Battle_ShowExtraScore.ToString(), ShowExtraScore);
            facade.RemoveEvent(Event_Enum.ShowJumpScoreToUI.ToString(), ShowJumpScoreToUI);
            facade.RemoveEvent(Event_Enum.SetDogPos.ToString(), SetDogPos);

            facade.RemoveEvent(Event_Enum.StartInitSingleUI.ToString(), StartInitSingleUI);
            facade.RemoveEvent(Event_Enum.ShowGoldCup.ToString(), ShowGoldCup);
            facade.RemoveEvent(Event_Enum.ResetScore.ToString(), ResetScore);
            facade.RemoveEvent(Event_Enum.Battle_ChangeGuider.ToString(), Battle_ChangeGuider);
            facade.RemoveEvent(Event_Enum.Battle_ShowOrHideGuideTip.ToString(), ShowOrHideGuideTip);
            facade.RemoveEvent(Event_Enum.Story1_DanceStart.ToString(), Story1_DanceStart);

            if (m_guideTrans != null)
            {
                GameObject.Destroy(m_guideTrans.gameObject);
            }
        }

        /// <summary>
        /// Asks ChangeGuider whether this index needs a drag hint. If so, Battle_UpdateCanDragCards
        /// goes out 0.2 seconds later with the returned card index and false, under a uniquely
        /// numbered timer key.
        /// </summary>
        bool Battle_ChangeGuider(params object[] args)
        {
            int _index = Convert.ToInt32(args[0]);
            bool is_need_drag = false;
            int drag_index = ChangeGuider(_index, true, out is_need_drag);
            if (is_need_drag)
            {
                _drag_index++;
                TimerMgr.Register(string.Format("ResetDragCards{0}", _drag_index), 0.2f, () =>
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Battle_UpdateCanDragCards.ToString(), drag_index, false));
                });
            }
            return true;
        }

        /// <summary>
        /// Shows the single panel and fills its tag rows from the target tag array. An empty array,
        /// or a first id of 0, hides both rows. One id shows only tag one, named through its ResVO.
        /// Two ids show both, named from entries 1 and 2 of the top target list. Arrays longer than
        /// two leave both rows active as set on the next lines.
        /// </summary>
        void initSingleData(int[] target_tag_array)
        {

            ForSingleScoreTrans = topScoreTrans.FindChild("SingleScoreCtr");
            singleNextTrans = ForSingleScoreTrans.FindChild("target");
            // Must run before the lookups below, since it assigns the Text fields they write to.
            initSingleUI();
            List<StageTargetData> datas = CommonDataMgr.GetTargetList(Enum_TargetEnterType.Top, null, null);

            UIHelper.SetActive(false, forDoubleScoreTrans.gameObject);
            UIHelper.SetActive(true, ForSingleScoreTrans.gameObject);

            totalNameTex.text = ConvertDataMgr.GetTextByID("142",string.Empty);
            totalScoreTex.text = "000000";

            UIHelper.SetActive(true, SingleTagOneScoreTrans.gameObject, SingleTagTwoScoreTrans.gameObject);
            if (target_tag_array.Length == 0)
            {
                UIHelper.SetActive(false, SingleTagOneScoreTrans.gameObject, SingleTagTwoScoreTrans.gameObject);
            }
            else if (target_tag_array.Length == 1)
            {
                if (target_tag_array[0] == 0)
                {
                    UIHelper.SetActive(false, SingleTagOneScoreTrans.gameObject, SingleTagTwoScoreTrans.gameObject);
                    return;
                }
                UIHelper.SetActive(true, SingleTagOneScoreTrans.gameObject);
                UIHelper.SetActive(false, SingleTagTwoScoreTrans.gameObject);
                ResVO vo = DataBase.GetData<ResVO>((target_tag_array[0].ToString()));
                tagOneNameTex.text = ConvertDataMgr.GetTextByID(vo.name.ToString(), string.Empty);
                tagOneScoreTex.text = "0";


                UIHelper.SetActive(false, SingleTagTwoScoreTrans.gameObject);

            }
            else if (target_tag_array.Length == 2)
            {
                if (target_tag_array[0] == 0)
                {
                    UIHelper.SetActive(false, SingleTagOneScoreTrans.gameObject, SingleTagTwoScoreTrans.gameObject);
                    return;
                }

                UIHelper.SetActive(true, SingleTagOneScoreTrans.gameObject, SingleTagTwoScoreTrans.gameObject);

                tagOneNameTex.text = datas[1].targetName;
                tagTwoNameTex.text = datas[2].targetName;
                tagOneScoreTex.text = "0";
                tagTwoScoreTex.text = "0";


            }


        }

        /// <summary>
        /// Binds the single panel's name and score texts and adds the roller for the total. This
        /// must happen before ChangeSingleScore, which uses rollForSingleTotalScore.
        /// </summary>
        void initSingleUI()
        {
            SingleTotalScoreTrans = singleNextTrans.FindChild("Total");
            SingleTagOneScoreTrans = singleNextTrans.FindChild("TagOne");
            SingleTagTwoScoreTrans = singleNextTrans.FindChild("TagTwo");
            totalNameTex = SingleTotalScoreTrans.FindChild("targetName").GetComponent<Text>();
            tagOneNameTex = SingleTagOneScoreTrans.FindChild("targetName").GetComponent<Text>();
            tagTwoNameTex = SingleTagTwoScoreTrans.FindChild("targetName").GetComponent<Text>();
            totalScoreTex = SingleTotalScoreTrans.FindChild("bg/score").GetComponent<Text>();
            tagOneScoreTex = SingleTagOneScoreTrans.FindChild("bg/score").GetComponent<Text>();
            tagTwoScoreTex = SingleTagTwoScoreTrans.FindChild("bg/score").GetComponent<Text>();

            rollForSingleTotalScore = totalScoreTex.gameObject.AddComponent<RollNumberForBattle>();

        }

        /// <summary>
        /// Adds the canAddScore of the matching target tags to the running totals and rolls the
        /// shown numbers over 1 second. Example: tag one showing "50" with a matching entry worth
        /// 30 rolls from 50 to 80. It does nothing for the enemy, when there are no target tags, or
        /// when the list is null or empty.
        /// </summary>
        void updateTagScore(List<StageTagData> tag_datas, bool is_player)
        {
            if (battleProxy().targetTagArray == null || battleProxy().targetTagArray.Length == 0)
                return;

            if (!is_player)
                return;
            if ( tag_datas != null && tag_datas.Count > 0)
            {
                StageTagData tag_one = null;
                StageTagData tag_two = null;

                if (battleProxy().targetTagArray.Length > 0)
                {
                    tag_one = CheckIsNeedRollScore(tag_datas, battleProxy().targetTagArray[0]);

                    if (tag_one != null)
                    {
                        _last_tag_one_score += tag_one.canAddScore;
                    }
                }

                if (battleProxy().targetTagArray.Length > 1)
                {
                    tag_two = CheckIsNeedRollScore(tag_datas, battleProxy().targetTagArray[1]);

                    if (tag_two != null)
                    {
                        _last_tag_two_score += tag_two.canAddScore;
                    }
                }

                if (curBattleType == Enum_BattleType.Single || curBattleType == Enum_BattleType.PVPChallenge)
                {
                    if (tag_one != null)
                        RollNumber.Get(tagOneScoreTex.gameObject).DoRoll(Convert.ToInt32(tagOneScoreTex.text), _last_tag_one_score, 1f, iTween.EaseType.linear, false, "{0}");

                    if (tag_two != null)
                        RollNumber.Get(tagTwoScoreTex.gameObject).DoRoll(Convert.ToInt32(tagTwoScoreTex.text), _last_tag_two_score, 1f, iTween.EaseType.linear, false, "{0}");
                }
                else
                {
                    if (is_player)
                    {
                        if (tag_one != null)
                            RollNumber.Get(double_tagOneTagScoreTex.gameObject).DoRoll(Convert.ToInt32(double_tagOneTagScoreTex.text), _last_tag_one_score, 1f, iTween.EaseType.linear, false, "{0}");

                        if (tag_two != null)
                            RollNumber.Get(double_tagTwoTagScoreTex.gameObject).DoRoll(Convert.ToInt32(double_tagTwoTagScoreTex.text), _last_tag_two_score, 1f, iTween.EaseType.linear, false, "{0}");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first entry that is both a target tag and has tag_id, or null; later entries
        /// with the same id are ignored.
        /// </summary>
        StageTagData CheckIsNeedRollScore(List<StageTagData> tag_data, int tag_id)
        {
            for (int i = 0; i < tag_data.Count; i++)
            {
                if (tag_data[i].isTargetTag && tag_data[i].TagID == tag_id)
                {
                    return tag_data[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Two-sided layouts only. Labels tag slots from the target tag ids, skipping ids of 0.
        /// Then, if a graphical target string exists, fills the free slots with shape icons and
        /// "0/count" counters. With no tags, the first shape takes slot one and a second shape
        /// takes slot two; with one tag, the first shape takes slot two.
        /// </summary>
        void InitDoubleTagName()
        {
            if (curBattleType != Enum_BattleType.Single && curBattleType != Enum_BattleType.PVPChallenge)
            {
                tagNum = battleProxy().targetTagArray.Length;
                if (battleProxy().targetTagArray != null && battleProxy().targetTagArray.Length > 0)
                {
                    if (battleProxy().targetTagArray[0] != 0)
                    {
                        UIHelper.SetActive(true, double_tagOneTrans.gameObject);
                        double_tagOneTagNameTex.text = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>((battleProxy().targetTagArray[0].ToString())).name.ToString(),string.Empty);
                        double_tagOneTagScoreTex.text = "0";
                    }

                    if (battleProxy().targetTagArray.Length > 1)
                    {
                        if (battleProxy().targetTagArray[1] != 0)
                        {
                            UIHelper.SetActive(true, double_tagTwoTrans.gameObject);
                            double_tagTwoTagNameTex.text = ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>((battleProxy().targetTagArray[1].ToString())).name.ToString(),string.Empty);
                            double_tagTwoTagScoreTex.text = "0";
                        }
                    }
                    else
                    {
                       
                            UIHelper.SetActive(false, double_tagTwoTrans.gameObject);
                        
                    }

                }
                else
                {
                    UIHelper.SetActive(false, double_tagOneTrans.gameObject, double_tagTwoTrans.gameObject);
                }

                if (!string.IsNullOrEmpty(battleProxy().graphicalTarget))
                {
                    // For a string such as "5,3;7,2", shapeNum is 2, _shape is {5, 3} and _shape1
                    // is {7, 2}, so the counters read 0/3 and 0/2.
                    _graphical = UIHelper.StringToTArray<string>(battleProxy().graphicalTarget, ';');
                    shapeNum = _graphical.Length;
                    if (tagNum == 0)
                    {
                        UIHelper.SetActive(true, double_tagTwoTrans.gameObject);
                        _shape = UIHelper.StringToTArray<int>(_graphical[0], ',');

                        ParamVO vo = DataBase.GetData<ParamVO>((_shape[0].ToString()));
                        //图形tag
                        CommonDataMgr.createPrefab(double_tagOneTagParent.gameObject, vo.bundle, UIHelper.GetPrefByName(vo.functionValue1,UIHelper.Enum_ActionIconType.GraphicalForBattle), null);
                        double_tagOneTagNameTex.text = string.Empty;
                        double_tagOneTagScoreTex.text = string.Format("0/{0}", _shape[1]);
                        UIHelper.SetActive(true, double_tagOneTrans.gameObject);
                        if (shapeNum > 1)
                        {
                            _shape1 = UIHelper.StringToTArray<int>(_graphical[1], ',');
                            ParamVO vo1 = DataBase.GetData<ParamVO>((_shape1[0].ToString()));

                            CommonDataMgr.createPrefab(double_tagTwoTagParent.gameObject, vo.bundle, UIHelper.GetPrefByName(vo1.functionValue1, UIHelper.Enum_ActionIconType.GraphicalForBattle), null);
                            double_tagTwoTagNameTex.text = string.Empty;
                            double_tagTwoTagScoreTex.text = string.Format("0/{0}", _shape1[1]);
                        }
                    }
                    else if (tagNum == 1)
                    {

                        UIHelper.SetActive(true, double_tagTwoTrans.gameObject);
                        _shape = UIHelper.StringToTArray<int>(_graphical[0], ',');

                        ParamVO vo = DataBase.GetData<ParamVO>((_shape[0].ToString()));
                        //图形tag
                        CommonDataMgr.createPrefab(double_tagTwoTagParent.gameObject, vo.bundle, UIHelper.GetPrefByName(vo.functionValue1, UIHelper.Enum_ActionIconType.GraphicalForBattle), null);
                        double_tagTwoTagNameTex.text = string.Empty;
                        double_tagTwoTagScoreTex.text = string.Format("0/{0}", _shape[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the shape counters with the values returned by SetGraphicalNum for each shape
        /// id, against the required counts. It uses the same slot choice as InitDoubleTagName, so
        /// it relies on that method having filled _shape and _shape1.
        /// </summary>
        public void UpdateGraphicalNum()
        {
            if (shapeNum > 0)
            {
                if (tagNum == 0)
                {
                    if (shapeNum == 1)
                    {
                        double_tagOneTagScoreTex.text = string.Format("{0}/{1}", battleProxy().SetGraphicalNum(_shape[0], false).ToString(), _shape[1]);
                    }
                    else
                    {
                        double_tagOneTagScoreTex.text = string.Format("{0}/{1}", battleProxy().SetGraphicalNum(_shape[0], false).ToString(), _shape[1]);
                        double_tagTwoTagScoreTex.text = string.Format("{0}/{1}", battleProxy().SetGraphicalNum(_shape1[0], false).ToString(), _shape1[1]);
                    }
                }
                else if (tagNum == 1)
                {
                    double_tagTwoTagScoreTex.text = string.Format("{0}/{1}", battleProxy().SetGraphicalNum(_shape[0], false).ToString(), _shape[1]);
                }
            }
        }

        /// <summary>
        /// Slides the bars in. Outside the story guide, single layouts also open the story tip
        /// panel, formatting text 1266 with the challenge finish score in PVPChallenge or the stage
        /// target total otherwise.
        /// </summary>
        bool BattleReadyStartOver(params object[] args)
        {
            playUpDownEffect();
            if (!GameProxy.IsStoryGuide)
            {
                if (gameproxy().curBattleType == Enum_BattleType.Single || gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
                {
                    UIHelper.SetActive(true, m_StoryGuideTipsTrans.gameObject);
                    m_StoryGuideTipsTex.text = ConvertDataMgr.GetTextByID("1266", gameproxy().curBattleType == Enum_BattleType.PVPChallenge ? battleProxy().m_challengeData.ChallengeData.finishScore.ToString() : battleProxy().targetTotalScore.ToString());
                }
            }
            
            return true;
        }

        /// <summary>
        /// A score of zero or less shows "000000" with no roll; anything higher rolls the total to
        /// that value, so 1500 sets toNum to 1500. Action events also advance the player's tag
        /// totals. The target check runs in both cases.
        /// </summary>
        public void ChangeSingleScore(int score, bool is_action = false, List<StageTagData> tag_datas = null)
        {
            if (score <= 0)
            {
                totalScoreTex.text = "000000";
            }
            else
            {
                RollNumData roll_num = new RollNumData();
                roll_num.toNum = score;
                rollForSingleTotalScore.InitData(roll_num);
            }

            if (is_action)
            {
                updateTagScore(tag_datas, true);
            }

            CheckScoreToTarget(score);

        }

        /// <summary>
        /// Compares against targetTotalScore in every mode. Reaching it reveals the tip marker and,
        /// in PVPChallenge, the over button; nothing in this class hides them again.
        /// </summary>
        void CheckScoreToTarget(float _score)
        {
            if (battleProxy() != null && _score >= battleProxy().targetTotalScore)
            {
                UIHelper.SetActive(true, m_storyTipGO);
                if (battleProxy().CurBattleType == Enum_BattleType.PVPChallenge)
                {
                    UIHelper.SetActive(true, m_overBtn);
                }
            }
        }

        /// <summary>
        /// Thin entry point kept public; it only forwards to ChangeTopScores.
        /// </summary>
        public void InitScoreData(float left_score, float right_score, bool is_left)
        {
            ChangeTopScores(left_score, right_score, is_left);
        }

        /// <summary>
        /// A zero score means "keep what is shown": left_score 0 with the left text "350" uses 350.
        /// Only the side named by is_left rolls, but the bar uses both values, so left 300 and
        /// right 100 set it to 0.75.
        /// </summary>
        public void ChangeTopScores(float left_score, float right_score, bool is_left)
        {
            if (left_score == 0)
                left_score = Convert.ToInt32(leftTotalNumTex.text);

            if (right_score == 0)
                right_score = Convert.ToInt32(rightTotalNumTex.text);

            if (is_left)
            {
                RollNumber.Get(leftTotalNumTex.gameObject).DoRoll(Convert.ToInt32(leftTotalNumTex.text), (int)left_score, 1f, iTween.EaseType.linear, false, "{0}");
            }
            else
            {
                RollNumber.Get(rightTotalNumTex.gameObject).DoRoll(Convert.ToInt32(rightTotalNumTex.text), (int)right_score, 1f, iTween.EaseType.linear, false, "{0}");
            }

            GetPercents(left_score, right_score);

            CheckScoreToTarget(left_score);
        }

        /// <summary>
        /// Left share of the combined score, with an even 0.5 split when both are zero to avoid
        /// dividing by zero.
        /// </summary>
        void GetPercents(float left_score, float right_score)
        {
            float sum_score = left_score + right_score;
            float percent = 0;
            if (sum_score == 0)
            {
                percent = 0.5f;
            }
            else
            {
                percent = left_score / sum_score;
            }

            ScoreSmoothCtrl.InitData(percent, 400);
        }

        #endregion
        /// <summary>
        /// Enables and replays the legacy Animation on both head transforms.
        /// </summary>
        void ShowHeadEff()
        {
            leftHeadTrans.GetComponent<Animation>().enabled = true;
            leftHeadTrans.GetComponent<Animation>().Play();
            rightHeadTrans.GetComponent<Animation>().enabled = true;
            rightHeadTrans.GetComponent<Animation>().Play();
        }

        private System.Collections.IEnumerator nextFunc()
        {
            // Delay before the card templates are looked up and the lists are filled.
            yield return new WaitForSeconds(1.5f);
           
            loadCard();
        }

        /// <summary>
        /// Unlike battleProxy, this has no registration check and casts whatever the facade
        /// returns.
        /// </summary>
        GameProxy gameproxy() { return (GameProxy)facade.GetProxy(GameCommand.NAME); }

        protected override void GameUpdate()
        {
        }

        /// <summary>
        /// Activates the GameObject after the base Show, so event handlers that test
        /// activeInHierarchy start accepting events.
        /// </summary>
        public override void Show()
        {
            base.Show();
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Story flow hook: allows story tips to be toggled and opens the story tip panel right
        /// away.
        /// </summary>
        bool Story1_DanceStart(params object[] args)
        {
            is_can_show = true;
            UIHelper.SetActive(true, m_StoryGuideTipsTrans.gameObject);
            return true;
        }

        /// <summary>
        /// args[0] asks to show or hide the guide tips. The tip text is taken from m_advanceTips by
        /// curRoundNum - 1, so round 1 reads index 0, and an empty tip turns a show request into a
        /// hide. In the story guide only the story panel changes, and only once is_can_show is set;
        /// otherwise only the normal tip panel changes.
        /// </summary>
        bool ShowOrHideGuideTip(params object[] args)
        {
            bool is_show = Convert.ToBoolean(args[0]);
            if (is_show)
            {
                string tips = battleProxy().m_PVEData.m_advanceTips[battleProxy().curRoundNum - 1];
                m_guideTex.text = tips;

                if (GameProxy.IsStoryGuide)
                {
                    m_StoryGuideTipsTex.text = tips;
                }
                else
                {
                    m_StoryGuideTipsTex.text = ConvertDataMgr.GetTextByID("1266", gameproxy().curBattleType == Enum_BattleType.PVPChallenge ? battleProxy().m_challengeData.ChallengeData.finishScore.ToString() : battleProxy().targetTotalScore.ToString());
                }

                if (string.IsNullOrEmpty(tips))
                    is_show = false;
            }

            if (GameProxy.IsStoryGuide)
            {
                if (is_can_show)
                {
                    UIHelper.SetActive(false, m_guideTipsTrans.gameObject);
                    UIHelper.SetActive(is_show, m_StoryGuideTipsTrans.gameObject);
                }
            }
            else
            {
                UIHelper.SetActive(is_show, m_guideTipsTrans.gameObject);
            }
            return true;
        }

        /// <summary>
        /// With is_can_check false, the arrow is hidden and 0 is returned. Otherwise the step from
        /// CheckIsNeedGuide is shifted up by one. Steps 2 to 5 place the arrow over a card and
        /// return that card's index: step 2 uses DragCardLeft and card 1, step 3 card 0, step 4
        /// card 1, step 5 card 2. Any other step leaves the arrow at the origin with card 0.
        /// </summary>
        public int ChangeGuider(int _index, bool is_can_check, out bool is_need_drag)
        {
            int drag_index = 0;
            is_need_drag = false;
            if (!is_can_check)
            {
                UIHelper.SetActive(false, m_guideTrans.gameObject);
            }
            else
            {
                int guide_step = 0;
                is_need_drag = battleProxy().m_PVEData.CheckIsNeedGuide(_index, out guide_step);
                guide_step++;
                if (!is_need_drag)
                {
                    UIHelper.SetActive(false, m_guideTrans.gameObject);
                }
                else
                {
                    UIHelper.SetActive(true, m_guideTrans.gameObject);
                    Vector3 guide_pos = Vector3.zero;
                    GameGuiderUIAnimType anim_type = GameGuiderUIAnimType.DragCard;
                    if (guide_step == 2)
                    {
                        guide_pos = new Vector3(-97, -380, 0);
                        anim_type = GameGuiderUIAnimType.DragCardLeft;
                        drag_index = 1;
                    }
                    else if (guide_step == 3)
                    {
                        guide_pos = new Vector3(-129, -380, 0);
                        drag_index = 0;
                    }
                    else if (guide_step == 4)
                    {
                        guide_pos = new Vector3(3, -380, 0);
                        drag_index = 1;
                    }
                    else if (guide_step == 5)
                    {
                        guide_pos = new Vector3(135, -380, 0);
                        drag_index = 2;
                    }

                    m_guideTrans.transform.localPosition = guide_pos;
                    m_guiderAnimator.enabled = true;
                    // The animator picks its clip from the integer "ID" parameter set to the
                    // enum's value.
                    m_guiderAnimator.SetInteger("ID", (int)anim_type);
                }
            }
            return drag_index;
        }

        /// <summary>
        /// Finds the card templates and always initializes the skill detail. The release list is
        /// skipped for guided DoublePVE and for PVPChallenge; the latter fills it through
        /// InitCardData after its challenge data is prepared.
        /// </summary>
        void loadCard()
        {
            ActionItem = this.transform.FindChild("UI_BattleActionItem").gameObject;
            cardItem = this.transform.FindChild("UI_BattleActionCard").gameObject;
            canReleaseCardItem = this.transform.FindChild("UI_BattleCanReleaseCardItem").gameObject;
            ui_battleSkillDetial.InitData(cardItem, ActionItem);

            if (gameproxy().curBattleType == Enum_BattleType.DoublePVE && battleProxy().m_PVEData.isGuide)
                return;

            if (gameproxy().curBattleType == Enum_BattleType.PVPChallenge)
                return;

            InitCardDatas();
        }

        /// <summary>
        /// The proxy's challenge data must be set up before the release list reads it, hence the
        /// order of these two calls.
        /// </summary>
        public void InitCardData()
        {
            battleProxy().InitPVPChallengeData();
            InitCardDatas();
        }

        /// <summary>
        /// Requires loadCard to have run first, since it sets canReleaseCardItem and ActionItem.
        /// </summary>
        public void InitCardDatas()
        {
            ui_battleCanReleaseActionDetial.initData(canReleaseCardItem, ActionItem);
        }
    }
}
