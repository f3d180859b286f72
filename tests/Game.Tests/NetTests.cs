using System.IO;
using System.Net;
using System.Net.Sockets;
using melbeVo.Net;
using NetBuffer.Net.Protocol;
using ProtoBuf;
using Xunit;

namespace Game.Tests
{
    public class NetTests
    {
        [Fact]
        public void RequestSentThroughTheConnectionArrivesAsOneFrameWithItsCommandAndPayload()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            NetworkConfig config = new NetworkConfig { ip = "127.0.0.1", port = ((IPEndPoint)listener.LocalEndpoint).Port };
            NetConnection connection = new NetConnection(config);
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                connection.Send((ushort)proto.CMD_PLAYER.SHOP_BUY_REQ, new proto.SHOP_BUY_REQ { id = 90002 }, false);

                ushort cmd, err;
                byte[] payload;
                Assert.True(NetFrame.Read(peer.GetStream(), out cmd, out err, out payload));
                Assert.Equal((ushort)proto.CMD_PLAYER.SHOP_BUY_REQ, cmd);
                Assert.Equal(90002u, Serializer.Deserialize<proto.SHOP_BUY_REQ>(new MemoryStream(payload)).id);
            }
            connection.Close2();
            listener.Stop();
        }
    }
}
