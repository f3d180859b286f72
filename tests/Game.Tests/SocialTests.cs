/*
 * xUnit tests in the shared "Game" collection for friends, visits, messages, mail and the social
 * screens they lead to. Each one starts at the home screen through GameRun.Start and reaches its
 * screens through the home menus and the helper chain OpenFriendInfo → Visit → BackHome.
 * Assertions compare the screens with the test server's data: friend lists, counts, hearts,
 * ratings and mail. Several tests change that data on the server, through follows, hearts, names
 * and ratings, and either restore it or rely on the value it is left at. One test runs its own
 * player process through GameRun.Player, so what it does to a pet stays out of the shared run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Friends, visits, messages and mail, and the social screens opened along the way (team invite, pass friends, pop tip, social bar, sick note, friend duel), reached from the home screen's own buttons.</summary>
    [Collection("Game")]
    public class SocialTests
    {
        /// <summary>
        /// The friend list's path prefix. Info is the friend info panel, which opens on the DOWN
        /// layer over the list.
        /// </summary>
        const string Friends = "Canvas/UI_Friend/UI/Friend/";
        const string Info = "Canvas/DOWN/UI_FriendInfo/UI/Main/";
        readonly GameRun game;

        /// <summary>
        /// There is no Dispose here. Each test returns home itself; if it does not, the next test's
        /// Start quits and signs in again.
        /// </summary>
        public SocialTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        /// <summary>Presses a button of the home screen's right-hand menu, unfolding the menu first when it is folded (it folds itself after a while).</summary>
        void Home(string button)
        {
            // The button's object under MRList and its clickable child share the button's name,
            // hence the doubled name in the path.
            string path = "Canvas/UI_Home/MR/MRList/" + button + "/" + button;
            game.WaitFor("Canvas/UI_Home/MR", 5f);
            game.Wait(1.1f);
            // Up to four clicks on the menu's bar, each waiting up to a second for the button. If
            // it is still missing, Click's Get fails the test.
            for (int i = 0; i < 4 && game.Find(path) == null; i++)
            {
                game.Click("Canvas/UI_Home/MR");
                game.WaitFor(path, 1f);
            }
            game.Click(path);
            game.Wait(1f);
        }

        /// <summary>The texts of child at each entry of a list's content.</summary>
        List<string> Column(string content, string child)
        {
            List<string> texts = new List<string>();
            foreach (Transform item in game.Get(content).transform)
            {
                Transform t = item.Find(child);
                // Inactive entries and entries without the child are skipped, so the list holds
                // only the rows the player sees.
                if (item.gameObject.activeSelf && t != null) texts.Add(t.GetComponent<Text>().text);
            }
            return texts;
        }

        void CloseMessage()
        {
            // Presses Ok only when a message box is open, so the call is harmless when none came.
            if (game.Find("MessageBoxCanvas_2d/OkBtn") != null) game.Click("MessageBoxCanvas_2d/OkBtn");
        }

        /// <summary>From home, the friend list's row of that friend (the first, Lily's, when none is named) and its info.</summary>
        void OpenFriendInfo(string friend = null)
        {
            // With no name given, the first row is clicked. Otherwise game.Child finds the first
            // active row whose Name text contains ">name<". Names sit inside colour tags, so the
            // brackets make the match exact: ">Co<" does not match a row for "Coco".
            Home("Friend");
            game.Wait(1f);
            const string list = Friends + "ScrollView/Viewport/Content";
            game.Run("click " + (friend == null ? list + "/ItemPrefab" : game.Child(list, t => t.Find("Name").GetComponent<Text>().text.Contains(">" + friend + "<"))));
            Assert.NotNull(game.WaitFor(Info + "NameText", 5f));
        }

        void CloseFriends()
        {
            // The info panel sits over the list and is closed first when still open. After Exit
            // the friend screen must be gone within two seconds.
            if (game.Find(Info + "CloseBtn") != null) game.Click(Info + "CloseBtn/CloseBtn");
            game.Click("Canvas/UI_Friend/UI/Title/TL/Exit/Exit");
            game.Wait(2f);
            Assert.Null(game.Find("Canvas/UI_Friend"));
        }

        /// <summary>
        /// petMenu false is for visits that never wait for the pet menu. Each wait allows 60
        /// seconds for the friend's home to load.
        /// </summary>
        void Visit(string friend = null, bool petMenu = true)
        {
            OpenFriendInfo(friend);
            game.Click(Info + "VisitFriend/VisitFriend");
            Assert.NotNull(game.WaitFor("Canvas/UI_VisitFriend/Head/PlayerIcon/Name", 60f));
            if (petMenu) Assert.NotNull(game.WaitFor("Canvas/UI_FriendSub/UI/Hit", 60f));
            game.Wait(1f);
        }

        void BackHome()
        {
            game.Click("Canvas/UI_VisitFriend/BackHome/BackHome");
            // The home menu's return, up to 15 seconds, marks the end of the visit's scene change.
            Assert.NotNull(game.WaitFor("Canvas/UI_Home/MR", 15f));
            game.Wait(1f);
        }

        [Fact]
        public void J047_FriendsListShowsTheServersFriendsAndClosesByExit()
        {
            Home("Friend");
            game.Wait(1f);
            // The count is friends against the limit: four friends from the server.
            Assert.Equal("4/50", game.TextOf(Friends + "Info/Num"));
            List<string> names = Column(Friends + "ScrollView/Viewport/Content", "Name");
            Assert.Equal(4, names.Count);
            // The first row is the friend that FriendSortCmp puts first, shown in colour tags,
            // hence Contains rather than Equal.
            Assert.Contains("Lily</color>", names[0]);
            Assert.Contains(names, n => n.Contains(">Tom<"));
            CloseFriends();
        }

        [Fact]
        public void J049_FriendInfoShowsTheFriendAndUnfollowAndFollowReachTheServer()
        {
            OpenFriendInfo();
            Assert.Equal("Lily", game.TextOf(Info + "NameText"));
            Assert.Equal("ID:20001", game.TextOf(Info + "ID/Val"));
            Assert.Equal("5", game.TextOf(Info + "Fans/Num"));
            // Unfollowing drops the follower count by one and swaps the button to LikeFriend.
            // Following again restores both, so the server's data ends as it began.
            game.Click(Info + "UnLikeFriend/UnLikeFriend");
            game.Wait(1f);
            Assert.Equal("4", game.TextOf(Info + "Fans/Num"));
            Assert.Null(game.Find(Info + "UnLikeFriend"));
            game.Click(Info + "LikeFriend/LikeFriend");
            game.Wait(1f);
            Assert.Equal("5", game.TextOf(Info + "Fans/Num"));
            Assert.NotNull(game.Find(Info + "UnLikeFriend"));
            CloseFriends();
        }

        [Fact]
        public void J049_AFriendUnfollowedLeavesTheOpenFriendsListAndFollowedAgainComesBackInItsSortedPlace()
        {
            const string list = Friends + "ScrollView/Viewport/Content";
            OpenFriendInfo("Coco");
            // The names are captured before the unfollow. Afterwards the row is gone, and after
            // following again the whole list must equal the captured one, so the row is back in
            // its sorted place.
            List<string> names = Column(list, "Name");
            game.Click(Info + "UnLikeFriend/UnLikeFriend");
            game.Wait(1f);
            Assert.DoesNotContain(Column(list, "Name"), n => n.Contains(">Coco<"));
            game.Click(Info + "LikeFriend/LikeFriend");
            game.Wait(1f);
            Assert.Equal(names, Column(list, "Name"));
            CloseFriends();
        }

        [Fact]
        public void J086_RecommendedFriendsListsPlayersAndSwitchAsksAgainAndOneFollowedJoinsTheFriends()
        {
            Home("Friend");
            game.Click(Friends + "MoreBtn/MoreBtn");
            const string list = "Canvas/UI_RecommendFriend/UI/";
            Assert.NotNull(game.WaitFor(list + "Content/ItemPrefab", 5f));
            List<string> names = Column(list + "Content", "Name");
            // At least two recommendations, none of them an existing friend. Switch then asks
            // again and must return as many different names.
            Assert.True(names.Count > 1);
            Assert.DoesNotContain(names, n => n.Contains("Lily"));
            game.Click(list + "SwitchBtn/SwitchBtn");
            game.Wait(1f);
            List<string> others = Column(list + "Content", "Name");
            Assert.Equal(names.Count, others.Count);
            Assert.NotEqual(names, others);

            // a recommended player followed gets a follower and joins the friends; unfollowed, leaves them
            game.Click(list + "Content/ItemPrefab");
            Assert.NotNull(game.WaitFor(Info + "LikeFriend", 5f));
            string name = game.TextOf(Info + "NameText");
            // A recommended player starts with no followers; following makes it one and makes the
            // friend count go from four to five.
            Assert.Equal("0", game.TextOf(Info + "Fans/Num"));
            game.Click(Info + "LikeFriend/LikeFriend");
            game.Wait(1f);
            Assert.Equal("1", game.TextOf(Info + "Fans/Num"));
            game.Click(Info + "CloseBtn/CloseBtn");
            game.Wait(1f);
            game.Click(list + "bg/Return/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_RecommendFriend"));
            Assert.Equal("5/50", game.TextOf(Friends + "Info/Num"));
            // The new friend's row is found by its name in colour tags. Unfollowing takes the
            // follower count back to zero, undoing the follow.
            game.Run("click " + game.Child(Friends + "ScrollView/Viewport/Content", t => t.Find("Name").GetComponent<Text>().text.Contains(">" + name + "<")));
            Assert.NotNull(game.WaitFor(Info + "UnLikeFriend", 5f));
            game.Click(Info + "UnLikeFriend/UnLikeFriend");
            game.Wait(1f);
            Assert.Equal("0", game.TextOf(Info + "Fans/Num"));
            CloseFriends();
        }

        [Fact]
        public void J111_J116_J117_VisitFriendLoadsTheirHomeWithTheirNameAndLoveAndBackHomeReturns()
        {
            Visit(petMenu: false);
            Assert.Equal("Lily", game.TextOf("Canvas/UI_VisitFriend/Head/PlayerIcon/Name"));
            Assert.Equal("15", game.TextOf("Canvas/UI_VisitFriend/Head/PlayerIcon/Num"));
            // The love count is only checked for digits, because the prank and pet tests change
            // the hearts on the server.
            Assert.Matches("^[0-9]+$", game.TextOf("Canvas/UI_VisitFriend/Head/Love/Num"));
            Assert.Equal("Hi, I am Lily", game.TextOf("Canvas/UI_VisitFriend/Head/Msg/Text"));

            // the right-hand menu of a friend's home (HomeFunction's FriendMR row): prank, treasury, messages
            const string menu = "Canvas/UI_VisitFriend/MR/MRList/";
            game.Click("Canvas/UI_VisitFriend/MR");
            game.Wait(1.1f);
            // A friend's menu has no Shop, unlike the player's own menu.
            Assert.Null(game.Find(menu + "Shop/Shop"));
            game.Click(menu + "Hit/Hit");
            Assert.NotNull(game.WaitFor("Canvas/UI_FriendHit/UI/CloseBtn", 5f));
            // game.Close waits the 0.6 seconds a close button needs, then asserts the screen is
            // gone.
            game.Close("Canvas/UI_FriendHit/UI/CloseBtn/CloseBtn", "Canvas/UI_FriendHit");
            game.Wait(1f);
            game.Click(menu + "Money/Money");
            Assert.NotNull(game.WaitFor("Canvas/UI_Work/UI/ReplaceBtn", 5f));
            game.Close("Canvas/UI_Work/UI/bg/Return/Return", "Canvas/UI_Work/UI");
            game.Wait(1f);
            game.Click(menu + "MsgBoard/MsgBoard");
            // A message board entry on the left side shows that the board loaded the friend's
            // messages.
            Assert.NotNull(game.WaitFor("Canvas/UI_Email/UI/message/ScrollView/Viewport/Content/ItemLeft(Clone)", 5f));
            game.Close("Canvas/UI_Email/UI/bg/Return/Return", "Canvas/UI_Email");
            BackHome();
            Assert.Null(game.Find("Canvas/UI_VisitFriend"));
        }

        [Fact]
        public void J117_J123_AFriendsPetFallenSickIsWalkedAwayFromAndTheVisitGoesOn()
        {
            // A run of the player: visit Lily, her pet made sick by the sickness FSM; my pet walks away
            // from it to a point of her yard, and the visit goes on.
            string[] run = GameRun.Player("alice", "wait 2", "click Canvas/UI_Home/MR", "wait 1.5", "click Canvas/UI_Home/MR/MRList/Friend/Friend", "wait 2",
                "click " + Friends + "ScrollView/Viewport/Content/ItemPrefab", "wait 2", "click " + Info + "VisitFriend/VisitFriend", "wait 15",
                "fsm sickness Space/Pets/FriendPetHe", "wait 12", "dump Canvas/UI_VisitFriend/Head/PlayerIcon/Name");
            // The player prints one line per command. The fsm line reporting IN_SICK shows the pet
            // was made sick, and the dump shows the visit still open afterwards.
            Assert.Contains(run, l => l.StartsWith("fsm sickness: event IN_SICK"));
            Assert.Contains("Canvas/UI_VisitFriend/Head/PlayerIcon/Name \"Lily\"", run);
        }

        [Fact]
        public void J048_PetMenuInAFriendsHomeOpensThePrankWhichCountsTapsOnTheirPetAndTheirMessageBoard()
        {
            const string love = "Canvas/UI_VisitFriend/Head/Love/Num";
            const string cost = "Canvas/UI_FriendHit/UI/Award/Tip2";
            Visit();
            OpenPrank();
            Assert.Null(game.Find("Canvas/UI_FriendSub/UI"));
            // Ten taps on the friend's pet (a click for its FSM while pranking): its FSM's hit state counts
            // each one, then the reward is fetched from the server for the hearts it costs, and the pet falls sick.
            long gold = GameProxy.m_PlayerInfo.playervo.gold;
            Tap(10);
            // Hearts are read after the ten taps. The price is the first run of digits in the cost
            // text; the next check rebuilds that text from text 528 so its whole shape is
            // compared.
            int hearts = int.Parse(game.TextOf(love));
            int price = int.Parse(Regex.Match(game.TextOf(cost), "[0-9]+").Value);
            Assert.Equal(ConvertDataMgr.GetTextByID("528", price.ToString()), game.TextOf(cost));
            game.Click("Canvas/UI_FriendHit/UI/Award");
            game.Wait(2f);
            // Collecting the reward raises gold and takes the price from the hearts: 30 hearts at
            // a price of 10 leave 20.
            Assert.True(GameProxy.m_PlayerInfo.playervo.gold > gold);
            Assert.Equal((hearts - price).ToString(), game.TextOf(love));
            // The friend's pet FSM is now in its Sick state, and it keeps one toy under its toy
            // object.
            Assert.Equal("Sick", FSMHelper.GetPetFsm(Assets.Script.CMD_Enum.FriendPetHe).Fsm.ActiveStateName);
            Assert.Null(game.Find("Canvas/UI_FriendHit"));
            // Prank opened again shows its reward; the pet keeps its one sick toy.
            game.Click("Canvas/UI_FriendSub/UI/Hit");
            Assert.NotNull(game.WaitFor("Canvas/UI_FriendHit/UI/Award", 5f));
            Assert.Equal(1, game.Get("Space/Pets/FriendPetHe/toy").transform.childCount);
            game.Close("Canvas/UI_FriendHit/UI/CloseBtn/CloseBtn", "Canvas/UI_FriendHit");
            game.Click("Canvas/UI_FriendSub/UI/Message");
            Assert.NotNull(game.WaitFor("Canvas/UI_Email/UI/message/ScrollView/Viewport/Content/ItemLeft(Clone)", 5f));
            Assert.Contains("Nice dog", Column("Canvas/UI_Email/UI/message/ScrollView/Viewport/Content", "Text"));
            game.Click("Canvas/UI_Email/UI/bg/Return/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_Email"));
            // A click on the mask closes the pet menu. A tap on the pet then brings the menu back.
            game.Click("Canvas/UI_FriendSub/Mask");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_FriendSub/UI"));
            // Out of the prank, a tap on the friend's pet brings its menu back; the pet stays sick.
            game.Run("click Space/Pets/FriendPetHe", "wait 1");
            Assert.NotNull(game.Find("Canvas/UI_FriendSub/UI/Hit"));
            Assert.Equal("Sick", FSMHelper.GetPetFsm(Assets.Script.CMD_Enum.FriendPetHe).Fsm.ActiveStateName);
            game.Click("Canvas/UI_FriendSub/Mask");
            BackHome();

            // The next visit finds her pet sick and the hearts kept; a prank on the sick pet counts its taps
            // again, and the next prank costs five hearts more.
            Visit();
            // On the next visit the hearts and the sickness come back from the server as they were
            // left.
            Assert.Equal((hearts - price).ToString(), game.TextOf(love));
            Assert.Equal("Sick", FSMHelper.GetPetFsm(Assets.Script.CMD_Enum.FriendPetHe).Fsm.ActiveStateName);
            // Pet on the sick pet: my pet walks off, then Pet strokes it for a heart and the menu comes back.
            game.Click("Canvas/UI_FriendSub/UI/Mo");
            // Five seconds lets the player's pet walk off, then the message must be gone before
            // Pet is pressed again.
            game.Wait(5f);
            WaitMessageGone();
            game.Click("Canvas/UI_FriendSub/UI/Mo");
            Assert.NotNull(game.WaitFor("Canvas/UI_FriendSub/UI/Mo", 10f));
            // Stroking adds one heart to what the prank left.
            Assert.Equal((hearts - price + 1).ToString(), game.TextOf(love));
            OpenPrank();
            Tap(10);
            // The next prank costs five hearts more: a price of 10 becomes 15 in the same text
            // 528.
            Assert.Equal(ConvertDataMgr.GetTextByID("528", (price + 5).ToString()), game.TextOf(cost));
            Assert.Equal(1, game.Get("Space/Pets/FriendPetHe/toy").transform.childCount);
            game.Close("Canvas/UI_FriendHit/UI/CloseBtn/CloseBtn", "Canvas/UI_FriendHit");
            game.Click("Canvas/UI_FriendSub/Mask");
            BackHome();
        }

        /// <summary>From the friend's pet menu, the prank, its count at 0.</summary>
        void OpenPrank()
        {
            game.Click("Canvas/UI_FriendSub/UI/Hit");
            Assert.NotNull(game.WaitFor("Canvas/UI_FriendHit/UI/Tips/Pro", 5f));
            // Each prank opens with its bar at zero out of ten.
            Assert.Equal("0/10", game.TextOf("Canvas/UI_FriendHit/UI/Tips/Pro"));
        }

        /// <summary>Taps the friend's pet in the prank that many times, each counted on the prank's bar (the tenth brings its reward).</summary>
        void Tap(int taps)
        {
            for (int i = 1; i <= taps; i++)
            {
                // Each tap is a click on the pet followed by half a second of frames. The bar is
                // checked only below ten.
                game.Run("click Space/Pets/FriendPetHe", "wait 0.5");
                if (i < 10) Assert.Equal(i + "/10", game.TextOf("Canvas/UI_FriendHit/UI/Tips/Pro"));
            }
        }

        [Fact]
        public void J116_J117_AVisitFromAVisitAndOneFromHomeEachShowTheFriendsPetAndMenuAndCountTheirOwnPrank()
        {
            // Lily, then Max from her friends list, then home and Lily again: each visit's pet menu comes
            // with the friend's pet, and its prank counts from 0.
            Visit();
            OpenPrank();
            Tap(2);
            // Only two taps, so the prank ends without its reward and the pet stays well. The next
            // prank's OpenPrank asserts the count is back at 0/10.
            game.Close("Canvas/UI_FriendHit/UI/CloseBtn/CloseBtn", "Canvas/UI_FriendHit");
            game.Click("Canvas/UI_FriendSub/Mask");
            game.Click("Canvas/UI_VisitFriend/Friends/Friends");
            const string list = "Canvas/UI_FriendOther/UI/ScrollView/Viewport/Content";
            Assert.NotNull(game.WaitFor(list + "/0", 5f));
            // The friend's friends list shows plain names, so the row is matched by exact equality
            // rather than by colour tags.
            game.Run("click " + game.Child(list, t => t.Find("Name").GetComponent<Text>().text == "Max"));
            // Visiting from inside a visit loads a second home; the pet menu's return marks that
            // load as finished.
            Assert.NotNull(game.WaitFor("Canvas/UI_FriendSub/UI/Hit", 60f));
            Assert.Equal("Max", game.TextOf("Canvas/UI_VisitFriend/Head/PlayerIcon/Name"));
            Assert.NotNull(game.Find("Space/Pets/FriendPetHe"));
            game.Wait(1f);
            OpenPrank();
            Tap(1);
            game.Close("Canvas/UI_FriendHit/UI/CloseBtn/CloseBtn", "Canvas/UI_FriendHit");
            game.Click("Canvas/UI_FriendSub/Mask");
            BackHome();
            Visit();
            // A second visit to the same friend again brings the friend's pet, and its prank again
            // counts from zero.
            Assert.NotNull(game.Find("Space/Pets/FriendPetHe"));
            OpenPrank();
            Tap(1);
            game.Close("Canvas/UI_FriendHit/UI/CloseBtn/CloseBtn", "Canvas/UI_FriendHit");
            game.Click("Canvas/UI_FriendSub/Mask");
            BackHome();
        }

        [Fact]
        public void J111_J117_PetCallsTheFriendsPetOverThenStrokesItForAHeartAndTheMenuComesBack()
        {
            const string love = "Canvas/UI_VisitFriend/Head/Love/Num";
            Visit("Tom");
            int hearts = int.Parse(game.TextOf(love));
            // The pet's dump is kept so that its move can be seen by comparison after the first
            // Pet press.
            string stood = game.Run("dump Space/Pets/FriendPetHe");
            game.Click("Canvas/UI_FriendSub/UI/Mo");
            // The first Pet press shows message 15001 and calls the friend's pet over.
            Assert.Equal(ConvertDataMgr.GetTextByID("15001"), game.TextOf("MessageBoxCanvas_2d/Content"));
            // Tom's pet runs over to me; then Pet strokes it: the menu goes while it is stroked, and comes back with a heart more.
            game.Wait(3f);
            Assert.NotEqual(stood, game.Run("dump Space/Pets/FriendPetHe"));
            WaitMessageGone();
            game.Click("Canvas/UI_FriendSub/UI/Mo");
            // (the menu goes with the server's answer)
            for (int i = 0; i < 100 && game.Find("Canvas/UI_FriendSub/UI") != null; i++) game.Wait(0.1f);
            // The menu goes while the pet is stroked. It must return within 10 seconds, with one
            // heart added.
            Assert.Null(game.Find("Canvas/UI_FriendSub/UI"));
            Assert.NotNull(game.WaitFor("Canvas/UI_FriendSub/UI/Mo", 10f));
            Assert.Equal((hearts + 1).ToString(), game.TextOf(love));
            game.Click("Canvas/UI_FriendSub/Mask");
            BackHome();
        }

        [Fact]
        public void J042_AFriendsRoomIsRatedFromItsEvaluateBoxAndShowsTheServersNewRating()
        {
            Visit(petMenu: false);
            game.Click("Canvas/UI_VisitFriend/FriendRoom/FriendRoom");
            Assert.NotNull(game.WaitFor("Canvas/UI_RoomFriend/UI/Evaluate", 30f));
            game.Wait(2f);
            // The rating box reads the average and, in brackets, the number of ratings: 4.5 from
            // 12.
            Assert.Equal("4.5 (12)", game.TextOf("Canvas/UI_RoomFriend/UI/Evaluate/Text"));
            game.Click("Canvas/UI_RoomFriend/UI/Evaluate");
            game.Wait(2f);
            game.Click("Canvas/UI_EvaluateStar");
            game.Wait(2f);
            const string main = "Canvas/UI_EvaluateStar/UI/Star/UI/Main/";
            Assert.Equal("4.50", game.TextOf(main + "curScoreTip/Text"));
            // Five star buttons. The one at sibling index 3, the fourth, is pressed before Go.
            Assert.Equal(5, game.Get(main + "otherGrid").transform.childCount);
            game.Run("click " + game.Child(main + "otherGrid", t => t.GetSiblingIndex() == 3));
            game.Click(main + "goBtn/goBtn");
            game.Wait(3f);
            // The rating panel's close button is pressed only when the panel is still open after
            // Go.
            if (game.Find(main + "CloseBtn") != null) game.Click(main + "CloseBtn");
            game.Wait(1f);
            // One rating more makes the count 13. The average is not checked, since it depends on
            // the stars given.
            Assert.EndsWith("(13)", game.TextOf("Canvas/UI_RoomFriend/UI/Evaluate/Text"));
            game.Click("Canvas/UI_RoomFriend/UI/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home/MR", 30f));
            // Five seconds lets the return home finish before the next test starts.
            game.Wait(5f);
        }

        [Fact]
        public void J050_OtherFriendsListsTheFriendsFriendsAndClosesByItsMask()
        {
            Visit(petMenu: false);
            game.Click("Canvas/UI_VisitFriend/Friends/Friends");
            const string list = "Canvas/UI_FriendOther/UI/ScrollView/Viewport/Content";
            Assert.NotNull(game.WaitFor(list + "/0", 5f));
            List<string> names = Column(list, "Name");
            // The list holds the visited friend's friends, which leave out the visited friend.
            Assert.Contains("Max", names);
            Assert.DoesNotContain("Lily", names);
            game.Click("Canvas/UI_FriendOther/Mask");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_FriendOther"));
            BackHome();
        }

        [Fact]
        public void J041_MailShowsMessagesAndTheMailTabListsTheServersMails()
        {
            Home("Mail");
            const string board = "Canvas/UI_Email/UI/message/ScrollView/Viewport/Content";
            Assert.NotNull(game.WaitFor(board + "/ItemLeft(Clone)", 5f));
            // Messages are shown first, on their own tab.
            Assert.Contains("Your garden is lovely!", Column(board, "Text"));

            // Mail and Messages are one toggle group: the mail tab turns the messages off and shows the mails alone
            game.Click("Canvas/UI_Email/UI/toggle/Email");
            game.Wait(1f);
            Assert.False(game.Get("Canvas/UI_Email/UI/toggle/Message").GetComponent<Toggle>().isOn);
            Assert.Null(game.Find("Canvas/UI_Email/UI/message"));
            // The first mail row, named 0, carries the server's first mail title.
            Assert.Equal("A gift for you", game.TextOf("Canvas/UI_Email/UI/mail/ScrollView/Viewport/Content/0/Title"));
            game.Click("Canvas/UI_Email/UI/bg/Return/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_Email"));
        }
        [Fact]
        public void J046_FindFriendByNameAndByIdListsTheServersMatchesAndSaysWhatIsWrongWithASearch()
        {
            Home("Friend");
            game.Click(Friends + "InviteBtn/InviteBtn");
            const string find = "Canvas/UI_FindFriend/UI/";
            Assert.NotNull(game.WaitFor(find + "NameBtn", 5f));
            // What is wrong with a search is said, each check its own text.
            foreach (var (id, said) in new[] { ("", "Enter a player ID"), ("abc", "A player ID has digits only"), ("99999", "No player found") })
            {
                game.Type(find + "IDField", id);
                game.Click(find + "IDBtn");
                game.Wait(1f);
                Assert.Equal(said, game.TextOf("MessageBoxCanvas_2d/Content"));
                // Three seconds lets each message box go before the next search.
                game.Wait(3f);
            }
            game.Click(find + "NameBtn");
            Assert.Equal("Enter a nickname", game.TextOf("MessageBoxCanvas_2d/Content"));
            game.Wait(3f);
            game.Type(find + "NameField", "Co");
            game.Click(find + "NameBtn");
            game.Wait(1f);
            // A name search matches part of a name ("Co" finds one player); an ID search then
            // finds exactly that ID.
            Assert.Equal(new[] { "ID:20003" }, Column(find + "Content", "ID"));
            game.Type(find + "IDField", "20002");
            game.Click(find + "IDBtn");
            game.Wait(1f);
            Assert.Equal(new[] { "ID:20002" }, Column(find + "Content", "ID"));
            game.Click(find + "bg/Return/Return");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_FindFriend"));
            // The find screen is closed first, and then the friend list beneath it.
            CloseFriends();
        }

        [Fact]
        public void J079_ChatFromFriendInfoOpensTheChatWithThatFriend()
        {
            OpenFriendInfo();
            game.Click(Info + "Chat/Chat");
            const string chat = "Canvas/DOWN/UI_PrivateChatDetail/UI/";
            // The private chat opens on the DOWN layer, named after the friend, with its input
            // ready.
            Assert.NotNull(game.WaitFor(chat + "playerName", 5f));
            Assert.Equal("Lily", game.TextOf(chat + "playerName"));
            Assert.NotNull(game.Find(chat + "message/Down/InputField"));
            game.Click(chat + "CloseBtn/CloseBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/DOWN/UI_PrivateChatDetail"));
            CloseFriends();
        }

        [Fact]
        public void J076_J140_PlayerInfoShowsMyCountsAndRenameReachesTheServer()
        {
            const string me = "Canvas/UP/UI_PlayerInfo/UI/Main/";
            const string name = "Canvas/UP/UI_SetName/UI/";
            game.Click("Canvas/MID/UI_Currency/PlayerIcon/Headbg");
            Assert.NotNull(game.WaitFor(me + "Follower/Num", 5f));
            game.Wait(1f);
            // The follower and following counts come from the test server's data for the shared
            // account.
            Assert.Equal("8", game.TextOf(me + "Follower/Num"));
            Assert.Equal("5", game.TextOf(me + "Following/Num"));
            Assert.Equal("ID:" + GameProxy.m_PlayerInfo.playervo.id, game.TextOf(me + "ID/Val"));
            // Two names in turn, so the second is a real change. The account keeps the last one,
            // which the SetName test expects.
            foreach (string nickname in new[] { "Mimi", "Momo" })
            {
                game.Click(me + "ChangeName");
                Assert.NotNull(game.WaitFor(name + "OkBtn", 5f));
                game.Type(name + "InputField", nickname);
                game.Click(name + "OkBtn");
                game.Wait(1f);
                Assert.Null(game.Find("Canvas/UP/UI_SetName"));
                Assert.Equal(nickname, game.TextOf(me + "NameText"));
                Assert.Equal(nickname, game.TextOf("Canvas/MID/UI_Currency/PlayerIcon/Name"));
            }

            // the head lists the twelve heads of the head pool; a head chosen shows on the info, the own one chosen twice closes the list
            const string heads = "Canvas/UP/UI_PlayerInfo/UI/ChangeHead/UI/ScrollView/Viewport/Content";
            // Heads are named head_ plus 100 plus the player's head number: a HeadUrl of "3" gives
            // "/head_103".
            string mine = "/head_" + (100 + int.Parse(GameProxy.m_PlayerInfo.HeadUrl));
            game.Click(me + "Head/Head");
            game.Wait(1f);
            Assert.Equal(12, game.Get(heads).transform.Cast<Transform>().Count(h => h.gameObject.activeSelf));
            // Choosing head_105 shows player_head_5 on the info panel. The player's own head,
            // clicked twice, first selects it and then closes the list.
            game.Click(heads + "/head_105");
            Assert.NotNull(game.Find(me + "Head/Head/Head/player_head_5"));
            game.Click(heads + mine);
            game.Click(heads + mine);
            Assert.Null(game.Find(heads));
            game.Click(me + "CloseBtn/CloseBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UP/UI_PlayerInfo"));
        }
        [Fact]
        public void SetNameRefusesEmptyShortAndLongNamesWithoutAskingTheServer()
        {
            const string me = "Canvas/UP/UI_PlayerInfo/UI/Main/";
            const string name = "Canvas/UP/UI_SetName/UI/";
            game.Click("Canvas/MID/UI_Currency/PlayerIcon/Headbg");
            Assert.NotNull(game.WaitFor(me + "ChangeName", 5f));
            game.Wait(1f);
            game.Click(me + "ChangeName");
            Assert.NotNull(game.WaitFor(name + "OkBtn", 5f));
            // Each pair is an input and the text id of the message it must bring: 591 for an empty
            // name, 592 for the two-letter and the ten-letter names.
            foreach (string[] c in new[] { new[] { "", "591" }, new[] { "Bo", "592" }, new[] { "Bobobobobo", "592" } })
            {
                game.Type(name + "InputField", c[0]);
                game.Click(name + "OkBtn");
                Assert.Equal(ConvertDataMgr.GetTextByID(c[1]), game.TextOf("MessageBoxCanvas_2d/Content"));
                CloseMessage();
            }
            game.Wait(1f);
            // The nickname is still the one the rename test left, since no refused name changed
            // it.
            Assert.Equal("Momo", GameProxy.m_PlayerInfo.playervo.nickname);
            game.Click(name + "CloseBtn");
            game.Click(me + "CloseBtn/CloseBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UP/UI_PlayerInfo"));
        }

        [Fact]
        public void VisitingAPlayerYouDoNotFollowIsRefusedUntilYouFollowThem()
        {
            OpenFriendInfo();
            // The info panel stays open after the unfollow, so Visit can be tried at once; it
            // brings message 799 and no visit.
            game.Click(Info + "UnLikeFriend/UnLikeFriend");
            game.Wait(1f);
            game.Click(Info + "VisitFriend/VisitFriend");
            Assert.Equal(ConvertDataMgr.GetTextByID("799"), game.TextOf("MessageBoxCanvas_2d/Content"));
            CloseMessage();
            game.Wait(2f);
            Assert.Null(game.Find("Canvas/UI_VisitFriend"));
            // Following again restores the friendship for the other tests.
            game.Click(Info + "LikeFriend/LikeFriend");
            game.Wait(1f);
            Assert.NotNull(game.Find(Info + "UnLikeFriend"));
            CloseFriends();
        }

        [Fact]
        public void FriendsSortNearbyFirstThenOnlineThenByFollowStateThenInteractive()
        {
            // Only the fields the sort reads are set.
            proto.Friend Make(uint id, proto.FRIEND_STATE state, bool online, bool interactive)
            {
                return new proto.Friend { id = id, state = state, online = online, interactive = interactive };
            }
            List<proto.Friend> list = new List<proto.Friend>
            {
                Make(1, proto.FRIEND_STATE.FRIEND_STATE_FOLLOW, false, true),
                Make(2, proto.FRIEND_STATE.FRIEND_STATE_FOLLOW, true, false),
                Make(3, proto.FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER, true, false),
                Make(4, proto.FRIEND_STATE.FRIEND_STATE_FOLLOW, true, true),
                Make(5, proto.FRIEND_STATE.LBS, false, false),
            };
            list.Sort(UI_Friend.FriendSortCmp);
            // Id 5 is nearby and comes first. The online ones follow: 3, who follows back, before
            // 4 and 2, with the interactive 4 ahead of 2. Id 1, offline, comes last.
            Assert.Equal(new uint[] { 5, 3, 4, 2, 1 }, list.ConvertAll(f => f.id).ToArray());
        }

        // A button of the home screen's bottom menu, unfolding the menu first.
        void Bottom(string button)
        {
            game.WaitFor("Canvas/UI_Home/BC", 5f);
            game.Wait(1.2f);
            // When the button is not shown, the bottom menu is folded and a click on its bar
            // unfolds it.
            if (game.Find("Canvas/UI_Home/BC/" + button) == null) game.Click("Canvas/UI_Home/BC");
            game.Wait(0.5f);
            game.Click("Canvas/UI_Home/BC/" + button);
        }

        // Runs the game for that much real time too: the server stand-in sends some notices after real delays.
        void WaitReal(int ms)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms) game.Wait(0.1f);
        }

        void WaitMessageGone()
        {
            // Allows the message box up to 100 × 0.1 seconds to close.
            for (int i = 0; i < 100 && game.Find("MessageBoxCanvas_2d/Content") != null; i++) game.Wait(0.1f);
        }

        [Fact]
        public void J102_TeamInviteListsTheOnlineFriendsAndInvitingTheChosenOneStartsItsCountdown()
        {
            const string map = "Canvas/UI_SelectMap/UI/bgMaskBtn/";
            const string team = "Canvas/UI_TeamDance/";
            const string invite = "Canvas/UI_TeamInvite/UI/bgMaskBtn/";
            Bottom("TrainDance");
            Assert.NotNull(game.WaitFor(map + "CenterScroll/Viewport/Content/map0", 20f));
            game.Click(map + "CenterScroll/Viewport/Content/map0");
            game.Click(map + "CreateTeamBtn/CreateTeamBtn");
            Assert.NotNull(game.WaitFor(team + "bottom/btnGroup/createTeamBtn", 10f));
            // 2.5 real seconds lets the server's mates arrive, after which the team button shows
            // text 194, the invite.
            WaitReal(2500);
            Assert.Equal(ConvertDataMgr.GetTextByID("194"), game.TextOf(team + "bottom/btnGroup/createTeamBtn/Text"));
            game.Click(team + "bottom/btnGroup/createTeamBtn");
            Assert.NotNull(game.WaitFor(invite + "CenterScroll/Grid/type2_item", 5f));
            // Only online friends are listed, in the order the server gives them.
            Assert.Equal(new[] { "Lily", "Coco", "Max" }, Column(invite + "CenterScroll/Grid", "name"));

            game.Click(invite + "friendInviteBtn/friendInviteBtn");
            // Inviting with nobody chosen brings message 2015 instead.
            Assert.Equal(ConvertDataMgr.GetTextByID("2015"), game.TextOf("MessageBoxCanvas_2d/Content"));
            Transform max = game.Get(invite + "CenterScroll/Grid").transform.GetChild(2);
            // The third row is chosen through the player's own click, which shows its select
            // background.
            game.Run("click " + game.Child(invite + "CenterScroll/Grid", t => t == max));
            Assert.True(max.Find("selectbg").gameObject.activeSelf);
            game.Click(invite + "friendInviteBtn/friendInviteBtn");
            max = game.Get(invite + "CenterScroll/Grid").transform.GetChild(2);
            Assert.True(max.Find("countDown").gameObject.activeSelf);
            // After inviting, the row's countdown shows text 1312 filled with 60.
            Assert.Equal(ConvertDataMgr.GetTextByID("1312", "60"), max.Find("countDown/Label").GetComponent<Text>().text);

            game.Click(invite + "CloseBtn/CloseBtn");
            Assert.Null(game.Find("Canvas/UI_TeamInvite"));
            // The steps below leave the team and the square as DanceTests' Dispose does, so the
            // next test starts at home.
            WaitMessageGone();
            game.Wait(3.5f);
            game.Click(team + "bottom/backBtn/backBtn");
            game.Wait(0.5f);
            CloseMessage();
            for (int i = 0; i < 3 && game.Find("Canvas/UI_Home") == null; i++)
            {
                game.Wait(3.5f);
                game.Click("Canvas/UI_CommonSocial/Top/Back");
                game.WaitFor("Canvas/UI_Home", 10f);
            }
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 10f));
        }

        [Fact]
        public void J134_DanceSquaresSocialBarShowsTheStaminaAndTheModesAndBackLeavesForHome()
        {
            Bottom("TrainDance");
            Assert.NotNull(game.WaitFor("Canvas/UI_SelectMap/UI/bgMaskBtn/CloseBtn", 20f));
            game.Click("Canvas/UI_SelectMap/UI/bgMaskBtn/CloseBtn/CloseBtn");
            const string bar = "Canvas/UI_CommonSocial/";
            // The social bar shows the player's stamina as stored in the player info.
            Assert.Equal(GameProxy.m_PlayerInfo.playervo.sp.ToString(), game.TextOf(bar + "Top/Stamina/Val"));
            Assert.Equal(ConvertDataMgr.GetTextByID("536"), game.TextOf(bar + "Center/TrainDance/Text"));
            Assert.Equal(ConvertDataMgr.GetTextByID("2098"), game.TextOf(bar + "Center/TeamDance/Text"));
            Assert.Null(game.Find(bar + "Desc"));
            game.Wait(1f);
            game.Click(bar + "Top/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home/MR", 20f));
            // Back takes the square's scene command out of the Facade as well as closing the bar.
            Assert.False(Facade.instance.HasCmd(CommonDanceSceneCommond.NAME));
            Assert.Null(game.Find("Canvas/UI_CommonSocial"));
        }

        [Fact]
        public void J071_ABossStagePlayedBeforeListsThePassFriendsWithMyScore()
        {
            game.WaitFor("Canvas/UI_Home/BC", 5f);
            game.Wait(1.2f);
            // The bottom menu is unfolded when its Battle button is not shown.
            if (game.Find("Canvas/UI_Home/BC/Battle") == null) game.Click("Canvas/UI_Home/BC");
            game.Wait(1f);
            game.Click("Canvas/UI_Home/BC/Battle");
            Assert.NotNull(game.WaitFor("Canvas/StageScene/chapter_1/UI_StagePointItem", 15f));
            game.Wait(1f);
            // The third stage point is stage 1003, a boss stage.
            Assert.Equal(1003, game.Get("Canvas/StageScene/chapter_1/UI_StagePointItem#3").GetComponent<UI_StagePointItem>().GetStageData().stageID);
            game.Run("click Canvas/StageScene/chapter_1/UI_StagePointItem#3");
            Assert.NotNull(game.WaitFor("Canvas/UI_Stageselect/UI/Bottom/jixu/jixu", 10f));
            game.Wait(1f);
            // Single fails the test unless there is exactly one pass-friend panel.
            UI_PassFriendPanel panel = game.Get("Canvas/UI_Stageselect/UI/passFriendParent").GetComponentsInChildren<UI_PassFriendPanel>().Single();
            Assert.Equal(ConvertDataMgr.GetTextByID("217"), panel.transform.Find("Text").GetComponent<Text>().text);
            Transform list = panel.transform.Find("list");
            // The list has one entry, the player's own, with its nickname and a score of 1800.
            Assert.Equal(1, list.childCount);
            Transform me = list.GetChild(0);
            Assert.Equal(GameProxy.m_PlayerInfo.playervo.nickname, me.Find("name/Text").GetComponent<Text>().text);
            Assert.Equal("1800", me.Find("score/Text").GetComponent<Text>().text);
            // Of the entry's three left-hand children, only the first is active.
            Assert.Equal(new[] { true, false, false }, new[] { 0, 1, 2 }.Select(i => me.Find("leftParent").GetChild(i).gameObject.activeSelf).ToArray());

            game.Click("Canvas/UI_Stageselect/UI/Top/close/close");
            game.Wait(1f);
            game.Click("Canvas/UI_Stage/top/BackHome/BackHome");
            // Closing the stage select leaves the stage map, whose BackHome returns home.
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
        }

        [Fact]
        public void J077_TalentHelpOpensThePopTipWithItsTextsAndCloseShutsIt()
        {
            const string talent = "Canvas/DOWN/UI_Talent/UI/";
            const string pet = "Canvas/UI_PetInfo/UI/Title/Exit/Exit";
            game.Wait(1.1f);
            game.Click("Canvas/UI_Home/ML/PetInfo/PetInfo");
            Assert.NotNull(game.WaitFor("Canvas/UI_YardCloth/MC/Info/PropertyPanel/TalentBtnParent/TalentBtn", 10f));
            game.Wait(1f);
            game.Click("Canvas/UI_YardCloth/MC/Info/PropertyPanel/TalentBtnParent/TalentBtn/TalentBtn");
            Assert.NotNull(game.WaitFor(talent + "Help", 10f));
            game.Wait(1f);
            game.Click(talent + "Help/Help");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_PopTip/UI/BG/Title", 5f));
            Assert.Equal(ConvertDataMgr.GetTextByID("118"), game.TextOf("Canvas/DOWN/UI_PopTip/UI/BG/Title"));
            Assert.Equal(ConvertDataMgr.GetTextByID("119"), game.TextOf("Canvas/DOWN/UI_PopTip/UI/BG/Content"));
            game.Click("Canvas/DOWN/UI_PopTip/UI/BG/CloseBtn/CloseBtn");
            game.Wait(1f);
            // Closing the tip removes its command from the Facade as well as its screen.
            Assert.Null(game.Find("Canvas/DOWN/UI_PopTip"));
            Assert.False(Facade.instance.HasCmd(UI_PopTipCommand.NAME));

            game.Wait(0.6f);
            // The talent and pet screens close in turn after the 0.6 seconds a close button needs.
            game.Click(talent + "CloseBtn/CloseBtn");
            game.Wait(1f);
            game.Click(pet);
            game.Wait(2f);
            Assert.Null(game.Find("Canvas/UI_PetInfo"));
        }

        [Fact]
        public void J135_FriendDuelListsTheFriendsAndChallengeSendsTheDuel()
        {
            // nothing in the game opens it yet (the friend card's duel button says "coming soon"): its own entry
            CommonDataMgr.ToFriendWar();
            const string duel = "Canvas/UI_FriendWar/UI/";
            Assert.NotNull(game.WaitFor(duel + "ScrollView/Viewport/Content/ItemPrefab", 5f));
            Assert.Equal(ConvertDataMgr.GetTextByID("15009"), game.TextOf(duel + "Title"));
            // The proxy's friend list is compared with the rows in order, and then sorted by name
            // against the server's four friends.
            List<proto.Friend> friends = ((UI_FriendWarProxy)Facade.instance.GetProxy(UI_FriendWarCommand.NAME)).friends;
            List<string> names = Column(duel + "ScrollView/Viewport/Content", "Name");
            Assert.Equal(friends.ConvertAll(f => f.nickname), names);
            Assert.Equal(new[] { "Coco", "Lily", "Max", "Tom" }, names.OrderBy(n => n));
            game.Click(duel + "ScrollView/Viewport/Content/ItemPrefab/ChallengeBtn");
            Assert.Equal(ConvertDataMgr.GetTextByID("15011"), game.TextOf("MessageBoxCanvas_2d/Content"));
            // Challenge adds a chat of type ChallengeWait as the last entry of the private chat
            // with the first listed friend.
            PChat_OneChat wait = GameProxy.pChatMgr.datas._data.Find(x => x.friendId == friends[0].id).chats.Last();
            Assert.Equal(PChat_OneChat.ChatType.ChallengeWait, wait.chatType);
            game.Click(duel + "CloseBtn");
            game.Wait(0.5f);
            Assert.Null(game.Find("Canvas/UI_FriendWar"));
            // The test waits for the challenge's message box to go, so it does not stand over the
            // next test's home screen.
            WaitMessageGone();
        }
    }
}
