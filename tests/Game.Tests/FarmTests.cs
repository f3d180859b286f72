/*
 * Drives the farm through the shared game run: its scene and lands, the land controls, unlock tips
 * and the storehouse. The constructor starts the game and opens the farm. Dispose, which xUnit
 * calls after each test, leaves by the farm's Home button and waits for the home screen. A land's
 * state is shown by the name of the object under its item, such as land_empty, land_locked,
 * crop_901_ok or crop_904_grow, so tests check state by finding those names. The last test calls
 * the land-control rules directly.
 */
using melbeVo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The farm: its scene and lands, its screen, the land controls, the unlock tips, the storehouse (J127, J006, J043, J044, J045, J097, J096).</summary>
    [Collection("Game")]
    public class FarmTests : System.IDisposable
    {
        /// <summary>
        /// Lands are named Land1, Land2 and so on under this prefix.
        /// </summary>
        const string Lands = "Space/Farm/Lands/";
        readonly GameRun game;

        public FarmTests(GameRun game)
        {
            this.game = game;
            game.Start();
            game.OpenFarm();
            game.Wait(1f);
        }

        public void Dispose()
        {
            game.Wait(1f);
            game.Click("Canvas/UI_Farm/Home");
            // Up to 20 s is allowed for the home screen before the next test begins.
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
        }

        // A tap on a land of the farm scene, as the player gives it.
        void ClickLand(int n)
        {
            // Sends the click through the run's script, then waits half a second for the land
            // controls to react.
            game.Run("click " + Lands + "Land" + n, "wait 0.5");
        }

        [Fact]
        public void J127_FarmButtonOpensTheFarmSceneWithTheServersLands()
        {
            Assert.NotNull(game.Find(Lands + "Land4/item/land_empty"));
            Assert.NotNull(game.Find(Lands + "Land6/item/land_locked"));
            Assert.NotNull(game.Find("FarmScene/FarmPet0"));
            Assert.NotNull(game.Find("Canvas/UI_FarmCtr"));
        }

        [Fact]
        public void J006_ClickingARipeLandTwiceHarvestsIt()
        {
            Assert.NotNull(game.Find(Lands + "Land1/item/crop_901_ok"));
            // The first tap on a ripe land only opens the item controls; the gold is read between
            // the taps so the harvest is measured alone.
            ClickLand(1);
            Assert.NotNull(game.Find("Canvas/UI_FarmCtr/ItemsBg"));
            int gold = GameProxy.m_PlayerInfo.playervo.gold;
            ClickLand(1);
            Assert.NotNull(game.WaitFor(Lands + "Land1/item/land_empty", 10f));
            Assert.Null(game.Find(Lands + "Land1/item/crop_901_ok"));
            Assert.Equal(gold + 80, GameProxy.m_PlayerInfo.playervo.gold); // the crop's outPut in FarmItem.json
        }

        [Fact]
        public void J044_AnEmptyLandListsTheSeedsASeedDraggedOntoItIsSownAndAGrowingOneSpeedsUp()
        {
            ClickLand(3);
            Transform items = game.Get("Canvas/UI_FarmCtr/ItemsBg/Items").transform;
            // Seed entries are named by their id, so Find("901") checks that seed is listed.
            Assert.NotNull(items.Find("901"));
            Assert.NotNull(items.Find("918"));
            game.Run("drag Canvas/UI_FarmCtr/ItemsBg/Items/901 to " + Lands + "Land3");
            Assert.NotNull(game.WaitFor(Lands + "Land3/item/crop_901_ready", 10f));
            Assert.Null(game.Find(Lands + "Land3/item/land_empty"));

            ClickLand(2);
            // Land 2 holds a growing 904, whose speed-up costs 6 diamonds, the amount taken when
            // it ripens.
            Assert.Equal("6", game.TextOf("Canvas/UI_FarmCtr/Speed/costNum"));
            int diamond = GameProxy.m_PlayerInfo.playervo.diamond;
            game.Click("Canvas/UI_FarmCtr/Speed");
            Assert.NotNull(game.WaitFor(Lands + "Land2/item/crop_904_ok", 10f));
            Assert.Null(game.Find(Lands + "Land2/item/crop_904_grow"));
            Assert.Equal(diamond - 6, GameProxy.m_PlayerInfo.playervo.diamond);
        }

        [Fact]
        public void J045_ALockedLandAsksToUnlockItAndBuyingOpensIt()
        {
            ClickLand(5);
            Assert.NotNull(game.WaitFor("Canvas/UI_FarmTips/UI/tips1", 5f));
            Assert.Equal("立即解锁？", game.TextOf("Canvas/UI_FarmTips/UI/tips1/word"));
            Assert.Equal("1000", game.TextOf("Canvas/UI_FarmTips/UI/tips1/Buy/Buy/Num")); // Farm.json's goldCost: the player is past its level
            int gold = GameProxy.m_PlayerInfo.playervo.gold;
            game.Click("Canvas/UI_FarmTips/UI/tips1/Buy/Buy");
            // Buying turns locked land 5 into an empty tree land and costs exactly the 1000 gold
            // shown.
            Assert.NotNull(game.WaitFor(Lands + "Land5/item/tree_empty", 10f));
            Assert.Null(game.Find(Lands + "Land5/item/land_locked"));
            Assert.Equal(gold - 1000, GameProxy.m_PlayerInfo.playervo.gold);
        }

        [Fact]
        public void J043_J097_PackageOpensTheStorehouseWithTheServersItems()
        {
            game.Click("Canvas/UI_Farm/Package");
            game.Wait(1f);
            Assert.NotNull(game.Find("Canvas/UI_StoreHouse/UI/ScrollView/Viewport/Content/951/Progress"));
            // Storehouse entries are named by item id; item 700002's Progress shows its count, 2.
            Assert.Equal("2", game.TextOf("Canvas/UI_StoreHouse/UI/ScrollView/Viewport/Content/700002/Progress"));
            game.Click("Canvas/UI_StoreHouse/UI/BackBtn/BackBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_StoreHouse/UI"));
        }

        [Fact]
        public void J097_GivingUpAStoredItemLowersItsCountAndTheUsedSpace()
        {
            game.Click("Canvas/UI_Farm/Package");
            game.Wait(1f);
            const string Item = "Canvas/UI_StoreHouse/UI/ScrollView/Viewport/Content/100003/";
            int count = int.Parse(game.TextOf(Item + "Progress"));
            // CapacityText reads "used/capacity", so "12/40" gives used 12, and index 1 gives the
            // capacity 40.
            int used = int.Parse(game.TextOf("Canvas/UI_StoreHouse/UI/CapacityText").Split('/')[0]);
            game.Click(Item.TrimEnd('/'));
            Assert.NotNull(game.WaitFor("Canvas/DOWN/UI_ItemGiveUp/UI/ButtonOK", 5f));
            game.Wait(1f);
            Assert.Equal("Fish snack", game.TextOf("Canvas/DOWN/UI_ItemGiveUp/UI/Name"));
            Assert.Equal("1/" + count, game.TextOf("Canvas/DOWN/UI_ItemGiveUp/UI/Num"));
            game.Click("Canvas/DOWN/UI_ItemGiveUp/UI/ButtonOK");
            // Polls for up to 50 × 0.2 = 10 s until the shown count changes from the old value.
            for (int i = 0; i < 50 && game.TextOf(Item + "Progress") == count.ToString(); i++) game.Wait(0.2f);
            Assert.Equal((count - 1).ToString(), game.TextOf(Item + "Progress"));
            // Giving up one item frees one place: the used part drops by one.
            Assert.StartsWith((used - 1) + "/", game.TextOf("Canvas/UI_StoreHouse/UI/CapacityText"));
            game.Click("Canvas/UI_StoreHouse/UI/BackBtn/BackBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_StoreHouse/UI"));
        }

        [Fact]
        public void J096_BuyingStorehouseSpaceRaisesTheCapacity()
        {
            game.Click("Canvas/UI_Farm/Package");
            game.Wait(1f);
            int capacity = int.Parse(game.TextOf("Canvas/UI_StoreHouse/UI/CapacityText").Split('/')[1]);
            game.Click("Canvas/UI_StoreHouse/UI/Plus/Plus");
            game.Wait(1f);
            // The offer costs 30 diamonds for 20 places, and the capacity must rise by exactly 20.
            Assert.Equal("30", game.TextOf("Canvas/UI_StoreHouseBuy/UI/BG/Buy/Buy/Num"));
            Assert.Equal("Expand the storehouse by 20 places?", game.TextOf("Canvas/UI_StoreHouseBuy/UI/BG/word"));
            int diamond = GameProxy.m_PlayerInfo.playervo.diamond;
            game.Click("Canvas/UI_StoreHouseBuy/UI/BG/Buy/Buy");
            // Polls for up to 10 s until the capacity text ends in the new total.
            for (int i = 0; i < 50 && !game.TextOf("Canvas/UI_StoreHouse/UI/CapacityText").EndsWith("/" + (capacity + 20)); i++) game.Wait(0.2f);
            Assert.EndsWith("/" + (capacity + 20), game.TextOf("Canvas/UI_StoreHouse/UI/CapacityText"));
            Assert.Equal(diamond - 30, GameProxy.m_PlayerInfo.playervo.diamond);
            game.Click("Canvas/UI_StoreHouse/UI/BackBtn/BackBtn");
        }

        [Fact]
        public void FarmControlRules_MinesCountAsOneLandTypeAndSeedsFollowTheLandType()
        {
            // After marking a "Get" control on an iron mine, a crystal mine counts as the same
            // grid type and a plant land does not.
            UI_FarmCtrProxy.MarkOneCtr(FarmProxy.FarmLandType.MineIron, UI_FarmCtrProxy.FarmCtrType.Get);
            Assert.True(UI_FarmCtrProxy.GetGridTypeEqual(FarmProxy.FarmLandType.MineCrystal));
            Assert.False(UI_FarmCtrProxy.GetGridTypeEqual(FarmProxy.FarmLandType.Plant));
            // Tree lands list seeds 904 and 905 in that order, and the Tree farm row has id "5".
            Assert.Equal(new[] { "904", "905" }, UI_FarmCtrProxy.GetFarmItemsByType(FarmProxy.FarmLandType.Tree).ConvertAll(vo => vo.id).ToArray());
            Assert.Equal("5", UI_FarmCtrProxy.GetFarmVOByType(FarmProxy.FarmLandType.Tree).id);
        }
    }
}

