/*
 * UI-driven tests of the arena, the PVP challenge and the leader board. Each test drives the
 * running game through the shared GameRun fixture: it taps hierarchy paths, waits for paths to
 * appear, and checks texts against the client's tables (ConvertDataMgr, DataBase) or against fixed
 * values from the server side. OpenFromMenu opens a screen from home's right menu, and OpenArena
 * is built on it. OpenMatch builds on OpenArena, and CloseMatch undoes both, so each test closes
 * what it opened and ends back at home. That matters because every test in the "Game" collection
 * shares the same game.
 */
using System.Linq;
using Assets.Script;
using melbeVo;
using CoreGameLib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The arena and its screens: modes, matching and the PVP battle, arena rank, PVP challenge; the leader board (J027, J065, J002, J130, J138, J010).</summary>
    [Collection("Game")]
    public class ArenaTests
    {
        /// <summary>
        /// The one game run shared by the collection; every tap, wait and lookup in these tests
        /// goes through it.
        /// </summary>
        readonly GameRun game;

        public ArenaTests(GameRun game)
        {
            this.game = game;
            // xUnit builds a new instance of this class for each test, so Start is called before
            // every test, not once per class.
            game.Start();
        }

        // Home's right menu (unfolded first when it is folded), then one of its buttons, until the screen is there.
        void OpenFromMenu(string name, string opened)
        {
            // The menu entry and its button share the name, so "Arena" gives
            // "Canvas/UI_Home/MR/MRList/Arena/Arena".
            string button = "Canvas/UI_Home/MR/MRList/" + name + "/" + name;
            // At most three tries, and none once the screen is found, so calling this with the
            // screen already open taps nothing.
            for (int i = 0; i < 3 && game.Find(opened) == null; i++)
            {
                // A missing button means the right menu is folded; tapping MR unfolds it, and the
                // wait allows it two seconds to show.
                if (game.Find(button) == null)
                {
                    game.Click("Canvas/UI_Home/MR");
                    game.WaitFor(button, 2f);
                }
                game.Click(button);
                game.WaitFor(opened, 10f);
            }
            // Reached after three tries or on success; it fails the test if the screen never
            // appeared.
            Assert.NotNull(game.Find(opened));
        }

        void OpenArena()
        {
            // The arena's Return button is the sign that the arena screen is up.
            OpenFromMenu("Arena", "Canvas/UI_Arena/UI/top/Return/Return");
            game.Wait(1f);
        }

        void CloseArena()
        {
            game.Click("Canvas/UI_Arena/UI/top/Return/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_Arena"));
        }

        void OpenMatch()
        {
            OpenArena();
            game.Click("Canvas/UI_Arena/UI/center/Arena/StartRace");
            // The wait is on the Return holder, while CloseMatch taps the button inside it
            // (".../Return/Return").
            Assert.NotNull(game.WaitFor("Canvas/UI_Match/UI/first/Return", 10f));
            game.Wait(1f);
        }

        void CloseMatch()
        {
            game.Click("Canvas/UI_Match/UI/first/Return/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_Match"));
            // OpenMatch opened the arena first, so closing the match also closes the arena and
            // leaves home as it was.
            CloseArena();
        }

        [Fact]
        public void J027_ArenaOffersItsModesAndTheJoyModeIsNotOpenYet()
        {
            OpenArena();
            // Each of the three modes must offer its own StartRace button.
            foreach (string mode in new[] { "Arena", "Selection", "Joy" })
                Assert.NotNull(game.Find("Canvas/UI_Arena/UI/center/" + mode + "/StartRace"));

            game.Click("Canvas/UI_Arena/UI/center/Joy/StartRace");
            // The closed mode answers with message box text 33, compared through the text table
            // rather than a literal, so the test follows whatever the table holds.
            Assert.Equal(ConvertDataMgr.GetTextByID("33"), game.TextOf("MessageBoxCanvas_2d/Content"));
            game.Wait(3f);
            CloseArena();
        }

        [Fact]
        public void J065_MatchScreenShowsTheServersCupsAndMatches()
        {
            OpenMatch();
            // The server's count is 12 cups of 30.
            Assert.Equal("12/30", game.TextOf("Canvas/UI_Match/UI/first/goldCupBox/goldcup/addNum"));
            // Contains rather than Equal, so the recover text may carry more than the "5 / 5"
            // count.
            Assert.Contains("5 / 5", game.TextOf("Canvas/UI_Match/UI/other/Bottom/recover/recoverPoint"));

            // 12 of 30 cups: the cup chest cannot be opened yet.
            game.Click("Canvas/UI_Match/UI/first/goldCupBox");
            Assert.Equal(ConvertDataMgr.GetTextByID("224"), game.TextOf("MessageBoxCanvas_2d/Content"));
            game.Wait(1f);
            CloseMatch();
        }

        [Fact]
        public void J078_MatchRulesListTheGradesOfThePvpTable()
        {
            OpenMatch();
            game.Click("Canvas/UI_Match/UI/first/tips/tips");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_PopTipForMatch/UI/BG/CloseBtn", 5f));
            Assert.Equal(ConvertDataMgr.GetTextByID("2001"), game.TextOf("Canvas/DOWN/UI_PopTipForMatch/UI/BG/Title"));
            Transform grades = game.Get("Canvas/DOWN/UI_PopTipForMatch/UI/BG/GameObject").transform;
            // One grade row per PvpVO entry; the first row shows the name of grade "1", whose
            // name9 is itself a text ID.
            Assert.Equal(DataBase.GetDataDictionary<PvpVO>().Count, grades.childCount);
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<PvpVO>("1").name9.ToString()), grades.GetChild(0).Find("tex1").GetComponent<UnityEngine.UI.Text>().text);

            game.Click("Canvas/DOWN/UI_PopTipForMatch/UI/BG/CloseBtn/CloseBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/DOWN/UI_PopTipForMatch/UI"));
            CloseMatch();
        }

        [Fact]
        public void J130_ArenaRankShowsThePlayersGradeAndRecord()
        {
            OpenMatch();
            game.Click("Canvas/UI_Match/UI/first/part1");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_ArenaRank/bg/closeBtn", 5f));
            // The player's rank card: name, medals (1350), rank, win rate and two rewards, all as
            // the server sends them.
            Assert.Equal("Momo", game.TextOf("Canvas/DOWN/UI_ArenaRank/bg/name"));
            Assert.Equal("1350", game.TextOf("Canvas/DOWN/UI_ArenaRank/bg/medal"));
            Assert.Equal("18", game.TextOf("Canvas/DOWN/UI_ArenaRank/bg/rank"));
            Assert.Equal("64%", game.TextOf("Canvas/DOWN/UI_ArenaRank/bg/rate"));
            Assert.Equal(2, game.Get("Canvas/DOWN/UI_ArenaRank/bg/rewards").transform.childCount);

            game.Click("Canvas/DOWN/UI_ArenaRank/bg/closeBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/DOWN/UI_ArenaRank/bg"));
            CloseMatch();
        }

        [Fact]
        public void J138_ChallengeShowsItsLayersAndTheServersRanking()
        {
            OpenArena();
            game.Click("Canvas/UI_Arena/UI/center/Selection/StartRace");
            Assert.NotNull(game.WaitFor("Canvas/UI_PVPChallenge/bg/closeBtn", 10f));
            game.Wait(1f);
            Transform content = game.Get("Canvas/UI_PVPChallenge/bg/rank/Scroll/Viewport/Content").transform;
            // More than one row proves the server's ranking was laid out, and its first row is
            // checked by name.
            Assert.True(content.childCount > 1);
            Assert.Equal("Lily", content.GetChild(0).Find("name").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("9", game.TextOf("Canvas/UI_PVPChallenge/bg/rank/self/rank"));
            Assert.True(game.Get("Canvas/UI_PVPChallenge/bg/layers").transform.childCount > 1);

            game.Click("Canvas/UI_PVPChallenge/bg/rank/friendToggle");
            game.Wait(1f);
            // The friend tab is checked on the proxy's selected rank type rather than on the view.
            Assert.Equal(Enum_ChallengeRankType.Friend, ((UI_PVPChallengeProxy)Facade.instance.GetProxy(UI_PVPChallengeCommand.NAME)).CurSelectRankType);

            game.Click("Canvas/UI_PVPChallenge/bg/closeBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_PVPChallenge/bg"));
            CloseArena();
        }

        // Home's Rank: the leader board's tabs from the Leaderboard table, the player's own row.
        Transform OpenLeaderBoard()
        {
            OpenFromMenu("Rank", "Canvas/UI_Leaderboard/bg/closeBtn");
            Transform toggles = game.Get("Canvas/UI_Leaderboard/bg/toggles").transform;
            // One tab per entry of the Leaderboard table.
            Assert.Equal(DataBase.GetDataDictionary<LeaderboardVO>().Count, toggles.childCount);
            // The player's own row shows the signed-in player's nickname.
            Assert.Equal(GameProxy.m_PlayerInfo.playervo.nickname, game.TextOf("Canvas/UI_Leaderboard/bg/self/name"));
            return toggles;
        }

        [Fact]
        public void J010_LeaderBoardSwitchesTabsAndOpensAgainAfterASceneChange()
        {
            Transform toggles = OpenLeaderBoard();
            Assert.Equal("10000", game.TextOf("Canvas/UI_Leaderboard/bg/self/value"));
            // game.Child picks the tab with sibling index 1, the second one; the run toggles it
            // and waits half a second for the server's values, which change 10000 to 20000.
            game.Run("toggle " + game.Child("Canvas/UI_Leaderboard/bg/toggles", t => t.GetSiblingIndex() == 1), "wait 0.5");
            Assert.Equal("20000", game.TextOf("Canvas/UI_Leaderboard/bg/self/value"));
            // The tabs are one group: the tab tapped is the only one on.
            Assert.Equal(new[] { 1 }, toggles.Cast<Transform>().Where(t => t.GetComponent<Toggle>().isOn).Select(t => t.GetSiblingIndex()));
            Assert.Null(game.Find("Canvas/UI_Leaderboard/bg/self/pet"));
            game.Click("Canvas/UI_Leaderboard/bg/closeBtn");
            Assert.Null(game.Find("Canvas/UI_Leaderboard"));

            // To the stage map and back: the board opens again, on its first tab.
            if (game.Find("Canvas/UI_Home/BC/Battle") == null) game.Click("Canvas/UI_Home/BC");
            game.Click("Canvas/UI_Home/BC/Battle");
            Assert.NotNull(game.WaitFor("Canvas/UI_Stage/top/BackHome/BackHome", 15f));
            game.Wait(1f);
            game.Click("Canvas/UI_Stage/top/BackHome/BackHome");
            // The return to home loads a scene, hence the long wait.
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
            toggles = OpenLeaderBoard();
            Assert.Equal("10000", game.TextOf("Canvas/UI_Leaderboard/bg/self/value"));
            // After the scene change the board again shows 10000 on tab 0, so the tab chosen
            // earlier is not carried across.
            Assert.Equal(new[] { 0 }, toggles.Cast<Transform>().Where(t => t.GetComponent<Toggle>().isOn).Select(t => t.GetSiblingIndex()));
            game.Click("Canvas/UI_Leaderboard/bg/closeBtn");
            Assert.Null(game.Find("Canvas/UI_Leaderboard"));
            game.Wait(4f);
        }

        [Fact]
        public void J003_J132_ChallengeBattleEndsOnItsOverButtonWithTheResultScreen()
        {
            OpenArena();
            game.Click("Canvas/UI_Arena/UI/center/Selection/StartRace");
            Assert.NotNull(game.WaitFor("Canvas/UI_PVPChallenge/bg/startBtn", 10f));
            game.Wait(1f);
            // the day's one challenge (the client's total), taken by the start
            Assert.Equal("1/1", game.TextOf("Canvas/UI_PVPChallenge/bg/count"));
            game.Click("Canvas/UI_PVPChallenge/bg/startBtn");
            Assert.NotNull(game.WaitFor("Canvas/UI_Battle/StoryGuideTips/over", 20f));
            GameProxy gp = (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
            // The start records the battle type on GameProxy, which is checked here, not on
            // screen.
            Assert.Equal(Enum_BattleType.PVPChallenge, gp.curBattleType);
            Assert.NotNull(game.WaitFor("BattleScene/BattlePet_mine", 10f));
            // the layer's cards (PVPChallenge.json's cardNum), all of them
            Assert.Equal(DataBase.GetData<PVPChallengeVO>(gp.curBattleLayer.ToString()).cardNum, gp.selectPetBattleData.selectActionItems.Count);
            game.Wait(8f);

            game.Click("Canvas/UI_Battle/StoryGuideTips/over");
            Assert.NotNull(game.WaitFor("Canvas/UI_BattleResultForPVE/bg/Bottom/Box", 20f));
            game.Wait(2f);
            // The reward box: opened, then put away for the buttons.
            game.Click("Canvas/UI_BattleResultForPVE/bg/Bottom/Box");
            game.Wait(2f);
            game.Click("Canvas/UI_BattleResultForPVE/bg/Bottom/Box");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/PVEFail/PVEFail/backHome/backHomeNormal", 5f));
            // The result screen also lists friends through UI_PassFriend.
            Assert.NotNull(game.Find("Canvas/UI_BattleResultForPVE/bg/friendList/UI_PassFriend"));

            game.Click("Canvas/DOWN/PVEFail/PVEFail/backHome/backHomeNormal/backHomeNormal");
            // Back leads to the arena screen, not home, since the challenge was started from it.
            Assert.NotNull(game.WaitFor("Canvas/UI_Arena/UI/top/Return/Return", 20f));
            game.Wait(1f);
            game.Click("Canvas/UI_Arena/UI/center/Selection/StartRace");
            Assert.NotNull(game.WaitFor("Canvas/UI_PVPChallenge/bg/closeBtn", 10f));
            game.Wait(1f);
            // The start took the day's only challenge: 1/1 became 0/1.
            Assert.Equal("0/1", game.TextOf("Canvas/UI_PVPChallenge/bg/count"));
            game.Click("Canvas/UI_PVPChallenge/bg/closeBtn");
            game.Wait(1f);
            CloseArena();
        }

        [Fact]
        public void J002_J132_MatchedPvpBattlePlaysTheCardsDraggedInEachRoundThenShowsTheScoresAndResult()
        {
            OpenMatch();
            game.Click("Canvas/UI_Match/UI/other/Bottom/MatchBtn");
            // The opponent's name holder only appears once a match is found, which may take up to
            // a minute.
            Assert.NotNull(game.WaitFor("Canvas/UI_Battle/topScore/DoubleScoreCtr/Scoresbar1/EnemyHead/name", 60f));
            Assert.Equal(Enum_BattleType.DoublePVP, ((GameProxy)Facade.instance.GetProxy(GameCommand.NAME)).curBattleType);
            // The dealt cards: one for each open card slot.
            Assert.NotNull(game.WaitFor("Canvas/UI_Battle/BattleSkillTab/BattleSkillCtr/toSelfCard/ToMySelf/toSelfGrid/Card3/skillItem", 20f));
            string oppo = "Canvas/UI_Battle/topScore/DoubleScoreCtr/Scoresbar1/EnemyHead/name";
            // The name can be blank at first, so it is polled up to 100 times, half a second
            // apart, about fifty seconds in all.
            for (int i = 0; i < 100 && game.TextOf(oppo) == ""; i++) game.Wait(0.5f);
            Assert.Equal("Coco", game.TextOf(oppo));

            // Three rounds (the server's prepare and perform phases, the client's score), then the result:
            // in each prepare phase, cards dragged from the hand onto the slots, which its perform plays and scores.
            string left = "Canvas/UI_Battle/topScore/DoubleScoreCtr/leftNum/Text";
            int played = 0, scored = 0;
            // Up to 8000 polls, half a second each, end as soon as the score result screen is
            // shown.
            for (int i = 0; i < 8000 && game.Find("Canvas/UI_BattleResultScore/bg") == null; i++)
            {
                // PlayCards returns how many cards it dragged in this poll, so the sum counts the
                // whole battle.
                played += game.PlayCards();
                // The counter is read only while it exists, and the largest value seen is kept as
                // the score.
                if (game.Find(left) != null) scored = System.Math.Max(scored, int.Parse(game.TextOf(left)));
                game.Wait(0.5f);
            }
            Assert.NotNull(game.Find("Canvas/UI_BattleResultScore/bg"));
            // At least three cards in all, as there are three rounds.
            Assert.True(played >= 3, played + " cards played");
            Assert.True(scored > 0);
            // The score list holds four rows.
            Assert.Equal(4, game.Get("Canvas/UI_BattleResultScore/bg/Scroll/Grid").transform.childCount);
            Assert.Equal("+50", game.TextOf("Canvas/UI_BattleResultForPVP/bg/medal/addNum"));
            // The win adds 50 medals to the 1350 that J130 shows on the rank card: 1350 + 50 =
            // 1400.
            Assert.Equal("1400", game.TextOf("Canvas/UI_BattleResultForPVP/bg/medal/Num"));
            // Tapping the score list moves on to the PVP result with its OK button.
            game.Click("Canvas/UI_BattleResultScore/bg");
            Assert.NotNull(game.WaitFor("Canvas/UI_BattleResultForPVP/bg/PVPWin/pvpOkBtn", 30f));
            // The matched opponent's level and grade.
            Assert.Equal("Lv.20", game.TextOf("Canvas/UI_BattleResultForPVP/bg/second/third/frontDetial/enemy/UI_MatchItem/playerLV").Trim());
            // Title text 1329 is filled with the name of grade "3", the opponent's grade.
            Assert.Equal(ConvertDataMgr.GetTextByID("1329", ConvertDataMgr.GetTextByID(DataBase.GetData<PvpVO>("3").name9.ToString())), game.TextOf("Canvas/UI_BattleResultForPVP/bg/second/title/Text"));

            // OK goes back to the arena screen, which is then closed like in the other tests.
            game.Click("Canvas/UI_BattleResultForPVP/bg/PVPWin/pvpOkBtn/pvpOkBtn");
            Assert.NotNull(game.WaitFor("Canvas/UI_Arena/UI/top/Return/Return", 20f));
            game.Wait(1f);
            CloseArena();
        }
    }
}
