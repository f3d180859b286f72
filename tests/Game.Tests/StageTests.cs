/*
 * Drives the running game through the stage map by clicking scene object paths and waiting for
 * others to appear, then checks the screens against the StageVO table, text lookups and player
 * values. Each test starts from home, opens the map with OpenStages and ends with BackHome, so the
 * next test in the "Game" collection finds home again. Stages and Points compare the table's
 * chapter 1 stage count at a difficulty with the active stage points on the map. The test that
 * lowers stamina restores it in a finally block.
 */
using System.Linq;
using CoreGameLib;
using melbeVo;
using net.ib.dt.db.vo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The stage map and what opens from it: atlas, chapter box, stage details, the PVE battle (J019, J093, J072, J095, J001).</summary>
    [Collection("Game")]
    public class StageTests
    {
        /// <summary>
        /// The GameRun given to every class of the "Game" collection; its UI state carries over
        /// from test to test, which is why each test has to leave the game on the home screen.
        /// </summary>
        readonly GameRun game;

        public StageTests(GameRun game)
        {
            this.game = game;
            // Each test instance calls Start before its test runs, and the helpers below then
            // expect the home screen.
            game.Start();
        }

        // Home's bottom menu, Battle: the stage map, its stage points placed.
        void OpenStages()
        {
            // The Battle button may not be found until BC is clicked, so BC is clicked first and
            // given a second to show it.
            if (game.Find("Canvas/UI_Home/BC/Battle") == null)
            {
                game.Click("Canvas/UI_Home/BC");
                game.Wait(1f);
            }
            game.Click("Canvas/UI_Home/BC/Battle");
            // The first stage point under chapter_1 shows that the map has loaded; if it is
            // missing after 15 seconds the test fails here.
            Assert.NotNull(game.WaitFor("Canvas/StageScene/chapter_1/UI_StagePointItem", 15f));
            game.Wait(1f);
        }

        void BackHome()
        {
            // BackHome waits up to 20 seconds for UI_Home and then a second more, so the next
            // test's clicks find home settled.
            game.Click("Canvas/UI_Stage/top/BackHome/BackHome");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
        }

        // A tap on the first stage point of the map.
        void TapFirstStage()
        {
            // This goes through Run's script command instead of Click, and the Go button (jixu) of
            // the stage select panel shows that the details opened.
            game.Run("click Canvas/StageScene/chapter_1/UI_StagePointItem");
            Assert.NotNull(game.WaitFor("Canvas/UI_Stageselect/UI/Bottom/jixu/jixu", 10f));
        }

        static int Stages(int difficulty)
        {
            // Counts the table rows of chapter 1 at one difficulty; J019 uses 1 for ordinary and 2
            // for elite. For example, 10 ordinary rows give Stages(1) == 10.
            return DataBase.GetDataDictionary<StageVO>().Values.Count(v => v.chapterId == 1 && v.difficultyLevel == difficulty);
        }

        int Points()
        {
            // Counts only direct children named UI_StagePointItem that are active themselves
            // (activeSelf), so points switched off do not count.
            return game.Get("Canvas/StageScene/chapter_1").transform.Cast<Transform>().Count(t => t.name == "UI_StagePointItem" && t.gameObject.activeSelf);
        }

        [Fact]
        public void J019_StageMapShowsTheChaptersStagesAndTheServersTickets()
        {
            OpenStages();
            // the stage's answer ends the loading: the cover goes and the currency bar comes
            Assert.Null(game.Find("CanvasForLoadingNoCamera_2d/sceneLoading"));
            Assert.NotNull(game.Find("Canvas/MID/UI_Currency/gold"));
            Assert.Equal(Stages(1), Points());
            // The ticket label must equal text 1218 filled with "5".
            Assert.Equal(ConvertDataMgr.GetTextByID("1218", "5"), game.TextOf("Canvas/UI_Stage/top/ticket/ticketNum"));

            // The button switches to the other difficulty: the elite stages of the chapter.
            game.Click("Canvas/UI_Stage/bottom/DiffcultSelect/ordinaryBtn");
            game.Wait(1f);
            // After ordinaryBtn the static CurStageType is elite, the map holds the elite count of
            // points, and eliteBtn is the button that switches back.
            Assert.Equal(Enum_StageDiffcult.elite, StageProxy.CurStageType);
            Assert.Equal(Stages(2), Points());
            Assert.NotNull(game.Find("Canvas/UI_Stage/bottom/DiffcultSelect/eliteBtn"));
            game.Click("Canvas/UI_Stage/bottom/DiffcultSelect/eliteBtn");
            game.Wait(1f);
            // Switching back to ordinary leaves the map as later tests expect it.
            Assert.Equal(Enum_StageDiffcult.ordinary, StageProxy.CurStageType);
            BackHome();
        }

        [Fact]
        public void J093_AtlasListsTheChaptersAndTheirStarProgress()
        {
            OpenStages();
            game.Click("Canvas/UI_Stage/bottom/stageAtlas/atlasBtn");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_StageAtlas/UI/bg/Scroll/Viewport/Grid/Item", 5f));
            Transform grid = game.Get("Canvas/DOWN/UI_StageAtlas/UI/bg/Scroll/Viewport/Grid").transform;
            // GetChild(1) is read next, so the grid needs at least two children.
            Assert.True(grid.childCount > 1);
            Assert.Equal("0/6", grid.GetChild(1).Find("bottom/chipCount").GetComponent<UnityEngine.UI.Text>().text);

            game.Click("Canvas/DOWN/UI_StageAtlas/UI/top/Return/Return");
            game.Wait(1f);
            // Return must leave the atlas UI unfindable before BackHome.
            Assert.Null(game.Find("Canvas/DOWN/UI_StageAtlas/UI"));
            BackHome();
        }

        [Fact]
        public void J072_ChapterBoxShowsItsRewardsAndFetchesThem()
        {
            OpenStages();
            game.Click("Canvas/UI_Stage/bottom/rewardBtn");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_PassStagePanel/bg/getBtn", 5f));
            Assert.Equal(2, game.Get("Canvas/DOWN/UI_PassStagePanel/bg/rewards").transform.childCount);
            string title = game.TextOf("Canvas/DOWN/UI_PassStagePanel/bg/title");
            // The diamonds are read before the fetch, so the check below sees exactly the box's 20
            // added.
            int diamond = GameProxy.m_PlayerInfo.playervo.diamond;

            game.Click("Canvas/DOWN/UI_PassStagePanel/bg/getBtn");
            game.Wait(1f);
            // the box's Award (PassStageReward.json: 20 diamonds, 500 gold), on the reward screen and in the purse
            Assert.Equal(2, game.Get("Canvas/DOWN/UI_DanceReward/UI/content/cardScroll/Grid").transform.childCount);
            Assert.Equal(diamond + 20, GameProxy.m_PlayerInfo.playervo.diamond);
            Assert.Null(game.Find("Canvas/DOWN/UI_PassStagePanel/bg/getBtn"));
            // Fetched: the panel moves on to the next chapter box, not reached yet.
            Assert.NotEqual(title, game.TextOf("Canvas/DOWN/UI_PassStagePanel/bg/title"));
            // The state label of the next box must read text 277.
            Assert.Equal(ConvertDataMgr.GetTextByID("277"), game.TextOf("Canvas/DOWN/UI_PassStagePanel/bg/state"));
            // the chapter's reward screen waits for its own button (left open, it would hold up every later reward)
            game.Click("Canvas/DOWN/UI_DanceReward/UI/content/cardScroll/checkBtn");
            game.Wait(1f);
            // Once checkBtn is clicked, Facade must hold no UI_GetRewardCommand.
            Assert.False(Facade.instance.HasCmd(UI_GetRewardCommand.NAME));
            // The panel is closed before BackHome clicks the map's back button.
            game.Click("Canvas/DOWN/UI_PassStagePanel/bg/closeBtn");
            BackHome();
        }

        [Fact]
        public void J095_StageDetailsShowTheStageAndItsTargets()
        {
            OpenStages();
            TapFirstStage();
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<StageVO>("1001").name), game.TextOf("Canvas/UI_Stageselect/UI/Top/stageName"));
            // Stage 1001's details show three targets.
            Assert.Equal(3, game.Get("Canvas/UI_Stageselect/UI/target/targetScroll/grid").transform.childCount);

            game.Click("Canvas/UI_Stageselect/UI/Top/close/close");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_Stageselect/UI"));
            BackHome();
        }

        [Fact]
        public void StageMap_ALockedStageOpensNoDetailsButSaysSo()
        {
            OpenStages();
            // The path takes "#" and the active point count, and the point it reaches must be
            // locked (isOped false).
            string last = "Canvas/StageScene/chapter_1/UI_StagePointItem#" + Points();
            Assert.False(game.Get(last).GetComponent<UI_StagePointItem>().stageItemData.isOped);
            game.Run("click " + last, "wait 1");
            // Tapping the locked point shows text 175 in the message box and opens no stage select
            // panel.
            Assert.Equal(ConvertDataMgr.GetTextByID("175"), game.TextOf("MessageBoxCanvas_2d/Content"));
            Assert.Null(game.Find("Canvas/UI_Stageselect/UI"));
            // The two-second wait comes before BackHome's click, while the message box is still
            // showing.
            game.Wait(2f);
            BackHome();
        }

        [Fact]
        public void J001_GoStartsThePveBattleAndLeavingReturnsToTheStages()
        {
            OpenStages();
            TapFirstStage();
            // Go takes the stage's stamina (Stage.json actionforce); short of it, Go is refused with the stamina box and no battle
            int sp = GameProxy.m_PlayerInfo.playervo.sp;
            GameProxy.m_PlayerInfo.playervo.sp = 5;
            try
            {
                game.Click("Canvas/UI_Stageselect/UI/Bottom/jixu/jixu");
                Assert.NotNull(game.WaitFor("Canvas/UP/UI_CommonBuyBox/UI/Bg/NoBtn/NoBtn", 5f));
                game.Click("Canvas/UP/UI_CommonBuyBox/UI/Bg/NoBtn/NoBtn");
            }
            finally { GameProxy.m_PlayerInfo.playervo.sp = sp; }
            // The refused Go must not have built BattleScene.
            Assert.Null(game.Find("BattleScene"));
            game.Click("Canvas/UI_Stageselect/UI/Bottom/jixu/jixu");
            Assert.NotNull(game.WaitFor("Canvas/UI_Battle/topScore/Pause", 20f));
            Assert.NotNull(game.Find("BattleScene"));
            // Go takes the stage's actionforce from stamina: with sp 100 and an actionforce of 6,
            // sp becomes 94.
            Assert.Equal(sp - DataBase.GetData<StageVO>("1001").actionforce, GameProxy.m_PlayerInfo.playervo.sp);

            // The target tips, the player's pet and the third hand card must all appear before
            // Pause is clicked.
            Assert.NotNull(game.WaitFor("Canvas/UI_BattleTargetTips/bg/Scroll/Grid", 10f));
            game.Wait(2f);
            Assert.NotNull(game.WaitFor("BattleScene/BattlePet_mine", 10f));
            Assert.NotNull(game.WaitFor("Canvas/UI_Battle/BattleSkillTab/BattleSkillCtr/toSelfCard/ToMySelf/toSelfGrid/Card3/skillItem", 20f));

            game.Click("Canvas/UI_Battle/topScore/Pause");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_LeaveBattle/bg/leaveBtn", 5f));
            game.Click("Canvas/DOWN/UI_LeaveBattle/bg/leaveBtn");
            // Leaving the battle brings back the stage map with its points.
            Assert.NotNull(game.WaitFor("Canvas/StageScene/chapter_1/UI_StagePointItem", 20f));
            game.Wait(1f);
            BackHome();
        }

        [Fact]
        public void J001_CardsDraggedOntoTheSlotsArePlayedRoundByRoundToTheResult()
        {
            OpenStages();
            TapFirstStage();
            game.Click("Canvas/UI_Stageselect/UI/Bottom/jixu/jixu");
            Assert.NotNull(game.WaitFor("Canvas/UI_Battle/BattleSkillTab/BattleSkillCtr/toSelfCard/ToMySelf/toSelfGrid/Card3/skillItem", 30f));
            string total = "Canvas/UI_Battle/topScore/SingleScoreCtr/target/Total/bg/score";
            // The round count comes from the BattleProxy registered under BattleCommand.NAME and
            // must be above one.
            int rounds = ((BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME)).totalRoundNum, score = 0;
            Assert.True(rounds > 1);
            // Each round: the open slots filled from the hand, then the round plays them and the score grows.
            for (int round = 1; round <= rounds; round++)
            {
                int played = 0;
                // Up to 60 tries half a second apart (30 seconds of game time) until PlayCards
                // reports at least one card played.
                for (int i = 0; i < 60 && played == 0; i++)
                {
                    game.Wait(0.5f);
                    played = game.PlayCards();
                }
                Assert.True(played > 0, "no card played in round " + round);
                // Waits up to another 30 seconds for the total to rise above the last round's
                // score.
                for (int i = 0; i < 60 && int.Parse(game.TextOf(total)) <= score; i++) game.Wait(0.5f);
                Assert.True(int.Parse(game.TextOf(total)) > score, "round " + round + " scored nothing");
                // The new total becomes the bar that the next round must pass.
                score = int.Parse(game.TextOf(total));
            }
            // The last round over: the result with the battle's score, its box, and on to the next stage.
            Assert.NotNull(game.WaitFor("Canvas/UI_BattleResultForPVE/bg/Bottom/Box", 30f));
            game.Wait(2f);
            // The result screen's score must equal the last total on the battle's score bar.
            Assert.Equal(int.Parse(game.TextOf(total)), int.Parse(game.TextOf("Canvas/UI_BattleResultForPVE/Basic/score")));
            game.Click("Canvas/UI_BattleResultForPVE/bg/Bottom/Box");
            game.Wait(2f);
            // Box is clicked a second time after two seconds, before the next button is looked
            // for.
            game.Click("Canvas/UI_BattleResultForPVE/bg/Bottom/Box");
            // won: Next stage opens the next stage's details (the row's postId) on the stage map
            Assert.NotNull(game.WaitFor("Canvas/DOWN/PVEFail/PVEFail/nextBtn/nextBtnNormal", 5f));
            game.Click("Canvas/DOWN/PVEFail/PVEFail/nextBtn/nextBtnNormal/nextBtnNormal");
            Assert.NotNull(game.WaitFor("Canvas/UI_Stageselect/UI/Top/stageName", 20f));
            // Next stage opens stage 1002's details.
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<StageVO>("1002").name), game.TextOf("Canvas/UI_Stageselect/UI/Top/stageName"));
            game.Click("Canvas/UI_Stageselect/UI/Top/close/close");
            game.Wait(1f);
            BackHome();
        }
    }
}
