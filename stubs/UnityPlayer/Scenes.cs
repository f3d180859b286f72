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

        // Per scene, its main camera where it is not a root of its own: the room's, which RoomCamera moves.
        static readonly Dictionary<string, string> cameraPaths = new Dictionary<string, string> { ["Room"] = "Space/MainCamera" };

        // Per scene, where its main camera stands and how it is turned (Euler angles): the yard and the
        // room seen from above their front, the stage map from straight above (its code moves the camera over it).
        static readonly Dictionary<string, Vector3[]> cameras = new Dictionary<string, Vector3[]>
        {
            ["HomeScene"] = new[] { new Vector3(0f, 6f, -9f), new Vector3(35f, 0f, 0f) },
            ["Mainscene_001"] = new[] { new Vector3(0f, 6f, -9f), new Vector3(35f, 0f, 0f) },
            ["Room"] = new[] { new Vector3(0f, 4f, -14f), new Vector3(15f, 0f, 0f) },
            ["StageScene"] = new[] { Vector3.zero, new Vector3(90f, 0f, 0f) },
        };

        /// <summary>An object of a scene that its code taps or raycasts: its place, the size of its box collider, the layer its code's raycast masks and checks look for.</summary>
        sealed class Spot
        {
            public string path, layer;
            public Vector3 at, size;

            public Spot(string path, float x, float y, float z, float sx, float sy, float sz, string layer)
            {
                this.path = path;
                at = new Vector3(x, y, z);
                size = new Vector3(sx, sy, sz);
                this.layer = layer;
            }
        }

        // The yard (the home scene, and a friend's, which is the same yard): its floor (a tap there
        // walks the pet; its middle is in front of the pets' paths), the scene items at their config
        // places (SceneTrigger's itemPos), on the layers SceneClickAndEffectScene tells apart.
        static readonly Spot[] yard =
        {
            new Spot("Space/Landscape/YardSceneCollider/floor", 0f, -0.1f, -0.5f, 16f, 0.2f, 11f, "Floor"),
            new Spot("Space/Landscape/SceneItems/Mailbox", -3f, 0.4f, 3f, 0.8f, 0.8f, 0.8f, "ActThings"),
            new Spot("Space/Landscape/SceneItems/Door", -2f, 0.4f, 3f, 0.8f, 0.8f, 0.8f, "ActThings"),
            new Spot("Space/Landscape/SceneItems/FoodBowl", -1f, 0.4f, 3f, 0.8f, 0.8f, 0.8f, "ActThings"),
            new Spot("Space/Landscape/SceneItems/WaterBowl", 0f, 0.4f, 3f, 0.8f, 0.8f, 0.8f, "ActThings"),
            new Spot("Space/Landscape/SceneItems/ToyBasket", 1f, 0.4f, 3f, 0.8f, 0.8f, 0.8f, "ActThings"),
            new Spot("Space/Landscape/SceneItems/BathTub", 2f, 0.4f, 3f, 0.8f, 0.8f, 0.8f, "ActThings"),
        };

        // The farm's six lands in a row before its camera, on the layer that FarmScene tells from a tap
        // beside them (Default) and UI_FarmPlantItemDrag looks for under a dragged seed (Furniture).
        static readonly Spot[] farm =
        {
            new Spot("Space/Farm/Lands/Land1", -5f, -2f, 10f, 1.6f, 0.4f, 1.6f, "Furniture"),
            new Spot("Space/Farm/Lands/Land2", -3f, -2f, 10f, 1.6f, 0.4f, 1.6f, "Furniture"),
            new Spot("Space/Farm/Lands/Land3", -1f, -2f, 10f, 1.6f, 0.4f, 1.6f, "Furniture"),
            new Spot("Space/Farm/Lands/Land4", 1f, -2f, 10f, 1.6f, 0.4f, 1.6f, "Furniture"),
            new Spot("Space/Farm/Lands/Land5", 3f, -2f, 10f, 1.6f, 0.4f, 1.6f, "Furniture"),
            new Spot("Space/Farm/Lands/Land6", 5f, -2f, 10f, 1.6f, 0.4f, 1.6f, "Furniture"),
        };

        // Per scene, the objects its code taps or raycasts.
        static readonly Dictionary<string, Spot[]> spots = new Dictionary<string, Spot[]>
        {
            ["HomeScene"] = yard,
            ["Mainscene_001"] = yard,
            ["Farm"] = farm,
        };

        // Per scene, lists of points its code walks (p0, p1... until one is missing), by path: the
        // yard's paths that the pets walk between, those of the animals behind the scene items (far enough
        // behind the floor for the camera to see them over the items, where a tap reaches them), and
        // the corners of the floor that a tap may walk the pet to.
        static readonly Dictionary<string, Dictionary<string, Vector3[]>> points = new Dictionary<string, Dictionary<string, Vector3[]>>
        {
            ["HomeScene"] = YardPoints(),
            ["Mainscene_001"] = YardPoints(),
        };

        static Dictionary<string, Vector3[]> YardPoints()
        {
            Vector3[] paths = new Vector3[12];
            for (int i = 0; i < paths.Length; i++) paths[i] = new Vector3(-4.5f + 3f * (i % 4), 0f, 0.5f + i / 4);
            return new Dictionary<string, Vector3[]>
            {
                ["Space/Landscape/Points"] = paths,
                ["Space/Landscape/AnimalPoints"] = new[] { new Vector3(-5f, 0f, 6f), new Vector3(-3f, 0f, 6f), new Vector3(-1f, 0f, 6f), new Vector3(1f, 0f, 6f), new Vector3(3f, 0f, 6f), new Vector3(5f, 0f, 6f) },
                ["Space/Landscape/ClickPoints"] = new[] { new Vector3(-7f, 0f, -6f), new Vector3(7f, 0f, -6f), new Vector3(7f, 0f, 4f), new Vector3(-7f, 0f, 4f) },
            };
        }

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

        /// <summary>A scene loaded (from a bundle): its "Space" root, its main camera, what its code taps and the points it walks, and what its code finds by name.</summary>
        public static void Loaded(Scene scene, LoadSceneMode mode)
        {
            GameObject space = Placeholder("Space", "Space");
            GameObject camera = cameraPaths.TryGetValue(scene.name, out string cameraPath) ? space.transform.Find(cameraPath.Substring(6)).gameObject
                : Placeholder("Main Camera", "MainCamera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            if (cameras.TryGetValue(scene.name, out Vector3[] view))
            {
                camera.transform.position = view[0];
                camera.transform.eulerAngles = view[1];
            }
            if (points.TryGetValue(scene.name, out Dictionary<string, Vector3[]> lists))
            {
                foreach (KeyValuePair<string, Vector3[]> list in lists)
                {
                    int slash = list.Key.LastIndexOf('/');
                    Transform node = new GameObject(list.Key.Substring(slash + 1)).transform;
                    node.SetParent(space.transform.Find(list.Key.Substring(6, slash - 6)), false);
                    for (int i = 0; i < list.Value.Length; i++)
                    {
                        Transform p = new GameObject("p" + i).transform;
                        p.SetParent(node, false);
                        p.position = list.Value[i];
                    }
                }
            }
            if (spots.TryGetValue(scene.name, out Spot[] placed))
            {
                foreach (Spot spot in placed)
                {
                    Transform t = space.transform.Find(spot.path.Substring(6));
                    t.position = spot.at;
                    t.gameObject.layer = LayerMask.NameToLayer(spot.layer);
                    t.gameObject.AddComponent<BoxCollider>().size = spot.size;
                }
            }
            string[] paths;
            if (!named.TryGetValue(scene.name, out paths)) return;
            foreach (string path in paths)
            {
                string[] parts = path.Split(new[] { '/' }, 2);
                GameObject root = GameObject.Find("/" + parts[0]) ?? Placeholder(parts[0], "Untagged");
                // The result is dropped because the call itself makes the blank child under the
                // placeholder. In Unity, Transform.Find never creates a child and gives null for a
                // path that is not there.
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
