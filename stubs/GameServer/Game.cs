// Stand-in for the game's server (not part of this project): each request gets its response, filled
// from data.json and the client's config tables; what a request sets is kept in the player's copy of
// that data and sent back when asked, and the notices the client waits for after a request are sent.
// Game rules only where the client shows or checks them: the prices and rewards of its tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using NetBuffer.Net.Protocol;
using ProtoBuf;
using proto;

namespace GameServer
{
    /// <summary>
    /// data.json: the key of a message is its proto type's name, its value the message's fields.
    /// Keys starting with @ are shared records; a value "@NAME" stands for the record NAME, "@NAME#ID" for
    /// the entry of the list NAME whose id is ID, "@now+SECONDS" for a time from the account's first
    /// request (seconds).
    /// </summary>
    partial class Game
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        static readonly Dictionary<int, string[]> cmdNames = Enum.GetNames(typeof(CMD_PLAYER))
            .GroupBy(n => (int)Enum.Parse<CMD_PLAYER>(n)).ToDictionary(g => g.Key, g => g.ToArray());
        static readonly Dictionary<string, Type> protoTypes = typeof(CMD_PLAYER).Assembly.GetTypes()
            .Where(t => t.Namespace == "proto" && !t.IsNested && t.IsClass).ToDictionary(t => t.Name);
        static readonly string data = Text("data.json");
        // The client's config tables (src/Data/Resources/JsonDatas), read by name: prices, rewards, levels.
        static readonly Dictionary<string, JsonArray> tables = new Dictionary<string, JsonArray>();
        // Responses whose type is named after their request's type, not the command.
        static readonly Dictionary<int, string> irregular = new Dictionary<int, string>
        {
            [(int)CMD_PLAYER.TRAIN_QUERY_RSP] = "TrainQueryRsp",
            [(int)CMD_PLAYER.TRAIN_DONE_RSP] = "TrainDoneRsp",
            [(int)CMD_PLAYER.MOTION_QUERY_RSP] = "QueryMotionListRsp",
            [(int)CMD_PLAYER.MOTION_UPGRADE_RSP] = "UpgradeMotionRsp",
        };

        readonly Dictionary<string, JsonObject> accounts = new Dictionary<string, JsonObject>();

        static JsonArray Table(string name)
        {
            lock (tables)
            {
                JsonArray t;
                if (!tables.TryGetValue(name, out t)) tables[name] = t = (JsonArray)JsonNode.Parse(Text(name + ".json"));
                return t;
            }
        }

        static string Text(string resource)
        {
            using (StreamReader r = new StreamReader(typeof(Game).Assembly.GetManifestResourceStream(resource))) return r.ReadToEnd();
        }

        public static T Decode<T>(byte[] payload)
        {
            return Serializer.Deserialize<T>(new MemoryStream(payload));
        }

        /// <summary>
        /// The player id of an account: a stable hash.
        /// </summary>
        public static uint Uid(string account)
        {
            uint h = 2166136261;
            foreach (char c in account) h = (h ^ c) * 16777619;
            return 100000 + h % 900000;
        }

        /// <summary>
        /// The account's copy of the data (made on its first request). An account named new... starts
        /// as a new player: no nickname, no pet; one named sick... has a sick pet for an hour; one named
        /// plot... has not passed stage 1003 yet (the stage with an opening and a closing dialog).
        /// </summary>
        JsonObject Account(string account)
        {
            lock (accounts)
            {
                JsonObject s;
                if (accounts.TryGetValue(account, out s)) return s;
                s = (JsonObject)Times(JsonNode.Parse(data));
                s["@player"]["id"] = Uid(account);
                if (account.StartsWith("new", StringComparison.Ordinal))
                {
                    s["@player"]["nickname"] = "";
                    s["@player"].AsObject().Remove("pet");
                    s["@pets"] = new JsonArray();
                }
                if (account.StartsWith("sick", StringComparison.Ordinal)) s["@sick_time"] = Now() + 3600;
                if (account.StartsWith("plot", StringComparison.Ordinal)) List(s, "@stages").Remove(Entry(s, "@stages", 1003));
                accounts[account] = s;
                return s;
            }
        }

        // node with its "@now..." values made times (a replacement node, or node itself).
        static JsonNode Times(JsonNode node)
        {
            string text;
            if (node is JsonObject o)
                foreach (KeyValuePair<string, JsonNode> kv in o.ToList())
                {
                    JsonNode t = Times(kv.Value);
                    if (t != kv.Value) o[kv.Key] = t;
                }
            else if (node is JsonArray a)
                for (int i = 0; i < a.Count; i++)
                {
                    JsonNode t = Times(a[i]);
                    if (t != a[i]) a[i] = t;
                }
            else if (node != null && node.AsValue().TryGetValue(out text) && text.StartsWith("@now"))
                return Now() + (text.Length > 4 ? long.Parse(text.Substring(4)) : 0);
            return node;
        }

