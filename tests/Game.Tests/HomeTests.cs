/*
 * Exercises the home screen's folding menus, the scene's pet, a sick pet, the notice ticker and
 * the welcome movie through the shared GameRun, starting each test with game.Start. Some tests
 * change client state directly (the player's level, the movie's callback, a registered command)
 * and put it back in finally blocks, so the shared run stays usable. The sick-pet test runs a
 * player process of its own as the account sickbob, whose pet starts sick, and checks the dumped
 * lines by position. The notice test depends on notices being queued, each one shown only after
 * the one before it ends.
 */
using System.Linq;
using Assets.Script;
using melbeVo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The home screen's menus, the home scene and its pet, sickness, the notice board, the welcome movie (J055, J008, J009, J123, J136, J012, J119).</summary>
    [Collection("Game")]
    public class HomeTests
    {
        /// <summary>
        /// Path of the home screen's MR menu, whose list holds Shop, Mail and Rank.
        /// </summary>
        const string MR = "Canvas/UI_Home/MR";
        readonly GameRun game;

        public HomeTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        [Fact]
        public void J055_TheMenusOpenOnTheirButtonsFromHomeFunction_RankTheLeaderBoard_HomeTheRoom()
        {
            // An earlier test may have left the menu unfolded; MR is clicked only when Rank is
            // missing, so the menu is not folded shut.
            if (game.Find(MR + "/MRList/Rank/Rank") == null) game.Click(MR);
            game.Wait(0.5f);
            // The Shop label must match text row "532".
            Assert.Equal(ConvertDataMgr.GetTextByID("532"), game.TextOf(MR + "/MRList/Shop/Shop/Shop/Text"));
            Assert.NotNull(game.Find(MR + "/MRList/Mail/Mail"));

            game.Click(MR + "/MRList/Rank/Rank");
            Assert.NotNull(game.WaitFor("Canvas/UI_Leaderboard/bg/closeBtn", 5f));
            game.Click("Canvas/UI_Leaderboard/bg/closeBtn");
            Assert.Null(game.Find("Canvas/UI_Leaderboard"));

            // the left menu's Home button (HomeFunction's "Home" row) opens the room
            game.Wait(1.1f);
            // The same toggle guard, for the left menu's Home button.
            if (game.Find("Canvas/UI_Home/ML/MLCtr/MLList/Home/Home") == null) game.Click("Canvas/UI_Home/ML");
            game.Wait(1.1f);
            game.Click("Canvas/UI_Home/ML/MLCtr/MLList/Home/Home");
            Assert.NotNull(game.WaitFor("Canvas/UI_Room/UI/Back", 20f));
            game.Wait(1f);
            game.Click("Canvas/UI_Room/UI/Back");
            // Back on the home screen, which leaves the run where the next test expects it.
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
        }

        [Fact]
        public void J055_AnOpenMenuFoldsAgainAfterTenSecondsAndALockedButtonTellsItsLevel()
        {
            // Unfolds BC only if it is folded; 10.5 seconds later it must have folded by itself.
            if (game.Find("Canvas/UI_Home/BC/Battle") == null) game.Click("Canvas/UI_Home/BC");
            Assert.NotNull(game.Find("Canvas/UI_Home/BC/Battle"));
            game.Wait(10.5f);
            Assert.Null(game.Find("Canvas/UI_Home/BC/Battle"));

            // The real level is saved before the forced level 2 makes Show locked; finally
            // restores it, and the last assertion checks that Show opens again.
            int lev = GameProxy.m_PlayerInfo.playervo.lev;
            // Unfolds BC again, since it folded during the wait.
            game.Click("Canvas/UI_Home/BC");
            GameProxy.m_PlayerInfo.playervo.lev = 2;
            try
            {
                game.Click("Canvas/UI_Home/BC/Show");
                game.Wait(0.5f);
                // Text row "357" filled in with "3", the level the message names.
                Assert.Equal(ConvertDataMgr.GetTextByID("357", "3"), game.TextOf("MessageBoxCanvas_2d/Content"));
                Assert.False(HomeProxy.IsFunctionOpen("Show", false));
            }
            finally { GameProxy.m_PlayerInfo.playervo.lev = lev; }
            Assert.True(HomeProxy.IsFunctionOpen("Show", false));
        }

        [Fact]
        public void J008_TheHomeSceneCreatesThePlayersCurrentPetInTheYard()
        {
            Assert.NotNull(game.Get("HomeScene").GetComponent<HomeScene>());
            YardPet pet = game.Get("Space/Pets/YardPet").GetComponent<YardPet>();
            // The yard pet was created from the player's current pet's id.
            Assert.Equal(GameProxy.m_PlayerInfo.GetCurPet().id, pet._createData.petID);
            Assert.True(game.Get("PetCamera").activeSelf);
            HomeProxy home = (HomeProxy)Facade.instance.GetProxy(HomeCommand.NAME);
            // The scene's path points have loaded: there is more than one.
            Assert.True(home.GetScenePointsMgr.PathPointList.Count > 1);
        }

        [Fact]
        public void J009_J123_J136_ASickPetTappedShowsItsSickNoteAndItsCureMakesItWell()
        {
            // An account whose pet was pranked sick by a friend: a tap beside the pet does not ask for the
            // cure; one on the pet shows the time left; closing leaves it sick, curing makes it well.
            string[] run = GameRun.Player("sickbob",
                "click Space/Landscape/YardSceneCollider/floor", "wait 1", "dump Canvas/UI_HeiNote",
                "click Space/Pets/YardPet", "wait 1", "dump Canvas/UI_HeiNote/UI/Time", "dump Canvas/UI_HeiNote/UI/CureBtn/Text",
                "click Canvas/UI_HeiNote/UI/CloseBtn", "wait 1", "click Space/Pets/YardPet", "wait 1", "dump Canvas/UI_HeiNote/UI/Time",
                "click Canvas/UI_HeiNote/UI/CureBtn", "wait 2", "dump Canvas/UI_HeiNote",
                "click Space/Pets/YardPet", "wait 1", "dump Canvas/UI_HeiNote");
            // With the "waited" lines gone, run[0] is the floor click and run[1] its dump; later
            // indices follow the command order, one line per click or dump.
            Assert.Equal("Canvas/UI_HeiNote: not found", run[1]);
            // The time left must read between 00:50:00 and 00:59:59.
            Assert.Matches("^Canvas/UI_HeiNote/UI/Time \"Recovers in 00:5\\d:\\d\\d\"$", run[3]);
            Assert.Equal("Canvas/UI_HeiNote/UI/CureBtn/Text \"Cure\"", run[4]);
            Assert.StartsWith("Canvas/UI_HeiNote/UI/Time ", run[7]);
            Assert.Equal(new[] { "Canvas/UI_HeiNote: not found", "Space/Pets/YardPet: clicked", "Canvas/UI_HeiNote: not found" }, run.Skip(9).Take(3));
        }

        [Fact]
        public void J012_ANoticeFlowsAcrossTheScreenAndTheNextWaitsForItsEnd()
        {
            // Two notices are sent back to back, so the second has to queue.
            Notice.Send("Server restarts at noon");
            Notice.Send("Double gold today");
            Assert.Equal("Server restarts at noon", game.WaitFor("RootCanvas/UI_Notice/Text", 3f).GetComponent<UnityEngine.UI.Text>().text);
            game.Wait(0.5f);
            // Half a second later the first is still showing, so the second is waiting.
            Assert.Equal("Server restarts at noon", game.TextOf("RootCanvas/UI_Notice/Text"));
            // Polls for up to 30 seconds until the second notice replaces the first.
            float end = Time.unscaledTime + 30f;
            while (game.TextOf("RootCanvas/UI_Notice/Text") != "Double gold today" && Time.unscaledTime < end) game.Wait(0.5f);
            Assert.Equal("Double gold today", game.TextOf("RootCanvas/UI_Notice/Text"));
            // one sent while a queued one plays waits for its end too
            Notice.Send("Shop sale tonight");
            game.Wait(0.5f);
            Assert.Equal("Double gold today", game.TextOf("RootCanvas/UI_Notice/Text"));
            end = Time.unscaledTime + 30f;
            while (game.TextOf("RootCanvas/UI_Notice/Text") != "Shop sale tonight" && Time.unscaledTime < end) game.Wait(0.5f);
            Assert.Equal("Shop sale tonight", game.TextOf("RootCanvas/UI_Notice/Text"));
        }

        [Fact]
        public void J119_TheWelcomeMoviePlaysOnTheMainCameraThenCallsOn()
        {
            bool over = false;
            // Swaps the end callback for one that sets a flag.
            WelComeMovie.call = x => over = true;
            try
            {
                // The command is registered only for this test; finally removes it.
                Facade.instance.RegisterCmd(typeof(WelcomeMVCommand), CMD_Enum.WelcomeMV.ToString());
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.WelcomeMV.ToString()));
                WelComeMovie movie = Camera.main.GetComponent<WelComeMovie>();
                Assert.NotNull(movie);
                game.Wait(0.5f);
                Assert.True(over);
                // Removes the movie component so the main camera does not keep it.
                Object.Destroy(movie);
            }
            finally
            {
                WelComeMovie.call = null;
                Facade.instance.RemoveCmd(CMD_Enum.WelcomeMV.ToString());
            }
        }
    }
}
