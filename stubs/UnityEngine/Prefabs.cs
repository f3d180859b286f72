// Stand-in for what the game's prefabs hold in their lists (the prefab files are not part of this
// project): per prefab, the nodes whose children the game's code walks by index or count, and how
// many blank children each holds, as the prefab's authored rows, cells or slots (or their names, where
// the code finds them by name after walking them), and which of them are tabs in a ToggleGroup.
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
            ["UI_DailyTask"] = new Dictionary<string, string[]> { ["UI/bg/center1/Scroll/Viewport/Grid"] = Rows(4) },
            ["UI_MyAction"] = new Dictionary<string, string[]> { ["danceParent/Detial/petDetial/aboutStar"] = Rows(5) },
            ["UI_PassFriend"] = new Dictionary<string, string[]> { ["itemGO/leftParent"] = Rows(3) },
            ["UI_Battle"] = new Dictionary<string, string[]> { ["BattleSkillTab/BattleSkillCtr/flyPoint"] = Rows(8) },
            ["UI_ChatRoom"] = new Dictionary<string, string[]> { ["Tab"] = new[] { "tabLeft", "tabMid", "tabRight" } },
            ["UI_PetTitle"] = new Dictionary<string, string[]> { ["UI/bg/type_item/conditionGrid"] = Rows(2), ["UI/bg/type_item/tagAdd"] = Rows(3) },
            ["UI_Email"] = new Dictionary<string, string[]> { ["UI/toggle"] = new[] { "Email", "Message" } },
            ["UI_TrainerRank"] = new Dictionary<string, string[]> { ["UI/center1/bg/toggle"] = new[] { "allRank", "friendRank" } },
            ["UI_OrderMission"] = new Dictionary<string, string[]> { ["UI/TitleBtn"] = new[] { "MainMission", "OrderMission" } },
        };

        // List nodes (prefab/path) that are a ToggleGroup of their children, the tabs of which one shows at a time.
        static readonly HashSet<string> toggleGroups = new HashSet<string> { "UI_Email/UI/toggle", "UI_TrainerRank/UI/center1/bg/toggle", "UI_OrderMission/UI/TitleBtn" };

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

        /// <summary>Children named 0, 1, 2... as rows that the code reaches by index only.</summary>
        static string[] Rows(int count)
        {
            string[] names = new string[count];
            for (int i = 0; i < count; i++) names[i] = i.ToString();
            return names;
        }

        /// <summary>Gives a new placeholder prefab the list children its prefab holds.</summary>
        internal static void AddLists(GameObject prefab)
        {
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
