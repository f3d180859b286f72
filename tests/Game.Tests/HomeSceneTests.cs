using CoreGameLib;
using melbeVo;
using net.ib.dt.db.vo;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The home scene: taps and their effects, the scene triggers, the door menu and its themes, the mailbox (J015, J016, J067, J017, J018, J030, J056, J031).</summary>
    [Collection("Game")]
    public class HomeSceneTests
    {
        readonly GameRun game;

        public HomeSceneTests(GameRun game)
        {
            this.game = game;
            game.Start();
            game.Wait(2f);
        }

        // What the home scene's 3D click (SceneClickAndEffectScene: a ray from the camera through the pointer) hands on when it hits a scene item.
        void ClickItem(string path)
        {
            GameObject item = game.Get("Space/Landscape/" + path);
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_Clicked.ToString(), new RaycastHit() { collider = item.GetComponent<Collider>(), point = item.transform.position }));
            game.Wait(2f);
        }

        // A tap on the screen at the point where the main camera sees a world position.
        void Tap(Vector3 world)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            Input.SetMouse(p, true);
            game.Wait(0.1f);
            Input.SetMouse(p, false);
            game.Wait(0.5f);
        }

        [Fact]
        public void J015_J016_J067_TappingTheYardShowsTheTouchEffectAndMarksThePointOnTheFloor()
        {
            // In the yard scene the floor collider lies on the Floor layer under a camera looking down on it.
            GameObject floor = game.Get("Space/Landscape/YardSceneCollider/floor");
            floor.layer = (int)Assets.Script.Enum_Layer.Floor;
            floor.transform.localScale = new Vector3(20f, 0.1f, 20f);
            Camera.main.transform.position = new Vector3(0f, 5f, -10f);
            Camera.main.transform.LookAt(floor.transform.position);
            int touches = game.Get("Canvas/UP/UI_MouseEffect/touchScreenEffectNode").transform.childCount;

            Tap(floor.transform.position + new Vector3(1f, 0f, 1f));
            Assert.Equal(touches + 1, game.Get("Canvas/UP/UI_MouseEffect/touchScreenEffectNode").transform.childCount);
            Vector3 mark = game.Get("SceneClickAndEffectScene/NotXuanZhongEffect").transform.position;
            Assert.True(Mathf.Abs(mark.x - 1f) < 0.2f && Mathf.Abs(mark.z - 1f) < 0.2f, mark.ToString());
        }

        [Fact]
        public void J016_TappingTheDoorThroughTheCameraOpensItsMenu()
        {
            // Scene items lie on the ActThings layer; the camera looks straight at the door.
            GameObject door = game.Get("Space/Landscape/SceneItems/Door");
            door.layer = (int)Assets.Script.Enum_Layer.ActThings;
            Vector3 at = door.transform.position;
            door.transform.position = new Vector3(0f, 3f, 0f);
            Camera.main.transform.position = new Vector3(0f, 3f, -10f);
            Camera.main.transform.LookAt(door.transform.position);
            game.Wait(1f);

            Tap(door.transform.position);
            game.Wait(2f);
            Assert.NotNull(game.Find("Canvas/UI_ClickDoor/UI/CloseBtn"));
            game.Click("Canvas/UI_ClickDoor/UI/CloseBtn/CloseBtn");
            game.Wait(1f);
            door.transform.position = at;
            Assert.Null(game.Find("Canvas/UI_ClickDoor"));
        }

        [Fact]
        public void J067_ATapsTouchEffectGoesAfterItsSecond()
        {
            Transform node = game.Get("Canvas/UP/UI_MouseEffect/touchScreenEffectNode").transform;
            int touches = node.childCount;
            Tap(Camera.main.transform.position + Camera.main.transform.forward * 5f);
            Assert.Equal(touches + 1, node.childCount);
            game.Wait(1.5f);
            Assert.Equal(touches, node.childCount);
        }

        [Fact]
        public void J018_TheHeartbeatsSceneOutputBringsTheGarbageIntoTheYard()
        {
            Assert.NotNull(game.WaitFor("TriggerParent/7/ItemNode/item_garbage/Goods", 12f));
        }

        [Fact]
        public void J017_J018_TheYardHoldsOneTriggerPerConfigRowAndOnlyItsItemOpensIt()
        {
            Assert.Equal(DataBase.GetDataDictionary<SceneTriggerVO>().Count, game.Get("TriggerParent").transform.childCount);
            ClickItem("House/Wall");
            Assert.Null(game.Find("Canvas/UI_ClickDoor"));
            Assert.Null(game.Find("Canvas/UI_ClickMail"));
        }

        [Fact]
        public void J030_TheDoorOpensItsMenuAndCloses()
        {
            ClickItem("SceneItems/Door");
            Assert.Equal("Decorate", game.TextOf("Canvas/UI_ClickDoor/UI/Room/Text"));
            Assert.Equal("Change theme", game.TextOf("Canvas/UI_ClickDoor/UI/Theme/Text"));
            game.Click("Canvas/UI_ClickDoor/UI/CloseBtn/CloseBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_ClickDoor"));
        }

        [Fact]
        public void J056_ThemesListTheServersThemesAndUsingOneSetsIt()
        {
            ClickItem("SceneItems/Door");
            game.Click("Canvas/UI_ClickDoor/UI/Theme");
            game.Wait(2f);
            Transform grid = game.Get("Canvas/DOWN/UI_HomeTheme/UI/Scroll/Viewport/Grid").transform;
            Assert.Equal("Garden", grid.GetChild(0).Find("notEmpty/title/titleTex").GetComponent<UnityEngine.UI.Text>().text);
            Transform snow = grid.GetChild(1).Find("notEmpty");
            Assert.Equal("Snow town", snow.Find("title/titleTex").GetComponent<UnityEngine.UI.Text>().text);
            PointerInput.Click(snow.Find("BtnGreen/BtnGreen").gameObject);
            game.Wait(3f);
            Assert.True(snow.Find("BtnGray").gameObject.activeSelf);
            Assert.False(grid.GetChild(0).Find("notEmpty/BtnGray").gameObject.activeSelf);
            Assert.NotNull(game.Find("Space/Scene/Theme/theme_snow"));
            game.Click("Canvas/DOWN/UI_HomeTheme/UI/Title/TL/Exit/Exit");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/DOWN/UI_HomeTheme"));
            game.Click("Canvas/UI_ClickDoor/UI/CloseBtn/CloseBtn");
            game.Wait(1f);
        }

        [Fact]
        public void J031_TheMailboxPicksUpTheServersSpOnce()
        {
            ClickItem("SceneItems/Mailbox");
            Assert.True(GameProxy.m_PlayerInfo.has_new_sp);
            game.Click("Canvas/UI_ClickMail/UI/Sp");
            game.Wait(3f);
            Assert.False(GameProxy.m_PlayerInfo.has_new_sp);
            Assert.NotNull(game.Find("Canvas/UP/UI_CollectAct/AwardNode"));
            // The pet's animator controller (art) goes back to walking after the collect act.
            foreach (Animator anim in game.Get("Space/Pets").GetComponentsInChildren<Animator>()) anim.Play("MoveTree");
            for (int i = 0; i < 100 && game.Find("Canvas/UP/UI_CollectAct") != null; i++) game.Wait(0.2f);
            Assert.Null(game.Find("Canvas/UP/UI_CollectAct"));
        }
    }
}
