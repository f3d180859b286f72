/*
 * Drives the running game through its screens by object path and checks what each screen shows
 * against the text table, the data tables and the player record on GameProxy. xUnit builds the
 * class anew for every test, and the constructor calls Start on the shared GameRun each time. Most
 * tests open a screen from a home menu, wait for a known object, compare texts or counters, act,
 * then close what they opened so the next test begins on the home screen. Fixed waits after clicks
 * give panels time to open or close before Find or TextOf looks at them.
 */
using Assets.Script;
using CoreGameLib;
using melbeVo;
using net.ib.dt.db.vo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Settings and the activation code, tips, rewards, props, give-up, intimacy, red packets and the collect act (J090, J026, J063, J053, J032, J081, J082, J062, J061, J087; the collect guide: BattleTests.J020).</summary>
    [Collection("Game")]
    public class RewardTests
    {
        /// <summary>
        /// Path prefixes of the settings panel and of the player-info main panel; each use joins a
        /// child name with a slash.
        /// </summary>
        const string Setting = "Canvas/UP/UI_Setting/UI";
        const string PlayerInfo = "Canvas/UP/UI_PlayerInfo/UI/Main";
        /// <summary>
        /// Shared runner from the "Game" collection; xUnit runs the tests of one collection one
        /// after another, so only one test drives the game at a time.
        /// </summary>
        readonly GameRun game;

        public RewardTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        /// <summary>
        /// Reaches settings in two steps: the head icon opens the player info, and its Setting
        /// button opens settings. Each step waits up to 3 s for the next button before clicking it.
        /// </summary>
        void OpenSettings()
        {
            game.Click("Canvas/MID/UI_Currency/PlayerIcon/Headbg");
            game.WaitFor(PlayerInfo + "/Setting", 3f);
            game.Click(PlayerInfo + "/Setting");
            game.WaitFor(Setting + "/CloseBtn", 3f);
        }

        /// <summary>
        /// Undoes OpenSettings in reverse order, settings first and then the player info behind it,
        /// with a second's wait after each close.
        /// </summary>
        void CloseSettings()
        {
            game.Click(Setting + "/CloseBtn/CloseBtn");
            game.Wait(1f);
            game.Click(PlayerInfo + "/CloseBtn/CloseBtn");
            game.Wait(1f);
        }

        [Fact]
        public void J090_SettingsOpenFromThePlayerInfoAndTheMusicSwitchIsKeptOnClose()
        {
            OpenSettings();
            // The activation button's label must match text 1289 of the text table and also the
            // literal English, so the lookup and the loaded language are both checked.
            Assert.Equal(ConvertDataMgr.GetTextByID("1289"), game.TextOf(Setting + "/ActivationBtn/ActivationBtn/Text"));
            Assert.Equal("Activation code", game.TextOf(Setting + "/ActivationBtn/ActivationBtn/Text"));
            // The music switch starts on; the finally block puts it back on so that later tests do
            // not run silent.
            Assert.NotNull(game.Find(Setting + "/Sound/Bkg/opened"));
            try
            {
                // One click flips the switch at once: the closed marker replaces the opened one
                // and the background music is silenced before the panel closes.
                game.Click(Setting + "/Sound");
                Assert.NotNull(game.Find(Setting + "/Sound/Bkg/closed"));
                Assert.Null(game.Find(Setting + "/Sound/Bkg/opened"));
                Assert.True(BackGroundMusic.instance.silenceBGsound);
                // Closing settings stores the choice. The GetInt defaults are the opposite of the
                // expected values (1 for music, 0 for effects), so a key that was never written
                // fails both checks.
                CloseSettings();
                Assert.Null(game.Find("Canvas/UP/UI_Setting"));
                Assert.Equal(0, PlayerPrefs.GetInt("PlayerSoundSet", 1));
                Assert.Equal(1, PlayerPrefs.GetInt("PlayerSoundEffectSet", 0));
            }
            finally
            {
                // Runs even when an assert above fails: it writes the default back and reloads the
                // settings, which the check after the block shows has turned the music on again.
                PlayerPrefs.SetInt("PlayerSoundSet", 1);
                UI_Setting.LoadPlayerSettings();
            }
            Assert.False(BackGroundMusic.instance.silenceBGsound);
        }

        [Fact]
        public void J026_TheActivationCodeOpensFromSettingsAndItsOkClosesIt()
        {
            OpenSettings();
            // The activation-code panel opens over settings, with both an OK and a Close button.
            game.Click(Setting + "/ActivationBtn/ActivationBtn");
            Assert.NotNull(game.WaitFor("Canvas/UP/UI_ActivationCode/UI/OK", 3f));
            Assert.NotNull(game.Find("Canvas/UP/UI_ActivationCode/UI/Close"));
            // OK closes the panel and removes its command from Facade, while the settings panel
            // underneath stays open until CloseSettings.
            game.Click("Canvas/UP/UI_ActivationCode/UI/OK/OK");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UP/UI_ActivationCode"));
            Assert.False(Facade.instance.HasCmd(UI_ActivationCodeCommand.NAME));
            Assert.NotNull(game.Find(Setting + "/CloseBtn"));
            CloseSettings();
        }

        [Fact]
        public void J063_TheScoreButtonAsksTheServerForThePowerDetailAndTheItemTipShowsIt()
        {
            // The tip's close button can appear before the detail is filled in, hence the extra
            // second before the texts are read.
            game.Click("Canvas/MID/UI_Currency/Score/SCORE");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_ItemTip/UI/CloseBtn", 3f));
            game.Wait(1f);
            // The name is text 3173 formatted with the player's current trainer power, so it
            // follows whatever the player record holds; the description is compared with a fixed
            // breakdown.
            Assert.Equal(ConvertDataMgr.GetTextByID("3173", GameProxy.m_PlayerInfo.playervo.trainer_power.ToString()), game.TextOf("Canvas/DOWN/UI_ItemTip/UI/Name"));
            Assert.Equal("Trainer power: pets 180, furniture 70, equipment 50", game.TextOf("Canvas/DOWN/UI_ItemTip/UI/Des"));
            Assert.NotNull(game.Find("Canvas/DOWN/UI_ItemTip/UI/Icon/icon_trainer_power"));
            game.Click("Canvas/DOWN/UI_ItemTip/UI/CloseBtn/CloseBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/DOWN/UI_ItemTip"));
        }

        [Fact]
        public void J053_HelpListsItsTopicsAndATopicShowsWhereToGetThings()
        {
            // Unfolds the left menu only when the Help button is not already present.
            if (game.Find("Canvas/UI_Home/ML/MLCtr/MLList/Help/Help") == null) game.Click("Canvas/UI_Home/ML");
            game.Click("Canvas/UI_Home/ML/MLCtr/MLList/Help/Help");
            // Exactly three topics are expected. Child turns the predicate into a path for the
            // click command, here the grid's first child.
            Transform grid = game.WaitFor("Canvas/UI_HelpPanel/UI/bg/CenterScroll/Grid", 3f).transform;
            Assert.Equal(3, grid.childCount);
            game.Run("click " + game.Child("Canvas/UI_HelpPanel/UI/bg/CenterScroll/Grid", t => t == grid.GetChild(0)), "wait 1");
            // The detail title is help row 1's desc1 looked up in the text table, so the first
            // topic shown is help row 1.
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<HelpVO>("1").desc1), game.TextOf("Canvas/UI_HelpDetialPanel/UI/bg/center/name"));
            // The where-to-get list sits inside the detail panel and must hold more than one
            // entry; its first entry's name is GetTip row 1's name.
            Transform tips = game.Get("Canvas/UI_HelpDetialPanel/UI/bg/bottom/UI_GetTipPanel/UI/bg/CenterScroll/Grid").transform;
            Assert.True(tips.childCount > 1);
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<GetTipVO>("1").name), tips.GetChild(0).Find("name").GetComponent<UnityEngine.UI.Text>().text);
            // Each Return closes only its own panel: detail first, then the topic list.
            game.Click("Canvas/UI_HelpDetialPanel/UI/bg/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_HelpDetialPanel"));
            game.Click("Canvas/UI_HelpPanel/UI/bg/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_HelpPanel"));
        }

        [Fact]
        public void J032_TheYardsGarbageIsCollectedWithTheCollectActWhichHandsOnTheServersGold()
        {
            // Waits up to 20 s for the garbage under trigger 7 to appear in the yard.
            GameObject goods = game.WaitFor("TriggerParent/7/ItemNode/item_garbage/Goods", 20f);
            Assert.NotNull(goods);
            // Gold is read before the tap. Once the award node shows, the record must be exactly
            // 200 higher, e.g. 1000 becomes 1200.
            int gold = GameProxy.m_PlayerInfo.playervo.gold;
            game.Run("click TriggerParent/7/ItemNode/item_garbage/Goods");
            Assert.NotNull(game.WaitFor("Canvas/UP/UI_CollectAct/AwardNode", 3f));
            Assert.Equal(gold + 200, GameProxy.m_PlayerInfo.playervo.gold);
            // The pet's collect act and the reward's flight end by themselves; the next heartbeat (10 s) does not bring the garbage back.
            game.Run("wait 11");
            Assert.Null(game.Find("Canvas/UP/UI_CollectAct"));
            // The whole ItemNode is gone, not only the act panel, so the garbage was removed
            // rather than hidden.
            Assert.Null(game.Find("TriggerParent/7/ItemNode"));
        }

        [Fact]
        public void J081_ADrinkNotHeldShowsItsDetailFromTheFeedTableAndMakeOpensTheRoomsWorkshopOnIt()
        {
            // The prop detail panel's content, and the first food slot of the raise screen's list.
            const string detail = "Canvas/DOWN/UI_PropDetial1Panel/UI/bg/Content/";
            string food = "Canvas/UI_DoRaise/UI/Bottom/Scroll/Viewport/Content/Food1/Item";
            game.Wait(1.1f);
            // Unfolds the bottom-centre menu only when Raise is not visible.
            if (game.Find("Canvas/UI_Home/BC/Raise") == null) game.Click("Canvas/UI_Home/BC");
            game.Wait(1.1f);
            game.Click("Canvas/UI_Home/BC/Raise");
            game.Wait(2f);
            Assert.NotNull(game.WaitFor("Canvas/UI_RaisePet/UI/Ctr/Water/Water", 5f));
            // The Water tab fills the list with drinks. The first slot has no HaveNum counter,
            // which marks it as not held.
            game.Click("Canvas/UI_RaisePet/UI/Ctr/Water/Water");
            Assert.NotNull(game.WaitFor(food, 10f));
            Assert.Null(game.Find(food + "/HaveNum"));
            game.Click(food);
            Assert.NotNull(game.WaitFor(detail + "btnGrid/BuyMore", 3f));
            game.Wait(0.5f);
            // Feed row 100005 drives every expected value. The name comes from ResVO 100005. desc2
            // is text 87 filled with the related resource's name and the pet exp, joined by a
            // comma. The buy-more price is five times the second ^-separated field of the shop
            // row's saleCost; for example, "1^20" gives 100.
            FeedVO feed = DataBase.GetData<FeedVO>("100005");
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>("100005").name.ToString()), game.TextOf(detail + "Name"));
            Assert.Equal(ConvertDataMgr.GetTextByID("87", ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>(feed.relationId.ToString()).name.ToString()) + "," + feed.petExp), game.TextOf(detail + "propDetial/desc2"));
            Assert.Equal((int.Parse(DataBase.GetData<ShopVO>(feed.shopId).saleCost.Split('^')[1]) * 5).ToString(), game.TextOf(detail + "btnGrid/BuyMore/BuyMore/Num"));

            // Buy more does not buy. It closes the detail panel and opens the room's combine
            // workshop, which lists item 100005, and RoomProxy's registered combine type is Water.
            game.Click(detail + "btnGrid/BuyMore/BuyMore");
            Assert.NotNull(game.WaitFor("Canvas/UI_Combine/UI/ScrollView/Viewport/Content/100005", 20f));
            Assert.Null(game.Find("Canvas/DOWN/UI_PropDetial1Panel"));
            Assert.Equal(UI_CombineProxy.CombineType.Water, RoomProxy.registerData.combineData.type);
            game.Wait(1f);
            // Leaving goes through the room: closing the workshop lands on UI_Room, whose Back
            // returns home.
            game.Click("Canvas/UI_Combine/UI/CloseBtn/CloseBtn");
            Assert.NotNull(game.WaitFor("Canvas/UI_Room/UI/Back", 10f));
            game.Wait(1f);
            game.Click("Canvas/UI_Room/UI/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
        }

        [Fact]
        public void J062_GiveUpCountsUpToTheAmountHeldAndGivesUpTheNumberChosen()
        {
            // The give-up panel's prefix, and stored item 901 in the farm storehouse.
            const string giveUp = "Canvas/DOWN/UI_ItemGiveUp/UI/";
            const string item = "Canvas/UI_StoreHouse/UI/ScrollView/Viewport/Content/901";
            game.Wait(1f);
            // Unfolds the left menu only when the Farm button is missing.
            if (game.Find("Canvas/UI_Home/ML/MLCtr/MLList/Farm/Farm") == null) game.Click("Canvas/UI_Home/ML");
            game.Wait(1f);
            game.Click("Canvas/UI_Home/ML/MLCtr/MLList/Farm/Farm");
            Assert.NotNull(game.WaitFor("Canvas/UI_Farm/Package", 20f));
            game.Wait(2f);
            game.Click("Canvas/UI_Farm/Package");
            game.Wait(1f);
            // The Progress label holds the number of 901 held. At least two are needed so that one
            // can remain after count - 1 are given up.
            int count = int.Parse(game.TextOf(item + "/Progress"));
            Assert.True(count >= 2);
            game.Click(item);
            Assert.NotNull(game.WaitFor(giveUp + "Plus", 5f));
            game.Wait(1f);
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>("901").tip.ToString()), game.TextOf(giveUp + "Des"));
            // Clicks Plus count + 1 times, one more than needed, to show that the counter stops at
            // the amount held; with 4 held it must read 4/4.
            for (int i = 0; i <= count; i++) game.Click(giveUp + "Plus/Plus");
            Assert.Equal(count + "/" + count, game.TextOf(giveUp + "Num"));
            // One Minus leaves count - 1 chosen (3/4 in that example), and OK gives those up, so
            // exactly one must remain.
            game.Click(giveUp + "Minus/Minus");
            Assert.Equal((count - 1) + "/" + count, game.TextOf(giveUp + "Num"));
            game.Click(giveUp + "ButtonOK");
            // Polls up to 50 × 0.2 s = 10 s for the label to move off the old count before
            // checking that it reads 1.
            for (int i = 0; i < 50 && game.TextOf(item + "/Progress") == count.ToString(); i++) game.Wait(0.2f);
            Assert.Equal("1", game.TextOf(item + "/Progress"));
            game.Wait(0.5f);
            Assert.Null(game.Find("Canvas/DOWN/UI_ItemGiveUp"));
            game.Click("Canvas/UI_StoreHouse/UI/BackBtn/BackBtn");
            game.Wait(1f);
            game.Click("Canvas/UI_Farm/Home");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
        }

        [Fact]
        public void J061_TheIntimacyTipListsTheLevelsAndMarksTheChosenFriendsOwn()
        {
            const string info = "Canvas/DOWN/UI_FriendInfo/UI/Main/", friends = "Canvas/UI_Friend/UI/Friend/ScrollView/Viewport/Content";
            game.Wait(1.1f);
            // Run takes several commands in one call; the right menu is unfolded only when the
            // Friend button is missing.
            if (game.Find("Canvas/UI_Home/MR/MRList/Friend/Friend") == null) game.Run("click Canvas/UI_Home/MR");
            game.Run("wait 1.1", "click Canvas/UI_Home/MR/MRList/Friend/Friend", "wait 2");
            // Coco's row (not the first): her intimacy 180 is level 3 of the intimacy table.
            game.Run("click " + game.Child(friends, t => t.Find("Name").GetComponent<UnityEngine.UI.Text>().text.Contains("Coco")), "wait 2");
            // The info panel shows that friend's intimacy, which the tip's highlighted row must
            // match.
            Assert.Equal("180", game.TextOf(info + "Intimacy/Num"));
            game.Run("click " + info + "Intimacy/btn", "wait 1.5");
            // one row per level of the intimacy table, with the intimacy it takes; the friend's level in green
            const string rows = "Canvas/DOWN/UI_IntimacyTip/UI/BG/Info/";
            // The tip holds one child per entry of the IntimacyVO table.
            Assert.Equal(DataBase.GetDataDictionary<IntimacyVO>().Count, game.Get(rows.TrimEnd('/')).transform.childCount);
            // Rows share the prefab name, so #2 and #3 pick the second and third. The second row's
            // Int equals level 1's intimacy, and its Help shows level 2's value1 as a
            // plus-prefixed percentage.
            Assert.Equal("1", game.TextOf(rows + "InfoPrefab/Lev"));
            Assert.Equal(DataBase.GetData<IntimacyVO>("1").intimacy.ToString(), game.TextOf(rows + "InfoPrefab#2/Int"));
            Assert.Equal("+" + DataBase.GetData<IntimacyVO>("2").value1 + "%", game.TextOf(rows + "InfoPrefab#2/Help"));
            // The third row is the friend's own level: both its level and its intimacy of 150 are
            // wrapped in the same colour tag.
            Assert.Equal("<color=#38ad66ff>3</color>", game.TextOf(rows + "InfoPrefab#3/Lev"));
            Assert.Equal("<color=#38ad66ff>150</color>", game.TextOf(rows + "InfoPrefab#3/Int"));
            game.Run("click Canvas/DOWN/UI_IntimacyTip/UI/BG/CloseBtn/CloseBtn", "wait 1");
            Assert.Null(game.Find("Canvas/DOWN/UI_IntimacyTip"));
            // Closes the info panel, then exits the friend screen; the short wait lets the info
            // close before the exit tap.
            game.Run("click " + info + "CloseBtn/CloseBtn", "wait 0.2", "click Canvas/UI_Friend/UI/Title/TL/Exit/Exit", "wait 2");
            Assert.Null(game.Find("Canvas/UI_Friend"));
        }

        [Fact]
        public void J087_AfterAWonShowTheRedPacketOpensOnTheDancersGold()
        {
            // Prefixes of the map selector and of the team-dance screen.
            const string map = "Canvas/UI_SelectMap/UI/bgMaskBtn/";
            const string team = "Canvas/UI_TeamDance/";
            game.Wait(1.2f);
            if (game.Find("Canvas/UI_Home/BC/TrainDance") == null) game.Click("Canvas/UI_Home/BC");
            game.Wait(0.5f);
            game.Click("Canvas/UI_Home/BC/TrainDance");
            Assert.NotNull(game.WaitFor(map + "CenterScroll/Viewport/Content/map0", 20f));
            // Picks the first map and creates a team on it; the team screen's map name shows that
            // it opened.
            game.Click(map + "CenterScroll/Viewport/Content/map0");
            game.Click(map + "CreateTeamBtn/CreateTeamBtn");
            Assert.NotNull(game.WaitFor(team + "top/mapName", 10f));
            // the server stand-in's mates join after a moment of real time, and its result comes when the show's time is over
            UI_TeamDanceProxy dance = (UI_TeamDanceProxy)Facade.instance.GetProxy(UI_TeamDanceCommand.NAME);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 10000 && dance.GetPetCtr().curPetNum < 3) game.Wait(0.1f);
            game.Click(team + "bottom/btnGroup/quicklyJoinBtn");
            while (watch.ElapsedMilliseconds < 60000 && game.Find("Canvas/UI_DanceRank") == null) game.Wait(0.1f);
            Assert.NotNull(game.Find("Canvas/UI_DanceRank"));
            // The red packet follows the rank screen, with its title from text 1065.
            Assert.NotNull(game.WaitFor("Canvas/UI_RedPacket/UI/cardScroll/red", 15f));
            Assert.Equal(ConvertDataMgr.GetTextByID("1065"), game.TextOf("Canvas/UI_RedPacket/UI/cardScroll/tips/name"));
            game.Click("Canvas/UI_RedPacket/UI/cardScroll/red");
            Transform grid = game.WaitFor("Canvas/UI_RedPacketReward/UI/cardScroll/Grid", 3f).transform;
            game.Wait(1.5f);
            // one packet per dancer of the server's show result, each with the gold it brought
            Assert.Equal(3, grid.childCount);
            // The second packet's dancer name and x200 amount, and the first packet's active much
            // object, are the values the show result is expected to give.
            Assert.Equal("Lily", grid.GetChild(1).Find("player/player/Name").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("x200", grid.GetChild(1).Find("card/UI_BattleResultCardItem/num").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(grid.GetChild(0).Find("much").gameObject.activeSelf);
            // Check closes the reward screen and removes the red-packet command from Facade.
            game.Click("Canvas/UI_RedPacketReward/UI/cardScroll/checkBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_RedPacketReward"));
            Assert.False(Facade.instance.HasCmd(UI_RedPacketCommand.NAME));

            game.Wait(3.5f);
            // The way home varies. The back button may raise a confirm box, whose OK is pressed
            // when present. Then up to three rounds close a reopened map selector and press the
            // social Back, stopping once the home screen exists.
            game.Click(team + "bottom/backBtn/backBtn");
            game.Wait(0.5f);
            if (game.Find("MessageBoxCanvas_2d/OkBtn") != null) game.Click("MessageBoxCanvas_2d/OkBtn");
            for (int i = 0; i < 3 && game.Find("Canvas/UI_Home") == null; i++)
            {
                game.Wait(3.5f);
                if (game.Find(map + "CloseBtn") != null) game.Click(map + "CloseBtn");
                game.Click("Canvas/UI_CommonSocial/Top/Back");
                game.WaitFor("Canvas/UI_Home", 10f);
            }
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 10f));
        }

        [Fact]
        public void J052_AClaimedTaskShowsItsRewardCardWithTheServersAmountAndTheScreenClosesForTheNextReward()
        {
            // The first reward card's amount label, and the task list's content node.
            const string card = "Canvas/DOWN/UI_GetReward/UI/content/cardScroll/Grid/UI_BattleResultCardItem/num";
            string list = "Canvas/DOWN/UI_Task/UI/bg/center/Scroll/Viewport/Content/";
            game.Wait(1.1f);
            if (game.Find("Canvas/UI_Home/ML/MLCtr/MLList/Task/Task") == null) game.Click("Canvas/UI_Home/ML");
            game.Wait(1.1f);
            game.Click("Canvas/UI_Home/ML/MLCtr/MLList/Task/Task");
            // Task row 2002 must be in the list before it is claimed.
            Assert.NotNull(game.WaitFor(list + "2002", 10f));
            game.Wait(1f);
            // no earlier reward is still waiting: this one opens at once
            Assert.False(Facade.instance.HasCmd(UI_GetRewardCommand.NAME));
            game.Click(list + "2002");
            // the mission row's taskReward, 10 diamonds
            Assert.NotNull(game.WaitFor(card, 3f));
            Assert.Equal("x10", game.TextOf(card));
            // Polls up to 20 × 0.5 s = 10 s for the reward command to leave Facade without any
            // tap. After that the panel is gone and CommonDataMgr's reward queue is empty.
            for (int i = 0; i < 20 && Facade.instance.HasCmd(UI_GetRewardCommand.NAME); i++) game.Wait(0.5f);
            Assert.False(Facade.instance.HasCmd(UI_GetRewardCommand.NAME));
            Assert.Null(game.Find("Canvas/DOWN/UI_GetReward"));
            Assert.Empty(CommonDataMgr.rewardQueue);
            game.Click("Canvas/DOWN/UI_Task/UI/top/Return/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/DOWN/UI_Task/UI"));
        }

        [Fact]
        public void J082_AClothOfTheShopOpensThePropsPanelWithItsSuitAndBuyingItPaysItsDiamonds()
        {
            const string panel = "Canvas/DOWN/UI_PropDetialPanel/UI/Content/";
            // Cloth 90028 of the shop's cloth tab.
            const string cloth = "Canvas/UI_Shop/UI/clothShop/Scroll/Viewport/Grid/90028";
            game.Wait(1.1f);
            if (game.Find("Canvas/UI_Home/MR/MRList/Shop/Shop/Shop") == null) game.Click("Canvas/UI_Home/MR");
            game.Wait(1.1f);
            game.Click("Canvas/UI_Home/MR/MRList/Shop/Shop/Shop");
            Assert.NotNull(game.WaitFor("Canvas/UI_Shop/UI/Title/toggleBtn/ClothBtn/Btn", 10f));
            game.Wait(1f);
            game.Click("Canvas/UI_Shop/UI/Title/toggleBtn/ClothBtn/Btn");
            Assert.NotNull(game.WaitFor(cloth + "/buyBtn", 5f));
            game.Click(cloth + "/buyBtn");
            Assert.NotNull(game.WaitFor(panel + "Buy", 5f));
            game.Wait(0.5f);
            // The props panel shows ResVO 400009's name, suit text 986 and a price of 30, and has
            // no propDetial part for this cloth.
            Assert.Equal(ConvertDataMgr.GetTextByID(DataBase.GetData<ResVO>("400009").name.ToString()), game.TextOf(panel + "Name"));
            Assert.Equal(ConvertDataMgr.GetTextByID("986"), game.TextOf(panel + "Suit/SuitDes"));
            Assert.Equal("30", game.TextOf(panel + "Buy/Buy/Num"));
            Assert.Null(game.Find(panel + "propDetial"));

            // Diamonds are read before buying; 2 s after the tap the record must be 30 lower and
            // the panel closed.
            int diamond = GameProxy.m_PlayerInfo.playervo.diamond;
            game.Click(panel + "Buy/Buy");
            game.Wait(2f);
            Assert.Equal(diamond - 30, GameProxy.m_PlayerInfo.playervo.diamond);
            Assert.Null(game.Find("Canvas/DOWN/UI_PropDetialPanel"));
            // A message box may follow the buy; it is dismissed only when found.
            if (game.Find("MessageBoxCanvas_2d/OkBtn") != null) game.Click("MessageBoxCanvas_2d/OkBtn");
            game.Wait(3f);
            game.Click("Canvas/UI_Shop/UI/Title/TL/Exit/Exit");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_Shop"));
        }
    }
}
