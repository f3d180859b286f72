/*
 * The constructor opens the walk screen from home, first clicking BC if the WalkPet button is not
 * found. Dispose goes back through the social top bar's Back and checks that WalkPetCommand is
 * gone, so each test finds the walk screen open and leaves home behind. The tests check the scene,
 * the meeting and reward that come only after real-time waits, and the proxies' meet place and
 * reward rules called directly.
 */
using Assets.Script;
using melbeVo;
using Xunit;

namespace Game.Tests
{
    /// <summary>Walking the pet: its scene and its screen (J118, J113).</summary>
    [Collection("Game")]
    public class WalkPetTests : System.IDisposable
    {
        const string Walk = "Canvas/UI_WalkPet/";
        readonly GameRun game;

        public WalkPetTests(GameRun game)
        {
            this.game = game;
            game.Start();
            game.Wait(1.2f);
            if (game.Find("Canvas/UI_Home/BC/WalkPet") == null) game.Click("Canvas/UI_Home/BC");
            game.Wait(0.5f);
            game.Click("Canvas/UI_Home/BC/WalkPet");
            // The pet label and the social title mark the walk screen as loaded.
            Assert.NotNull(game.WaitFor(Walk + "Info/PetMain/Text", 20f));
            Assert.NotNull(game.WaitFor("Canvas/UI_CommonSocial/Top/Title", 5f));
        }

        public void Dispose()
        {
            game.Wait(1f);
            game.Click("Canvas/UI_CommonSocial/Top/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            Assert.False(Facade.instance.HasCmd(WalkPetCommand.NAME));
        }

        // Runs the game for that much real time too: the server stand-in sends its walk notices after real delays.
        void WaitReal(int ms)
        {
            // Wait(0.1f) advances game time, and the loop goes on until the stopwatch shows ms
            // real milliseconds, however many waits that takes.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms) game.Wait(0.1f);
        }

        [Fact]
        public void J118_WalkButtonLoadsTheWalkSceneWithThePlayersPet()
        {
            Assert.NotNull(game.Find("WalkPetScene/Main/WalkPet_Pet1"));
            Assert.Equal("Lv.12\nMomo", game.TextOf(Walk + "Info/PetMain/Text"));
            Assert.Equal(ConvertDataMgr.GetTextByID("534"), game.TextOf("Canvas/UI_CommonSocial/Top/Title"));
            Assert.Null(game.Find("Canvas/UI_CommonSocial/Center/TrainDance"));
        }

        [Fact]
        public void J113_StartingTheWalkBringsTheServersMeetingAndItsReward()
        {
            UI_CommonSocialProxy social = (UI_CommonSocialProxy)Facade.instance.GetProxy(UI_CommonSocialCommand.NAME);
            int gold = GameProxy.m_PlayerInfo.playervo.gold;
            game.Click(Walk + "Test/Start/Start");
            Assert.True(WalkPetProxy.WalkPetRuning);
            // 4.5 real seconds after Start the met pet is at Meet0; 5 more seconds later it has
            // left and a reward of 150 is in the social proxy's addUpRewards.
            WaitReal(4500);
            Assert.NotNull(game.Find("WalkPetScene/Meet0/WalkPet_Pet2"));
            Assert.Equal("Lv.15\nLily", game.TextOf(Walk + "Info/PetMeet0/Text"));
            WaitReal(5000);
            Assert.Null(game.Find("WalkPetScene/Meet0/WalkPet_Pet2"));
            Assert.Contains(social.addUpRewards, d => d.amount == 150);
            // the reward's gold is the player's (home shows it on return)
            Assert.Equal(gold + 150, GameProxy.m_PlayerInfo.playervo.gold);
        }

        [Fact]
        public void MeetingPetsTakeTheFreeMeetPlacesAndNoMoreThanTwo()
        {
            WalkPetProxy walk = (WalkPetProxy)Facade.instance.GetProxy(WalkPetCommand.NAME);
            // The first mate gets WalkPet_Pet3 at Meet1 and the second WalkPet_Pet2; with both
            // added, a third gets null.
            WalkPetProxy.PetCreateInfo first = walk.GetPetCreateInfo(walk.GetWalkMate(false, 1, 300002), false, 1);
            Assert.Equal(CMD_Enum.WalkPet_Pet3, first.cmd);
            Assert.Equal(WalkPetPet.PetPos.Meet1, first.pos);
            walk.AddPet(first);
            WalkPetProxy.PetCreateInfo second = walk.GetPetCreateInfo(walk.GetWalkMate(false, 2, 300003), false, 1);
            Assert.Equal(CMD_Enum.WalkPet_Pet2, second.cmd);
            walk.AddPet(second);
            Assert.Null(walk.GetPetCreateInfo(walk.GetWalkMate(false, 3, 300004), false, 0));
            // Both pets are deleted again, so the walk proxy used by later tests does not still
            // hold them.
            walk.DeletePet(1);
            walk.DeletePet(2);
        }

        [Fact]
        public void RewardsOfAnEventAddUpByKindUntilTheyAreShown()
        {
            UI_WalkPetProxy ui = (UI_WalkPetProxy)Facade.instance.GetProxy(UI_WalkPetCommand.NAME);
            ui.AddRewards(new System.Collections.Generic.List<proto.Res> { new proto.Res { id = 1, amount = 10 } }, true);
            ui.AddRewards(new System.Collections.Generic.List<proto.Res> { new proto.Res { id = 1, amount = 5 }, new proto.Res { id = 5, amount = 2 } }, true);
            // Amounts of the same id add up, 10 + 5 = 15 for id 1, while id 5 stays its own entry,
            // which makes two entries.
            Assert.Equal(2, ui._rewardsReadyToShow.Count);
            Assert.Equal(15, ui._rewardsReadyToShow.Find(r => r.id == 1).amount);
            // Setting ReadyShowRewards empties the list.
            ui.ReadyShowRewards = true;
            Assert.Empty(ui._rewardsReadyToShow);
        }
    }
}