        /// <summary>
        /// A test's own call: gives the account a VIP card for that many seconds (nothing else gives one:
        /// the VIP and recharge buttons send GM commands, which the stand-in ignores). The client learns
        /// it with the player's changes in the next answer.
        /// </summary>
        public void GiveVipCard(string account, VIP_CARD_TYPE type, long seconds)
        {
            JsonObject s = Account(account);
            lock (s)
            {
                JsonArray cards = List((JsonObject)s["@player"], "vip_card_list");
                cards.Remove(cards.FirstOrDefault(c => Value<VIP_CARD_TYPE>(c["type"]) == (int)type));
                cards.Add(new JsonObject { ["type"] = (int)type, ["expire_time"] = Now() + seconds });
                List(s, "@given").Add("vip_card_list");
            }
        }

        /// <summary>
        /// Answers one request through send: its response (id + 1), then the notices it brings, the
        /// delayed ones built when they are due.
        /// </summary>
        public void Handle(string account, ushort cmd, byte[] payload, Action<byte[]> send)
        {
            JsonObject s = Account(account);
            List<Notice> notices = new List<Notice>();
            string[] names;
            lock (s)
            {
                JsonObject rsp = new JsonObject();
                RET_PLAYER err = RET_PLAYER.ERR_OK;
                JsonObject before = (JsonObject)Resolve(s, "@player");
                try { Apply(s, (CMD_PLAYER)cmd, payload, rsp, notices); }
                catch (Refusal r) { err = r.code; }
                catch (Exception e) { Console.Error.WriteLine("game server stand-in: " + (CMD_PLAYER)cmd + ": " + e.Message); }
                // diff_player: the player's fields that the request changed, and those a test's call or an arena win changed since the last answer
                JsonObject diff = new JsonObject();
                foreach (KeyValuePair<string, JsonNode> kv in (JsonObject)Resolve(s, "@player"))
                    if (!JsonNode.DeepEquals(kv.Value, before[kv.Key]) || List(s, "@given").Any(g => (string)g == kv.Key)) diff[kv.Key] = kv.Value?.DeepClone();
                if (rsp["diff_player"] == null) rsp["diff_player"] = diff;
                if (cmdNames.TryGetValue(cmd + 1, out names) && names.Any(n => n.EndsWith("_RSP"))) send(Frame(s, cmd + 1, rsp, err));
            }
            foreach (Notice n in notices)
            {
                Notice notice = n;
                Action due = () =>
                {
                    byte[] frame;
                    lock (s) frame = Frame(s, (int)Enum.Parse<CMD_PLAYER>(notice.name), notice.set, RET_PLAYER.ERR_OK);
                    send(frame);
                };
                if (notice.delay == 0) due();
                else Task.Delay(notice.delay).ContinueWith(t => { try { due(); } catch (Exception) { } });
            }
        }

        // The message of id: its data.json entry with the fields set here over it; a refused request's has none.
        byte[] Frame(JsonObject s, int id, JsonObject set, RET_PLAYER err)
        {
            if (err != RET_PLAYER.ERR_OK) return NetFrame.Pack((ushort)id, (ushort)err, new byte[0]);
            string[] names;
            string name;
            Type type = null;
            if (!irregular.TryGetValue(id, out name) && cmdNames.TryGetValue(id, out names)) name = names.FirstOrDefault(protoTypes.ContainsKey);
            if (name != null) protoTypes.TryGetValue(name, out type);
            MemoryStream ms = new MemoryStream();
            if (type != null)
                try
                {
                    JsonObject msg = (Resolve(s, s[type.Name]) as JsonObject) ?? new JsonObject();
                    foreach (KeyValuePair<string, JsonNode> kv in set.ToList())
                        if (type.GetField(kv.Key) != null) msg[kv.Key] = Resolve(s, kv.Value);
                    // what a test's call or an arena win gave is told once, by the first answer that carries the player's changes
                    if (type.GetField("diff_player") != null) s.Remove("@given");
                    Serializer.NonGeneric.Serialize(ms, msg.Deserialize(type, options));
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("game server stand-in: " + type.Name + ": " + e.Message);
                    ms.SetLength(0);
                }
            return NetFrame.Pack((ushort)id, 0, ms.ToArray());
        }

        // A copy of node with its @ references filled in.
        static JsonNode Resolve(JsonObject s, JsonNode node)
        {
            if (node is JsonObject o)
            {
                JsonObject copy = new JsonObject();
                foreach (KeyValuePair<string, JsonNode> kv in o) copy[kv.Key] = Resolve(s, kv.Value);
                return copy;
            }
            if (node is JsonArray a) return new JsonArray(a.Select(e => Resolve(s, e)).ToArray());
            string text;
            if (node == null || !node.AsValue().TryGetValue(out text) || !text.StartsWith("@")) return node?.DeepClone();
            string[] parts = text.Split('#');
            JsonNode target = s[parts[0]];
            if (parts.Length > 1) target = Find(target as JsonArray, long.Parse(parts[1]));
            return Resolve(s, target);
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // The entry of list whose "id" (or key) is id.
        static JsonObject Find(JsonArray list, long id, string key = "id")
        {
            return list?.OfType<JsonObject>().FirstOrDefault(e => e[key] != null && Num(e[key]) == id);
        }
    }
}
