using System.IO;
using Assets.Script;
using melbeVo;
using melbeVo.Net;
using proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The home screen's menus, the home scene and its pet, sickness, the notice board, the welcome movie (J055, J008, J009, J012, J119).</summary>
    [Collection("Game")]
    public class HomeTests
    {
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
            if (game.Find(MR + "/MRList/Rank/Rank") == null) game.Click(MR);
            game.Wait(0.5f);
            Assert.Equal(ConvertDataMgr.GetTextByID("532"), game.TextOf(MR + "/MRList/Shop/Shop/Shop/Text"));
            Assert.NotNull(game.Find(MR + "/MRList/Mail/Mail"));

            game.Click(MR + "/MRList/Rank/Rank");
            Assert.NotNull(game.WaitFor("Canvas/UI_Leaderboard/bg/closeBtn", 5f));
            game.Click("Canvas/UI_Leaderboard/bg/closeBtn");
            Assert.Null(game.Find("Canvas/UI_Leaderboard"));

            // the left menu's Home button (HomeFunction's "Home" row) opens the room
            game.Wait(1.1f);
            if (game.Find("Canvas/UI_Home/ML/MLCtr/MLList/Home/Home") == null) game.Click("Canvas/UI_Home/ML");
            game.Wait(1.1f);
            game.Click("Canvas/UI_Home/ML/MLCtr/MLList/Home/Home");
            Assert.NotNull(game.WaitFor("Canvas/UI_Room/UI/Back", 20f));
            game.Wait(1f);
            game.Click("Canvas/UI_Room/UI/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
        }

        [Fact]
        public void J055_AnOpenMenuFoldsAgainAfterTenSecondsAndALockedButtonTellsItsLevel()
        {
            if (game.Find("Canvas/UI_Home/BC/Battle") == null) game.Click("Canvas/UI_Home/BC");
            Assert.NotNull(game.Find("Canvas/UI_Home/BC/Battle"));
            game.Wait(10.5f);
            Assert.Null(game.Find("Canvas/UI_Home/BC/Battle"));

            int lev = GameProxy.m_PlayerInfo.playervo.lev;
            game.Click("Canvas/UI_Home/BC");
            GameProxy.m_PlayerInfo.playervo.lev = 2;
            try
            {
                game.Click("Canvas/UI_Home/BC/Show");
                game.Wait(0.5f);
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
            Assert.Equal(GameProxy.m_PlayerInfo.GetCurPet().id, pet._createData.petID);
            Assert.True(game.Get("PetCamera").activeSelf);
            HomeProxy home = (HomeProxy)Facade.instance.GetProxy(HomeCommand.NAME);
            Assert.True(home.GetScenePointsMgr.PathPointList.Count > 1);
        }

        [Fact]
        public void J009_ASickPetIsBornSickAndClickingItOpensTheCureWhichTheServerClears()
        {
            MemoryStream sick = new MemoryStream();
            ProtoBuf.Serializer.Serialize(sick, new SNS_HOME_HEI_QUERY_SICK_RSP { cd_time = GameProxy.ServerTimestamp + 3600 });
            new S2C_SNS_HOME_HEI_QUERY_SICK_RSP().execute((int)CMD_PLAYER.SNS_HOME_HEI_QUERY_SICK_RSP, 0, sick.ToArray());
            game.Wait(1f);
            Assert.True(HomeScene.IsPetSick);
            Assert.Equal(PetEnum.AIState.Sick, game.Get("Space/Pets/YardPet").GetComponent<YardPet>().LowAttrState());

            // what the home scene's click sends when its ray hits the pet: the sick pet asks for the cure
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_FsmPetClick.ToString(), PetEnum.PetType.HomePet));
            Assert.NotNull(game.WaitFor("Canvas/UI_HeiNote/UI/CureBtn", 3f));
            game.Click("Canvas/UI_HeiNote/UI/CureBtn");
            game.Wait(1f);
            Assert.False(HomeScene.IsPetSick);
            Assert.Null(game.Find("Canvas/UI_HeiNote"));

            new C2S_SNS_HOME_HEI_QUERY_SICK_REQ().execute();
            game.Wait(1f);
            Assert.Equal(0L, HomeScene.SickTime);
            Assert.NotEqual(PetEnum.AIState.Sick, game.Get("Space/Pets/YardPet").GetComponent<YardPet>().LowAttrState());
        }

        [Fact]
        public void J012_ANoticeFlowsAcrossTheScreenAndTheNextWaitsForItsEnd()
        {
            Notice.Send("Server restarts at noon");
            Notice.Send("Double gold today");
            Assert.Equal("Server restarts at noon", game.WaitFor("RootCanvas/UI_Notice/Text", 3f).GetComponent<UnityEngine.UI.Text>().text);
            game.Wait(0.5f);
            Assert.Equal("Server restarts at noon", game.TextOf("RootCanvas/UI_Notice/Text"));
            float end = Time.unscaledTime + 30f;
            while (game.TextOf("RootCanvas/UI_Notice/Text") != "Double gold today" && Time.unscaledTime < end) game.Wait(0.5f);
            Assert.Equal("Double gold today", game.TextOf("RootCanvas/UI_Notice/Text"));
        }

        [Fact]
        public void J119_TheWelcomeMoviePlaysOnTheMainCameraThenCallsOn()
        {
            bool over = false;
            WelComeMovie.call = x => over = true;
            try
            {
                Facade.instance.RegisterCmd(typeof(WelcomeMVCommand), CMD_Enum.WelcomeMV.ToString());
                Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.WelcomeMV.ToString()));
                WelComeMovie movie = Camera.main.GetComponent<WelComeMovie>();
                Assert.NotNull(movie);
                game.Wait(0.5f);
                Assert.True(over);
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
