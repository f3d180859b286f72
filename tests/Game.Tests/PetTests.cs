/*
 * Drives the game's pet screens through their scene object paths and checks what they show against
 * the player's state in GameProxy and the config rows in DataBase. Each test reaches a screen
 * through Home, OpenPetInfo or OpenRaise, clicks and waits through the game driver, then asserts
 * on texts, on which objects exist, or on gold, diamonds and vouchers before and after an action.
 * The tests share one game and one player account, so a test that opens screens closes them again
 * before it ends, and the account switch in the trainer test is undone at its end. Fixed waits
 * between clicks give each screen's animations and server answers time to finish before anything
 * is read.
 */
using System.Collections.Generic;
using System.Linq;
using CoreGameLib;
using melbeVo;
using net.ib.dt.db.vo;
using proto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The pet screens: pet info and its tabs, clothes, titles, raise, feed, train, potions, trainer.</summary>
    [Collection("Game")]
    public class PetTests
    {
        /// <summary>
        /// Path prefix ending in a slash, so that PetInfo + "Exit" and similar concatenations form
        /// full object paths.
        /// </summary>
        const string PetInfo = "Canvas/UI_PetInfo/UI/Title/";
        const string Raise = "Canvas/UI_RaisePet/UI/";
        /// <summary>
        /// The driver that every click, wait and read goes through.
        /// </summary>
        readonly GameRun game;

        public PetTests(GameRun game)
        {
            this.game = game;
            // xUnit builds a new PetTests for each test method, so Start runs before every test.
            game.Start();
        }

        // A home button (a menu's child is shown by clicking its menu first); home buttons take one click a second.
        GameObject Home(string menu, string button, string opens)
        {
            // Waiting just over a second before every click keeps two home clicks from landing in
            // the same second.
            game.Wait(1.1f);
            // The menu is clicked only when its button cannot be found yet, so a menu that is
            // already open is not clicked a second time.
            if (menu != null && game.Find(button) == null)
            {
                game.Click(menu);
                game.Wait(1.1f);
            }
            game.Click(button);
            // Returns the object at the opens path, or nothing if it has not appeared within ten
            // seconds; callers assert on the result.
            return game.WaitFor(opens, 10f);
        }

        GameObject OpenPetInfo(string tab, string opens)
        {
            // The pet info button sits directly on the home screen, so no menu is passed.
            Assert.NotNull(Home(null, "Canvas/UI_Home/ML/PetInfo/PetInfo", PetInfo + "Exit"));
            // A null tab leaves the screen on the tab it opens with.
            if (tab != null) game.Click(PetInfo + "Btns/" + tab);
            GameObject go = game.WaitFor(opens, 10f);
            // The extra second lets the tab finish filling before the caller reads it.
            game.Wait(1f);
            return go;
        }

        [Fact]
        public void J074_PetInfoListsThePetsAndShowsTheOneTapped()
        {
            OpenPetInfo(null, "Canvas/UI_YardCloth/MC/Common/NameSex/Name");
            // A third photo in the list shows that several pets were loaded, not only the active
            // one.
            Assert.NotNull(game.Find("Canvas/UI_PetInfo/UI/Info/ScrollView/Viewport/Content/BustPhotoPrefab(Clone)#3"));
            // Run takes a sequence of command strings; Photo gives the path of the named pet's
            // photo in the list.
            game.Run("click " + game.Photo("Bobo"), "wait 1");
            Assert.Equal("Bobo", game.TextOf("Canvas/UI_YardCloth/MC/Common/NameSex/Name"));
            game.Run("click " + game.Photo("Lucky"), "wait 1");
            Assert.Equal("Lucky", game.TextOf("Canvas/UI_YardCloth/MC/Common/NameSex/Name"));
            // The level shown is that of the pet tapped last, so it follows the selection rather
            // than the active pet.
            Assert.Equal("Lv.12", game.TextOf("Canvas/UI_PetInfo/UI/Info/InfoPanel/Follow/LV/Val"));
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        [Fact]
        public void J103_TrainTabShowsTheSixTrainedAttributesByTheirTags()
        {
            OpenPetInfo("Train", "Canvas/UI_Train/MC/Mid/potionBtn");
            string grid = "Canvas/UI_Train/MC/Mid/UI_PropertyInfo/grid";
            // Texts reads one text per child of the grid, in child order, so index i of both lists
            // describes the same attribute.
            Assert.Equal(new[] { "Domineering", "Cool", "Clever", "Naughty", "Cute", "Gentle" }, game.Texts(grid, "tagName"));
            Assert.Equal(new[] { "Lv.2", "Lv.3", "Lv.4", "Lv.2", "Lv.3", "Lv.4" }, game.Texts(grid, "Text"));
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        [Fact]
        public void J108_TrainingPotionsListTheHeldPotionsAndUsingOneSpendsItForEachTrainedAttributesExperience()
        {
            OpenPetInfo("Train", "Canvas/UI_Train/MC/Mid/potionBtn");
            string attrs = "Canvas/UI_Train/MC/Mid/UI_PropertyInfo/grid";
            // Each experience reads as "current/max", kept before the potion is used so the gain
            // can be measured.
            List<string> exps = game.Texts(attrs, "Image/Text (2)");
            game.Click("Canvas/UI_Train/MC/Mid/potionBtn/potionBtn");
            string grid = "Canvas/DOWN/UI_TrainingPotion/UI/bg/CenterScroll/Grid";
            Assert.NotNull(game.WaitFor(grid + "/type_item/useBtn", 10f));
            List<string> before = game.Texts(grid, "num");
            Assert.Equal(new[] { "Small training potion", "Training potion", "Big training potion" }, game.Texts(grid, "name"));

            // The path names the first type_item row, so the potion used is the first one listed.
            game.Click(grid + "/type_item/useBtn");
            game.Wait(1f);
            // Only the first row's count is checked, and it must be exactly one lower, for example
            // "3" becoming "2".
            Assert.Equal((int.Parse(before[0]) - 1).ToString(), game.Texts(grid, "num")[0]);
            game.Close("Canvas/DOWN/UI_TrainingPotion/UI/bg/Return", "Canvas/DOWN/UI_TrainingPotion");
            // each trained attribute of the pet has the potion's output (TrainFeed.json, "+10") more experience
            int output = DataBase.GetData<TrainFeedVO>("1").output;
            // Each "current/max" keeps its max and gains output on its current value; with an
            // output of 10, "30/100" becomes "40/100".
            Assert.Equal(exps.ConvertAll(e => int.Parse(e.Split('/')[0]) + output + "/" + e.Split('/')[1]), game.Texts(attrs, "Image/Text (2)"));
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        [Fact]
        public void J141_FittingRoomListsTheActivePetsClothesAndAPieceIsWornAndTakenOff()
        {
            const string slots = "Canvas/UI_YardCloth/MC/FittingRoom/Clothes/";
            OpenPetInfo("FittingRoom", "Canvas/UI_YardCloth/MC/FittingRoom/UpgradeCloth");
            game.Wait(1f);
            // The wardrobe list's names, checked for membership only, so its order and any other
            // pieces do not matter.
            List<string> names = game.Texts("Canvas/UI_YardCloth/Down/FittingRoom/ScrollView/Viewport/Content", "Info/Name");
            Assert.Contains("Party hat", names);
            Assert.Contains("Star glasses", names);
            // The score is kept so that wearing a piece can be shown to change it and taking it
            // off to restore it.
            string score = game.TextOf("Canvas/UI_YardCloth/MC/FittingRoom/Score/Score2");

            // A piece's press opens its buttons (the press on them keeps them open); trying it on wears it.
            const string list = "Canvas/UI_YardCloth/Down/FittingRoom/ScrollView/Viewport/Content";
            // Child returns the path of the first list entry that matches; here the one whose name
            // is the star glasses.
            game.Run("click " + game.Child(list, t => t.Find("Info/Name").GetComponent<Text>().text == "Star glasses"), "wait 1");
            // Only the pressed piece has its Btn shown, so this finds that piece without knowing
            // its position.
            game.Run("click " + game.Child(list, t => t.Find("Btn").gameObject.activeSelf) + "/Btn/Use/Use", "wait 2");
            // Wearing the glasses puts their model into the first slot under ClothParent.
            Assert.NotNull(game.Find(slots + "Cloth1/Cloth/ClothParent/cloth_star_glasses"));
            Assert.NotEqual(score, game.TextOf("Canvas/UI_YardCloth/MC/FittingRoom/Score/Score2"));
            // A worn piece's press opens its own buttons; taking it off empties its slot.
            game.Run("click " + slots + "Cloth1", "wait 1", "click " + slots + "Cloth1/Cloth/Btn1/GetOff1/GetOff1", "wait 2");
            Assert.Null(game.Find(slots + "Cloth1/Cloth"));
            // Taking the piece off must bring back exactly the score from before it was worn.
            Assert.Equal(score, game.TextOf("Canvas/UI_YardCloth/MC/FittingRoom/Score/Score2"));
            // (the pet info opens again on the tab it was left on)
            game.Run("click " + PetInfo + "Btns/Info", "wait 1");
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        [Fact]
        public void J109_UpgradeClothRaisesTheSlotLevel()
        {
            OpenPetInfo("FittingRoom", "Canvas/UI_YardCloth/MC/FittingRoom/UpgradeCloth");
            game.Click("Canvas/UI_YardCloth/MC/FittingRoom/UpgradeCloth/UpgradeCloth");
            string head = "Canvas/DOWN/UI_UpgradeCloth/UI/Head/";
            Assert.NotNull(game.WaitFor(head + "Btn", 10f));
            // The head slot's name reads "Head Lv." followed by its level.
            string before = game.TextOf(head + "Name");
            Assert.StartsWith("Head Lv.", before);
            // "Head Lv." has eight characters, so Substring(8) is the level: "Head Lv.3" gives
            // "3", and the Reform row with that id holds the price of the next level.
            ReformVO level = DataBase.GetData<ReformVO>(before.Substring(8));
            // The gold is read before the upgrade so the price taken can be checked.
            int gold = GameProxy.m_PlayerInfo.playervo.gold;

            game.Click(head + "Btn/Btn");
            game.Wait(1f);
            // The level goes up by exactly one: "Head Lv.3" becomes "Head Lv.4".
            Assert.Equal("Head Lv." + (int.Parse(before.Substring(8)) + 1), game.TextOf(head + "Name"));
            // The price is that of the level the slot had before the click, not of its new level.
            Assert.Equal(gold - level.upPuy2, GameProxy.m_PlayerInfo.playervo.gold); // the level's price in Reform.json
            game.Close("Canvas/DOWN/UI_UpgradeCloth/UI/CloseBtn/CloseBtn", "Canvas/DOWN/UI_UpgradeCloth");
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        [Fact]
        public void J075_TitlesListTheTitleTable()
        {
            OpenPetInfo(null, "Canvas/UI_YardCloth/MC/Info/PropertyPanel/Title/ChangeTitle");
            Assert.Equal("Rising star", game.TextOf("Canvas/UI_YardCloth/MC/Info/PropertyPanel/Title/Text"));
            game.Click("Canvas/UI_YardCloth/MC/Info/PropertyPanel/Title/ChangeTitle");
            string grid = "Canvas/DOWN/UI_PetTitle/UI/bg/CenterScroll/Viewport/Grid";
            Assert.NotNull(game.WaitFor(grid + "/1", 10f));
            // Only the first two rows are compared, so titles added further down the table do not
            // affect the test.
            Assert.Equal(new[] { "Rising star", "Crowd pleaser" }, game.Texts(grid, "name").GetRange(0, 2));
            // each row draws its tags, the costs still to gather (the cups and medals held; the medals are the arena's score) and its
            // button: the title in use, the next one to unlock for diamonds
            Assert.Equal(new[] { "Cute+8", "Gentle+8" }, new[] { game.TextOf(grid + "/1/tagAdd/0"), game.TextOf(grid + "/1/tagAdd/1") });
            // Each condition reads "held/needed"; the first is not met, the second is met even
            // though its held value is above the needed one.
            Assert.Equal(new[] { "0/20", "1350/10" }, game.Texts(grid + "/1/conditionGrid", "Text"));
            Assert.Equal("50", game.TextOf(grid + "/1/btn_notGet/btn_notGet/Num"));
            // Row 0 is the title in use: it shows the got button and no unlock button.
            Assert.NotNull(game.Find(grid + "/0/btn_got/btn_got"));
            Assert.Null(game.Find(grid + "/0/btn_notGet/btn_notGet"));
            // its cups not gathered, the unlock is refused: the title stays and its diamonds are not taken
            int diamonds = GameProxy.m_PlayerInfo.playervo.diamond;
            game.Click(grid + "/1/btn_notGet/btn_notGet");
            // The two seconds give the server's refusal time to arrive before the row and the
            // diamonds are checked.
            game.Wait(2f);
            Assert.NotNull(game.Find(grid + "/1/btn_notGet/btn_notGet"));
            // An unlock that is refused leaves the diamond count unchanged.
            Assert.Equal(diamonds, GameProxy.m_PlayerInfo.playervo.diamond);
            game.Close("Canvas/DOWN/UI_PetTitle/UI/bg/Return", "Canvas/DOWN/UI_PetTitle");
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        [Fact]
        public void J099_J068_TalentsListTheBagATalentOfItIsPlacedIntoASlotAndDrawingOneOpensAnEgg()
        {
            OpenPetInfo(null, "Canvas/UI_YardCloth/MC/Info/PropertyPanel/TalentBtnParent/TalentBtn");
            game.Click("Canvas/UI_YardCloth/MC/Info/PropertyPanel/TalentBtnParent/TalentBtn/TalentBtn");
            string talent = "Canvas/DOWN/UI_Talent/UI/";
            Assert.NotNull(game.WaitFor(talent + "egg/Btn", 10f));
            // The extra second lets the bag and the slots finish drawing after the buttons appear.
            game.Wait(1f);
            Assert.Equal("Talent fragments: 8", game.TextOf(talent + "egg/Text"));
            // Rows with an empty percentage are left out, so only the talents that are drawn with
            // a value are compared.
            Assert.Equal(new[] { "30%", "45%", "20%", "60%" }, game.Texts(talent + "items/ScrollView/Viewport/Content", "NUM/Text").FindAll(t => t != ""));

            // the bag's second talent placed into the first slot: it replaces the slot's talent, which goes back to the bag, for 5 diamonds
            int diamonds = GameProxy.m_PlayerInfo.playervo.diamond;
            // The "#2" path picks the bag's second entry.
            game.Run("click " + talent + "items/ScrollView/Viewport/Content/itemPrefab#2", "wait 1");
            Assert.Equal("Cool talent", game.TextOf(talent + "DetailPanel/UI/Content/Name"));
            Assert.Equal("5", game.TextOf(talent + "DetailPanel/UI/Content/useBtn/useBtn/Num"));
            game.Run("click " + talent + "DetailPanel/UI/Content/useBtn/useBtn", "wait 2");
            // The slot's text is the talent's name and its percentage, on two lines.
            Assert.Equal("Cool talent\nx45%", game.TextOf(talent + "talents/talentPrefab0/OK/Text"));
            Assert.Equal(new[] { "talent_xuanku" }, game.Get(talent + "talents/talentPrefab0/OK/icon").transform.Cast<Transform>().Select(t => t.name));
            Assert.Equal(2, game.Get(talent + "talents/talentPrefab0/OK/Star").transform.childCount); // Talent.json's starSection: 45 is the second
            // The placed talent leaves the bag and the slot's old talent comes back at the end:
            // 30, 45, 20, 60 becomes 30, 20, 60, 30.
            Assert.Equal(new[] { "30%", "20%", "60%", "30%" }, game.Texts(talent + "items/ScrollView/Viewport/Content", "NUM/Text").FindAll(t => t != ""));
            Assert.Equal(diamonds - 5, GameProxy.m_PlayerInfo.playervo.diamond);

            // fewer pieces than the egg's price (shop 90002): it asks for its vouchers instead
            int voucher = GameProxy.m_PlayerInfo.playervo.voucher;
            game.Click(talent + "egg/Btn/Btn");
            // Confirming the message box opens the egg, paid for with vouchers.
            game.Click("MessageBoxCanvas_2d/OkBtn");
            Assert.NotNull(game.WaitFor("Canvas/UI_OpenEgg/UI/Content/CloseBtn/CloseBtn", 10f));
            game.Wait(1f);
            // tapping the egg draws it: the price is taken and the egg holds the next talent of Talent.json
            for (int i = 0; i < 3 && GameProxy.m_PlayerInfo.playervo.voucher == voucher; i++)
            {
                game.Click("Canvas/UI_OpenEgg/Mask");
                game.Wait(1f);
            }
            // The draw costs exactly five vouchers, whichever tap started it.
            Assert.Equal(voucher - 5, GameProxy.m_PlayerInfo.playervo.voucher);
            // The five seconds cover the opening animation before the next taps move the egg
            // screen on.
            game.Wait(5f);
            game.Click("Canvas/UI_OpenEgg/Mask");
            game.Wait(2f);
            game.Click("Canvas/UI_OpenEgg/Mask");
            // Polls up to twenty times, 0.2 s apart, about four seconds in all, for the egg screen
            // to close.
            for (int i = 0; i < 20 && game.Find("Canvas/UI_OpenEgg/UI") != null; i++) game.Wait(0.2f);
            Assert.Null(game.Find("Canvas/UI_OpenEgg/UI"));
            game.Close(talent + "CloseBtn/CloseBtn", "Canvas/DOWN/UI_Talent");
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }

        // Raise, and the second the pet takes to run to where the pet camera, following it, looks (its owner): a raise is taken there.
        GameObject OpenRaise()
        {
            // Raise sits under the BC menu, which Home opens only if the button is not already
            // shown.
            GameObject raise = Home("Canvas/UI_Home/BC", "Canvas/UI_Home/BC/Raise", Raise + "Ctr/Train/Train");
            game.Wait(1f);
            return raise;
        }

        [Fact]
        public void J084_RaiseShowsTheActivePetsFeedValues()
        {
            Assert.NotNull(OpenRaise());
            game.Wait(1f);
            // The four feed values read as percentages of the active pet.
            Assert.Equal("80%", game.TextOf(Raise + "Ctr/Food/Food/Num"));
            Assert.Equal("70%", game.TextOf(Raise + "Ctr/Water/Water/Num"));
            Assert.Equal("90%", game.TextOf(Raise + "Ctr/Mood/Mood/Num"));
            Assert.Equal("60%", game.TextOf(Raise + "Ctr/Clean/Clean/Num"));
            game.Close(Raise + "ExitRaise/ExitRaise", "Canvas/UI_RaisePet/UI");
        }

        [Fact]
        public void J040_DoRaiseListsTheFoodsHeldAndAFoodShowsWhatItGives()
        {
            Assert.NotNull(OpenRaise());
            game.Click(Raise + "Ctr/Food/Food");
            string content = "Canvas/UI_DoRaise/UI/Bottom/Scroll/Viewport/Content";
            Assert.NotNull(game.WaitFor(content + "/Food0/Item", 10f));
            // Only a positive count is required, since earlier tests may have used or gained
            // foods.
            Assert.True(int.Parse(game.TextOf(content + "/Food0/Item/HaveNum")) > 0);
            Assert.True(int.Parse(game.TextOf(content + "/Food1/Item/HaveNum")) > 0);
            Assert.Equal("80%", game.TextOf("Canvas/UI_DoRaise/UI/TR/Attr/Food/Num"));

            game.Click(content + "/Food0/Item");
            // Tapping a food shows its tip with the value it gives.
            Assert.Equal("+10", game.TextOf(content + "/Food0/Item/Tip/val"));
            game.Wait(1f);
            game.Close("Canvas/UI_DoRaise/UI/CloseBtn/CloseBtn", "Canvas/UI_DoRaise/UI");

            // the clean screen is the cleanliness one: the soap held comes first and gives its cleanliness
            game.Click(Raise + "Ctr/Clean/Clean");
            Assert.NotNull(game.WaitFor(content + "/Food0/Item", 10f));
            // The clean screen reuses the food screen's Attr/Food labels, which now show
            // cleanliness.
            Assert.Equal("Cleanliness", game.TextOf("Canvas/UI_DoRaise/UI/TR/Attr/Food/Text"));
            Assert.Equal("60%", game.TextOf("Canvas/UI_DoRaise/UI/TR/Attr/Food/Num"));
            // The soap count is exact, so no earlier test may use soap.
            Assert.Equal("2", game.TextOf(content + "/Food0/Item/HaveNum"));
            game.Click(content + "/Food0/Item");
            Assert.Equal("+10", game.TextOf(content + "/Food0/Item/Tip/val"));
            game.Wait(1f);
            game.Close("Canvas/UI_DoRaise/UI/CloseBtn/CloseBtn", "Canvas/UI_DoRaise/UI");
            game.Close(Raise + "ExitRaise/ExitRaise", "Canvas/UI_RaisePet/UI");
        }

        [Fact]
        public void J131_AutoFeedListsThePetsAndFoodsAndSavesASecondPetChosen()
        {
            Assert.NotNull(OpenRaise());
            // without a week card the raise screen offers the VIP cards; a card the server holds (given by the test, as a
            // payment would) comes with its next answer, here the one to the VIP screen's buy, which does not pay
            game.Click(Raise + "AutoFeedSet");
            // The message shown without a week card is the text with id 2027.
            Assert.Equal(ConvertDataMgr.GetTextByID("2027"), game.TextOf("MessageBoxCanvas_2d/Content"));
            game.Click("MessageBoxCanvas_2d/OkBtn");
            Assert.NotNull(game.WaitFor("Canvas/UI_Vip/UI/Grid/homeItem2/BtnPurple", 10f));
            game.Wait(1f);
            // 7 * 86400 seconds is one week; the card is granted on the server, so the client only
            // learns of it from the next server answer.
            game.Server.GiveVipCard("alice", VIP_CARD_TYPE.VIP_WEEK_CARD, 7 * 86400);
            // The buy click only brings that next server answer, and with it the card.
            game.Click("Canvas/UI_Vip/UI/Grid/homeItem2/BtnPurple/BtnPurple");
            game.Wait(2f);
            // Once that answer has arrived, the player holds the week card.
            Assert.True(GameProxy.m_PlayerInfo.IsVip(VIP_CARD_TYPE.VIP_WEEK_CARD));
            game.Close("Canvas/UI_Vip/UI/Title/TL/Exit/Exit", "Canvas/UI_Vip/UI");
            game.Click(Raise + "AutoFeedSet");
            Assert.NotNull(game.WaitFor("Canvas/UI_AutoFeed/UI/OkBtn", 10f));
            game.Wait(1f);
            // Three pets are listed to choose from.
            Assert.Equal(3, game.Get("Canvas/UI_AutoFeed/UI/PetScroll/Viewport/Grid").transform.childCount);
            // the five foods of the stand-in's bag, and any a test before gained (a sign-in reward, a purchase)
            Assert.True(game.Texts("Canvas/UI_AutoFeed/UI/ItemGrid", "Num").FindAll(t => int.Parse(t) > 0).Count >= 5);

            // the first pet is chosen; the second is chosen too and saved: the screen opened again shows both chosen
            const string pets = "Canvas/UI_AutoFeed/UI/PetScroll/Viewport/Grid";
            // First and second are taken by their place among the grid's children, not by pet
            // name.
            string first = game.Child(pets, t => t.GetSiblingIndex() == 0), second = game.Child(pets, t => t.GetSiblingIndex() == 1);
            // A chosen pet shows its tip; at first only the first pet is chosen.
            Assert.NotNull(game.Find(first + "/tip"));
            Assert.Null(game.Find(second + "/tip"));
            game.Run("click " + second, "wait 0.5");
            Assert.NotNull(game.Find(second + "/tip"));
            // OK saves the choice and closes the auto feed screen.
            game.Run("click Canvas/UI_AutoFeed/UI/OkBtn/OkBtn", "wait 1");
            Assert.Null(game.Find("Canvas/UI_AutoFeed/UI"));
            // Reopening reads the saved choice back, so both tips must show again.
            game.Run("click " + Raise + "AutoFeedSet", "wait 2");
            Assert.NotNull(game.Find(first + "/tip"));
            Assert.NotNull(game.Find(second + "/tip"));
            game.Run("click Canvas/UI_AutoFeed/UI/OkBtn/OkBtn", "wait 1");
            Assert.Null(game.Find("Canvas/UI_AutoFeed/UI"));
            game.Close(Raise + "ExitRaise/ExitRaise", "Canvas/UI_RaisePet/UI");
        }

        [Fact]
        public void J105_J122_ATrainingTaskThePetReachesIsPassedAndTheTrainingEndsWithItsAward()
        {
            const string task = "Canvas/UI_TrainPet/UI/Task/";
            Assert.NotNull(OpenRaise());
            // the raise example FSM on the home pet as the training starts: its mission, the first task's attribute, once the task shows
            game.Run("click " + Raise + "Ctr/Train/Train", "fsm raise Space/Pets/YardPet");
            Assert.NotNull(game.WaitFor(task + "curTask/tex", 10f));
            Assert.Equal("Domineering", game.TextOf(task + "curTask/tex"));
            // The first task is reached with a perfect result within three seconds of its showing.
            Assert.NotNull(game.WaitFor(task + "finishEffect/E_UI_TrainEffect_Perfect", 3f));
            game.Wait(2.5f);
            // Once the effect has played, the score must be above zero.
            Assert.True(int.Parse(game.TextOf(task + "Score/score")) > 0);
            // the other two tasks time out; then the award's box, which tapped gives the training's rewards (200 gold)
            int gold = GameProxy.m_PlayerInfo.playervo.gold;
            // Waits up to thirty seconds for the two remaining tasks to time out and the award's
            // box to show.
            Assert.NotNull(game.WaitFor("Canvas/UI_TrainPet/UI/Output/Box", 30f));
            game.Click("Canvas/UI_TrainPet/UI/Output");
            Assert.NotNull(game.WaitFor("Canvas/UI_TrainPet/UI/CloseBtn/CloseBtn", 10f));
            // Gold is read after the close button shows, so the award's 200 gold has already been
            // added.
            Assert.Equal(gold + 200, GameProxy.m_PlayerInfo.playervo.gold);
            game.Close("Canvas/UI_TrainPet/UI/CloseBtn/CloseBtn", "Canvas/UI_TrainPet/UI");
            game.Close(Raise + "ExitRaise/ExitRaise", "Canvas/UI_RaisePet/UI");
        }

        [Fact]
        public void J107_J106_TrainerRankingListsTheServersRankingAndStartShowsTheNextStagesConditionsMetOrNot()
        {
            string rank = "Canvas/UI_TrainerRank/UI/";
            Assert.NotNull(Home(null, "Canvas/UI_Home/MR/MRList/Trainer/Trainer", rank + "Bottom/start/btn"));
            game.Wait(1f);
            // The All ranking is the one shown first, in the server's order.
            Assert.Equal(new[] { "Lily", "Tom", "Coco" }, game.Texts(rank + "center1/bg/bg1/Scroll/Viewport/Grid", "name"));
            // The player's own score in the self row below the list.
            Assert.Equal("1200", game.TextOf(rank + "center1/bg/bg1/self/type2_item/scorebg/Text"));

            // Friends and All are one toggle group: one on at a time, each listing its own ranking
            string tabs = rank + "center1/bg/toggle/";
            game.Click(tabs + "friendRank");
            Assert.True(game.Get(tabs + "friendRank").GetComponent<Toggle>().isOn);
            Assert.False(game.Get(tabs + "allRank").GetComponent<Toggle>().isOn);
            // The friends ranking lists only the player, by nickname.
            Assert.Equal(new[] { GameProxy.m_PlayerInfo.playervo.nickname }, game.Texts(rank + "center1/bg/bg1/Scroll/Viewport/Grid", "name"));
            game.Click(tabs + "allRank");
            Assert.False(game.Get(tabs + "friendRank").GetComponent<Toggle>().isOn);
            // Turning All back on turns Friends off and lists the full ranking again.
            Assert.Equal(new[] { "Lily", "Tom", "Coco" }, game.Texts(rank + "center1/bg/bg1/Scroll/Viewport/Grid", "name"));

            game.Click(rank + "Bottom/start/btn/btn");
            Assert.NotNull(game.WaitFor("Canvas/UI_Trainer/UI/center/GoBtn/GoBtn", 10f));
            // The next stage's name as the start screen shows it.
            Assert.Equal("2 star Apprentice trainer", game.TextOf("Canvas/UI_Trainer/UI/center/Content/Name/Name"));
            // the player's own values against the stage's conditions
            Player me = GameProxy.m_PlayerInfo.playervo;
            List<string> rows = game.Texts("Canvas/UI_Trainer/UI/center/Target/Grid", "num");
            // Rows 0, 1 and 3 are built from the player's current values, so they are read from
            // GameProxy rather than written out.
            Assert.Equal(new[] { "Player level " + me.lev + " / 10", "Pet level " + me.pet.lev + " / 2", "Trainer power " + me.trainer_power + " / 1" }, new[] { rows[0], rows[1], rows[3] });
            // The cards row's values are fixed.
            Assert.Equal("Cards owned 10 / 0", rows[2]);
            // GoBtn1 does not show for this account.
            Assert.Null(game.Find("Canvas/UI_Trainer/UI/center/GoBtn1/GoBtn1"));
            game.Close("Canvas/UI_Trainer/UI/BG/CloseBtn/CloseBtn", "Canvas/UI_Trainer/UI");
            game.Close(rank + "top/Return/Return", "Canvas/UI_TrainerRank/UI");

            // A new account (named, then its pet chosen in the story) has a level 1 pet: below the stage's, so that
            // condition is not met, and the button sends the player off to raise it instead of starting the challenge.
            game.SwitchAccount("newtrainee", "Canvas/UP/UI_SetName/UI/OkBtn");
            game.Type("Canvas/UP/UI_SetName/UI/InputField", "Tess");
            game.Click("Canvas/UP/UI_SetName/UI/OkBtn");
            // Naming leads into the story, given up to twenty seconds to load.
            Assert.NotNull(game.WaitFor("Canvas/UI_Story2/Over", 20f));
            game.Click("Canvas/UI_Story2/Over");
            Assert.NotNull(game.WaitFor("Canvas/UI_Story2/Select/Pets/PetPrefab", 10f));
            game.Wait(1f);
            game.Click("Canvas/UI_Story2/Select/Pets/PetPrefab");
            game.Click("Canvas/UI_Story2/SetName/OK");
            // After the pet is chosen and named the home screen can take up to forty seconds.
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 40f));
            // Waits up to twenty seconds for the get-pet screen to appear, then up to twenty more
            // for it to go, so the home buttons are free before they are clicked.
            for (int i = 0; i < 100 && game.Find("Canvas/UP/UI_GetPet") == null; i++) game.Wait(0.2f);
            for (int i = 0; i < 100 && game.Find("Canvas/UP/UI_GetPet") != null; i++) game.Wait(0.2f);
            // This time the MR menu is passed, so it is clicked if the Trainer button is not shown
            // yet.
            Assert.NotNull(Home("Canvas/UI_Home/MR", "Canvas/UI_Home/MR/MRList/Trainer/Trainer", rank + "Bottom/start/btn"));
            game.Wait(1f);
            game.Click(rank + "Bottom/start/btn/btn");
            Assert.NotNull(game.WaitFor("Canvas/UI_Trainer/UI/center/GoBtn1/GoBtn1", 10f));
            Assert.Equal("Pet level 1 / 2", game.Texts("Canvas/UI_Trainer/UI/center/Target/Grid", "num")[1]);
            // Each row's ok mark shows whether its condition is met; only the second row, the pet
            // level, is not.
            Assert.Equal(new[] { true, false, true, true }, game.Get("Canvas/UI_Trainer/UI/center/Target/Grid").transform.Cast<Transform>().Select(r => r.Find("ok").gameObject.activeSelf));
            // GoBtn1's label is the text with id 2090.
            Assert.Equal(ConvertDataMgr.GetTextByID("2090"), game.TextOf("Canvas/UI_Trainer/UI/center/GoBtn1/GoBtn1/Text"));
            Assert.Null(game.Find("Canvas/UI_Trainer/UI/center/GoBtn/GoBtn"));
            game.Click("Canvas/UI_Trainer/UI/center/GoBtn1/GoBtn1");
            game.Wait(1f);
            // GoBtn1 closes both the trainer screen and the ranking.
            Assert.Null(game.Find("Canvas/UI_Trainer/UI"));
            Assert.Null(game.Find("Canvas/UI_TrainerRank/UI"));
            game.Wait(3f);
            // Switching back leaves the main account active for the tests after this one.
            game.SwitchAccount("alice");
        }
        [Fact]
        public void FeedAttributesAndTrainTagsAreTheIdsOfTheirConfigRows()
        {
            // Each of the four feed attributes' numbers is the id of a ConsumpitonAttribute row.
            foreach (FEED_ATTR a in new[] { FEED_ATTR.FEED_ATTR_FOOD, FEED_ATTR.FEED_ATTR_WATER, FEED_ATTR.FEED_ATTR_MOOD, FEED_ATTR.FEED_ATTR_CLEAN })
                Assert.NotNull(DataBase.GetData<ConsumpitonAttributeVO>(((int)a).ToString()));
            // Feed rows point back to their attribute by relationId: row 100001 to food, row
            // 100004 to water.
            Assert.Equal((int)FEED_ATTR.FEED_ATTR_FOOD, DataBase.GetData<FeedVO>("100001").relationId);
            Assert.Equal((int)FEED_ATTR.FEED_ATTR_WATER, DataBase.GetData<FeedVO>("100004").relationId);

            // the trained attributes are the pet's tags: Res rows of the tag kind, the talents' fight attributes
            for (TRAIN_ATTR a = TRAIN_ATTR.TRAIN_ATTR_HP; a <= TRAIN_ATTR.TRAIN_ATTR_SPD; a++)
                Assert.Equal(100, DataBase.GetData<ResVO>(((int)a).ToString()).enumType);
            Assert.Equal((int)FIGHT_ATTR.FIGHT_ATTR_HP, DataBase.GetData<TalentVO>("900001").fight_id);
            // The second entry of the pet row's attribute pool, parsed by String2FightAttr, is the
            // physical attack.
            Assert.Equal(FIGHT_ATTR.FIGHT_ATTR_ATK_PHSIC, UIHelper.String2FightAttr(DataBase.GetData<PetAttrVO>("3000019").attributePool).list[1].type);
        }

        [Fact]
        public void TalentsOfAPetUnderLevelTwelveStayClosed()
        {
            OpenPetInfo(null, "Canvas/UI_YardCloth/MC/Common/NameSex/Name");
            // The pet chosen here is one under level twelve.
            game.Run("click " + game.Photo("Bobo"), "wait 1");
            Assert.Equal("Bobo", game.TextOf("Canvas/UI_YardCloth/MC/Common/NameSex/Name"));
            game.Click("Canvas/UI_YardCloth/MC/Info/PropertyPanel/TalentBtnParent/TalentBtn/TalentBtn");
            game.Wait(2f);
            // Clicking the talent button does not open the talent screen for this pet.
            Assert.Null(game.Find("Canvas/DOWN/UI_Talent"));
            // Choosing the level 12 pet again leaves it as the pet shown for the tests after this
            // one.
            game.Run("click " + game.Photo("Lucky"), "wait 1");
            game.Close(PetInfo + "Exit/Exit", "Canvas/UI_PetInfo");
        }
    }
}
