/*
 * Exercises the home screen's shops, reward screens and task screens against the player record on
 * GameProxy. Each test reads gold, diamonds or stamina through Me before an action and compares
 * them after a fixed wait. Menu opens a screen from the left or right home menu, Close taps a
 * button and requires a screen to be gone, and OpenBox taps through a bought box's reward. One
 * test switches to a second account, spends all its diamonds, then switches back and checks the
 * first account's diamonds were kept.
 */
using melbeVo;
using proto;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Shop, stamina buy box, recharge, VIP cards, lucky wheel, sign-in, tasks, daily tasks and orders, reached from the home screen (J091, J133, J085, J110, J137, J092, J100, J038, J069, J070).</summary>
    [Collection("Game")]
    public class ShopTests
    {
        /// <summary>
        /// Prefixes of screens used by several tests; each ends in a slash so child names join
        /// directly.
        /// </summary>
        const string SignIn = "Canvas/UI_SignIn/UI/bg/";
        const string Shop = "Canvas/UI_Shop/UI/";
        const string Detail = "Canvas/DOWN/UI_PropDetial1Panel/UI/bg/Content/";
        const string Recharge = "Canvas/UP/UI_Recharge/UI/";
        const string Orders = "Canvas/DOWN/UI_OrderMission/UI/";
        readonly GameRun game;

        public ShopTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        /// <summary>
        /// Read from GameProxy at each use rather than kept, so after SwitchAccount it gives the
        /// record of the account now logged in.
        /// </summary>
        static Player Me { get { return GameProxy.m_PlayerInfo.playervo; } }

        /// <summary>Presses a button of the home screen's right-hand menu, unfolding the menu first when it is folded.</summary>
        /// <summary>Taps a box bought through its cards till the reward closes.</summary>
        void OpenBox()
        {
            // Taps the box background up to six times, 1.5 s apart, stopping as soon as the reward
            // panel is gone.
            for (int i = 0; i < 6 && game.Find("Canvas/DOWN/UI_ShopReward/UI") != null; i++)
            {
                game.Click("Canvas/DOWN/UI_ShopReward/UI/AboutBox/bgBtn");
                game.Wait(1.5f);
            }
        }

        void Menu(string side, string button, string opened)
        {
            // Left-menu buttons sit under MLCtr/MLList and right-menu buttons under MRList, and
            // the button's child repeats its name; side MR with Shop gives
            // Canvas/UI_Home/MR/MRList/Shop/Shop.
            string path = "Canvas/UI_Home/" + side + "/" + (side == "ML" ? "MLCtr/MLList/" : "MRList/") + button + "/" + button;
            game.WaitFor("Canvas/UI_Home/" + side, 5f);
            // Taps the side up to four times until the button appears, which opens a folded menu,
            // then waits up to 10 s for the opened screen's object and one more second.
            for (int i = 0; i < 4 && game.Find(path) == null; i++)
            {
                game.Click("Canvas/UI_Home/" + side);
                game.WaitFor(path, 1f);
            }
            game.Click(path);
            Assert.NotNull(game.WaitFor(opened, 10f));
            game.Wait(1f);
        }

        void Close(string button, string screen)
        {
            // The screen path checked may be a panel's inner node rather than its root.
            game.Click(button);
            game.Wait(1f);
            Assert.Null(game.Find(screen));
        }

        [Fact]
        public void J092_SignInShowsTheWeekAndSigningTodayGivesItsRewardAndMarksTheDay()
        {
            // The screen comes with the home screen after a sign-in while today is not signed yet.
            Assert.NotNull(game.WaitFor(SignIn + "Return", 5f));
            // Sign-in ID 3 puts today on day 3. The grid shows seven days, day 3's reward reads
            // 800 and day 2 is already marked signed.
            Assert.Equal(3u, GameProxy.m_PlayerInfo.signInID);
            for (int day = 1; day <= 7; day++)
                Assert.Equal("Day " + day, game.TextOf(SignIn + "CenterScroll/Grid/" + day + "/bg/day"));
            Assert.Equal("800", game.TextOf(SignIn + "CenterScroll/Grid/3/bg/reward/GotNum"));
            Assert.NotNull(game.Find(SignIn + "CenterScroll/Grid/3/bg/today"));
            Assert.NotNull(game.Find(SignIn + "CenterScroll/Grid/2/bg/before"));

            int gold = Me.gold;
            // Signing day 3 adds its 800 gold (1000 becomes 1800), sets the sign-in ID to 0 and
            // moves day 3 from the today marker to the before marker.
            game.Click(SignIn + "CenterScroll/Grid/3");
            game.Wait(2f);
            Assert.Equal(gold + 800, Me.gold);
            Assert.Equal(0u, GameProxy.m_PlayerInfo.signInID);
            Assert.Null(game.Find(SignIn + "CenterScroll/Grid/3/bg/today"));
            Assert.NotNull(game.Find(SignIn + "CenterScroll/Grid/3/bg/before"));

            // A later day cannot be signed yet.
            game.Click(SignIn + "CenterScroll/Grid/5");
            Assert.Equal(ConvertDataMgr.GetTextByID("1230"), game.TextOf("MessageBoxCanvas_2d/Content"));
            game.Wait(3f);
            Close(SignIn + "Return", "Canvas/UI_SignIn");
        }

        [Fact]
        public void J091_ShopListsItsGoodsAndBuyingOnePaysItsPriceForTheItem()
        {
            Menu("MR", "Shop", Shop + "Title/TL/Exit/Exit");
            string grid = Shop + "newFeedShop/feedShop/Scroll/Viewport/Grid/";
            // In the feed shop, item 90039 costs 100 and 90032 costs 150; the box shop's first
            // item is the silver box.
            Assert.Equal("100", game.TextOf(grid + "90039/BuyBtn/num"));
            Assert.Equal("150", game.TextOf(grid + "90032/BuyBtn/num"));
            Assert.Equal("Silver box", game.TextOf(Shop + "newFeedShop/boxShop/Grid/UI_ShopItem/bg/name2"));

            game.Click(grid + "90039/BuyBtn");
            Assert.NotNull(game.WaitFor(Detail + "btnGrid/BuyOne", 5f));
            Assert.Equal("Moon cake", game.TextOf(Detail + "Name"));
            int gold = Me.gold;
            // Buying one 90039 takes 100 gold from the record, the currency bar shows the new
            // total, message text 133 appears and the detail panel closes.
            game.Click(Detail + "btnGrid/BuyOne/BuyOne");
            game.Wait(2f);
            Assert.Equal(gold - 100, Me.gold);
            Assert.Equal(Me.gold.ToString(), game.TextOf("Canvas/MID/UI_Currency/gold/Text"));
            Assert.Equal(ConvertDataMgr.GetTextByID("133"), game.TextOf("MessageBoxCanvas_2d/Content"));
            Assert.Null(game.Find(Detail + "btnGrid/BuyOne"));
            game.Wait(3f);
            Close(Shop + "Title/TL/Exit/Exit", "Canvas/UI_Shop");
        }

        [Fact]
        public void J091_ABoxShowsTheCardGradesItHoldsAndBuyingItOpensTheBoxForDiamonds()
        {
            Menu("MR", "Shop", Shop + "Title/TL/Exit/Exit");
            game.Click(Shop + "newFeedShop/boxShop/Grid/UI_ShopItem/bg/buyBtn/buyBtn");
            string box = "Canvas/DOWN/UI_ShopBoxDetial/UI/bg/";
            Assert.NotNull(game.WaitFor(box + "buyBtn", 5f));
            Assert.Equal("Silver box", game.TextOf(box + "boxName"));
            Transform grades = game.Get(box + "center/center_top/Grid").transform;
            // The box lists two card grades, and the first grade's count reads x2.
            Assert.Equal(2, grades.childCount);
            Assert.Equal("x2", grades.GetChild(0).Find("bg/num").GetComponent<UnityEngine.UI.Text>().text);

            int diamond = Me.diamond;
            // The buy costs 100 diamonds. The reward opens on the box, shows a card item after the
            // first tap, and OpenBox taps through the rest.
            game.Click(box + "buyBtn/buyBtn");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_ShopReward/UI/AboutBox/bgBtn", 5f));
            game.Wait(4f); // the box comes in before it can be opened
            Assert.Equal(diamond - 100, Me.diamond);
            // the box opens on the cards it held, a pet's at each tap, then closes
            game.Click("Canvas/DOWN/UI_ShopReward/UI/AboutBox/bgBtn");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_ShopReward/UI/AboutCard/UI_BoxRewardItem/bg/Scroll/Grid/UI_BattleResultCardItem/name", 3f));
            OpenBox();
            Assert.Null(game.Find("Canvas/DOWN/UI_ShopReward/UI"));
            // The box detail closes with its own close button before the shop exits.
            Close(box + "close/close", box);
            Close(Shop + "Title/TL/Exit/Exit", "Canvas/UI_Shop");
        }

        [Fact]
        public void J090_J091_AnotherAccountBuysBoxesTillItsDiamondsRunShortThenTheBoxAndTheClothEggAreRefused()
        {
            // The first account's diamonds are noted here to compare with after switching back.
            int aliceDiamond = Me.diamond;
            game.SwitchAccount("bob");
            // bob has his own copy of the stand-in's data: 2000 diamonds, twenty boxes at 100
            Assert.NotNull(game.WaitFor(SignIn + "Return", 5f));
            // The second account also opens on sign-in, which is closed first.
            Close(SignIn + "Return", "Canvas/UI_SignIn");
            Assert.Equal(2000, Me.diamond);
            Menu("MR", "Shop", Shop + "Title/TL/Exit/Exit");
            game.Click(Shop + "newFeedShop/boxShop/Grid/UI_ShopItem/bg/buyBtn/buyBtn");
            string box = "Canvas/DOWN/UI_ShopBoxDetial/UI/bg/";
            // Twenty buys at 100 spend exactly 2000, leaving 0. Each round waits for the box, lets
            // it come in for 4 s and taps it open.
            for (int i = 0; i < 20; i++)
            {
                Assert.NotNull(game.WaitFor(box + "buyBtn", 5f));
                game.Click(box + "buyBtn/buyBtn");
                Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_ShopReward/UI/AboutBox/bgBtn", 5f));
                game.Wait(4f);
                OpenBox();
            }
            Assert.Equal(0, Me.diamond);

            // a buy the diamonds don't cover is refused: nothing taken, the client's "not enough diamonds" offering the recharge
            void Refused(string buy)
            {
                // Cancel is pressed on the message box, so the screen underneath stays for the
                // next step.
                game.Click(buy);
                game.Wait(2f);
                Assert.Equal(ConvertDataMgr.GetTextByID("351"), game.TextOf("MessageBoxCanvas_2d/Content"));
                game.Click("MessageBoxCanvas_2d/CancelBtn");
                Assert.Equal(0, Me.diamond);
            }
            // the 21st box: no box comes
            Assert.NotNull(game.WaitFor(box + "buyBtn", 5f));
            Refused(box + "buyBtn/buyBtn");
            Assert.Null(game.Find("Canvas/DOWN/UI_ShopReward/UI"));

            // the cloth egg (100 diamonds) the same; the egg stays, ready for another tap
            game.Click(Shop + "Title/toggleBtn/ClothBtn/Btn");
            Assert.NotNull(game.WaitFor(Shop + "clothShop/aboutCloth/right/egg/Buy", 5f));
            game.Click(Shop + "clothShop/aboutCloth/right/egg/Buy/Buy");
            Assert.NotNull(game.WaitFor("Canvas/UI_OpenEgg/UI/Content/tip1", 10f));
            game.Wait(1f);
            // On the egg screen the Mask is what tries the buy; the egg tip must still be there
            // afterwards.
            Refused("Canvas/UI_OpenEgg/Mask");
            Assert.NotNull(game.Find("Canvas/UI_OpenEgg/UI/Content/tip1"));
            Close("Canvas/UI_OpenEgg/UI/Content/CloseBtn/CloseBtn", "Canvas/UI_OpenEgg/UI");
            Close(Shop + "Title/TL/Exit/Exit", "Canvas/UI_Shop");

            // back to alice, whose diamonds the stand-in kept
            game.Wait(2f);
            game.SwitchAccount("alice");
            // Equality shows that the second account's spending left the first account's diamonds
            // untouched.
            Assert.Equal(aliceDiamond, Me.diamond);
        }

        [Fact]
        public void J133_TheStaminaBuyBoxSpendsDiamondsForStamina()
        {
            string box = "Canvas/UP/UI_CommonBuyBox/UI/Bg/";
            // The stamina icon opens a buy box quoting 5 diamonds. Yes adds one stamina point,
            // takes 5 diamonds, updates the diamond label and closes the box.
            game.Click("Canvas/MID/UI_Currency/power/SP");
            Assert.NotNull(game.WaitFor(box + "YesBtn/YesBtn", 5f));
            Assert.Contains("5 Diamonds", game.TextOf(box + "Image/content"));
            int sp = Me.sp, diamond = Me.diamond;
            game.Click(box + "YesBtn/YesBtn");
            game.Wait(2f);
            Assert.Equal(sp + 1, Me.sp);
            Assert.Equal(diamond - 5, Me.diamond);
            Assert.Equal(Me.diamond.ToString(), game.TextOf("Canvas/MID/UI_Currency/zuanshi/Text"));
            Assert.Null(game.Find(box + "YesBtn/YesBtn"));
        }

        [Fact]
        public void J085_RechargeListsDiamondPacksAndBuyingOneWithRealMoneyDoesNotPay()
        {
            // The diamond icon opens recharge on a diamond list of four packs.
            game.Click("Canvas/MID/UI_Currency/zuanshi/DIAMOND");
            // The third of the packs (they share their object's name).
            string pack = Recharge + "Shop/DiamondScrollView/Viewport/Content/ItemPrefab#3/";
            Assert.NotNull(game.WaitFor(pack + "BuyBtn", 5f));
            Assert.Equal(4, game.Get(Recharge + "Shop/DiamondScrollView/Viewport/Content").transform.childCount);
            Assert.Equal("680 diamonds", game.TextOf(pack + "money"));
            int diamond = Me.diamond;
            // Buying the third pack, 680 diamonds for real money, leaves the diamonds unchanged 3
            // s later.
            game.Click(pack + "BuyBtn/BuyBtn");
            game.Wait(3f);
            Assert.Equal(diamond, Me.diamond);
            Close(Recharge + "Title/TL/Exit/Exit", "Canvas/UP/UI_Recharge");
        }

        [Fact]
        public void J085_TheGoldTabTradesDiamondsForGold()
        {
            game.Click("Canvas/MID/UI_Currency/gold/GOLD");
            string pack = Recharge + "Shop/GoldScrollView/Viewport/Content/ItemPrefab/";
            Assert.NotNull(game.WaitFor(pack + "BuyBtn", 5f));
            // The gold icon opens recharge on its gold list; the first pack costs 10 diamonds and
            // gives 1000 gold.
            Assert.Equal("10", game.TextOf(pack + "BuyBtn/BuyBtn/Num"));
            int gold = Me.gold, diamond = Me.diamond;
            game.Click(pack + "BuyBtn/BuyBtn");
            game.Wait(2f);
            Assert.Equal(diamond - 10, Me.diamond);
            Assert.Equal(gold + 1000, Me.gold);

            // the tabs are one group: Diamonds turns Gold off, its list in place of the gold one; Offers turns Diamonds off
            Assert.Contains("DiamondBtn: toggle on", game.Run("toggle " + Recharge + "Shop/Btn/DiamondBtn"));
            Assert.False(game.Get(Recharge + "Shop/Btn/GoldBtn").GetComponent<Toggle>().isOn);
            Assert.Null(game.Find(Recharge + "Shop/GoldScrollView"));
            Assert.NotNull(game.Find(Recharge + "Shop/DiamondScrollView"));
            Assert.Contains("ActivityBtn: toggle on", game.Run("toggle " + Recharge + "Shop/Btn/ActivityBtn"));
            Assert.False(game.Get(Recharge + "Shop/Btn/DiamondBtn").GetComponent<Toggle>().isOn);
            Assert.Null(game.Find(Recharge + "Shop/DiamondScrollView"));
            Close(Recharge + "Title/TL/Exit/Exit", "Canvas/UP/UI_Recharge");
        }

        [Fact]
        public void J110_VipShowsNoCardUntilTheServerHoldsOneAndBuyingACardDoesNotPay()
        {
            Menu("MR", "Vip", "Canvas/UI_Vip/UI/Title/TL/Exit");
            // With no card held, item 1 has no time label and shows a purple button. Tapping item
            // 2's purple button changes nothing: there is no half-year VIP, and item 1 keeps its
            // purple button.
            Assert.Null(game.Find("Canvas/UI_Vip/UI/Grid/homeItem1/time"));
            Assert.NotNull(game.Find("Canvas/UI_Vip/UI/Grid/homeItem1/BtnPurple"));
            game.Click("Canvas/UI_Vip/UI/Grid/homeItem2/BtnPurple/BtnPurple");
            game.Wait(2f);
            Assert.False(GameProxy.m_PlayerInfo.IsVip(VIP_CARD_TYPE.VIP_CARD_TYPE_HALF_YEAR));
            Assert.NotNull(game.Find("Canvas/UI_Vip/UI/Grid/homeItem1/BtnPurple"));

            // a card the server holds (given by the test, as a payment would) comes with the server's next answer
            game.Server.GiveVipCard("alice", VIP_CARD_TYPE.VIP_CARD_TYPE_MONTH, 30 * 86400);
            game.Click("Canvas/UI_Vip/UI/Grid/homeItem2/BtnPurple/BtnPurple");
            game.Wait(2f);
            Assert.Equal("30 days left", game.TextOf("Canvas/UI_Vip/UI/Grid/homeItem1/time"));
            Assert.NotNull(game.Find("Canvas/UI_Vip/UI/Grid/homeItem1/BtnGreen"));
            Assert.NotNull(game.Find("Canvas/UI_Vip/UI/Grid/homeItem2/BtnPurple"));
            Close("Canvas/UI_Vip/UI/Title/TL/Exit/Exit", "Canvas/UI_Vip");
        }

        [Fact]
        public void J137_TheLuckyWheelShowsItsPrizesAndASpinGivesThePrizeItStopsOn()
        {
            Menu("MR", "Gacha", "Canvas/UP/UI_LuckyTurnTable/UI/bg/RunBtn");
            Transform grid = game.Get("Canvas/UP/UI_LuckyTurnTable/UI/bg/Grid").transform;
            // The wheel has eight slots, and the first one shows 500.
            Assert.Equal(8, grid.childCount);
            Assert.Equal("500", grid.GetChild(0).Find("num").GetComponent<UnityEngine.UI.Text>().text);
            int gold = Me.gold;
            // The server's wheel stops on its slots in turn: the run's first spin on the first, 500 gold.
            game.Click("Canvas/UP/UI_LuckyTurnTable/UI/bg/RunBtn/RunBtn");
            game.Wait(4f);
            Assert.True(grid.GetChild(0).Find("select").gameObject.activeSelf);
            // The answer brings the server's gold, which holds the prize (and whatever else the server gave since the last answer).
            Assert.True(Me.gold >= gold + 500, Me.gold + " < " + gold + " + 500");
            Close("Canvas/UP/UI_LuckyTurnTable/UI/bg/Close", "Canvas/UP/UI_LuckyTurnTable");
        }

        [Fact]
        public void J100_TasksListTheMissionsAndAFinishedOneGivesItsReward()
        {
            Menu("ML", "Task", "Canvas/DOWN/UI_Task/UI/top/Return");
            string list = "Canvas/DOWN/UI_Task/UI/bg/center/Scroll/Viewport/Content/";
            // Mission 2001 is complete at 3/3 with a 300 reward, and 2004 is listed too. Tapping
            // 2001 claims it, adds 300 gold and removes its row.
            Assert.Equal("Feed your pet 3 times", game.TextOf(list + "2001/taskContent"));
            Assert.Equal("3/3", game.TextOf(list + "2001/progressbg/Text"));
            Assert.Equal("x300", game.TextOf(list + "2001/right/GotNum"));
            Assert.NotNull(game.Find(list + "2004"));
            int gold = Me.gold;
            game.Click(list + "2001");
            game.Wait(2f);
            Assert.Equal(gold + 300, Me.gold); // the row's taskReward, as the list shows it
            Assert.Null(game.Find(list + "2001"));
            Close("Canvas/DOWN/UI_Task/UI/top/Return/Return", "Canvas/DOWN/UI_Task/UI");
        }

        [Fact]
        public void J038_DailyTasksShowActivityBoxesAndClaimingATaskAddsItsActivity()
        {
            Menu("MR", "DailyTask", "Canvas/UI_DailyTask/UI/top/Return");
            string ui = "Canvas/UI_DailyTask/UI/bg/";
            string task = ui + "center2/Scroll/Viewport/Content/3000/";
            // Activity starts at 60. Box 0 shows text 1155 and box 2 reads 80; box 1 has its ready
            // effect and box 2 does not.
            Assert.Equal("60", game.TextOf(ui + "center1/title/activeNum"));
            Assert.Equal(ConvertDataMgr.GetTextByID("1155"), game.TextOf(ui + "center1/Scroll/Viewport/Grid/0/CanvasGO/num"));
            Assert.Equal("80", game.TextOf(ui + "center1/Scroll/Viewport/Grid/2/CanvasGO/num"));
            Assert.NotNull(game.Find(ui + "center1/Scroll/Viewport/Grid/1/canOpeneffect"));
            Assert.Null(game.Find(ui + "center1/Scroll/Viewport/Grid/2/canOpeneffect"));
            Assert.Equal("Daily sign-in", game.TextOf(task + "Image/name"));
            // done once the player has signed in today; still to do before (its Go claims it at once, as the client asks)
            Assert.Equal(ConvertDataMgr.GetTextByID(GameProxy.m_PlayerInfo.signInID == 0 ? "1211" : "1212"), game.TextOf(task + "taskBtn/name"));
            game.Click(task + "taskBtn");
            game.Wait(2f);
            // After the claim the button reads text 1214.
            Assert.Equal("70", game.TextOf(ui + "center1/title/activeNum")); // the row's activeCount, 10
            Assert.Equal(ConvertDataMgr.GetTextByID("1214"), game.TextOf(task + "taskBtn/name"));
            Close("Canvas/UI_DailyTask/UI/top/Return/Return", "Canvas/UI_DailyTask/UI");
        }

        [Fact]
        public void J069_J070_OrdersShowTheClientsOrderAndSendingADoneOneGivesItsReward()
        {
            Menu("MR", "OrderMission", Orders + "BG/CloseBtn");
            // the main-task tab it opens on: the server's main task (type 999) and its rewards
            Assert.Equal("Win your first show", game.TextOf(Orders + "MainMission/Content/Content"));
            // The main task's first output is 500.
            Assert.Equal("500", game.TextOf(Orders + "MainMission/Content/Out0/num"));
            game.Click(Orders + "TitleBtn/OrderMission");
            Assert.NotNull(game.WaitFor(Orders + "OrderMission/OrderContent/work/Name", 5f));
            // the two tabs are one toggle group: the main missions are off and hidden
            Assert.False(game.Get(Orders + "TitleBtn/MainMission").GetComponent<Toggle>().isOn);
            Assert.Null(game.Find(Orders + "MainMission"));
            Assert.Equal("Client: Lily", game.TextOf(Orders + "OrderMission/OrderContent/work/Name"));
            Assert.Equal("300", game.TextOf(Orders + "OrderMission/OrderContent/work/Out0/num"));

            // The second head switches the order shown to that client. Sending the done order adds
            // 400 gold and removes its ok flag.
            game.Click(Orders + "OrderMission/Head/Head1/HeadPrefab");
            Assert.Equal("Client: Tom", game.TextOf(Orders + "OrderMission/OrderContent/work/Name"));
            int gold = Me.gold;
            game.Click(Orders + "OrderMission/Ctr/work/Send/Send");
            game.Wait(2f);
            Assert.Equal(gold + 400, Me.gold);
            Assert.Null(game.Find(Orders + "OrderMission/Head/Head1/HeadPrefab/Flag/ok"));

            // the sent order waits out its cooldown, or ends it for the diamonds its button shows
            Assert.Equal("10", game.TextOf(Orders + "OrderMission/Ctr/wait/OK/OK/Num"));
            // Ending the cooldown costs the 10 diamonds the button shows.
            int diamond = Me.diamond;
            game.Click(Orders + "OrderMission/Ctr/wait/OK/OK");
            game.Wait(2f);
            Assert.Equal(diamond - 10, Me.diamond);
            // Close checks for the BG node, not for the whole order screen.
            Close(Orders + "BG/CloseBtn/CloseBtn", Orders + "BG");
        }
    }
}
