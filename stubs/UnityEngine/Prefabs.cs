// Stand-in for what the game's prefabs hold in their lists (the prefab files are not part of this
// project): per prefab, the nodes whose children the game's code walks by index or count, and how
// many blank children each holds, as the prefab's authored rows, cells or slots.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Prefabs
    {
        // Prefab name -> (path of a list node -> number of its children).
        static readonly Dictionary<string, Dictionary<string, int>> lists = new Dictionary<string, Dictionary<string, int>>
        {
            ["UI_SignIn"] = new Dictionary<string, int> { ["UI/bg/CenterScroll/Grid"] = 8 },
            ["UI_ComboResult"] = new Dictionary<string, int> { ["Basic/Star/upStar"] = 3, ["bg/score/bg/Scroll/Grid"] = 5 },
            ["UI_DailyTask"] = new Dictionary<string, int> { ["UI/bg/center1/Scroll/Viewport/Grid"] = 4 },
            ["UI_MyAction"] = new Dictionary<string, int> { ["danceParent/Detial/petDetial/aboutStar"] = 5 },
            ["UI_PassFriend"] = new Dictionary<string, int> { ["itemGO/leftParent"] = 3 },
        };

        /// <summary>Gives a new placeholder prefab the list children its prefab holds; they are named 0, 1, 2...</summary>
        internal static void AddLists(GameObject prefab)
        {
            if (prefab.name == null || !lists.TryGetValue(prefab.name, out Dictionary<string, int> nodes)) return;
            foreach (KeyValuePair<string, int> node in nodes)
            {
                Transform list = prefab.transform.Find(node.Key);
                for (int i = list.childCount; i < node.Value; i++) list.Find(i.ToString());
            }
        }
    }
}
