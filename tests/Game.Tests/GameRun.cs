using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The game as the start (stubs/UnityPlayer) joins it: the first scene's GameApp, the frames, and
    /// the server stand-in on loopback. One run serves every test of the collection: it is started
    /// on first use, once, and signed in as the account "alice".
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        GameServer.Server server;
        DirectoryInfo data;

        /// <summary>The server stand-in, for a test's own call that gives the account what only a payment would (a VIP card).</summary>
        public GameServer.Server Server { get { return server; } }

        /// <summary>What the login screen showed for a sign-in with an empty account, before the real one.</summary>
        public string EmptyAccountMessage { get; private set; }

        /// <summary>The home screen as the sign-in left it: whether it came, the currency bar's name and gold.</summary>
        public bool HomeReached { get; private set; }
        public string HomeName { get; private set; }
        public string HomeGold { get; private set; }

        /// <summary>
        /// Starts the game and signs in, once; on later calls, when an earlier test left the game
        /// away from a bare home screen, goes back to the start screen the way the game itself does
        /// (GameApp.ApplicationQuit) and signs in again.
        /// </summary>
        public void Start()
        {
            if (server != null)
            {
                if (AtHome()) return;
                WaitForSceneLoads();
                GameApp.ApplicationQuit();
                SignIn("alice");
                return;
            }
            data = Directory.CreateTempSubdirectory("gametests-");
            string src = Resources.Root;
            Directory.SetCurrentDirectory(data.FullName);
            server = new GameServer.Server();
            server.Start(0, 0);
            SceneManager.sceneLoaded += UnityPlayer.Scenes.Loaded;
            UnityPlayer.Scenes.LoadFirst("http://127.0.0.1:" + server.HttpPort);
            Wait(3f);

            Click("PresetCanvas/UI_Panel_Account/canClick");
            Type("PresetCanvas/UI_Panel_Account/username", "");
            Type("PresetCanvas/UI_Panel_Account/password", "secret");
            Click("PresetCanvas/UI_Panel_Account/Button_Enter/Button_Enter");
            EmptyAccountMessage = TextOf("MessageBoxCanvas_2d/Content");
            Click("MessageBoxCanvas_2d/OkBtn");

            Type("PresetCanvas/UI_Panel_Account/username", "alice");
            Click("PresetCanvas/UI_Panel_Account/Button_Enter/Button_Enter");
            HomeReached = WaitFor("Canvas/UI_Home", 20f) != null;
            WaitFor("Canvas/MID/UI_Currency/PlayerIcon/Name", 5f);
            HomeName = TextOf("Canvas/MID/UI_Currency/PlayerIcon/Name");
            HomeGold = TextOf("Canvas/MID/UI_Currency/gold/Text");
        }

        /// <summary>
        /// Waits out the four seconds after a scene load that hold the next load back: going back to the start
        /// screen (a quit, a switch of account) stops all timers, the one that lets it go too.
        /// </summary>
        public void WaitForSceneLoads()
        {
            for (int i = 0; i < 50 && !melbeVo.BundleKit.canloadNextScene; i++) Wait(0.1f);
        }

        /// <summary>
        /// From the start screen, signs in to the account as a user does (the server stand-in keeps each account's own
        /// data) and waits for what comes: its home screen, or for a new account the set-name screen.
        /// </summary>
        public void SignIn(string account, string comes = "Canvas/UI_Home")
        {
            WaitFor("PresetCanvas/UI_Panel_Account/canClick", 20f);
            if (Find("PresetCanvas/UI_Panel_Account/username") == null)
            {
                Click("PresetCanvas/UI_Panel_Account/canClick");
            }
            Type("PresetCanvas/UI_Panel_Account/username", account);
            Type("PresetCanvas/UI_Panel_Account/password", "secret");
            Click("PresetCanvas/UI_Panel_Account/Button_Enter/Button_Enter");
            WaitFor(comes, 20f);
            Wait(1f);
        }

        /// <summary>From home, the settings' switch-account button (from the player info), then a sign-in to account.</summary>
        public void SwitchAccount(string account, string comes = "Canvas/UI_Home")
        {
            Click("Canvas/MID/UI_Currency/PlayerIcon/Headbg");
            Assert.NotNull(WaitFor("Canvas/UP/UI_PlayerInfo/UI/Main/Setting", 3f));
            Click("Canvas/UP/UI_PlayerInfo/UI/Main/Setting");
            Assert.NotNull(WaitFor("Canvas/UP/UI_Setting/UI/LogoutBtn", 3f));
            WaitForSceneLoads();
            Click("Canvas/UP/UI_Setting/UI/LogoutBtn/LogoutBtn");
            SignIn(account, comes);
        }

        /// <summary>The home scene with its screen up and no window open over it.</summary>
        /// <summary>From home, the farm by the left menu's Farm button.</summary>
        public void OpenFarm()
        {
            Wait(2f);
            if (Find("Canvas/UI_Home/ML/MLCtr/MLList/Farm/Farm") == null) Click("Canvas/UI_Home/ML");
            Wait(1f);
            Click("Canvas/UI_Home/ML/MLCtr/MLList/Farm/Farm");
            Assert.NotNull(WaitFor("Canvas/UI_FarmCtr", 20f));
            Wait(1f);
        }

        /// <summary>From home, the room by the farm's Room button.</summary>
        public void OpenRoom()
        {
            OpenFarm();
            Click("Canvas/UI_Farm/Room");
            Assert.NotNull(WaitFor("Canvas/UI_Room/UI/Back", 20f));
            Wait(2f);
        }

        public bool AtHome()
        {
            return GameConfig.CurWasLoadedLevelName == "HomeScene" && Find("Canvas/UI_Home") != null
                && !melbeVo.MediatorManager.hasWindowAreadyOpen && Find("MessageBoxCanvas_2d/Content") == null;
        }

        /// <summary>Runs frames for that much game time, each lasting a little real time too, so the network can answer.</summary>
        public void Wait(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end)
            {
                EngineLoop.Step();
                Thread.Sleep(2);
            }
        }

        /// <summary>Runs frames until the object at path is there (or the time is up); returns it.</summary>
        public GameObject WaitFor(string path, float seconds)
        {
            float end = Time.unscaledTime + seconds;
            GameObject go = Find(path);
            while (go == null && Time.unscaledTime < end)
            {
                EngineLoop.Step();
                Thread.Sleep(2);
                go = Find(path);
            }
            return go;
        }

        /// <summary>The active object at a path as the player takes it ("Canvas/UI_Home/ML", NAME#2 for the second of siblings named NAME), or null.</summary>
        public GameObject Find(string path)
        {
            return UnityPlayer.Program.Lookup(path);
        }

        /// <summary>The player's path of the first active child of a list that matches (NAME#N where siblings share its name), or null.</summary>
        public string Child(string list, Func<Transform, bool> match)
        {
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (Transform t in Get(list).transform)
            {
                if (!t.gameObject.activeSelf) continue;
                seen[t.name] = seen.TryGetValue(t.name, out int n) ? n + 1 : 1;
                if (match(t)) return list + "/" + t.name + (seen[t.name] > 1 ? "#" + seen[t.name] : "");
            }
            return null;
        }

        /// <summary>The player's path of the pet info's photo of the pet with that name.</summary>
        public string Photo(string name)
        {
            return Child("Canvas/UI_PetInfo/UI/Info/ScrollView/Viewport/Content", photo =>
                photo.GetComponent<melbeVo.UI_PetInfoPetHead>() != null && photo.GetComponent<melbeVo.UI_PetInfoPetHead>().m_Data.info.Name == name);
        }

        /// <summary>Runs command lines of the player (the README's form) through its own interpreter, with the frames each takes; what it printed.</summary>
        public string Run(params string[] lines)
        {
            StringWriter output = new StringWriter();
            foreach (string line in lines) UnityPlayer.Program.Run(line, output);
            return output.ToString();
        }

        /// <summary>
        /// A run of the player of its own (stubs/UnityPlayer in a process of its own, with its own server
        /// stand-in), signed in as an account the way the README shows, then fed these command lines; what
        /// it printed for them (but "waited" lines). For an account other than the shared run's (one named "sick..." has a sick pet).
        /// </summary>
        public static string[] Player(string account, params string[] lines)
        {
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "UnityPlayer.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (System.Diagnostics.Process player = System.Diagnostics.Process.Start(start))
            {
                player.ErrorDataReceived += (sender, e) => { };
                player.BeginErrorReadLine();
                List<string> input = new List<string> { "wait 3", "click PresetCanvas/UI_Panel_Account/canClick",
                    "type PresetCanvas/UI_Panel_Account/username " + account, "type PresetCanvas/UI_Panel_Account/password secret",
                    "click PresetCanvas/UI_Panel_Account/Button_Enter/Button_Enter", "wait 10" };
                input.AddRange(lines);
                input.Add("quit");
                foreach (string line in input) player.StandardInput.WriteLine(line);
                player.StandardInput.Close();
                System.Threading.Tasks.Task<string> read = player.StandardOutput.ReadToEndAsync();
                bool quit = player.WaitForExit(120000);
                if (!quit) player.Kill(true);
                Assert.True(quit, "the player did not quit");
                List<string> output = new List<string>(read.Result.Split('\n'));
                output.RemoveRange(0, output.FindIndex(l => l.StartsWith("waited 10s")) + 1);
                return output.FindAll(l => !l.StartsWith("waited ")).ToArray();
            }
        }

        /// <summary>
        /// In a battle whose cards may be played, drags a card of the hand onto each empty card slot, through
        /// the player's drag: each card leaves the hand for its slot. How many were played (till the round's time to play runs out).
        /// </summary>
        public int PlayCards()
        {
            const string hand = "Canvas/UI_Battle/BattleSkillTab/BattleSkillCtr/toSelfCard/ToMySelf/toSelfGrid/Card";
            melbeVo.BattleProxy battle = (melbeVo.BattleProxy)melbeVo.Facade.instance.GetProxy(melbeVo.BattleCommand.NAME);
            int played = 0;
            for (string slot; battle.SetCardState == melbeVo.Enum_DragTimeState.Normal
                && (slot = Child("Canvas/UI_Battle/BattleSkillTab/CanReleaseCard/Grid", t => t.Find("scaleParent/itemParent").childCount == 0)) != null; played++)
            {
                Transform card = Get(hand + played % 4 + "/skillItem").transform.GetChild(0);
                string id = card.name;
                // (a played angel, bomb or black hole holds the hand for its effect's time, so the drag is tried again after it)
                for (int tries = 0; card != null && battle.SetCardState == melbeVo.Enum_DragTimeState.Normal && tries < 8; tries++)
                {
                    if (tries > 0) Wait(0.5f);
                    Run("drag " + hand + played % 4 + "/skillItem/" + id + " to " + slot);
                }
                // (the round's time to play ran out during the drag)
                if (battle.SetCardState != melbeVo.Enum_DragTimeState.Normal && Find(slot + "/scaleParent/itemParent/" + id) == null) break;
                Assert.True(card == null, "the card is still in the hand");
                Assert.NotNull(Find(slot + "/scaleParent/itemParent/" + id));
                // (the next card comes into the hand)
                Wait(0.5f);
            }
            return played;
        }

        public GameObject Get(string path)
        {
            GameObject go = Find(path);
            Assert.True(go != null, path + " is not there");
            return go;
        }

        public void Click(string path)
        {
            PointerInput.Click(Get(path));
            Wait(0.2f);
        }

        public void Type(string path, string text)
        {
            PointerInput.Type(Get(path), text);
            Wait(0.1f);
        }

        public string TextOf(string path)
        {
            GameObject go = Find(path);
            Text text = go != null ? go.GetComponent<Text>() : null;
            return text != null ? text.text : null;
        }

        /// <summary>A close button (close buttons take one click in half a second); the screen is gone after.</summary>
        public void Close(string button, string screen)
        {
            Wait(0.6f);
            Click(button);
            for (int i = 0; i < 50 && Find(screen) != null; i++) Wait(0.1f);
            Assert.Null(Find(screen));
        }

        /// <summary>The text at path under each active child of list.</summary>
        public List<string> Texts(string list, string path)
        {
            List<string> texts = new List<string>();
            foreach (Transform child in Get(list).transform)
            {
                Transform t = child.Find(path);
                Text text = t != null && child.gameObject.activeSelf ? t.GetComponent<Text>() : null;
                if (text != null) texts.Add(text.text);
            }
            return texts;
        }

        public void Dispose()
        {
            if (server == null) return;
            SceneManager.sceneLoaded -= UnityPlayer.Scenes.Loaded;
            server.Stop();
            Directory.SetCurrentDirectory(Path.GetTempPath());
            data.Delete(true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameRun> { }
}
