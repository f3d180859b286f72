/*
 * Checks that UI_DailyTaskLayout makes one child under its content object for each mission given
 * to DoInit, and that RefreshDatas with a shorter list leaves only that many children.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ListLayoutTests
    {
        readonly GameRun game;

        public ListLayoutTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        [Fact]
        public void DailyTaskListMakesOneItemPerMissionAndDropsItemsWhenTheListShrinks()
        {
            GameObject content = new GameObject("Content", typeof(RectTransform));
            UI_DailyTaskLayout layout = content.AddComponent<UI_DailyTaskLayout>();
            List<MissionItemDataUI> missions = new List<MissionItemDataUI>();
            foreach (uint id in new uint[] { 3000, 3001, 3002 })
                missions.Add(new MissionItemDataUI { missionData = new proto.Mission { id = id } });

            layout.DoInit(new JLayoutConfig { prefab = GameObject.Placeholder("UI_DailyTaskItem").transform, cellSize = new Vector2(600, 120) }, missions);
            // The 0.2 s wait lets the game run frames so the layout can build its items before the
            // child count is read.
            game.Wait(0.2f);
            Assert.Equal(3, content.transform.childCount);

            // GetRange(0, 1) keeps only mission 3000, so two of the three items must be removed.
            layout.RefreshDatas(missions.GetRange(0, 1));
            game.Wait(0.2f);
            Assert.Equal(1, content.transform.childCount);
            Object.Destroy(content);
        }
    }
}
