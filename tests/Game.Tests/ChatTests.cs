/*
 * Drives the running game through its screens to check the chats: the walk's chat room and its
 * channel list, the private chat with a friend, the list of private chats, and the mail's message
 * board with its voice button. Every step goes through the shared GameRun. Steps find objects by
 * hierarchy path, click, type, wait in game time, then assert on shown texts and on proxy state.
 * Send, Home, Last, OpenMail and CloseMail wrap the steps the tests repeat. Each test closes the
 * screens it opened and checks they are gone.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The chats: the walk's chat room, the private chat with a friend, the mail's message board and its voice button (J029, J080, J066, J112).</summary>
    [Collection("Game")]
    public class ChatTests
    {
        /// <summary>
        /// Path prefixes for the chat room and the mail's message board; each ends in a slash so
        /// child names such as "Down/" can be appended directly.
        /// </summary>
        const string Room = "Canvas/UI_ChatRoom/";
        const string Board = "Canvas/UI_Email/UI/message/";
        readonly GameRun game;

        public ChatTests(GameRun game)
        {
            this.game = game;
            // xUnit builds a new instance for each test, so Start runs before every test on the
            // one shared run.
            game.Start();
        }

        // Types a line into a chat's input and presses its send button.
        void Send(string down, string text)
        {
            // down is the prefix of a chat's bottom bar, so Send(Room + "Down/", ...) types into
            // "Canvas/UI_ChatRoom/Down/InputField" and clicks
            // "Canvas/UI_ChatRoom/Down/SendButton".
            game.Type(down + "InputField", text);
            game.Click(down + "SendButton");
            // The one-second wait lets the sent line reach the list before callers read it with
            // Last.
            game.Wait(1f);
        }

        // A button of the home screen's right-hand menu, unfolding the menu first when it has folded itself.
        void Home(string button)
        {
            // A button sits under a child of its own name, so Home("Mail") targets
            // "Canvas/UI_Home/MR/MRList/Mail/Mail".
            string path = "Canvas/UI_Home/MR/MRList/" + button + "/" + button;
            game.WaitFor("Canvas/UI_Home/MR", 5f);
            game.Wait(1.1f);
            // Clicks the menu at most four times, each followed by up to a second's wait for the
            // button, and stops as soon as the button is found.
            for (int i = 0; i < 4 && game.Find(path) == null; i++)
            {
                game.Click("Canvas/UI_Home/MR");
                game.WaitFor(path, 1f);
            }
            game.Click(path);
            game.Wait(1f);
        }

        // The newest line of a chat's list.
        Transform Last(string content)
        {
            Transform list = game.Get(content).transform;
            // Lines are appended as children, so right after a send the newest one is the last
            // child.
            return list.GetChild(list.childCount - 1);
        }

        void OpenMail()
        {
            Home("Mail");
            // A left-hand item in the board's list shows its messages have loaded.
            Assert.NotNull(game.WaitFor(Board + "ScrollView/Viewport/Content/ItemLeft(Clone)", 5f));
        }

        void CloseMail()
        {
            game.Click("Canvas/UI_Email/UI/bg/Return/Return");
            // a simple message goes away by itself after a while
            for (int i = 0; i < 100 && game.Find("MessageBoxCanvas_2d/Content") != null; i++) game.Wait(0.1f);
            // After Return and any message box has gone, the mail canvas must be destroyed and the
            // home screen showing.
            Assert.Null(game.Find("Canvas/UI_Email"));
            Assert.True(game.AtHome());
        }

        [Fact]
        public void J029_WalkChatRoomListsTheWorldChannelAndSendingAddsMyLine()
        {
            game.WaitFor("Canvas/UI_Home/BC", 5f);
            game.Wait(1.2f);
            // The walk button is only looked for after the BC bar appears; when it is missing, a
            // click on BC unfolds the bar.
            if (game.Find("Canvas/UI_Home/BC/WalkPet") == null) game.Click("Canvas/UI_Home/BC");
            game.Wait(0.5f);
            game.Click("Canvas/UI_Home/BC/WalkPet");
            // Allows up to 20 s for the world channel's first line from another player to appear.
            Assert.NotNull(game.WaitFor(Room + "Scroll View/Viewport/Content/ItemLeft(Clone)/Text", 20f));
            Assert.Equal("Lily", game.TextOf(Room + "Scroll View/Viewport/Content/ItemLeft(Clone)/Name"));
            Assert.Equal("Anyone for a dance?", game.TextOf(Room + "Scroll View/Viewport/Content/ItemLeft(Clone)/Text"));
            Send(Room + "Down/", "Hello from the park");
            Transform mine = Last(Room + "Scroll View/Viewport/Content");
            // My own lines use the right-hand prefab and carry the player's own nickname, unlike
            // the left-hand lines of others.
            Assert.Equal("ItemRight(Clone)", mine.name);
            Assert.Equal("Hello from the park", mine.Find("Text").GetComponent<Text>().text);
            Assert.Equal(GameProxy.m_PlayerInfo.playervo.nickname, mine.Find("Name").GetComponent<Text>().text);

            // the channel list (it stays shut during a walk: a walk left on by an earlier visit is quit first):
            // the server's rooms, by name and crowd; picking one enters it
            const string rooms = Room + "UI_Chat_ChannelList/channelView/Viewport/Content";
            if (WalkPetProxy.WalkPetRuning)
            {
                game.Click("Canvas/UI_WalkPet/Image/CloseBtn/CloseBtn");
                game.Wait(1f);
            }
            Assert.False(WalkPetProxy.WalkPetRuning);
            game.Click(Room + "changeChannelBtn");
            // Names and states are gathered in the channel list's child order, so the asserts
            // below also check the order of the rooms.
            List<string> names = new List<string>(), states = new List<string>();
            foreach (Transform item in game.Get(rooms).transform)
            {
                names.Add(item.Find("Name").GetComponent<Text>().text);
                states.Add(item.Find("State").GetComponent<Text>().text);
            }
            string park = ConvertDataMgr.GetTextByID("168");
            // Room names are this text with the room number appended by string concatenation: park
            // + 1, park + 2, park + 3.
            Assert.Equal(new[] { park + 1, park + 2, park + 3 }, names);
            // The first room shows the state text of id 165 and the other two that of id 164.
            Assert.Equal(new[] { ConvertDataMgr.GetTextByID("165"), ConvertDataMgr.GetTextByID("164"), ConvertDataMgr.GetTextByID("164") }, states);
            // Child returns the path of the list item whose name is park + 2; the click enters
            // that room and the list closes.
            game.Run("click " + game.Child(rooms, item => item.Find("Name").GetComponent<Text>().text == park + 2), "wait 1");
            Assert.Null(game.Find(Room + "UI_Chat_ChannelList"));
            // Entering the second room sets the proxy's current room id to 2.
            Assert.Equal(2u, UI_ChatProxy.proxy.myroomData.id);
            // The social top bar's Back leaves the chat room; up to 20 s is allowed for the home
            // screen to return.
            game.Click("Canvas/UI_CommonSocial/Top/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            Assert.Null(game.Find("Canvas/UI_ChatRoom"));
        }

        [Fact]
        public void J080_PrivateChatShowsTheFriendsMessagesAndSendingAddsMine()
        {
            const string info = "Canvas/DOWN/UI_FriendInfo/UI/Main/";
            const string chat = "Canvas/DOWN/UI_PrivateChatDetail/UI/message/";
            Home("Friend");
            game.Wait(1f);
            // Opens the first row of the friend list, then the chat button of that friend's info
            // panel.
            game.Click("Canvas/UI_Friend/UI/Friend/ScrollView/Viewport/Content/ItemPrefab");
            Assert.NotNull(game.WaitFor(info + "Chat", 5f));
            game.Click(info + "Chat/Chat");
            // the server stand-in sends the friends' messages a little (real) time after the sign-in
            Assert.NotNull(game.WaitFor(chat + "ScrollView/Viewport/Content/ItemLeft(Clone)", 90f));
            game.Wait(0.5f);
            Assert.Equal("Hi Momo, shall we dance later?", game.TextOf(chat + "ScrollView/Viewport/Content/ItemLeft(Clone)"));
            Send(chat + "Down/", "See you at eight");
            Transform mine = Last(chat + "ScrollView/Viewport/Content");
            Assert.Equal("ItemRight(Clone)", mine.name);
            // In the private chat the item itself carries the Text, where the room and the board
            // put it on a Text child.
            Assert.Equal("See you at eight", mine.GetComponent<Text>().text);

            // Closes the detail, then the friend info, then the friend list, checking that the
            // detail and the list are gone.
            game.Click("Canvas/DOWN/UI_PrivateChatDetail/UI/CloseBtn/CloseBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/DOWN/UI_PrivateChatDetail"));
            game.Click(info + "CloseBtn/CloseBtn");
            game.Click("Canvas/UI_Friend/UI/Title/TL/Exit/Exit");
            game.Wait(2f);
            Assert.Null(game.Find("Canvas/UI_Friend"));
        }

        [Fact]
        public void J080_ThePrivateChatListOpensTheChatOfTheRowTapped()
        {
            // the friends' messages of the sign-in, then one more from Lily, older than Tom's: reading the top row re-sorts the list
            for (int i = 0; i < 900 && GameProxy.pChatMgr.datas._data.Count < 2; i++) game.Wait(0.1f);
            System.IO.MemoryStream notice = new System.IO.MemoryStream();
            // Builds a chat notice with one P2P line timestamped 3600 s before server time,
            // serializes it with protobuf and feeds the bytes to the notice handler as if the
            // server had sent them.
            ProtoBuf.Serializer.Serialize(notice, new proto.SNS_CHAT_NOTICE { list = { new proto.ChatData { type = proto.CHAT_TYPE.P2P,
                time = GameProxy.ServerTimestamp - 3600, text = "Are you there?", player_id = 20001, player_name = "Lily", player_headurl = "5" } } });
            new melbeVo.Net.S2C_CHAT_NOTICE_rspn().execute((int)proto.CMD_PLAYER.SNS_CHAT_NOTICE, 0, notice.ToArray());

            const string list = "Canvas/UI_PrivateChat/UI/ScrollView/Viewport/Content/";
            Home("PrivateChat");
            // Row "1" existing means the list shows at least two chats.
            Assert.NotNull(game.WaitFor(list + "1", 5f));
            string top = game.TextOf(list + "0/Name");
            game.Click(list + "0");
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_PrivateChatDetail/UI/playerName", 5f));
            // The detail's header must name the player of the row tapped, whichever chat the
            // re-sort put on top.
            Assert.Equal(top, game.TextOf("Canvas/DOWN/UI_PrivateChatDetail/UI/playerName"));
            game.Click("Canvas/DOWN/UI_PrivateChatDetail/UI/CloseBtn/CloseBtn");
            game.Wait(1f);
            game.Close("Canvas/UI_PrivateChat/UI/CloseBtn", "Canvas/UI_PrivateChat");
        }

        [Fact]
        public void J066_MessageBoardSendLeavesMyMessageThroughTheServer()
        {
            OpenMail();
            Send(Board + "Down/", "Thanks for visiting");
            Transform mine = Last(Board + "ScrollView/Viewport/Content");
            Assert.Equal("ItemRight(Clone)", mine.name);
            Assert.Equal("Thanks for visiting", mine.Find("Text").GetComponent<Text>().text);
            Assert.Equal(GameProxy.m_PlayerInfo.playervo.nickname, mine.Find("Head/Head/Name").GetComponent<Text>().text);
            // A second send straight after the first is refused: a message box with text 171
            // appears instead of a new line.
            Send(Board + "Down/", "again");
            Assert.Equal(ConvertDataMgr.GetTextByID("171"), game.TextOf("MessageBoxCanvas_2d/Content"));
            CloseMail();
        }

        [Fact]
        public void J112_VoiceButtonHeldCountsDownItsTwentySecondsAndOneReleasedAtOnceIsTooShort()
        {
            OpenMail();
            // Held: the recording icon counts down from 20 s and goes at its end, the button still held.
            game.Run("press " + Board + "Down/VoiceButton 25", "wait 2");
            Assert.Equal(string.Format(ConvertDataMgr.GetTextByID("902"), 18), game.TextOf("HighestCanvas/UI_Voice/Text"));
            // At 21 s the icon is gone while the button is still held, and once it is released at
            // 25 s no message box appears.
            game.Run("wait 19");
            Assert.Null(game.Find("HighestCanvas/UI_Voice"));
            game.Run("wait 5");
            Assert.Null(game.Find("MessageBoxCanvas_2d/Content"));
            // A click presses and releases at once, which shows the too-short message, text 1250.
            game.Click(Board + "Down/VoiceButton");
            Assert.Equal(ConvertDataMgr.GetTextByID("1250"), game.TextOf("MessageBoxCanvas_2d/Content"));
            CloseMail();
        }
    }
}
