/*
 * xUnit tests in the shared "Game" collection that drive the dance square through the one GameRun:
 * they click UI paths, read texts and check the game's proxies. The constructor runs before each
 * test. It brings the game to its home screen, opens the square from the bottom menu and waits for
 * the map select. Dispose walks back out in steps: it closes the map select, leaves any team and
 * presses the square's Back until home shows. Because the session and the static proxies behind
 * Facade.instance are shared, each test depends on Dispose leaving a bare home. WaitReal lets
 * notices that the test server sends after real delays arrive.
 */
using melbeVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance square and its screens: map select, team dance, training, quiz ranking, dance ranking (J005, J089, J023, J101, J039, J024, J104, J083).</summary>
    [Collection("Game")]
    public class DanceTests : System.IDisposable
    {
        /// <summary>
        /// Each constant is a path prefix, ending in a slash, so a test appends only the child it
        /// wants, for example Map + "count".
        /// </summary>
        const string Map = "Canvas/UI_SelectMap/UI/bgMaskBtn/";
        const string Train = "Canvas/UI_TrainDance/";
        const string Team = "Canvas/UI_TeamDance/";
        /// <summary>
        /// The collection's single game session, injected by xUnit; everything a test changes in it
        /// is still there for the next test.
        /// </summary>
        readonly GameRun game;

        /// <summary>
        /// xUnit makes a new instance for each test method, so this sign-in check and the trip to
        /// the square run before every test.
        /// </summary>
        public DanceTests(GameRun game)
        {
            this.game = game;
            // Start returns at once when the game already sits at a bare home; otherwise it quits
            // to the start screen and signs in again.
            game.Start();
            game.Wait(1.2f);
            // The bottom menu can be folded. When the TrainDance button is not found, a click on
            // the menu's bar unfolds it first.
            if (game.Find("Canvas/UI_Home/BC/TrainDance") == null) game.Click("Canvas/UI_Home/BC");
            game.Wait(0.5f);
            game.Click("Canvas/UI_Home/BC/TrainDance");
            // The third map entry being present means the square loaded and the map list was
            // filled. The 20 seconds cover the scene load.
            Assert.NotNull(game.WaitFor(Map + "CenterScroll/Viewport/Content/map2", 20f));
        }

        /// <summary>
        /// Runs after every test, whatever screen the test ended on, and brings the game back to
        /// home for the next test's constructor.
        /// </summary>
        public void Dispose()
        {
            // A map select still open is closed first, before the team and square buttons below
            // are tried.
            if (game.Find(Map + "CloseBtn") != null) game.Click(Map + "CloseBtn/CloseBtn");
            if (game.Find(Team + "bottom/backBtn/backBtn") != null)
            {
                game.Wait(3.5f);
                game.Click(Team + "bottom/backBtn/backBtn");
                game.Wait(0.5f);
                // Leaving a team can ask for confirmation in a message box; Ok accepts it only
                // when the box is there.
                if (game.Find("MessageBoxCanvas_2d/OkBtn") != null) game.Click("MessageBoxCanvas_2d/OkBtn");
            }
            // At most three Back presses, each waiting up to 10 seconds for home. The loop ends as
            // soon as home shows, and the assert after it fails the test if three presses were not
            // enough.
            for (int i = 0; i < 3 && game.Find("Canvas/UI_Home") == null; i++)
            {
                game.Wait(3.5f);
                game.Click("Canvas/UI_CommonSocial/Top/Back");
                game.WaitFor("Canvas/UI_Home", 10f);
            }
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 10f));
        }

        // Runs the game for that much real time too: the server stand-in sends its notices after real delays.
        void WaitReal(int ms)
        {
            // Stopwatch counts wall time, while game.Wait counts unscaled game time. The loop
            // keeps stepping 0.1-second slices until ms real milliseconds pass, so WaitReal(500)
            // runs frames for at least half a real second however fast the frames go.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms) game.Wait(0.1f);
        }

        [Fact]
        public void J005_DanceTrainingButtonOpensTheSquareWithThePetAndTheMapSelect()
        {
            // The constructor left the map select open over the square, and the player's pet and
            // the square scene already exist beneath it.
            Assert.NotNull(game.Find("dogParent/BattlePet_mine"));
            Assert.NotNull(game.Find("Space/Square"));
            // Expected texts come from ConvertDataMgr by text id, so the check follows the game's
            // own text table.
            Assert.Equal(ConvertDataMgr.GetTextByID("536"), game.TextOf("Canvas/UI_CommonSocial/Top/Title"));
            game.Click(Map + "CloseBtn/CloseBtn");
            game.Wait(0.5f);
            // Closing the map select leaves the square and its social bar, whose TrainDance button
            // is checked next.
            Assert.Null(game.Find("Canvas/UI_SelectMap"));
            Assert.NotNull(game.Find("Canvas/UI_CommonSocial/Center/TrainDance"));
        }

        [Fact]
        public void J089_MapSelectListsTheMapsAndTheServersCountAndAsksForAMapFirst()
        {
            Assert.Equal("Town square", game.TextOf(Map + "CenterScroll/Viewport/Content/map0/name"));
            Assert.Equal("Star hall", game.TextOf(Map + "CenterScroll/Viewport/Content/map2/name"));
            // The count line is text 1078 filled with the server's figure "2/5".
            Assert.Equal(ConvertDataMgr.GetTextByID("1078", "2/5"), game.TextOf(Map + "count"));
            // "Everyone" and "Friends only" are one group: either turns the other off
            Assert.Contains("justInvite: toggle on", game.Run("toggle " + Map + "teamTip/justInvite"));
            // Besides switching the other toggle off, each toggle sets the static
            // UI_SelectMapProxy.inviteType that team creation reads.
            Assert.False(game.Get(Map + "teamTip/all").GetComponent<Toggle>().isOn);
            Assert.Equal(Enum_InviteType.JustInvite, UI_SelectMapProxy.inviteType);
            Assert.Contains("all: toggle on", game.Run("toggle " + Map + "teamTip/all"));
            Assert.False(game.Get(Map + "teamTip/justInvite").GetComponent<Toggle>().isOn);
            Assert.Equal(Enum_InviteType.AllPeople, UI_SelectMapProxy.inviteType);
            // No map was clicked in this test, so Create shows message 376 instead of opening a
            // team.
            game.Click(Map + "CreateTeamBtn/CreateTeamBtn");
            Assert.Equal(ConvertDataMgr.GetTextByID("376"), game.TextOf("MessageBoxCanvas_2d/Content"));
        }

        // Creates a team on the first map; the server stand-in's mates join it after a moment, and their pets come in.
        void CreateTeam()
        {
            // The first map is chosen before Create; the team screen later shows its name.
            game.Click(Map + "CenterScroll/Viewport/Content/map0");
            game.Click(Map + "CreateTeamBtn/CreateTeamBtn");
            // The team screen's map name appears once the team exists, which can take up to 10
            // seconds.
            Assert.NotNull(game.WaitFor(Team + "top/mapName", 10f));
            // The pet controller counts the pets on the stage. The loop after this polls up to 100
            // times at 100 ms real time, about 10 seconds, until three pets are counted and the
            // second own-pet object exists. It asserts nothing itself; the callers check the
            // result.
            UI_TeamDanceProxy proxy = (UI_TeamDanceProxy)Facade.instance.GetProxy(UI_TeamDanceCommand.NAME);
            // (the mates' pets are made a few frames after the server's mates)
            for (int i = 0; i < 100 && (proxy.GetPetCtr().curPetNum < 3 || game.Find("dogParent/BattlePet_mine2") == null); i++) WaitReal(100);
        }

        [Fact]
        public void J089_TheMapSelectReopenedAfterATeamAsksForAMapAgain()
        {
            CreateTeam();
            // The 3.5-second wait comes before the team's back button here, as it does in Dispose.
            game.Wait(3.5f);
            game.Click(Team + "bottom/backBtn/backBtn");
            // Leaving the team returns to the square's social bar, whose TeamDance button opens
            // the map select again.
            Assert.NotNull(game.WaitFor("Canvas/UI_CommonSocial/Center/TeamDance", 10f));
            game.Wait(1f);
            game.Click("Canvas/UI_CommonSocial/Center/TeamDance");
            Assert.NotNull(game.WaitFor(Map + "CreateTeamBtn", 5f));
            game.Wait(1f);
            game.Click(Map + "CreateTeamBtn/CreateTeamBtn");
            // no map chosen in this visit of the screen: no team is made
            Assert.Null(game.WaitFor(Team + "top/mapName", 8f));
            Assert.NotNull(game.Find(Map + "CreateTeamBtn"));
        }

        [Fact]
        public void J023_CreatingATeamOnAMapLoadsTheTeamStageWithTheServersMates()
        {
            CreateTeam();
            Assert.NotNull(game.Find("TeamDanceScene"));
            Assert.NotNull(game.Find("Space/teamScene/map_square"));
            Assert.NotNull(game.Find("dogParent/BattlePet_mine2"));
            // Three is the count CreateTeam waited for: the player's own pet and the ones that
            // came in with the mates.
            Assert.Equal(3, ((UI_TeamDanceProxy)Facade.instance.GetProxy(UI_TeamDanceCommand.NAME)).GetPetCtr().curPetNum);
        }

        [Fact]
        public void J101_TeamScreenShowsTheMapAndStartRunsTheShowToItsResult()
        {
            CreateTeam();
            Assert.Equal("Town square", game.TextOf(Team + "top/mapName"));
            // Text 193 labels the button that starts the show. Clicking it sets isHadStart within
            // a second, and the result is then polled for up to 400 × 100 ms.
            Assert.Equal(ConvertDataMgr.GetTextByID("193"), game.TextOf(Team + "bottom/btnGroup/quicklyJoinBtn/Text"));
            game.Click(Team + "bottom/btnGroup/quicklyJoinBtn");
            UI_TeamDanceProxy proxy = (UI_TeamDanceProxy)Facade.instance.GetProxy(UI_TeamDanceCommand.NAME);
            game.Wait(1f);
            Assert.True(proxy.isHadStart);
            for (int i = 0; i < 400 && !proxy.curIsWin; i++) WaitReal(100);
            Assert.True(proxy.curIsWin);
        }

        [Fact]
        public void J039_AWonShowListsTheDancersScoresInTheRanking()
        {
            CreateTeam();
            game.Click(Team + "bottom/btnGroup/quicklyJoinBtn");
            // The ranking grid appears only after a won show; it is polled for up to about 40 real
            // seconds.
            for (int i = 0; i < 400 && game.Find("Canvas/UI_DanceRank/UI/Panel/Grid") == null; i++) WaitReal(100);
            Assert.NotNull(game.Find("Canvas/UI_DanceRank/UI/Panel/Grid"));
            // Gives the ranking time to fill its rows before their texts are read.
            game.Wait(2f);
            Transform grid = game.Get("Canvas/UI_DanceRank/UI/Panel/Grid").transform;
            Assert.Equal(3, grid.childCount);
            // The second row, at index 1, carries a name and total score that come from the test
            // server's data.
            Assert.Equal("Lily", grid.GetChild(1).Find("player/player/Name").GetComponent<Text>().text);
            Assert.Equal("1500", grid.GetChild(1).Find("totalScore").GetComponent<Text>().text);
            game.Wait(5f);
            // The ranking closes itself within the five extra seconds, without any click.
            Assert.Null(game.Find("Canvas/UI_DanceRank"));
        }

        [Fact]
        public void J024_TrainDanceButtonEntersTrainingAndBackLeavesIt()
        {
            game.Click(Map + "CloseBtn/CloseBtn");
            // (the training scene loads only once the square's load has settled)
            game.WaitForSceneLoads();
            game.Click("Canvas/UI_CommonSocial/Center/TrainDance");
            // The label exists before it has text; the loop after this allows it up to 50 × 0.1 s
            // to be filled.
            Assert.NotNull(game.WaitFor(Train + "top/room/lv", 10f));
            // (the room is named once the server has answered the round's start)
            for (int i = 0; i < 50 && game.TextOf(Train + "top/room/lv") == ""; i++) game.Wait(0.1f);
            Assert.Equal("Training room 1-1", game.TextOf(Train + "top/room/lv"));
            game.Wait(5f);
            game.Click("Canvas/UI_CommonSocial/Top/Back");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_TrainDance"));
            // Leaving training removes its scene command from the Facade, so a later entry starts
            // fresh.
            Assert.False(Facade.instance.HasCmd(TrainDanceSceneCommond.NAME));
            Assert.NotNull(game.Find("Canvas/UI_CommonSocial/Center/TrainDance"));
        }

        [Fact]
        public void J104_ATrainingRoundEndsWithThePopularityAndRewardFromTheServer()
        {
            // The stamina is read before the round so that its cost can be measured. The wait for
            // the currency bar follows this read.
            int sp = GameProxy.m_PlayerInfo.playervo.sp;
            // (the square's currency bar, which shows the stamina the round takes, comes half a second after the square;
            // the round's start answered in the frame the bar is made, before its art has loaded, fails in the bar and starts no round)
            Assert.NotNull(game.WaitFor("Canvas/MID/UI_Currency/power", 5f));
            game.Click(Map + "CloseBtn/CloseBtn");
            game.Click("Canvas/UI_CommonSocial/Center/TrainDance");
            // the round the training starts takes the stamina of its room (DanceDrill.json), which the client checks first
            for (int i = 0; i < 50 && GameProxy.m_PlayerInfo.playervo.sp == sp; i++) game.Wait(0.1f);
            // With sp = 100 before the round and a room whose actionforce is 10, the stamina
            // afterwards must read 90.
            UI_TrainDanceProxy dance = (UI_TrainDanceProxy)Facade.instance.GetProxy(UI_TrainDanceCommand.NAME);
            Assert.Equal(sp - dance.danceRoomData.danceDrillvo.actionforce, GameProxy.m_PlayerInfo.playervo.sp);
            UI_CommonSocialProxy social = (UI_CommonSocialProxy)Facade.instance.GetProxy(UI_CommonSocialCommand.NAME);
            // The popularity value is polled once a second for up to a minute, until the round's
            // end brings "60/100".
            for (int i = 0; i < 60 && game.TextOf(Train + "top/room/value/purpleValue") != "60/100"; i++) game.Wait(1f);
            Assert.Equal("60/100", game.TextOf(Train + "top/room/value/purpleValue"));
            // The social proxy's addUpRewards gathers rewards as they come; a reward of amount 100
            // is the round's own.
            Assert.Contains(social.addUpRewards, d => d.amount == 100);
        }

        [Fact]
        public void J104_TrainingRoundsRunUntilTheStaminaIsShortAndTheRewardsLeaveKeepsThePlayerInTheSquare()
        {
            // (an account of its own, as the rounds, one after another, use up its stamina)
            game.Click(Map + "CloseBtn/CloseBtn");
            game.Wait(3.5f);
            // The test goes back home first, because SwitchAccount starts from the home screen's
            // player icon.
            game.Click("Canvas/UI_CommonSocial/Top/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 10f));
            // The second account's stamina is used up by this test alone and not by the shared
            // account.
            game.SwitchAccount("dancer");
            // The same steps as the constructor open the square for the new account.
            if (game.Find("Canvas/UI_Home/BC/TrainDance") == null) game.Click("Canvas/UI_Home/BC");
            game.Wait(0.5f);
            game.Click("Canvas/UI_Home/BC/TrainDance");
            Assert.NotNull(game.WaitFor(Map + "CenterScroll/Viewport/Content/map2", 20f));
            Assert.NotNull(game.WaitFor("Canvas/MID/UI_Currency/power", 5f));
            game.Click(Map + "CloseBtn/CloseBtn");
            game.Click("Canvas/UI_CommonSocial/Center/TrainDance");
            // short of the next round's stamina, the rewards offer Back home or Leave: Leave closes the training, not the square
            const string Tips = "Canvas/UI_CommonRewardTips/UI/content/cardScroll/btnGroup/";
            // Rounds repeat until the stamina is short, which may take many minutes, hence the
            // 600-second limit.
            Assert.NotNull(game.WaitFor(Tips + "goOnBtn", 600f));
            game.Click(Tips + "goOnBtn");
            // Fifteen seconds lets the training close before the square is checked.
            game.Wait(15f);
            Assert.Null(game.Find("Canvas/UI_TrainDance"));
            Assert.NotNull(game.Find("Canvas/UI_CommonSocial/Center/TrainDance"));
            game.Wait(3.5f);
            game.Click("Canvas/UI_CommonSocial/Top/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 10f));
            // Returns to the shared account that the other tests expect to be signed in.
            game.SwitchAccount("alice");
        }

        [Fact]
        public void J083_TheQuizDuringTrainingEndsWithTheServersRanking()
        {
            game.Click(Map + "CloseBtn/CloseBtn");
            game.Click("Canvas/UI_CommonSocial/Center/TrainDance");
            // the square's chat shows the quiz's question; a line typed into it answers, for the answer's reward
            UI_CommonSocialProxy social = (UI_CommonSocialProxy)Facade.instance.GetProxy(UI_CommonSocialCommand.NAME);
            // The chat content's last line is read on each pass of the loop, for up to 20 real
            // seconds, until it holds the quiz's question.
            Transform lines = game.Get("Canvas/UI_ChatRoom/Scroll View/Viewport/Content").transform;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 20000 && lines.GetChild(lines.childCount - 1).Find("Text").GetComponent<Text>().text != "Which pet loves to dance the most?") game.Wait(0.1f);
            game.Type("Canvas/UI_ChatRoom/Down/InputField", "the corgi");
            game.Click("Canvas/UI_ChatRoom/Down/SendButton");
            // Half a real second lets the reply arrive; a reward of amount 50 is the answer's
            // reward.
            WaitReal(500);
            Assert.Contains(social.addUpRewards, d => d.amount == 50);
            // The quiz ranking comes only when the quiz ends, so it may take up to 600 seconds.
            Assert.NotNull(game.WaitFor("Canvas/UI_QuestionRank/bg1/Grid", 600f));
            Transform grid = game.Get("Canvas/UI_QuestionRank/bg1/Grid").transform;
            Assert.Equal(3, grid.childCount);
            Assert.Equal("Lily", grid.GetChild(0).Find("name").GetComponent<Text>().text);
            Assert.Equal("200", grid.GetChild(2).Find("scorebg/Text").GetComponent<Text>().text);
            // The self row shows the signed-in player's own entry, found by nickname.
            Assert.Equal("Momo", game.TextOf("Canvas/UI_QuestionRank/bg1/self/type2_item/name"));
        }

        [Fact]
        public void TeamButtonReopensTheMapSelectAndJoiningPutsThePlayerInTheServersTeamAsAMember()
        {
            game.Click(Map + "CloseBtn/CloseBtn");
            game.Click("Canvas/UI_CommonSocial/Center/TeamDance");
            // Reopened from the social bar, the map select offers Join. Joining a map puts the
            // player into the server's team.
            Assert.NotNull(game.WaitFor(Map + "JoinBtn", 5f));
            game.Click(Map + "CenterScroll/Viewport/Content/map0");
            game.Click(Map + "JoinBtn/JoinBtn");
            Assert.NotNull(game.WaitFor(Team + "top/mapName", 10f));
            game.Wait(1f);
            UI_TeamDanceProxy proxy = (UI_TeamDanceProxy)Facade.instance.GetProxy(UI_TeamDanceCommand.NAME);
            Assert.True(proxy.IsInTeam);
            // A player who joined is in the team but is not its head.
            Assert.False(proxy.GetPetCtr().isSelfIsHead);
        }

        [Fact]
        public void AChatLineAnswersTheQuizOnlyWhileAQuestionIsOpen()
        {
            UI_CommonSocialProxy social = (UI_CommonSocialProxy)Facade.instance.GetProxy(UI_CommonSocialCommand.NAME);
            // Counts rewards of amount 50, the quiz answer's reward seen in J083, each time it is
            // called.
            System.Func<int> answerRewards = () => social.addUpRewards.FindAll(d => d.amount == 50).Count;
            // The chat line is dispatched straight to the game as the player's own message, with
            // no question open, so no reward may come.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.MyChatMsg.ToString(), "the corgi"));
            WaitReal(300);
            Assert.Equal(0, answerRewards());

            // An empty quiz-start notice opens a question. The two chat lines after it yield
            // exactly one reward between them.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.TrainDance_StartQuestionRSP.ToString(), new proto.SNS_DANCE_QUIZ_START_NOTICE()));
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.MyChatMsg.ToString(), "the corgi"));
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.MyChatMsg.ToString(), "the corgi!"));
            WaitReal(300);
            Assert.Equal(1, answerRewards());
        }

        [Fact]
        public void QuizRankingWithoutEntriesSaysSoInsteadOfOpening()
        {
            // Clearing the static ranking data leaves the ranking empty. ShowQuestionRank then
            // shows message 2120 and opens no screen.
            CommonDanceSceneProxy._rankingData = null;
            UI_QuestionRankMediator.ShowQuestionRank(true);
            game.Wait(0.5f);
            Assert.Equal(ConvertDataMgr.GetTextByID("2120"), game.TextOf("MessageBoxCanvas_2d/Content"));
            Assert.Null(game.Find("Canvas/UI_QuestionRank"));
        }
    }
}
