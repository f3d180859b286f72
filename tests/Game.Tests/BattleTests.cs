using System.Linq;
using CoreGameLib;
using melbeVo;
using net.ib.dt.db.vo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the battles rest on and open: card-combo help, the stage dialog, the trainer's combo scene and its screens, a new account's story, the score tip of a furniture level-up (J054, J094, J004, J036, J037, J020, J021, J098, J139).</summary>
    [Collection("Game")]
    public class BattleTests
    {
        readonly GameRun game;

        public BattleTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        [Fact]
        public void J054_HelpForShowsExplainsTheCardCombosFromTheCombinationTable()
        {
            // The left menu folds like the right one, so ML is tapped only when Help is hidden.
            if (game.Find("Canvas/UI_Home/ML/MLCtr/MLList/Help/Help") == null) game.Click("Canvas/UI_Home/ML");
            game.Click("Canvas/UI_Home/ML/MLCtr/MLList/Help/Help");
            Transform types = game.WaitFor("Canvas/UI_HelpPanel/UI/bg/CenterScroll/Grid", 5f).transform;
            game.Wait(0.5f);
            // The second type, "Shows": its tips list the card-combo help.
            game.Run("click " + game.Child("Canvas/UI_HelpPanel/UI/bg/CenterScroll/Grid", t => t == types.GetChild(1)));
            Transform tips = game.WaitFor("Canvas/UI_HelpDetialPanel/UI/bg/bottom/UI_GetTipPanel/UI/bg/CenterScroll/Grid", 5f).transform;
            game.Wait(0.5f);
            // The tip whose name is text 3761.
            Transform combos = tips.Cast<Transform>().First(t => t.Find("name").GetComponent<Text>().text == ConvertDataMgr.GetTextByID("3761"));
            game.Run("click " + game.Child("Canvas/UI_HelpDetialPanel/UI/bg/bottom/UI_GetTipPanel/UI/bg/CenterScroll/Grid", t => t == combos) + "/goBtn");
            Transform grid = game.WaitFor("Canvas/UI_HelpDescribePanel/UI/bg/CenterScroll/Viewport/Grid", 5f).transform;
            game.Wait(0.5f);
            // The list holds only the Combination entries of type 1, not the whole table.
            Assert.Equal(DataBase.GetDataDictionary<CombinationTipVO>().Values.Count(v => v.type == 1), grid.childCount);
            // The first row is entry "1", in table order.
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<CombinationTipVO>("1").desc), grid.GetChild(0).Find("tips").GetComponent<Text>().text);

            game.Close("Canvas/UI_HelpDescribePanel/UI/bg/Close/Close", "Canvas/UI_HelpDescribePanel");
            game.Click("Canvas/UI_HelpDetialPanel/UI/bg/Return");
            game.Wait(0.5f);
            game.Click("Canvas/UI_HelpPanel/UI/bg/Return");
            game.Wait(0.5f);
            Assert.True(game.AtHome());
        }

        [Fact]
        public void J094_AStagesFirstGoPlaysItsDialogsFromTheStagePlotTableBeforeAndAfterItsBattle()
        {
            // an account named plot... has stage 1003 (the third stage point) still to play: a dialog of three lines before its battle, of two after
            game.SwitchAccount("plot");
            // Switching the account brings up the sign-in screen, which has to be closed before
            // Home's buttons respond.
            game.Click("Canvas/UI_SignIn/UI/bg/Return");
            game.Wait(1f);
            if (game.Find("Canvas/UI_Home/BC/Battle") == null) game.Click("Canvas/UI_Home/BC");
            game.Click("Canvas/UI_Home/BC/Battle");
            Assert.NotNull(game.WaitFor("Canvas/StageScene/chapter_1/UI_StagePointItem", 15f));
            game.Wait(1f);
            // The third stage point, marked #3, must be stage 1003, or the dialogs checked below
            // would not match.
            Assert.Equal(1003, game.Get("Canvas/StageScene/chapter_1/UI_StagePointItem#3").GetComponent<UI_StagePointItem>().stageItemData.stageID);
            game.Run("click Canvas/StageScene/chapter_1/UI_StagePointItem#3");
            Assert.NotNull(game.WaitFor("Canvas/UI_Stageselect/UI/Bottom/jixu/jixu", 10f));
            game.Click("Canvas/UI_Stageselect/UI/Bottom/jixu/jixu");
            const string dialog = "Canvas/DOWN/UI_StageDialog/UI/StageDialog/Dialog/Text";
            // Each Mask tap (taken two seconds after a line) shows the next line; after the last, the dialog ends and the battle starts.
            void Lines(params string[] plots)
            {
                Assert.NotNull(game.WaitFor(dialog, 10f));
                foreach (string plot in plots)
                {
                    // Half a second for the line to be written.
                    game.Wait(0.5f);
                    Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<StagePlotVO>(plot).tipText), game.TextOf(dialog));
                    // Taken together with the 0.5 s above, the tap comes 2.2 s after the line,
                    // just past the two seconds before a tap is accepted.
                    game.Wait(1.7f);
                    game.Click("Canvas/DOWN/UI_StageDialog/Mask");
                }
                game.Wait(1f);
                // The dialog's command is removed as well as its screen.
                Assert.False(Facade.instance.HasCmd(UI_StageDialogCommand.NAME));
                Assert.Null(game.Find(dialog));
            }
            Lines("1", "2", "3");
            Assert.NotNull(game.WaitFor("Canvas/UI_Battle/BattleSkillTab/BattleSkillCtr/toSelfCard/ToMySelf/toSelfGrid/Card3/skillItem", 30f));
            // The number of rounds comes from the battle itself, so the loop follows whatever
            // stage is played.
            int rounds = ((BattleProxy)Facade.instance.GetProxy(BattleCommand.NAME)).totalRoundNum;
            for (int round = 1; round <= rounds; round++)
            {
                int played = 0;
                // Up to 60 polls, 0.5 s apart, which is 30 s per round. Each round ends once a
                // card has been played.
                for (int i = 0; i < 60 && played == 0; i++)
                {
                    game.Wait(0.5f);
                    played = game.PlayCards();
                }
            }
            // Won: the closing dialog before the result, then the score list and the result, whose Back opens the stage map alone.
            Assert.NotNull(game.WaitFor(dialog, 60f));
            // The result screen must not be open yet, because the closing dialog comes first.
            Assert.Null(game.Find("Canvas/UI_BattleResultForPVE"));
            Lines("4", "5");
            Assert.NotNull(game.WaitFor("Canvas/UI_BattleResultScore/bg", 10f));
            game.Click("Canvas/UI_BattleResultScore/bg");
            Assert.NotNull(game.WaitFor("Canvas/UI_BattleResultForPVE/bg/Bottom/Box", 10f));
            game.Wait(2f);
            game.Click("Canvas/UI_BattleResultForPVE/bg/Bottom/Box");
            game.Wait(2f);
            game.Click("Canvas/UI_BattleResultForPVE/bg/Bottom/Box");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/PVEFail/PVEFail/backHome/backHomeNormal", 5f));
            game.Click("Canvas/DOWN/PVEFail/PVEFail/backHome/backHomeNormal/backHomeNormal");
            Assert.NotNull(game.WaitFor("Canvas/UI_Stage/top/BackHome/BackHome", 20f));
            game.Wait(2f);
            // Back returns to the stage map without reopening the stage's select screen.
            Assert.Null(game.Find("Canvas/UI_Stageselect/UI"));
            game.Click("Canvas/UI_Stage/top/BackHome/BackHome");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
            // Switches back to the usual account so the other tests find the state they expect.
            game.SwitchAccount("alice");
        }

        [Fact]
        public void J004_J036_J037_TrainerChallengePlaysTheComboSceneToItsResultAndBack()
        {
            // (a scene change is taken only once the last one has settled, some seconds after its load)
            game.Wait(5f);
            // Up to three tries, as in OpenFromMenu, for the trainer's rank screen.
            for (int i = 0; i < 3 && game.Find("Canvas/UI_TrainerRank/UI/Bottom/start/btn") == null; i++)
            {
                if (game.Find("Canvas/UI_Home/MR/MRList/Trainer/Trainer") == null) game.Click("Canvas/UI_Home/MR");
                game.Click("Canvas/UI_Home/MR/MRList/Trainer/Trainer");
                game.WaitFor("Canvas/UI_TrainerRank/UI/Bottom/start/btn", 10f);
            }
            Assert.NotNull(game.Find("Canvas/UI_TrainerRank/UI/Bottom/start/btn"));
            // Start takes the next stage once the server's ranking is in.
            for (int i = 0; i < 3 && game.Find("Canvas/UI_Trainer/UI/center/GoBtn/GoBtn") == null; i++)
            {
                game.Wait(1f);
                game.Click("Canvas/UI_TrainerRank/UI/Bottom/start/btn/btn");
                game.WaitFor("Canvas/UI_Trainer/UI/center/GoBtn/GoBtn", 5f);
            }
            Assert.NotNull(game.Find("Canvas/UI_Trainer/UI/center/GoBtn/GoBtn"));
            game.Click("Canvas/UI_Trainer/UI/center/GoBtn/GoBtn");

            // The combo scene with its screen: the stage's target from the Combo table.
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_Combo/top/other/Tips/Text", 20f));
            Assert.NotNull(game.Find("ComboScene"));
            // Text 1266 has the stage's finishScore1 filled into it.
            Assert.Equal(ConvertDataMgr.GetTextByID("1266", ComboSceneProxy.curComboVO.finishScore1.ToString()), game.TextOf("Canvas/DOWN/UI_Combo/top/other/Tips/Text"));

            // Each single note tapped as it comes is judged by its timing; time up: the result, its stars and score.
            float end = Time.unscaledTime + 120f;
            // Unscaled time, so the two-minute limit holds even if the scene changes the time
            // scale.
            while (game.Find("Canvas/DOWN/UI_ComboResult/mask") == null && Time.unscaledTime < end)
            {
                game.Wait(0.1f);
                if (game.Find("Canvas/DOWN/UI_ComboSingle") == null) continue;
                // The wait puts the tap inside the note's timing window. A note that has already
                // gone is not tapped.
                game.Wait(0.5f);
                if (game.Find("Canvas/DOWN/UI_ComboSingle") != null) game.Click("Canvas/DOWN/UI_ComboSingle");
            }
            Assert.NotNull(game.Find("Canvas/DOWN/UI_ComboResult/mask"));
            game.Wait(3f);
            string score = game.TextOf("Canvas/DOWN/UI_Combo/top/scorebg/score");
            // The score on the combo screen must equal the basic score on the result screen.
            Assert.Equal(score, game.TextOf("Canvas/DOWN/UI_ComboResult/Basic/score"));
            // Each tap on the mask moves the result one step on. There are up to five taps, two
            // seconds apart, until the Back button appears.
            for (int i = 0; i < 5 && game.Find("Canvas/DOWN/UI_ComboResult/bg/PVEFail/backHome/backHomeNormal") == null; i++)
            {
                game.Click("Canvas/DOWN/UI_ComboResult/mask");
                game.Wait(2f);
            }
            // The tapped notes scored: their rhythm score and the pet's make the score.
            int rhythm = int.Parse(game.TextOf("Canvas/DOWN/UI_ComboResult/bg/score/bg/operate/num"));
            Assert.True(rhythm > 0);
            Assert.Equal(int.Parse(score), rhythm + int.Parse(game.TextOf("Canvas/DOWN/UI_ComboResult/bg/score/bg/petScore/num")));
            // Back with a star: home, and the trainer's screen again, closed by its own Return.
            game.Click("Canvas/DOWN/UI_ComboResult/bg/PVEFail/backHome/backHomeNormal/backHomeNormal");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            // Coming home from the combo scene reopens the trainer's rank screen on its own.
            Assert.NotNull(game.WaitFor("Canvas/UI_TrainerRank/UI/top/Return", 10f));
            game.Wait(1f);
            game.Click("Canvas/UI_TrainerRank/UI/top/Return/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_TrainerRank"));
            Assert.False(Facade.instance.HasCmd(UI_TrainerRankCommand.NAME));
            Assert.True(game.AtHome());
        }

        [Fact]
        public void J020_J021_J051_J098_J033_TheStoryOffersItsPetsAndThePetChosenAndNamedGoesHomeWhereTheCollectGuideLeadsItsFeedings()
        {
            // What the sign-in does for an account without a pet (the sign-in itself locks after the first one).
            game.Wait(5f);
            ((LoginSceneProxy)Facade.instance.GetProxy(LoginSceneCommand.NAME)).ToGoStoryScene();
            Assert.NotNull(game.WaitFor("Canvas/UI_Story2/Over", 20f));
            Assert.NotNull(game.Find("Story2Scene"));
            Assert.Equal(ConvertDataMgr.GetTextByID("2066"), game.TextOf("Canvas/UI_Story2/Over/Text"));

            // Skip: the pets to choose from; a tap on one chooses it and fills in its name.
            game.Click("Canvas/UI_Story2/Over");
            Transform pets = game.WaitFor("Canvas/UI_Story2/Select/Pets", 10f).transform;
            game.Wait(1f);
            Story2Proxy story = (Story2Proxy)Facade.instance.GetProxy(Story2Command.NAME);
            Transform[] heads = pets.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
            // One visible head for each pet in the story's configuration. Hidden heads are not
            // counted.
            Assert.Equal(story._petConfig.Count, heads.Length);
            proto.Pet mine = GameProxy.m_PlayerInfo.playervo.pet;
            // Choosing the player's own pet, and its own name below, keeps the account's pet the
            // same as the server's.
            int idx = story._petConfig.FindIndex(c => c.petID == mine.id);
            game.Run("click " + game.Child("Canvas/UI_Story2/Select/Pets", t => t == heads[idx]), "wait 1");
            Assert.Equal(idx, story._curPetIdx);
            // The name field is filled in from CheckPetName with an empty name.
            Assert.Equal(ConvertDataMgr.CheckPetName(mine.id, string.Empty), game.Get("Canvas/UI_Story2/SetName/InName").GetComponent<InputField>().text);

            // The player's own pet, under its own name: the server keeps it, the home scene follows.
            string name = mine.name;
            game.Type("Canvas/UI_Story2/SetName/InName", name);
            game.Click("Canvas/UI_Story2/SetName/OK");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            // The pet comes home: its home show ends in its own line on the get-pet screen, which then closes.
            Assert.NotNull(game.WaitFor("Canvas/UP/UI_GetPet/Mask/PetDialog", 15f));
            string line = ConvertDataMgr.GetTextByID(DataBase.GetData<PetShowVO>(mine.id.ToString()).dialog);
            Assert.False(string.IsNullOrEmpty(line));
            Assert.Equal(line, game.TextOf("Canvas/UP/UI_GetPet/Mask/PetDialog/Image/Text"));
            game.Wait(3f);
            // After the story, the account still has the same pet under the same name.
            Assert.Equal(mine.id, GameProxy.m_PlayerInfo.playervo.pet.id);
            Assert.Equal(name, GameProxy.m_PlayerInfo.playervo.pet.name);
            Assert.Null(game.Find("Story2Scene"));
            Assert.Null(game.Find("Canvas/UP/UI_GetPet"));
            Assert.False(Facade.instance.HasCmd(UI_GetPetCommand.NAME));
            Assert.True(game.AtHome());

            // The story's end marks the first guide: at home its step starts the collect guide (J033), which runs the pet
            // to each point of its table, where the guide's step takes the tap on that point's feeding trigger only.
            for (int i = 0; i < 50 && !Facade.instance.HasCmd(UI_CollectGuiderCommand.NAME); i++) game.Wait(0.1f);
            Assert.True(Facade.instance.HasCmd(UI_CollectGuiderCommand.NAME));
            Transform pet = game.Get("Space/Pets/YardPet").transform;
            string items = "Space/Landscape/SceneItems/";
            foreach (string[] point in new[] { new[] { "1000", "WaterBowl", "Thirst" }, new[] { "1001", "ToyBasket", "Mood" } })
            {
                // The point's petPos is written as "x|y|z".
                Vector3 at = UIHelper.String2Vector3(DataBase.GetData<CollectGuiderVO>(point[0]).petPos, '|');
                // Waits up to 5 s for the pet to come within 0.2 units of the point.
                for (int i = 0; i < 50 && Vector3.Distance(at, pet.position) > 0.2f; i++) game.Wait(0.1f);
                game.Wait(1f);
                // A tap on the food bowl, which is not this point's trigger, must open nothing
                // while the guide is running.
                game.Run("click " + items + "FoodBowl", "wait 1");
                Assert.Null(game.Find("Canvas/UI_DoRaise"));
                game.Run("click " + items + point[1]);
                Assert.NotNull(game.WaitFor("Canvas/UI_DoRaise/UI/CloseBtn", 10f));
                // The raise screen shows the attribute that this point feeds.
                Assert.Equal(point[2], game.TextOf("Canvas/UI_DoRaise/UI/TR/Attr/Food/Text"));
                game.Close("Canvas/UI_DoRaise/UI/CloseBtn/CloseBtn", "Canvas/UI_DoRaise/UI");
            }
            // past the last point the guide ends, and the yard takes taps again
            game.Wait(2f);
            Assert.False(Facade.instance.HasCmd(UI_CollectGuiderCommand.NAME));
            // The guide is off as well, so nothing else blocks the yard.
            Assert.False(GameGuiderMgr.m_InGuider);
            // The food bowl that was ignored during the guide now opens the raise screen.
            game.Run("click " + items + "FoodBowl");
            Assert.NotNull(game.WaitFor("Canvas/UI_DoRaise/UI/CloseBtn", 10f));
            game.Close("Canvas/UI_DoRaise/UI/CloseBtn/CloseBtn", "Canvas/UI_DoRaise/UI");
        }

        [Fact]
        public void J139_AFurnitureLevelUpShowsTheTrainersPowerRisingInTheScoreTip()
        {
            // Home, Farm, the room's atlas, its items, one item's detail.
            game.OpenRoom();
            game.Click("Canvas/UI_Room/UI/Atlas");
            game.Wait(1f);
            game.Click("Canvas/UI_HouseAtlas/UI/Content/Content/Item");
            // (the third tab: the furniture of type 3)
            Assert.NotNull(game.WaitFor("Canvas/UI_HouseAtlasCategory/UI/Content/center1/ScrollLess/Viewport/Content/3", 5f));
            game.Run("click Canvas/UI_HouseAtlasCategory/UI/Content/center1/ScrollLess/Viewport/Content/3", "wait 1");
            // Furniture item 2500003. The +20 power checked below belongs to its level-up.
            game.Click("Canvas/UI_HouseAtlasCategory/UI/Content/Content/2500003");
            game.Wait(1f);

            // The level-up raises the trainer's power on the server: the tip rolls from the old power to the new.
            int power = GameProxy.m_PlayerInfo.playervo.trainer_power;
            game.Click("Canvas/UI_HouseAtlasDetial/UI/Content/btnParent/upLevelBtn/upLevelBtn");
            Assert.NotNull(game.WaitFor("Canvas/UP/UI_ScoreTip/bg/score", 5f));
            Assert.Equal(ConvertDataMgr.GetTextByID("1204"), game.TextOf("Canvas/UP/UI_ScoreTip/bg/name"));
            // 1.2 s allows the tip to finish rolling up to the new value.
            game.Wait(1.2f);
            Assert.Equal(power + 20, GameProxy.m_PlayerInfo.playervo.trainer_power);
            Assert.Equal((power + 20).ToString(), game.TextOf("Canvas/UP/UI_ScoreTip/bg/score"));
            // The tip closes by itself within another 1.5 s.
            game.Wait(1.5f);
            Assert.Null(game.Find("Canvas/UP/UI_ScoreTip"));

            // The screens are closed in the reverse order of opening: level-up, detail, category,
            // atlas, room.
            game.Click("Canvas/UI_HouseAtlasUP/Mask");
            game.Wait(1f);
            game.Click("Canvas/UI_HouseAtlasDetial/Mask");
            game.Wait(1f);
            game.Click("Canvas/UI_HouseAtlasCategory/UI/Title/TL/Exit/Exit");
            game.Wait(1f);
            game.Click("Canvas/UI_HouseAtlas/UI/Title/TL/Exit/Exit");
            game.Wait(1f);
            game.Click("Canvas/UI_Room/UI/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
            Assert.True(game.AtHome());
        }
    }
}
