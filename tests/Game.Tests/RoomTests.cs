/*
 * Checks the room screen opened from the farm: the furniture placed in the scene under the house
 * prefab, the Decorate list that places and recycles it, and the house atlas. xUnit builds the
 * class for each test, so the constructor starts the game and opens the room before every test.
 * Dispose, called after each test, presses the room's Back and waits for the home screen.
 * Furniture in the scene is counted by object name, and list rows are found by item id.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The room (reached from the farm): its scene and furniture, the furniture list, the house atlas (J128, J014, J088, J058).</summary>
    [Collection("Game")]
    public class RoomTests : System.IDisposable
    {
        /// <summary>
        /// Placed furniture appears as children named by item id under this node, and the list rows
        /// under List use the same ids.
        /// </summary>
        const string Furnitures = "Space/HouseNode0/HousePrefab/Furnitures";
        const string List = "Canvas/UI_RoomCtr/UI/ScrollView/Viewport/Content/";
        readonly GameRun game;

        public RoomTests(GameRun game)
        {
            this.game = game;
            game.Start();
            game.OpenRoom();
        }

        /// <summary>
        /// xUnit calls this after every test, passed or failed. It taps Back on UI_Room, so each
        /// test has to leave the room screen itself showing, with its own panels closed.
        /// </summary>
        public void Dispose()
        {
            game.Wait(1f);
            game.Click("Canvas/UI_Room/UI/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
        }

        /// <summary>
        /// Counts only direct children with exactly that name, because copies of one furniture
        /// share a name; two dog beds placed give 2.
        /// </summary>
        int Count(string path, string name)
        {
            int n = 0;
            foreach (Transform t in game.Get(path).transform) if (t.name == name) n++;
            return n;
        }

        [Fact]
        public void J128_RoomButtonOnTheFarmOpensTheRoomWithTheServersLayoutAndGrade()
        {
            // The grade label, a sofa and a toy box under their furniture ids, and the room pet
            // all come from the layout loaded when the room opens.
            Assert.Equal("4.5 (12)", game.TextOf("Canvas/UI_Room/UI/Evaluate/Text"));
            Assert.NotNull(game.Find(Furnitures + "/1500005/furn_sofa"));
            Assert.NotNull(game.Find(Furnitures + "/1500002/furn_toy_box"));
            Assert.NotNull(game.Find("Space/pets/RoomPet0"));
        }

        [Fact]
        public void J014_J088_DecorateListsTheFurnitureAndPuttingOneOnPlacesIt()
        {
            game.Click("Canvas/UI_Room/UI/Decorate");
            game.Wait(1f);
            Assert.Equal("Dog bed", game.TextOf(List + "1500001/name"));
            Assert.Equal("Sofa", game.TextOf(List + "1500005/name"));
            // Placed dog beds are counted first so the check holds whatever the room started with.
            // A list tap adds one to the scene at once, before Yes confirms it.
            int placed = Count(Furnitures, "1500001");

            game.Click(List + "1500001");
            game.Wait(1f);
            Assert.Equal(placed + 1, Count(Furnitures, "1500001"));
            game.Click("Canvas/UI_RoomCtr/UI/tip2/Yes");
            // Polls up to 10 s for the zero-stock label, after which the placed count shows in
            // green out of 3, e.g. 2/3 if one was already placed.
            for (int i = 0; i < 50 && game.TextOf(List + "1500001/word") != "库存：0"; i++) game.Wait(0.2f);
            Assert.Equal("库存：0", game.TextOf(List + "1500001/word"));
            Assert.Equal("<color=green>" + (placed + 1) + "</color>/3", game.TextOf(List + "1500001/num"));

            // After the placing, a tap on the sofa selects it: Recycle takes the sofa off, not the dog bed just placed; it goes back on from the list.
            string sofas = game.TextOf(List + "1500005/word");
            // Each poll below waits for the sofa's stock label to move away from the remembered
            // text, and then back to it.
            game.Run("click " + Furnitures + "/1500005", "wait 0.5", "click Canvas/UI_RoomCtr/UI/tip2/Recycle");
            for (int i = 0; i < 50 && game.TextOf(List + "1500005/word") == sofas; i++) game.Wait(0.2f);
            Assert.Equal(0, Count(Furnitures, "1500005"));
            Assert.Equal(placed + 1, Count(Furnitures, "1500001"));
            game.Run("click " + List + "1500005", "wait 1", "click Canvas/UI_RoomCtr/UI/tip2/Yes");
            for (int i = 0; i < 50 && game.TextOf(List + "1500005/word") != sofas; i++) game.Wait(0.2f);
            Assert.Equal(1, Count(Furnitures, "1500005"));

            game.Click("Canvas/UI_RoomCtr/UI/CloseBtn/CloseBtn");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_RoomCtr/UI"));
        }

        [Fact]
        public void J088_TakingOffAPlacedFurnitureReturnsItToTheListAndPuttingItOnAgainPlacesIt()
        {
            game.Click("Canvas/UI_Room/UI/Decorate");
            game.Wait(1f);
            // Stock label and placed count are taken first, so the test does not depend on what
            // the room holds.
            string stock = game.TextOf(List + "1500001/word");
            int placed = Count(Furnitures, "1500001");
            // A tap on the placed furniture selects it.
            game.Run("click " + Furnitures + "/1500001", "wait 0.5", "click Canvas/UI_RoomCtr/UI/tip2/Recycle");
            for (int i = 0; i < 50 && game.TextOf(List + "1500001/word") == stock; i++) game.Wait(0.2f);
            Assert.Equal(placed - 1, Count(Furnitures, "1500001"));
            // Substring(3) drops the three-character label prefix before parsing; a stock of 0
            // must then read 1 after one is recycled.
            Assert.Equal("库存：" + (int.Parse(stock.Substring(3)) + 1), game.TextOf(List + "1500001/word"));

            game.Click(List + "1500001");
            game.Wait(1f);
            game.Click("Canvas/UI_RoomCtr/UI/tip2/Yes");
            // Putting the item back restores both the original stock label and the placed count.
            for (int i = 0; i < 50 && game.TextOf(List + "1500001/word") != stock; i++) game.Wait(0.2f);
            Assert.Equal(stock, game.TextOf(List + "1500001/word"));
            Assert.Equal(placed, Count(Furnitures, "1500001"));
            game.Click("Canvas/UI_RoomCtr/UI/CloseBtn/CloseBtn");
            game.Wait(1f);
        }

        [Fact]
        public void J058_AtlasListsTheServersMenuItsOutfitRowOpensThePetsOutfitsAndThePetRowIsLocked()
        {
            // The atlas rows come from the server's menu; the first row is the furniture one, with
            // its score and collected count.
            game.Run("click Canvas/UI_Room/UI/Atlas", "wait 1");
            string list = "Canvas/UI_HouseAtlas/UI/Content/Content/", item = list + "Item/";
            Assert.Equal("Furniture atlas", game.TextOf(item + "Name"));
            Assert.Equal("Furniture score: 40", game.TextOf(item + "score"));
            Assert.Equal("Collected 5 / 8", game.TextOf(item + "progress/des"));

            // The second row: the outfits of the player's pet, those collected at their level, the others locked.
            Assert.Equal("Collected 3 / 8", game.TextOf(list + "Item#2/progress/des"));
            // Item#2 is the second row of that name. Tapping it opens the category screen with the
            // pet's outfits, each listed under its id.
            game.Run("click " + list + "Item#2", "wait 2");
            string outfits = "Canvas/UI_HouseAtlasCategory/UI/Content/Content/";
            Assert.Equal("Outfit atlas", game.TextOf("Canvas/UI_HouseAtlasCategory/UI/Title/Title/Text"));
            // The party hat shows its level as +1, and the star glasses carry a lock object.
            Assert.Equal(new[] { "Party hat", "+1" }, new[] { game.TextOf(outfits + "1400001/name"), game.TextOf(outfits + "1400001/lev") });
            Assert.Equal("Star glasses", game.TextOf(outfits + "1400002/name"));
            Assert.NotNull(game.Find(outfits + "1400002/lock"));
            game.Run("click Canvas/UI_HouseAtlasCategory/UI/Title/TL/Exit/Exit", "wait 1");

            // The third row is locked.
            game.Run("click " + list + "Item#3", "wait 0.5");
            // The third row does not open; a message box with text 2123 appears instead.
            Assert.Equal(melbeVo.ConvertDataMgr.GetTextByID("2123"), game.TextOf("MessageBoxCanvas_2d/Content"));
            game.Run("click Canvas/UI_HouseAtlas/UI/Title/TL/Exit/Exit", "wait 1");
            Assert.Null(game.Find("Canvas/UI_HouseAtlas/UI"));
        }
    }
}
