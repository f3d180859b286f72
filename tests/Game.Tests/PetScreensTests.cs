/*
 * Drives the running game through its screens by clicking object paths, waiting for objects to
 * appear and reading their texts. It checks both what the screens show and the player data in
 * GameProxy.m_PlayerInfo.playervo. Each test starts from the home screen and returns to it, using
 * helpers that open the left menu, the stage select and the raise screen. Tests that change the
 * active pet call ChangePet(300001) before they end, and J028 expects 300001 to be active when it
 * begins.
 */
using System.Collections.Generic;
using System.Linq;
using CoreGameLib;
using melbeVo;
using net.ib.dt.db.vo;
using proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The pet screens reached from home: the pet model, cards, work and its notes, making and buying in the room, the outfit change before a stage, the trainer's check, feeding and the level-up.</summary>
    [Collection("Game")]
    public class PetScreensTests
    {
        /// <summary>
        /// Path prefixes for the pet info title bar, the 3D pet model on the cloth screen and the
        /// work screen; each ends in a slash so child names can be appended.
        /// </summary>
        const string PetInfo = "Canvas/UI_PetInfo/UI/Title/";
        const string Model = "Canvas/UI_YardCloth/MC/Common/3D/Pet/UI_YardCloth_Pet/";
        const string Work = "Canvas/UI_Work/UI/";
        readonly GameRun game;

        /// <summary>
        /// xUnit builds the class anew for each test, so Start runs before every test.
        /// </summary>
        public PetScreensTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        // A button of home's left menu (its list is shown by clicking the menu first); home buttons take one click a second.
        GameObject HomeMenu(string button, string opens)
        {
            game.Wait(1.1f);
            // The button exists only while the menu's list is open; if it is absent, the menu is
            // clicked open, with another 1.1 s wait before the next click.
            if (game.Find("Canvas/UI_Home/ML/MLCtr/MLList/" + button) == null)
            {
                game.Click("Canvas/UI_Home/ML");
                game.Wait(1.1f);
            }
            game.Click("Canvas/UI_Home/ML/MLCtr/MLList/" + button);
            // Returns what WaitFor yields for the screen object within 20 s; callers assert that
            // it is not null.
            return game.WaitFor(opens, 20f);
        }

        [Fact]
        public void J013_PetInfoShowsTheActivePetsModelEachTimeAndAnotherPetsOnSwitching()
        {
            // Pet info is opened twice and closed after the first time, so the model must appear
            // again on a second opening; the second time it stays open for the checks below.
            for (int i = 0; i < 2; i++)
            {
                game.Wait(1.1f);
                game.Click("Canvas/UI_Home/ML/PetInfo/PetInfo");
                Assert.NotNull(game.WaitFor(Model + "Bip001", 10f));
                game.Wait(1f);
                if (i == 0) game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
            }
            string name = "Canvas/UI_YardCloth/MC/Common/NameSex/Name";
            Assert.Equal("Lucky", game.TextOf(name));
            // Lucky's model object is kept, to show that switching to Bobo builds a new one.
            GameObject lucky = game.Get(Model + "Bip001");
            game.Run("click " + game.Photo("Bobo"), "wait 1");
            Assert.Equal("Bobo", game.TextOf(name));
            Assert.NotNull(game.WaitFor(Model + "Bip001", 10f));
            Assert.NotSame(lucky, game.Get(Model + "Bip001"));
            // The parent of UI_YardCloth_Pet must hold exactly one child, so the switch leaves no
            // second model behind.
            Assert.Single(game.Get(Model.TrimEnd('/')).transform.parent.Cast<Transform>());
            // following Bobo, then Lucky again: home's head shows the followed pet's head alone
            string follow = "Canvas/UI_PetInfo/UI/Info/InfoPanel/Follow/FollowBtn/FollowBtn", head = "Canvas/UI_Home/ML/PetInfo/PetInfo/HeadMask/Head";
            // Following a pet makes home's head show that pet's head alone: head_husky after
            // following Bobo, head_corgi after following Lucky again.
            game.Run("click " + follow, "wait 2");
            Assert.Equal(new[] { "head_husky" }, game.Get(head).transform.Cast<Transform>().Select(t => t.name));
            game.Run("click " + game.Photo("Lucky"), "wait 1");
            Assert.Equal("Lucky", game.TextOf(name));
            game.Run("click " + follow, "wait 2");
            Assert.Equal(new[] { "head_corgi" }, game.Get(head).transform.Cast<Transform>().Select(t => t.name));
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        [Fact]
        public void J025_CardsShowThePetsStarCountsAndUpgradingACardRaisesItsLevel()
        {
            string action = "Canvas/UI_MyAction/danceParent/";
            // HomeMenu opens the cards screen from the left menu's Action button and waits for its
            // total level text.
            Assert.NotNull(HomeMenu("Action/Action", action + "Detial/petDetial/totalLv"));
            game.Wait(1f);
            Assert.Equal("Total level: 6", game.TextOf(action + "Detial/petDetial/totalLv"));
            // Texts gathers the greenCard texts under aboutStar: three star counts, one per
            // colour, each at 1 of 1.
            Assert.Equal(new[] { "Green:1/1", "Blue:1/1", "Purple:1/1" }, game.Texts(action + "Detial/petDetial/aboutStar", "greenCard"));

            // Selecting card 200001 shows its detail, whose progress text must end in /2.
            game.Click(action + "cardBottom/ForPage/outScroll/Content/200001");
            Assert.EndsWith("/2", game.TextOf(action + "Detial/actionDetial/update/tiao/Text"));
            int gold = GameProxy.m_PlayerInfo.playervo.gold;
            game.Click(action + "Detial/actionDetial/updateBtn/updateBtn");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_Actionupdate/UI/AboutScore/score", 10f));
            game.Wait(1f);
            Assert.StartsWith("Lv.2", game.TextOf(action + "Detial/actionDetial/actionName"));
            // The gold taken by the upgrade must equal ConvertDataMgr.GetUpGold for level 1 and
            // the card's PetMotionVO row, measured from the gold read before the click.
            Assert.Equal(gold - ConvertDataMgr.GetUpGold(1, DataBase.GetData<PetMotionVO>("200001")), GameProxy.m_PlayerInfo.playervo.gold);
            game.Close("Canvas/DOWN/UI_Actionupdate", "Canvas/DOWN/UI_Actionupdate");
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        // Home's left menu, Work: the work screen.
        void OpenWork()
        {
            // The note button belongs to the work screen, so its appearance shows that the screen
            // has opened.
            Assert.NotNull(HomeMenu("Work/Work", Work + "NoteBtn"));
            game.Wait(1f);
        }

        void CloseWork()
        {
            game.Close(Work + "bg/Return/Return", "Canvas/UI_Work/UI");
            game.Wait(1f);
        }

        [Fact]
        public void J114_WorkListsThePetsAndHelpersAndCollectingEmptiesTheTreasury()
        {
            OpenWork();
            // Empty name texts are dropped before comparing, so unused slots do not count; two
            // pets and two helpers are expected.
            Assert.Equal(new[] { "Lucky", "Bobo" }, game.Texts(Work + "Pet/ScrollView/Viewport/Content", "itemParent/itemParent/Name").FindAll(t => t != ""));
            Assert.Equal(2, game.Texts(Work + "Friend/Content", "itemParent/itemParent/Lev").FindAll(t => t != "").Count);
            // The treasury holds 1200 before collecting; after the click it must show 0, and the
            // collect button must be gone.
            Assert.Equal("1200", game.TextOf(Work + "Gold/Num"));

            game.Click(Work + "GetBtn/GetBtn");
            game.Wait(1f);
            Assert.Equal("0", game.TextOf(Work + "Gold/Num"));
            Assert.Null(game.Find(Work + "GetBtn"));
            CloseWork();
        }

        [Fact]
        public void J115_WorkNotesListTheServersVisitLog()
        {
            OpenWork();
            game.Click(Work + "NoteBtn/NoteBtn");
            string content = "Canvas/UI_WorkNote/UI/ScrollView/Viewport/Content";
            // The first ItemPrefab under the content shows that the notes list has loaded.
            Assert.NotNull(game.WaitFor(content + "/ItemPrefab", 10f));
            game.Wait(1f);
            List<string> notes = game.Texts(content, "des");
            // Three notes are expected, and one of them must contain both strings checked on the
            // next line.
            Assert.Equal(3, notes.Count);
            Assert.Contains(notes, n => n.Contains("Lily") && n.Contains("120"));
            game.Close("Canvas/UI_WorkNote/UI/DownBtn/DownBtn", "Canvas/UI_WorkNote/UI");
            CloseWork();
        }

        [Fact]
        public void J035_J034_MakingFromTheAtlasBuysTheMissingMaterialsThenMakesTheFurniture()
        {
            // The path runs from Farm to the room, then the atlas, then the atlas's first
            // category, until the sofa's entry 2500005 is shown.
            Assert.NotNull(HomeMenu("Farm/Farm", "Canvas/UI_Farm/Room"));
            game.Wait(2f);
            game.Click("Canvas/UI_Farm/Room");
            Assert.NotNull(game.WaitFor("Canvas/UI_Room/UI/Atlas", 20f));
            game.Wait(2f);
            game.Click("Canvas/UI_Room/UI/Atlas");
            game.Wait(1f);
            game.Click("Canvas/UI_HouseAtlas/UI/Content/Content/Item");
            Assert.NotNull(game.WaitFor("Canvas/UI_HouseAtlasCategory/UI/Content/Content/2500005", 10f));
            game.Wait(1f);

            // the sofa needs 5 furniture paper (3 held): making it first offers the 2 missing ones
            game.Click("Canvas/UI_HouseAtlasCategory/UI/Content/Content/2500005");
            string tips = "Canvas/UI_Combine/UI/Tips/";
            Assert.NotNull(game.WaitFor(tips + "DownBtn", 10f));
            game.Wait(1f);
            Assert.Equal("Sofa", game.TextOf(tips + "name"));
            // The held count is coloured differently while below the five needed; once all five
            // are held it turns green.
            Assert.Equal("<color=#d92213>3</color>/5", game.Texts(tips + "ScrollView/Viewport/Content", "Progress")[0]);
            game.Click(tips + "DownBtn/DownBtn");
            Assert.NotNull(game.WaitFor("Canvas/UI_CombineBuy/UI/diamondBtn", 10f));
            game.Wait(1f);
            // The buy screen shows 2 for the two missing papers; pressing it must take exactly 2
            // diamonds and close the buy screen.
            Assert.Equal("2", game.TextOf("Canvas/UI_CombineBuy/UI/diamondBtn/diamondBtn/Num"));
            int diamond = GameProxy.m_PlayerInfo.playervo.diamond, gold = GameProxy.m_PlayerInfo.playervo.gold;
            game.Click("Canvas/UI_CombineBuy/UI/diamondBtn/diamondBtn");
            game.Wait(1f);
            Assert.Equal(diamond - 2, GameProxy.m_PlayerInfo.playervo.diamond);
            Assert.Null(game.Find("Canvas/UI_CombineBuy/UI"));
            Assert.Equal("<color=green>5</color>/5", game.Texts(tips + "ScrollView/Viewport/Content", "Progress")[0]);

            string sofa = "Canvas/UI_Combine/UI/ScrollView/Viewport/Content/1500005/notEmpty/word";
            // The sofa's owned count on its row goes from 0 to 1 when the make button is pressed
            // with all five papers held.
            Assert.Equal("已拥有：0", game.TextOf(sofa));
            game.Click(tips + "DownBtn/DownBtn");
            game.Wait(1f);
            Assert.Equal("已拥有：1", game.TextOf(sofa));
            Assert.Equal(gold - 800, GameProxy.m_PlayerInfo.playervo.gold); // the recipe's costGold (Synthesis.json)

            game.Close("Canvas/UI_Combine/UI/CloseBtn/CloseBtn", "Canvas/UI_Combine/UI");
            game.Wait(1f);
            game.Click("Canvas/UI_Room/UI/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);

            // a toy not held, the squeaky ball: its detail's make opens the workshop on its own row, and making it gives one
            game.Click(OpenFood("Mood"));
            const string detail = "Canvas/DOWN/UI_PropDetial1Panel/UI/bg/Content/";
            Assert.NotNull(game.WaitFor(detail + "btnGrid/BuyMore", 3f));
            Assert.Equal("Squeaky ball", game.TextOf(detail + "Name"));
            game.Wait(0.5f);
            // BuyMore on an item not held opens the workshop, and the wait is for the ball's row,
            // 100008.
            game.Click(detail + "btnGrid/BuyMore/BuyMore");
            string ball = "Canvas/UI_Combine/UI/ScrollView/Viewport/Content/100008";
            Assert.NotNull(game.WaitFor(ball, 20f));
            game.Wait(1f);
            game.Click(ball);
            Assert.Equal("Squeaky ball", game.TextOf(tips + "name"));
            Assert.Equal("已拥有：0", game.TextOf(ball + "/notEmpty/word"));
            // Making the ball raises its owned count from 0 to 1.
            game.Click(tips + "DownBtn/DownBtn");
            game.Wait(1f);
            Assert.Equal("已拥有：1", game.TextOf(ball + "/notEmpty/word"));
            game.Click(ball);
            game.Wait(1f);
            Assert.Equal(1, game.Get(tips + "itemParent").transform.childCount); // shown again, the tip holds the one model of its item
            game.Close("Canvas/UI_Combine/UI/CloseBtn/CloseBtn", "Canvas/UI_Combine/UI");
            game.Wait(1f);
            // Back in the room, Back returns home for the next test.
            game.Click("Canvas/UI_Room/UI/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
        }

        [Fact]
        public void J028_TheStagesOutfitChangeActivatesTheNextPetAndComesRoundAgain()
        {
            // The stage select shows power 320 for the active pet, 300001.
            string ui = OpenStageSelect();
            game.Wait(1f);
            Assert.Equal("Power: 320", game.TextOf(ui + "Center/aboutDogLeft/power"));

            // the pets by power, the active one skipped: Bobo, Kiki (then a pet bought since, if any), then Lucky again
            List<string> powers = new List<string>();
            // The first press always happens (i == 0); after it, pressing stops once 300001 is
            // active again, with at most four presses. For example, 210, 150, 320 with three pets
            // held, or 210, 150, another value, 320 with a fourth.
            for (int i = 0; i < 4 && (i == 0 || GameProxy.m_PlayerInfo.playervo.pet.id != 300001); i++)
            {
                game.Click(ui + "Bottom/change");
                game.Wait(1f);
                powers.Add(game.TextOf(ui + "Center/aboutDogLeft/power"));
            }
            // Take(2) and Last() keep the check valid whether or not a fourth pet was bought
            // earlier.
            Assert.Equal(new[] { "Power: 210", "Power: 150" }, powers.Take(2));
            Assert.Equal("Power: 320", powers.Last());
            Assert.Equal(300001u, GameProxy.m_PlayerInfo.playervo.pet.id);

            CloseStageSelect(ui);
            game.Wait(1f);
        }

        [Fact]
        public void J064_FeedingPastTheLevelsExpRaisesThePetsLevelWithTheLevelUpScreen()
        {
            ChangePet(300003); // Kiki: 280 of the 300 exp of her level 3
            string food = OpenFood();

            // Run returns the drag's log, and the whole of it must be the single dragged line for
            // the first food moved 400 pixels up onto the pet.
            Assert.Equal(food + ": dragged", game.Run("drag " + food + " 0 400").Trim());
            Assert.NotNull(game.WaitFor("Canvas/UP/UI_LevUp/UI/Mid/Pet/Attr", 30f));
            // Level 4 with 30 exp is consistent with a food worth 50 exp: 280 + 50 = 330, of which
            // 300 fill level 3 and 30 carry over.
            Assert.Equal(4, GameProxy.m_PlayerInfo.playervo.pet.lev);
            Assert.Equal(30, GameProxy.m_PlayerInfo.playervo.pet.exp);
            // The level-up screen gets up to 100 waits of 0.2 s, 20 s in all, to close by itself.
            for (int i = 0; i < 100 && game.Find("Canvas/UP/UI_LevUp") != null; i++) game.Wait(0.2f);
            Assert.Null(game.Find("Canvas/UP/UI_LevUp"));

            Assert.NotNull(game.WaitFor("Canvas/UI_DoRaise/UI/CloseBtn", 15f));
            game.Close("Canvas/UI_DoRaise/UI/CloseBtn/CloseBtn", "Canvas/UI_DoRaise/UI");
            game.Close("Canvas/UI_RaisePet/UI/ExitRaise/ExitRaise", "Canvas/UI_RaisePet/UI");
            // Makes pet 300001 active again for the tests that follow.
            ChangePet(300001);
        }

        [Fact]
        public void J074_J051_BuyingALockedPetNamesItAndBringsItHomeOnTheGetPetScreen()
        {
            game.Wait(1.1f);
            game.Click("Canvas/UI_Home/ML/PetInfo/PetInfo");
            Assert.NotNull(game.WaitFor(PetInfo + "Exit", 10f));
            game.Wait(1f);
            // A pet not adopted yet: the times one was bought, its price in diamonds.
            game.Run("click " + game.Photo(ConvertDataMgr.CheckPetName(300004, string.Empty)), "wait 1");
            string locked = "Canvas/UI_PetInfo/UI/Info/InfoPanel/Locked/";
            // The titles are compared with the texts of ids 288 and 289, the latter given the
            // argument "1", rather than with fixed strings.
            Assert.Equal(ConvertDataMgr.GetTextByID("288"), game.TextOf(locked + "title"));
            Assert.Equal(ConvertDataMgr.GetTextByID("289", "1"), game.TextOf(locked + "title1"));
            Assert.Equal("600", game.TextOf(locked + "diamondBtn/diamondBtn/Num"));
            int diamonds = GameProxy.m_PlayerInfo.playervo.diamond;
            game.Click(locked + "diamondBtn/diamondBtn");

            // Bought: the new pet is named, the pet info closes and the get-pet screen brings the pet home with its line.
            Assert.NotNull(game.WaitFor("Canvas/UP/UI_SetName/UI/OkBtn", 10f));
            // Type enters the new name in the input field before OK is pressed.
            game.Type("Canvas/UP/UI_SetName/UI/InputField", "Poppy");
            game.Click("Canvas/UP/UI_SetName/UI/OkBtn");
            Assert.NotNull(game.WaitFor("Canvas/UP/UI_GetPet/Mask/PetDialog", 20f));
            // The get-pet dialog must show the text whose id is the dialog field of pet 300004's
            // PetShowVO row.
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<PetShowVO>("300004").dialog), game.TextOf("Canvas/UP/UI_GetPet/Mask/PetDialog/Image/Text"));
            Assert.Null(game.Find("Canvas/UI_PetInfo"));
            // Up to 50 waits of 0.2 s, 10 s in all, for the get-pet screen to close by itself.
            for (int i = 0; i < 50 && game.Find("Canvas/UP/UI_GetPet") != null; i++) game.Wait(0.2f);
            Assert.Null(game.Find("Canvas/UP/UI_GetPet"));
            Assert.Equal(300004u, GameProxy.m_PlayerInfo.playervo.pet.id);
            Assert.Equal("Poppy", GameProxy.m_PlayerInfo.playervo.pet.name);
            // The purchase takes the 600 diamonds shown on the button.
            Assert.Equal(diamonds - 600, GameProxy.m_PlayerInfo.playervo.diamond);
            ChangePet(300001);
        }

        // The first stage's select screen, from home's bottom menu (home buttons take one click a second).
        string OpenStageSelect()
        {
            game.Wait(1.1f);
            // The Battle button exists only while the bottom menu is open, so BC is clicked first
            // if it is absent.
            if (game.Find("Canvas/UI_Home/BC/Battle") == null)
            {
                game.Click("Canvas/UI_Home/BC");
                game.Wait(1.1f);
            }
            game.Click("Canvas/UI_Home/BC/Battle");
            // Waits for the first chapter's stage point and selects it; the select screen's path
            // prefix is returned once its outfit change button is ready.
            Assert.NotNull(game.WaitFor("Canvas/StageScene/chapter_1/UI_StagePointItem", 15f));
            game.Wait(1f);
            game.Run("click Canvas/StageScene/chapter_1/UI_StagePointItem");
            string ui = "Canvas/UI_Stageselect/UI/";
            Assert.NotNull(game.WaitFor(ui + "Bottom/change/canUse", 10f));
            return ui;
        }

        void CloseStageSelect(string ui)
        {
            // Leaving takes two steps: closing the select screen leaves the stage screen, whose
            // BackHome button leads home.
            game.Click(ui + "Top/close/close");
            game.Wait(1f);
            game.Click("Canvas/UI_Stage/top/BackHome/BackHome");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
        }

        // A tab of the raise screen (its food by default), from home's bottom menu: the tab's first item.
        string OpenFood(string tab = "Food")
        {
            game.Wait(1.1f);
            if (game.Find("Canvas/UI_Home/BC/Raise") == null)
            {
                game.Click("Canvas/UI_Home/BC");
                game.Wait(1.1f);
            }
            game.Click("Canvas/UI_Home/BC/Raise");
            // The Food tab's button shows that the raise screen is open before the wanted tab is
            // clicked; the returned path is the first item of whichever tab was opened.
            Assert.NotNull(game.WaitFor("Canvas/UI_RaisePet/UI/Ctr/Food/Food", 10f));
            game.Wait(1f);
            game.Click("Canvas/UI_RaisePet/UI/Ctr/" + tab + "/" + tab);
            string food = "Canvas/UI_DoRaise/UI/Bottom/Scroll/Viewport/Content/Food0/Item";
            Assert.NotNull(game.WaitFor(food + "/Img/Icon", 10f));
            game.Wait(2f);
            return food;
        }

        // The stage select's outfit change, pressed until that pet is the active one; home again after.
        void ChangePet(uint pet)
        {
            string ui = OpenStageSelect();
            // At most three presses are made, and the assert fails if the wanted pet was not
            // reached, so it must be within three changes of the active pet; from 300001, J028
            // sees 300002 and then 300003.
            for (int i = 0; i < 3 && GameProxy.m_PlayerInfo.playervo.pet.id != pet; i++)
            {
                // The waits on either side keep presses a second apart and let the active pet id
                // update before the loop checks it.
                game.Wait(1f);
                game.Click(ui + "Bottom/change");
                game.Wait(1f);
            }
            Assert.Equal(pet, GameProxy.m_PlayerInfo.playervo.pet.id);
            game.Wait(1f);
            CloseStageSelect(ui);
            game.Wait(2f);
        }

        [Fact]
        public void J073_DraggingAFoodOntoThePetFloatsItsExpAboveThePetAndRaisesHunger()
        {
            ChangePet(300002); // Bobo: the feed changes her hunger, not the first pet's
            string food = OpenFood();
            // Bobo's hunger must read 50% before the feed and 60% after it, and the food's held
            // count must drop by one.
            Assert.Equal("50%", game.TextOf("Canvas/UI_DoRaise/UI/TR/Attr/Food/Num"));
            int held = int.Parse(game.TextOf(food + "/HaveNum"));

            // dragged up onto the pet: the server takes the food, and once the pet has eaten the exp floats up
            Assert.Equal(food + ": dragged", game.Run("drag " + food + " 0 400").Trim());
            game.Wait(1f);
            // While the pet eats, the close button is hidden; it returns after the exp has floated
            // up, and the exp text is gone two seconds later.
            Assert.Null(game.Find("Canvas/UI_DoRaise/UI/CloseBtn"));
            Assert.NotNull(game.WaitFor("Canvas/UI_PetAddExp/exp/num", 15f));
            Assert.NotNull(game.WaitFor("Canvas/UI_DoRaise/UI/CloseBtn", 15f));
            game.Wait(2f);
            Assert.Equal((held - 1).ToString(), game.TextOf(food + "/HaveNum"));
            Assert.Equal("60%", game.TextOf("Canvas/UI_DoRaise/UI/TR/Attr/Food/Num"));
            Assert.Null(game.Find("Canvas/UI_PetAddExp/exp"));

            game.Close("Canvas/UI_DoRaise/UI/CloseBtn/CloseBtn", "Canvas/UI_DoRaise/UI");
            game.Close("Canvas/UI_RaisePet/UI/ExitRaise/ExitRaise", "Canvas/UI_RaisePet/UI");
            ChangePet(300001);
        }

        // The trainer's check: each held value against the stage's condition row; the trainer-power row (4) alone opens the trainer branch.
        static TrainerAssessDataUI TrainerCheck(params int[] values)
        {
            TRAINER_CHECK_RSP rsp = new TRAINER_CHECK_RSP();
            // values[i] becomes the entry of type i + 1, so TrainerCheck(12, 3, 5, 2) gives types
            // 1, 2, 3 and 4 the values 12, 3, 5 and 2.
            for (int i = 0; i < values.Length; i++) rsp.having.Add(new TRAINER_CHECK_RSP.ENTRY { type = (uint)(i + 1), val = values[i] });
            UI_TrainerProxy proxy = new UI_TrainerProxy("TrainerCheck");
            proxy.InitTrainerData(rsp);
            // Returns the data that InitTrainerData built from the response, measured against the
            // static UI_TrainerProxy.comboVO, which must be set first.
            return proxy._trainerData;
        }

        [Fact]
        public void TrainerCheck_AllConditionsMetAllowsTheStageAndTheTrainerRowDecidesWhereAShortfallLeads()
        {
            // comboVO is static and set once here, so each TrainerCheck below reads the same
            // condition row.
            UI_TrainerProxy.comboVO = DataBase.GetData<ComboVO>("2"); // condition 1^10|2^2|4^1
            // 12 ≥ 10, 3 ≥ 2 and 2 ≥ 1, so every condition holds; type 3 appears in no condition.
            TrainerAssessDataUI ok = TrainerCheck(12, 3, 5, 2);
            Assert.True(ok.isOK);
            Assert.Equal("Player level 12 / 10", ok.itemList[0].tex);

            // Only type 4 falls short (0 < 1): isTrainerOK is false while isOtherOK stays true.
            TrainerAssessDataUI trainerShort = TrainerCheck(12, 3, 5, 0);
            Assert.False(trainerShort.isOK);
            Assert.False(trainerShort.isTrainerOK);
            Assert.True(trainerShort.isOtherOK);

            // Only the level falls short (5 < 10): the trainer row passes and isOtherOK is false.
            TrainerAssessDataUI levelShort = TrainerCheck(5, 3, 5, 1);
            Assert.False(levelShort.isOK);
            Assert.True(levelShort.isTrainerOK);
            Assert.False(levelShort.isOtherOK);
        }
    }
}
