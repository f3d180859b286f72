// Stand-in for the game's server and its sign-in service (not part of this project): on 127.0.0.1 it
// answers the sign-in and version check over HTTP and the game's requests over TCP, in the client's
// own frame format, from the data file beside it (see Game.cs).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using NetBuffer.Net.Protocol;

namespace GameServer
{
    public class Server
    {
        TcpListener http, tcp;
        readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly Game game = new Game();

        public int HttpPort { get; private set; }
        public int TcpPort { get; private set; }

        /// <summary>
        /// Listens on 127.0.0.1; a port of 0 picks a free one (HttpPort and TcpPort give it).
        /// </summary>
        public void Start(int httpPort, int tcpPort)
        {
            http = Listen(httpPort, ServeHttp);
            tcp = Listen(tcpPort, ServeGame);
            HttpPort = ((IPEndPoint)http.LocalEndpoint).Port;
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
        }

        /// <summary>For a test's own call only: see Game.GiveVipCard.</summary>
        public void GiveVipCard(string account, proto.VIP_CARD_TYPE type, long seconds)
        {
            game.GiveVipCard(account, type, seconds);
        }

        public void Stop()
        {
            http.Stop();
            tcp.Stop();
            lock (clients) foreach (TcpClient c in clients) c.Close();
        }

        TcpListener Listen(int port, Action<TcpClient> serve)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread accept = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        lock (clients) clients.Add(client);
                        Thread t = new Thread(() =>
                        {
                            try { serve(client); }
                            catch (Exception e)
                            {
                                if (!(e is IOException || e is SocketException || e is ObjectDisposedException)) Console.Error.WriteLine("game server stand-in: " + e);
                            }
                            lock (clients) clients.Remove(client);
                            client.Close();
                        });
                        t.IsBackground = true;
                        t.Start();
                    }
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
            });
            accept.IsBackground = true;
            accept.Start();
            return listener;
        }

        // GET /login?ch=&uid=ACCOUNT&ticket=PASSWORD&... -> the token and this server's game socket;
        // GET /v?ch=&v= -> no bundle update.
        void ServeHttp(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string target = request.Length > 1 ? request[1] : "/";
            int q = target.IndexOf('?');
            string path = q < 0 ? target : target.Substring(0, q);
            Dictionary<string, string> query = new Dictionary<string, string>();
            if (q >= 0)
                foreach (string pair in target.Substring(q + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) query[pair.Substring(0, eq)] = WebUtility.UrlDecode(pair.Substring(eq + 1));
                }

            JsonObject body;
            string status = "200 OK";
            if (path == "/login")
            {
                string account, password;
                query.TryGetValue("uid", out account);
                query.TryGetValue("ticket", out password);
                if (string.IsNullOrEmpty(account))
                    body = new JsonObject { ["ret"] = 1, ["msg"] = "no account", ["token"] = "", ["uid"] = "", ["addr"] = "" };
                else
                {
                    string token = Guid.NewGuid().ToString("N");
                    tokens[token] = account;
                    body = new JsonObject { ["ret"] = 0, ["msg"] = "Signed in", ["token"] = token, ["uid"] = Game.Uid(account).ToString(), ["addr"] = "127.0.0.1:" + TcpPort };
                }
            }
            else if (path == "/v")
                body = new JsonObject { ["update"] = false, ["force"] = false, ["patch_url"] = "", ["update_url"] = "" };
            else
            {
                status = "404 Not Found";
                body = new JsonObject();
            }
            byte[] content = Encoding.UTF8.GetBytes(body.ToJsonString());
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                + content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(content, 0, content.Length);
        }

        // One player a connection: LOGIN_REQ's token names the account whose data answers the rest.
        void ServeGame(TcpClient client)
        {
            client.NoDelay = true;
            NetworkStream stream = client.GetStream();
            string account = "";
            ushort cmd, errCode;
            byte[] payload;
            while (NetFrame.Read(stream, out cmd, out errCode, out payload))
            {
                if (cmd == (ushort)proto.CMD_PLAYER.LOGIN_REQ)
                {
                    string token = Game.Decode<proto.LOGIN_REQ>(payload).token;
                    if (!tokens.TryGetValue(token ?? "", out account)) account = token ?? "";
                }
                game.Handle(account, cmd, payload, frame => { lock (stream) stream.Write(frame, 0, frame.Length); });
            }
        }

        /// <summary>
        /// GameServer [HTTP_PORT [TCP_PORT]] (8085 and 9095 when left out): runs until the process is killed.
        /// </summary>
        public static void Main(string[] args)
        {
            Server server = new Server();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 8085, args.Length > 1 ? int.Parse(args[1]) : 9095);
            Console.WriteLine("game server stand-in: http://127.0.0.1:" + server.HttpPort + "/  game socket 127.0.0.1:" + server.TcpPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
