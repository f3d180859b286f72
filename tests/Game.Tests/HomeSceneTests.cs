/*
 * Drives the home scene through the shared GameRun as a player would: it clicks scene objects by
 * their paths, then checks the objects, texts and currency that follow. Each test's instance calls
 * game.Start, which reuses the one signed-in run or quits back to the start screen and signs in
 * again, so every test begins at home. Most tests feed command lines to the in-process player
 * through game.Run. The scene-output test instead starts a separate player process with
 * GameRun.Player and reads its printed dump lines, so its timings count from a fresh sign-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGameLib;
using melbeVo;
using net.ib.dt.db.vo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The home scene: taps and their effects, the scene triggers, the door menu and its themes, the mailbox (J015, J016, J067, J017, J018, J030, J056, J031), tapped as the player taps.</summary>
    [Collection("Game")]
    public class HomeSceneTests
    {
        /// <summary>
        /// Path prefix of the yard's tappable objects; a name such as Door or Mailbox is appended
        /// to it.
        /// </summary>
        const string Items = "Space/Landscape/SceneItems/";
        readonly GameRun game;

        public HomeSceneTests(GameRun game)
        {
            this.game = game;
            game.Start();
            // Two seconds of frames pass after Start before any test looks objects up.
            game.Wait(2f);
        }

        [Fact]
        public void J015_J016_J067_TappingTheYardShowsTheTouchEffectAndMarksThePointOnTheFloor()
        {
            Transform node = game.Get("Canvas/UP/UI_MouseEffect/touchScreenEffectNode").transform;
            // The count is taken first, so the check is exactly one more effect after one click,
            // whatever earlier taps left behind.
            int touches = node.childCount;
            Vector3 floor = game.Get("Space/Landscape/YardSceneCollider/floor").transform.position;

            game.Run("click Space/Landscape/YardSceneCollider/floor");
            Assert.Equal(touches + 1, node.childCount);
            // The pet walks to the point (its mark), or shows it can't (too near, out of its bounds).
            Vector3 mark = (game.Find("SceneClickAndEffectScene/XuanZhongEffect") ?? game.Get("SceneClickAndEffectScene/NotXuanZhongEffect")).transform.position;
            // Only x and z are compared, each within 0.3; the height is left out, and the failure
            // message prints the mark.
            Assert.True(Mathf.Abs(mark.x - floor.x) < 0.3f && Mathf.Abs(mark.z - floor.z) < 0.3f, mark.ToString());
        }

        [Fact]
        public void J067_ATapsTouchEffectGoesAfterItsSecond()
        {
            Transform node = game.Get("Canvas/UP/UI_MouseEffect/touchScreenEffectNode").transform;
            int touches = node.childCount;
            game.Run("click Space/Landscape/House/Wall");
            Assert.Equal(touches + 1, node.childCount);
            // 1.5 seconds is past the effect's one second, so the count falling back to its
            // starting value shows the effect removed itself.
            game.Wait(1.5f);
            Assert.Equal(touches, node.childCount);
        }

        [Fact]
        public void J018_TheHeartbeatsSceneOutputBringsTheGarbageAndAnAnimalTappedAsOftenAsItsRowAsksPaysItsOutput()
        {
            // In a run of its own, the garbage comes with the first heartbeats; the animals half a minute after the sign-in; a small one takes the row's
            // first clickCount of taps and pays the row's outPut for each of its parts (copies2's first).
            SceneOutputVO row = DataBase.GetData<SceneOutputVO>("11");
            // With a row whose clickCount is "3,5", outPut "x^10" and copies2 "2,4", taps is 3 and
            // pay is 10 * 2 = 20.
            int taps = int.Parse(row.clickCount.Split(',')[0]);
            int pay = int.Parse(row.outPut.Split('^')[1]) * int.Parse(row.copies2.Split(',')[0]);
            // The 22 seconds here plus the sign-in's own 10 come to 32, past the half minute the
            // animals take to appear.
            List<string> lines = new List<string> { "click Canvas/UI_SignIn/UI/bg/Return", "wait 22", "dump TriggerParent/7/ItemNode/item_garbage/Goods", "dump Canvas/MID/UI_Currency/gold/Text" };
            // The loop starts at 1, so taps - 1 taps come before the first animal dump; the last
            // tap comes after it, and the dumps bracket it.
            for (int i = 1; i < taps; i++) lines.AddRange(new[] { "click Space/Pets/animal/bird_small", "wait 0.3" });
            lines.AddRange(new[] { "dump Space/Pets/animal", "click Space/Pets/animal/bird_small", "wait 6", "dump Space/Pets/animal", "dump Canvas/MID/UI_Currency/gold/Text" });
            // The returned lines start after the sign-in's "waited 10s" and leave out every
            // "waited" line, so only the clicks and dumps remain.
            string[] run = GameRun.Player("alice", lines.ToArray());

            Assert.Contains(run, l => l.StartsWith("TriggerParent/7/ItemNode/item_garbage/Goods"));
            // the small animals of the three outputs before the last tap and after it
            Func<int, int> smalls = dump => run.Skip(dump).TakeWhile(l => l.StartsWith("Space/Pets/animal") && !l.Contains(": ")).Count(l => l.Contains("_small at"));
            // Three small animals are listed before the last tap and two after it, so the tapped
            // bird has left.
            Assert.Equal(3, smalls(Array.IndexOf(run, "Space/Pets/animal")));
            Assert.Equal(2, smalls(Array.LastIndexOf(run, "Space/Pets/animal")));
            // Gold dumps print the text in quotes, and Split('"')[1] takes the number; the two
            // dumps bracket the last tap.
            List<int> gold = run.Where(l => l.StartsWith("Canvas/MID/UI_Currency/gold/Text ")).Select(l => int.Parse(l.Split('"')[1])).ToList();
            Assert.Equal(gold[0] + pay, gold[1]);
        }

        [Fact]
        public void J017_J018_TheYardHoldsOneTriggerPerConfigRowAndOnlyItsItemOpensIt()
        {
            // TriggerParent holds one child for each SceneTriggerVO row.
            Assert.Equal(DataBase.GetDataDictionary<SceneTriggerVO>().Count, game.Get("TriggerParent").transform.childCount);
            game.Run("click Space/Landscape/House/Wall", "wait 2");
            Assert.Null(game.Find("Canvas/UI_ClickDoor"));
            Assert.Null(game.Find("Canvas/UI_ClickMail"));
        }

        [Fact]
        public void J016_J030_TappingTheDoorOpensItsMenuAndCloses()
        {
            game.Run("click " + Items + "Door", "wait 2");
            Assert.Equal("Decorate", game.TextOf("Canvas/UI_ClickDoor/UI/Room/Text"));
            Assert.Equal("Change theme", game.TextOf("Canvas/UI_ClickDoor/UI/Theme/Text"));
            game.Run("click Canvas/UI_ClickDoor/UI/CloseBtn/CloseBtn", "wait 1");
            Assert.Null(game.Find("Canvas/UI_ClickDoor"));
        }

        [Fact]
        public void J056_ThemesListTheServersThemesAndUsingOneSetsIt()
        {
            const string grid = "Canvas/DOWN/UI_HomeTheme/UI/Scroll/Viewport/Grid/";
            game.Run("click " + Items + "Door", "wait 2", "click Canvas/UI_ClickDoor/UI/Theme", "wait 2");
            Assert.Equal("Garden", game.TextOf(grid + "homeItem/notEmpty/title/titleTex"));
            // homeItem#2 is the second active sibling named homeItem, in the path form that Find
            // takes.
            Assert.Equal("Snow town", game.TextOf(grid + "homeItem#2/notEmpty/title/titleTex"));
            game.Run("click " + grid + "homeItem#2/notEmpty/BtnGreen/BtnGreen", "wait 3");
            // The theme in use shows the grey button: it moves to the second item, and the scene
            // swaps theme_garden for theme_snow.
            Assert.NotNull(game.Find(grid + "homeItem#2/notEmpty/BtnGray"));
            Assert.Null(game.Find(grid + "homeItem/notEmpty/BtnGray"));
            Assert.NotNull(game.Find("Space/Scene/Theme/theme_snow"));
            Assert.Null(game.Find("Space/Scene/Theme/theme_garden"));
            game.Run("click Canvas/DOWN/UI_HomeTheme/UI/Title/TL/Exit/Exit", "wait 1");
            Assert.Null(game.Find("Canvas/DOWN/UI_HomeTheme"));
            // Closes the door menu the theme screen was opened from.
            game.Run("click Canvas/UI_ClickDoor/UI/CloseBtn/CloseBtn", "wait 1");
        }

        [Fact]
        public void J031_TheMailboxsStaminaIsPickedUpOnceAndItsFlagStaysGoneOnTheNextSignIn()
        {
            const string Flag = Items + "Mailbox_E", Sp = "Canvas/MID/UI_Currency/power/Text";
            Assert.NotNull(game.Find(Flag));
            // The stamina text reads "current/max"; "30/100" gives 30.
            int sp = int.Parse(game.TextOf(Sp).Split('/')[0]);
            game.Run("click " + Items + "Mailbox", "wait 2", "click Canvas/UI_ClickMail/UI/Sp", "wait 1");
            Assert.Null(game.Find(Flag));
            Assert.NotNull(game.Find("Canvas/UP/UI_CollectAct/AwardNode"));
            // The pet's collect act and the reward flying to the currency bar end by themselves.
            game.Run("wait 8");
            Assert.Null(game.Find("Canvas/UP/UI_CollectAct"));
            Assert.Equal(sp + 20, int.Parse(game.TextOf(Sp).Split('/')[0]));

            // Signing in again as alice reloads the account from the server, so the flag checked
            // below is the state the server kept.
            game.SwitchAccount("alice");
            Assert.Null(game.Find(Flag));
            game.Run("click " + Items + "Mailbox", "wait 2", "click Canvas/UI_ClickMail/UI/Sp", "wait 1");
            // A second pickup shows the message box with text row "1236".
            Assert.Equal(ConvertDataMgr.GetTextByID("1236"), game.TextOf("MessageBoxCanvas_2d/Content"));
            game.Run("click Canvas/UI_ClickMail/UI/CloseBtn/CloseBtn", "wait 2");
        }
    }
}
