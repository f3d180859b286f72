// Stand-in for the Unity player (the engine is not part of this project): it starts the server
// stand-in on 127.0.0.1, builds the game's first scene, runs frames of a fixed step and reads typed
// commands, one a line, from standard input (see Usage). The game's own log goes to standard error;
// standard output holds one line (or, for dump, one line an object) for each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Program
    {
        const string Usage =
            "commands: dump [PATH] | click PATH | press PATH SECONDS | type PATH TEXT | toggle PATH | drag PATH DX DY | drag PATH to PATH | wait SECONDS | fsm NAME PATH | quit\n" +
            "PATH: object names from a root, e.g. PresetCanvas/UI_Panel_Account/username; NAME#2, NAME#3... the 2nd, 3rd... of siblings that share a name";

        // Frames run after each command, so that the game reacts to it.
        const int FramesAfterCommand = 3;

        static TextWriter output;
        static bool quitting;

        static int Main()
        {
            output = Console.Out;
            Console.SetOut(Console.Error);

            foreach (string name in new[] { "GameApp", "GameConfig", "ShowWhileToLoading", "DontRemove" })
            {
                if (Scenes.Script(name) == null)
                {
                    output.WriteLine("The game's " + name + " is not in the build yet: the start cannot run.");
                    return 1;
                }
            }

            // The game's saved preferences go to a folder of this run (the player's data folder).
            string src = Resources.Root;
            DirectoryInfo data = Directory.CreateTempSubdirectory("unityplayer-");
            Directory.SetCurrentDirectory(data.FullName);

            GameServer.Server server = new GameServer.Server();
            server.Start(0, 0);
            try
            {
                Application.quitting += () => quitting = true;
                SceneManager.sceneLoaded += Scenes.Loaded;
                Scenes.LoadFirst("http://127.0.0.1:" + server.HttpPort);
                Frames(1);
                output.WriteLine("ready (game data: " + src + "; server stand-in: http://127.0.0.1:" + server.HttpPort + ")");
                output.WriteLine(Usage);

                string line;
                while (!quitting && (line = Console.In.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    Run(line.Trim(), output);
                    output.Flush();
                }
                if (!quitting) Application.Quit();
            }
            finally
            {
                server.Stop();
                Directory.SetCurrentDirectory(Path.GetTempPath());
                data.Delete(true);
            }
            return 0;
        }

        /// <summary>Runs frames; each lasts its game time in real time, as on the device, so that the server's timed notices come when the game expects them.</summary>
        static void Frames(int count)
        {
            for (int i = 0; i < count && !quitting; i++)
            {
                long start = Environment.TickCount64;
                EngineLoop.Step();
                int rest = (int)(EngineLoop.FrameStep * 1000f) - (int)(Environment.TickCount64 - start);
                if (rest > 0) Thread.Sleep(rest);
            }
        }

        /// <summary>
        /// Runs one command line, its answer written to output, then the frames its click, typing or
        /// drag takes (a held press goes on under the commands after it) and a few more, so that the
        /// game reacts to it.
        /// </summary>
        public static void Run(string line, TextWriter output)
        {
            Program.output = output;
            Command(line);
            if (Array.IndexOf(new[] { "click", "type", "toggle", "drag" }, line.Split(' ')[0]) >= 0)
                while (PointerInput.Busy && !quitting) Frames(1);
            Frames(FramesAfterCommand);
        }

        static void Command(string line)
        {
            string[] words = line.Split(' ', 2);
            string command = words[0];
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (command)
            {
                case "dump":
                    if (rest.Length == 0)
                    {
                        List<GameObject> roots = Roots();
                        foreach (GameObject root in roots) Dump(root, Name(roots, root));
                    }
                    else
                    {
                        GameObject go = Lookup(rest);
                        if (go == null) output.WriteLine(rest + ": not found");
                        else Dump(go, rest);
                    }
                    break;
                case "click":
                    Act(rest, go => PointerInput.Click(go) ? "clicked" : "tapped (no click handler there)");
                    break;
                case "type":
                    {
                        // The path ends at the first space; the text is the rest of the line (none: an empty text).
                        string[] parts = rest.Split(' ', 2);
                        string text = parts.Length > 1 ? parts[1] : "";
                        Act(parts[0], go => PointerInput.Type(go, text) ? "typed \"" + text + "\"" : "no input field");
                    }
                    break;
                case "toggle":
                    Act(rest, go =>
                    {
                        Toggle toggle = null;
                        for (Transform t = go.transform; t != null && toggle == null; t = t.parent)
                            foreach (Toggle found in t.GetComponents<Toggle>()) { toggle = found; break; }
                        if (toggle == null) return "no toggle";
                        PointerInput.Click(toggle.gameObject);
                        while (PointerInput.Busy && !quitting) Frames(1);
                        return "toggle " + (toggle.isOn ? "on" : "off");
                    });
                    break;
                case "press":
                    {
                        // The path is all but the last word (names may hold spaces).
                        int space = rest.LastIndexOf(' ');
                        float seconds;
                        if (space < 0 || !float.TryParse(rest.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                        {
                            output.WriteLine("usage: press PATH SECONDS");
                            break;
                        }
                        Act(rest.Substring(0, space), go => PointerInput.Press(go, seconds) ? "pressed" : "pressed (no click handler there)");
                    }
                    break;
                case "drag":
                    {
                        int to = rest.IndexOf(" to ", StringComparison.Ordinal);
                        if (to > 0)
                        {
                            GameObject over = Lookup(rest.Substring(to + 4));
                            Act(rest.Substring(0, to), go => over == null ? rest.Substring(to + 4) + ": not found"
                                : PointerInput.DragTo(go, over) ? "dragged" : "nothing to drag");
                            break;
                        }
                        // The path is all but the last two words (names may hold spaces).
                        string[] parts = rest.Split(' ');
                        float dx, dy;
                        if (parts.Length < 3 || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                            || !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
                        {
                            output.WriteLine("usage: drag PATH DX DY | drag PATH to PATH");
                            break;
                        }
                        Act(string.Join(" ", parts, 0, parts.Length - 2), go => PointerInput.Drag(go, new Vector2(dx, dy)) ? "dragged" : "nothing to drag");
                    }
                    break;
                case "wait":
                    {
                        float seconds;
                        if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                        {
                            output.WriteLine("usage: wait SECONDS");
                            break;
                        }
                        Frames((int)Math.Round(seconds / EngineLoop.FrameStep));
                        output.WriteLine("waited " + rest + "s");
                    }
                    break;
                case "fsm":
                    {
                        string[] parts = rest.Split(' ', 2);
                        if (parts.Length != 2) { output.WriteLine("usage: fsm NAME PATH"); break; }
                        Act(parts[1], go => ExampleFsms.Build(parts[0], go, output) != null ? "fsm " + parts[0] + " started"
                            : "no FSM " + parts[0] + " (" + string.Join(", ", ExampleFsms.Names) + ")");
                    }
                    break;
                case "quit":
                    output.WriteLine("quit");
                    Application.Quit();
                    break;
                default:
                    output.WriteLine("unknown command: " + command);
                    output.WriteLine(Usage);
                    break;
            }
        }

        static void Act(string path, Func<GameObject, string> action)
        {
            GameObject go = Lookup(path);
            output.WriteLine(path + ": " + (go == null ? "not found" : action(go)));
        }

        /// <summary>The active root objects, in the order they were made.</summary>
        static List<GameObject> Roots()
        {
            FieldInfo all = typeof(GameObject).GetField("all", BindingFlags.Static | BindingFlags.NonPublic);
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in ((List<GameObject>)all.GetValue(null)).ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) roots.Add(go);
            return roots;
        }

        /// <summary>
        /// The active object at a path of names from a root (nothing is made on the way); a name
        /// NAME#N is the N-th of the active siblings named NAME. A root name without #N is looked
        /// for under every root of that name.
        /// </summary>
        public static GameObject Lookup(string path)
        {
            string[] names = path.Split('/');
            List<GameObject> roots = Roots();
            foreach (GameObject root in roots)
            {
                if (names[0] != root.name && names[0] != Name(roots, root)) continue;
                Transform t = root.transform;
                for (int i = 1; i < names.Length && t != null; i++)
                {
                    List<GameObject> children = new List<GameObject>();
                    foreach (Transform child in t)
                        if (child.gameObject.activeSelf) children.Add(child.gameObject);
                    GameObject next = children.Find(c => Name(children, c) == names[i]);
                    t = next != null ? next.transform : null;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>An object's name in a path: NAME, or NAME#N for the N-th (N > 1) of the objects of that name among its siblings.</summary>
        static string Name(List<GameObject> siblings, GameObject go)
        {
            int n = 0;
            foreach (GameObject s in siblings)
            {
                if (s.name == go.name) n++;
                if (s == go) break;
            }
            return n > 1 ? go.name + "#" + n : go.name;
        }

        /// <summary>Prints an active object and its active children: path, marks, text.</summary>
        static void Dump(GameObject go, string path)
        {
            StringBuilder line = new StringBuilder(path);
            Component[] components = go.GetComponents<Component>();
            Toggle toggle = Array.Find(components, c => c is Toggle) as Toggle;
            if (toggle != null) line.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
            else if (Array.Exists(components, c => c is IPointerClickHandler)) line.Append(" [button]");
            // An object of the 3D scene that a tap reaches: where it stands on the screen.
            if (Camera.main != null && Array.Exists(components, c => c is Collider) && !Array.Exists(components, c => c is Graphic))
            {
                Vector3 at = Camera.main.WorldToScreenPoint(go.transform.position);
                line.Append(" at (" + Math.Round(at.x) + ", " + Math.Round(at.y) + ")");
            }
            foreach (Component c in components)
            {
                if (c is InputField field) line.Append(" [input] \"" + field.text + "\"");
                else if (c is Text text && text.text.Length > 0) line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
            }
            output.WriteLine(line);
            List<GameObject> children = new List<GameObject>();
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) children.Add(child.gameObject);
            foreach (GameObject child in children) Dump(child, path + "/" + Name(children, child));
        }
    }
}
