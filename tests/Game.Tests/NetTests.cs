/*
 * Tests NetConnection against a TcpListener on the loopback address, whose accepted client is the
 * other end of the connection. One test reads back the frame that a request produces, using
 * NetFrame.Read. The other writes response frames built with NetFrame.Pack and checks the game's
 * state and screens once the connection updates. Payloads in both directions are protobuf messages
 * handled by ProtoBuf's Serializer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using melbeVo;
using melbeVo.Net;
using NetBuffer.Net.Protocol;
using ProtoBuf;
using Xunit;

namespace Game.Tests
{
    /// <summary>The connection's frames both ways, and the handlers the game registers for them.</summary>
    [Collection("Game")]
    public class NetTests
    {
        readonly GameRun game;

        public NetTests(GameRun game)
        {
            this.game = game;
        }

        /// <summary>A connection to a loopback peer of the test's own; the frames it receives run through the game's handler table.</summary>
        static NetConnection Connect(TcpListener listener, out TcpClient peer)
        {
            // The listener was started on port 0, so the operating system picked a free port;
            // LocalEndpoint reports the port actually bound.
            NetworkConfig config = new NetworkConfig { ip = "127.0.0.1", port = ((IPEndPoint)listener.LocalEndpoint).Port };
            NetConnection connection = new NetConnection(config);
            // AcceptTcpClient blocks until a client connects, so this returns only once the
            // NetConnection constructor has opened its connection to the listener.
            peer = listener.AcceptTcpClient();
            return connection;
        }

        /// <summary>
        /// Serializes the message with protobuf, packs it with its command and error code, and
        /// writes the frame straight to the peer's socket, so the connection reads it as incoming
        /// data.
        /// </summary>
        static void Push<T>(TcpClient peer, proto.CMD_PLAYER cmd, ushort err, T message)
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, message);
            byte[] frame = NetFrame.Pack((ushort)cmd, err, ms.ToArray());
            peer.GetStream().Write(frame, 0, frame.Length);
        }

        [Fact]
        public void RequestSentThroughTheConnectionArrivesAsOneFrameWithItsCommandAndPayload()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient peer;
            NetConnection connection = Connect(listener, out peer);
            connection.Send((ushort)proto.CMD_PLAYER.SHOP_BUY_REQ, new proto.SHOP_BUY_REQ { id = 90002 }, false);

            ushort cmd, err;
            byte[] payload;
            // Read must yield exactly one frame whose command, and whose deserialized id, match
            // what Send was given.
            Assert.True(NetFrame.Read(peer.GetStream(), out cmd, out err, out payload));
            Assert.Equal((ushort)proto.CMD_PLAYER.SHOP_BUY_REQ, cmd);
            Assert.Equal(90002u, Serializer.Deserialize<proto.SHOP_BUY_REQ>(new MemoryStream(payload)).id);
            connection.Close2();
            peer.Close();
            listener.Stop();
        }

        [Fact]
        public void ResponseFramesRunTheirHandlersAndAnErrorCodeReachesItsMessage()
        {
            game.Start();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient peer;
            NetConnection connection = Connect(listener, out peer);
            long serverTime = 1700000000;
            Push(peer, proto.CMD_PLAYER.HEARTBEAT_RSP, 0, new proto.HEARTBEAT_RSP { time = serverTime });
            Push(peer, proto.CMD_PLAYER.SHOP_BUY_RSP, (ushort)proto.RET_PLAYER.ERR_GOLD_LESS, new proto.SHOP_BUY_RSP());
            proto.SNS_CHAT_NOTICE chat = new proto.SNS_CHAT_NOTICE();
            chat.list.Add(new proto.ChatData { type = proto.CHAT_TYPE.P2P, time = serverTime, text = "hello", player_id = 777, player_name = "Bo" });
            Push(peer, proto.CMD_PLAYER.SNS_CHAT_NOTICE, 0, chat);
            // The pause gives all three frames time to reach the connection's socket; ToUpdate is
            // called once, and every assertion below expects all three handlers to have run by its
            // end.
            System.Threading.Thread.Sleep(300);
            connection.ToUpdate();
            // The heartbeat's time sets GameProxy.ServerTimestamp; the range allows up to 5
            // seconds past the pushed value.
            Assert.InRange(GameProxy.ServerTimestamp, serverTime, serverTime + 5);
            // The SHOP_BUY_RSP carried ERR_GOLD_LESS as its error code, and the message box must
            // show the text with id 125.
            Assert.Equal(ConvertDataMgr.GetTextByID("125"), game.TextOf("MessageBoxCanvas_2d/Content"));
            // The chat notice's player_id 777 must reappear as the friendId of an entry in the
            // chat manager's data.
            Assert.Contains(GameProxy.pChatMgr.datas._data, f => f.friendId == 777);
            connection.Close2();
            // After Close2 the game is expected to reach its home screen within 10 s; the further
            // 5 s pass before the socket and listener are closed.
            game.WaitFor("Canvas/UI_Home", 10f);
            game.Wait(5f);
            peer.Close();
            listener.Stop();
        }
    }
}
