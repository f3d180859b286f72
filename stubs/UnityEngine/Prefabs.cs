// Stand-in for what the game's prefabs hold in their lists and colliders (the prefab files are not
// part of this project): per prefab, the nodes whose children the game's code walks by index or count,
// and how many blank children each holds, as the prefab's authored rows, cells or slots (or their
// names, where the code finds them by name after walking them), and which of them are tabs in a
// ToggleGroup; the colliders the code's raycasts and tag checks look for, and the pet cameras' Camera
// and camera script; and the buttons whose selection the code reads.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Prefabs
    {
        // Prefab name -> (path of a list node -> the names of its children).
        static readonly Dictionary<string, Dictionary<string, string[]>> lists = new Dictionary<string, Dictionary<string, string[]>>
        {
            ["UI_SignIn"] = new Dictionary<string, string[]> { ["UI/bg/CenterScroll/Grid"] = Rows(8) },
            ["UI_ComboResult"] = new Dictionary<string, string[]> { ["Basic/Star/upStar"] = Rows(3), ["bg/score/bg/Scroll/Grid"] = Rows(5) },
            ["UI_BattleResultForPVE"] = new Dictionary<string, string[]> { ["Basic/Star/upStar"] = Rows(3) },
            ["UI_DailyTask"] = new Dictionary<string, string[]> { ["UI/bg/center1/Scroll/Viewport/Grid"] = Rows(4) },
            ["UI_MyAction"] = new Dictionary<string, string[]> { ["danceParent/Detial/petDetial/aboutStar"] = Rows(5) },
            ["UI_PassFriend"] = new Dictionary<string, string[]> { ["itemGO/leftParent"] = Rows(3) },
            ["UI_Battle"] = new Dictionary<string, string[]> { ["BattleSkillTab/BattleSkillCtr/flyPoint"] = Rows(8) },
            ["UI_ChatRoom"] = new Dictionary<string, string[]> { ["Tab"] = new[] { "tabLeft", "tabMid", "tabRight" } },
            ["UI_PetTitle"] = new Dictionary<string, string[]> { ["UI/bg/type_item/conditionGrid"] = Rows(2), ["UI/bg/type_item/tagAdd"] = Rows(3) },
            ["UI_Email"] = new Dictionary<string, string[]> { ["UI/toggle"] = new[] { "Email", "Message" } },
            ["UI_TrainerRank"] = new Dictionary<string, string[]> { ["UI/center1/bg/toggle"] = new[] { "allRank", "friendRank" } },
            ["UI_OrderMission"] = new Dictionary<string, string[]> { ["UI/TitleBtn"] = new[] { "MainMission", "OrderMission" } },
            ["UI_Recharge"] = new Dictionary<string, string[]> { ["UI/Shop/Btn"] = new[] { "DiamondBtn", "GoldBtn", "ActivityBtn" } },
            ["UI_SelectMap"] = new Dictionary<string, string[]> { ["UI/bgMaskBtn/teamTip"] = new[] { "all", "justInvite" } },
        };

        // List nodes that a grid lays out where the code reads where their rows stand on the screen: per
        // prefab, the node -> its place in its parent, its size and its cells' size. The battle's hand of
        // four cards at the bottom (where UI_Battle's drag guide points), and the row of card slots above
        // it that a card is dragged up onto (DragSkillItem, UI_BattleCanReleaseCard.CheckIsInBox).
        static readonly Dictionary<string, Dictionary<string, Vector2[]>> grids = new Dictionary<string, Dictionary<string, Vector2[]>>
        {
            ["UI_Battle"] = new Dictionary<string, Vector2[]>
            {
                ["BattleSkillTab/BattleSkillCtr/toSelfCard/ToMySelf/toSelfGrid"] = new[] { new Vector2(69f, -380f), new Vector2(528f, 150f), new Vector2(132f, 150f) },
                ["BattleSkillTab/CanReleaseCard/Grid"] = new[] { new Vector2(0f, -200f), new Vector2(600f, 130f), new Vector2(100f, 130f) },
            },
        };

        // Colliders a prefab holds where the code raycasts for them or reads their tag: per prefab (a name
        // ending in "_": every prefab whose name starts so), its colliders, each on an object at a path
        // ("": the prefab itself) -> the collider. A pet model: its head and body, which PetInteractiveClickAndPressJudge
        // tells apart by tag (the pet's layer is given to the whole model by its code); the sphere that
        // ColliderEnable switches and the character controller that ClientPet adds to a model without
        // one, both inside the body (a placeholder would get them at their default size, covering the
        // pet). The garbage's goods, a scene trigger (ActThings). A stage point of the stage map, tapped
        // for its OnMouseUpAsButton. Besides the colliders, the pet cameras' components: a Camera and the
        // game's camera script (named, as it is the game's own), the home's FreeCamera following the yard
        // pet, the visit's FreeCameraFriend the pet in focus.
        static readonly Dictionary<string, Part[]> colliders = new Dictionary<string, Part[]>
        {
            ["pet_"] = new[]
            {
                new Part("", typeof(SphereCollider), new Vector3(0f, 0.1f, 0f), 0.2f),
                new Part("", typeof(CharacterController), new Vector3(0f, 0.15f, 0f), 0.3f),
                new Part("Bip001/Bip001 Head", typeof(BoxCollider), new Vector3(0f, 0.5f, 0.1f), 0.16f, null, "PetHead"),
                new Part("Bip001/Bip001 Spine", typeof(BoxCollider), new Vector3(0f, 0.15f, 0f), 0.3f, null, "PetBody"),
            },
            ["item_garbage"] = new[] { new Part("Goods", typeof(BoxCollider), new Vector3(0f, 0.4f, 0f), 0.8f, "ActThings") },
            ["UI_StagePointItem"] = new[] { new Part("", typeof(BoxCollider), Vector3.zero, 3f) },
            ["PetCamera"] = new[] { new Part("", typeof(Camera), Vector3.zero, 0f), new Part("", "FreeCamera") },
            ["PetCameraFriend"] = new[] { new Part("", typeof(Camera), Vector3.zero, 0f), new Part("", "FreeCameraFriend") },
        };

        /// <summary>A collider of a prefab: its kind, its centre in its object, its size (a box's side, a sphere's diameter, a character controller's height), its object's layer and tag (kept when null); or a component of the game's own, by its class name.</summary>
        sealed class Part
        {
            internal readonly string path;
            internal readonly Type kind;
            internal readonly string script;
            internal readonly Vector3 center;
            internal readonly float size;
            internal readonly string layer, tag;

            internal Part(string path, Type kind, Vector3 center, float size, string layer = null, string tag = null)
            {
                this.path = path;
                this.kind = kind;
                this.center = center;
                this.size = size;
                this.layer = layer;
                this.tag = tag;
            }

            internal Part(string path, string script)
            {
                this.path = path;
                this.script = script;
            }
        }

        // Nodes of a prefab that are buttons of its own, where the code reads the selected object's name
        // (a pressed button is selected): the fitting room's "hide all" keeps a piece's buttons open when
        // the press selected one of them (a nested button prefab, under its holder of its name).
        static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]>
        {
            ["UI_YardCloth"] = new[]
            {
                "Down/FittingRoom/ClothPrefab/Btn/Use/Use", "Down/FittingRoom/ClothPrefab/Btn/Info/Info",
                "MC/FittingRoom/Clothes/Cloth0", "MC/FittingRoom/Clothes/Cloth1", "MC/FittingRoom/Clothes/Cloth2",
                "MC/FittingRoom/Clothes/Cloth0/Cloth/Btn1/GetOff1/GetOff1", "MC/FittingRoom/Clothes/Cloth0/Cloth/Btn1/Info1/Info1",
                "MC/FittingRoom/Clothes/Cloth1/Cloth/Btn1/GetOff1/GetOff1", "MC/FittingRoom/Clothes/Cloth1/Cloth/Btn1/Info1/Info1",
                "MC/FittingRoom/Clothes/Cloth2/Cloth/Btn1/GetOff1/GetOff1", "MC/FittingRoom/Clothes/Cloth2/Cloth/Btn1/Info1/Info1",
            },
        };

        // List nodes (prefab/path) that are a ToggleGroup of their children, the tabs of which one shows at a time.
        static readonly HashSet<string> toggleGroups = new HashSet<string> { "UI_Email/UI/toggle", "UI_TrainerRank/UI/center1/bg/toggle", "UI_OrderMission/UI/TitleBtn",
            "UI_Recharge/UI/Shop/Btn", "UI_SelectMap/UI/bgMaskBtn/teamTip" };

        // Renderers (parent/name) whose mesh has more than one material: the room's two walls with their floors.
        static readonly Dictionary<string, int> materials = new Dictionary<string, int>
        {
            ["RoomWall/floor_01"] = 2,
            ["RoomWall/floor"] = 2,
        };

        /// <summary>How many blank materials a renderer of art the project does not hold has.</summary>
        internal static int MaterialCount(Transform t)
        {
            return t.parent != null && materials.TryGetValue(t.parent.name + "/" + t.name, out int count) ? count : 1;
        }

        /// <summary>The game's class of that name, from the assemblies loaded.</summary>
        static Type Script(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name);
                if (type != null) return type;
            }
            throw new InvalidOperationException("no script " + name);
        }

        /// <summary>Children named 0, 1, 2... as rows that the code reaches by index only.</summary>
        static string[] Rows(int count)
        {
            string[] names = new string[count];
            for (int i = 0; i < count; i++) names[i] = i.ToString();
            return names;
        }

        /// <summary>Gives a new placeholder prefab the list children, grids, colliders and buttons its prefab holds.</summary>
        internal static void AddLists(GameObject prefab)
        {
            foreach (KeyValuePair<string, Part[]> model in colliders)
            {
                if (prefab.name == null || !(prefab.name == model.Key || model.Key.EndsWith("_") && prefab.name.StartsWith(model.Key))) continue;
                foreach (Part part in model.Value)
                {
                    GameObject go = prefab.transform.Find(part.path).gameObject;
                    if (part.layer != null) go.layer = LayerMask.NameToLayer(part.layer);
                    if (part.tag != null) go.tag = part.tag;
                    Component c = go.AddComponent(part.kind ?? Script(part.script));
                    if (c is BoxCollider box)
                    {
                        box.center = part.center;
                        box.size = Vector3.one * part.size;
                    }
                    else if (c is SphereCollider sphere)
                    {
                        sphere.center = part.center;
                        sphere.radius = part.size / 2f;
                    }
                    else if (c is CharacterController cc)
                    {
                        cc.center = part.center;
                        cc.height = part.size;
                        cc.radius = part.size / 3f;
                    }
                }
            }
            if (prefab.name != null && buttons.TryGetValue(prefab.name, out string[] selectables))
                foreach (string path in selectables) prefab.transform.Find(path).gameObject.AddComponent<UI.Selectable>();
            if (prefab.name != null && grids.TryGetValue(prefab.name, out Dictionary<string, Vector2[]> placed))
                foreach (KeyValuePair<string, Vector2[]> node in placed)
                {
                    RectTransform grid = (RectTransform)prefab.transform.Find(node.Key);
                    grid.localPosition = node.Value[0];
                    grid.sizeDelta = node.Value[1];
                    grid.gameObject.AddComponent<GridLayoutGroup>().cellSize = node.Value[2];
                }
            if (prefab.name == null || !lists.TryGetValue(prefab.name, out Dictionary<string, string[]> nodes)) return;
            foreach (KeyValuePair<string, string[]> node in nodes)
            {
                Transform list = prefab.transform.Find(node.Key);
                ToggleGroup group = toggleGroups.Contains(prefab.name + "/" + node.Key) ? list.gameObject.AddComponent<ToggleGroup>() : null;
                foreach (string child in node.Value)
                {
                    Transform item = list.Find(child);
                    if (group != null) item.gameObject.AddComponent<Toggle>().group = group;
                }
            }
        }
    }
}
