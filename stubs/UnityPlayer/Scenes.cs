// Stand-in for what the game's scenes hold (the scene files are not part of this project): the first
// scene's GameApp object with the values its inspector held and the canvases kept across scenes, and
// in every scene loaded later the objects the game's code looks up there by name, path or tag, all as
// blank placeholders (a placeholder answers Find of a child path with a blank child).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityPlayer
{
    public static class Scenes
    {
        static readonly Assembly game = typeof(melbeVo.Facade).Assembly;

        // Per scene, objects that its code finds by name alone (GameObject.Find of a bare name), by path.
        static readonly Dictionary<string, string[]> named = new Dictionary<string, string[]>
        {
            ["LoginScene"] = new[] { "PresetCanvas/UI_Panel_Logo" },
            ["Farm"] = new[] { "CameraCtr" },
            ["TrainDance"] = new[] { "dogParent", "Space/Square" },
            // The story's six pets, standing (Pets1) and in the car (Pets2), one model under each place.
            ["Story2"] = new[] { "Space/Story/Pets1/p1/pet", "Space/Story/Pets1/p2/pet", "Space/Story/Pets1/p3/pet", "Space/Story/Pets1/p4/pet", "Space/Story/Pets1/p5/pet", "Space/Story/Pets1/p6/pet",
                "Space/Story/Pets2/car/p1/pet", "Space/Story/Pets2/car/p2/pet", "Space/Story/Pets2/car/p3/pet", "Space/Story/Pets2/car/p4/pet", "Space/Story/Pets2/car/p5/pet", "Space/Story/Pets2/car/p6/pet" },
        };

        /// <summary>The game's script of that name, or null when it is not in the build yet.</summary>
        public static Type Script(string name)
        {
            return game.GetType(name) ?? game.GetType("melbeVo." + name);
        }

        /// <summary>
        /// The first scene: the canvases the game keeps across scenes (the loading one with its
        /// ShowWhileToLoading) and the object "GameApp" (GameApp, and GameConfig, which it requires),
        /// activated in that order. The sign-in service and version check are at loginServer.
        /// </summary>
        public static void LoadFirst(string loginServer)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (string name in new[] { "CanvasForLoadingNoCamera_2d", "HighestCanvas", "RootCanvas" })
            {
                GameObject canvas = Placeholder(name, "Untagged");
                canvas.SetActive(false);
                canvas.AddComponent(Script("DontRemove"));
                if (name == "CanvasForLoadingNoCamera_2d") canvas.AddComponent(Script("ShowWhileToLoading"));
                roots.Add(canvas);
            }

            GameObject app = new GameObject("GameApp");
            app.SetActive(false);
            Component gameApp = app.AddComponent(Script("GameApp"));
            Component config = app.GetComponent(Script("GameConfig"));
            roots.Add(app);

            // GameApp: the background music (loading, login) and the nine sets of number sprites (0-9, "+", "x").
            Set(gameApp, "bgSound", Blanks<AudioClip>("bgSound", 2));
            for (int i = 1; i <= 9; i++) Set(gameApp, "numericSprite" + i, Blanks<Sprite>("numericSprite" + i, 12));

            // GameConfig: where the sign-in service is, the texts in English, and blank lists and texts
            // (no bundles preloaded, no filtered words, no loading tips).
            Set(config, "TokenUrl", loginServer + "/login");
            Set(config, "AssetBundleUrl", loginServer + "/v");
            FieldInfo language = Field(config, "LanguageSetting");
            language.SetValue(config, Enum.Parse(language.FieldType, "English"));
            Set(config, "Abundles_Preset", new TextAsset("[]"));
            Set(config, "Abundles_Preset1", new TextAsset("[]"));
            Set(config, "Abundles_Preset2", new TextAsset("[]"));
            Set(config, "filterWords", new TextAsset(""));
            TextAsset[] tips = new TextAsset[Enum.GetValues(language.FieldType).Length];
            for (int i = 0; i < tips.Length; i++) tips[i] = new TextAsset("");
            Set(config, "ab_loading_tips", tips);

            foreach (GameObject go in roots) go.SetActive(true);
        }

        /// <summary>A scene loaded (from a bundle): its "Space" root, its main camera, and what its code finds by name.</summary>
        public static void Loaded(Scene scene, LoadSceneMode mode)
        {
            Placeholder("Space", "Space");
            Placeholder("Main Camera", "MainCamera").AddComponent<Camera>();
            string[] paths;
            if (!named.TryGetValue(scene.name, out paths)) return;
            foreach (string path in paths)
            {
                string[] parts = path.Split(new[] { '/' }, 2);
                GameObject root = GameObject.Find("/" + parts[0]) ?? Placeholder(parts[0], "Untagged");
                if (parts.Length > 1) root.transform.Find(parts[1]);
            }
        }

        static GameObject Placeholder(string name, string tag)
        {
            GameObject go = Object.Instantiate(GameObject.Placeholder(name));
            go.name = name;
            go.tag = tag;
            return go;
        }

        static T[] Blanks<T>(string name, int count) where T : Object
        {
            T[] blanks = new T[count];
            for (int i = 0; i < count; i++) blanks[i] = Resources.Load<T>(name + "/" + i);
            return blanks;
        }

        static FieldInfo Field(Component c, string name)
        {
            return c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        static void Set(Component c, string field, object value)
        {
            Field(c, field).SetValue(c, value);
        }
    }
}
