/*
 * Walks from home into the room, its atlas and the furniture category, then checks the listings,
 * an item's detail page and an upgrade against the server's data. The constructor navigates to the
 * category screen and waits for item 2500001 to be listed. Dispose backs out through each exit to
 * the home screen. xUnit builds and disposes an instance around every test, so each one starts and
 * ends at the same place. The rules test drives HouseAtlasCateItemDataUI.UpdateArgs alone, without
 * the UI. The upgrade spends the shared run's gold on the server.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The house atlas reached from the room: its categories, an item's detail, the level-up (J057, J059, J060).</summary>
    [Collection("Game")]
    public class HouseAtlasTests : System.IDisposable
    {
        const string Cate = "Canvas/UI_HouseAtlasCategory/UI/Content/";
        /// <summary>
        /// The spelling "Detial" must match the screen's object name.
        /// </summary>
        const string Detail = "Canvas/UI_HouseAtlasDetial/UI/Content/";
        readonly GameRun game;

        public HouseAtlasTests(GameRun game)
        {
            this.game = game;
            game.Start();
            // OpenRoom goes through the farm screen to reach the room.
            game.OpenRoom();
            game.Click("Canvas/UI_Room/UI/Atlas");
            game.Wait(1f);
            game.Click("Canvas/UI_HouseAtlas/UI/Content/Content/Item");
            // Up to five seconds for the category's first item to be listed.
            Assert.NotNull(game.WaitFor(Cate + "Content/2500001", 5f));
        }

        public void Dispose()
        {
            // Exits in the reverse order of the constructor: the category, the atlas, then the
            // room's Back.
            game.Click("Canvas/UI_HouseAtlasCategory/UI/Title/TL/Exit/Exit");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_HouseAtlasCategory"));
            game.Click("Canvas/UI_HouseAtlas/UI/Title/TL/Exit/Exit");
            game.Wait(1f);
            game.Click("Canvas/UI_Room/UI/Back");
            Assert.NotNull(game.WaitFor("Canvas/UI_Home", 20f));
            game.Wait(1f);
        }

        [Fact]
        public void J057_TheFurnitureAtlasListsEachTabsFurnitureWithTheServersLevels()
        {
            // Tab 2 is the one selected on arrival.
            Assert.Equal("Big furniture", game.TextOf(Cate + "center1/ScrollLess/Viewport/Content/2/select/Label"));
            Assert.Equal("Dog bed", game.TextOf(Cate + "Content/2500001/name"));
            Assert.Equal("Sofa", game.TextOf(Cate + "Content/2500005/name"));

            game.Click(Cate + "center1/ScrollLess/Viewport/Content/1");
            game.Wait(1f);
            Assert.Equal("Toy box", game.TextOf(Cate + "Content/2500002/name"));
            // "+2" is the level the server keeps for this item.
            Assert.Equal("+2", game.TextOf(Cate + "Content/2500002/lev"));
            // Switching to tab 1 drops tab 2's items from the list.
            Assert.Null(game.Find(Cate + "Content/2500001"));
        }

        [Fact]
        public void AtlasItemRules_PapersAndGoldDecideUpgradeAndMakeAndTheLastLevelEndsUpgrades()
        {
            // level 2 of a one-star furniture takes 4 papers and 200 gold (FurnitureAtlasLevel row 2)
            HouseAtlasCateItemDataUI got = new HouseAtlasCateItemDataUI { atlasType = 1, starNum = 1, lev = 1, isGet = true, amount = 4 };
            // UpdateArgs recomputes the flags from the fields, so it follows every change.
            got.UpdateArgs();
            Assert.True(got.isCanLevel);
            // 3 papers is one short of the 4 needed.
            got.amount = 3;
            got.UpdateArgs();
            Assert.False(got.isCanLevel);
            // Level 10 counts as the last level.
            got.lev = 10;
            got.UpdateArgs();
            Assert.True(got.isUpToEnd);

            // making a three-star furniture takes the 5 papers of level 1; a level limit above the player's holds it back
            HouseAtlasCateItemDataUI notGot = new HouseAtlasCateItemDataUI { atlasType = 1, starNum = 3, lev = 1, amount = 5, limitLV = 99 };
            notGot.UpdateArgs();
            Assert.True(notGot.isCanMake);
            // Making and the level limit are separate flags: with 5 papers it can be made, yet the
            // limit of 99 still holds it back.
            Assert.True(notGot.isNeedLimit);
            notGot.amount = 4;
            notGot.UpdateArgs();
            // 4 papers is one short of the 5 needed.
            Assert.False(notGot.isCanMake);
        }

        [Fact]
        public void J059_J060_AnItemsDetailUpgradesItOnTheServerAndShowsTheLevelUp()
        {
            game.Click(Cate + "Content/2500001");
            game.Wait(1f);
            Assert.Equal("Dog bed", game.TextOf(Detail + "Name"));
            // right and left each move one item of the category
            game.Click(Detail + "rightBtn");
            game.Wait(1f);
            Assert.Equal("Sofa", game.TextOf(Detail + "Name"));
            game.Click(Detail + "leftBtn");
            game.Wait(1f);
            Assert.Equal("Dog bed", game.TextOf(Detail + "Name"));
            Assert.Equal("+1", game.TextOf(Detail + "lev"));
            // The upgrade button shows the cost of 100 gold.
            Assert.Equal("100", game.TextOf(Detail + "btnParent/upLevelBtn/upLevelBtn/Num"));
            // Gold is read before the upgrade, so the drop can be checked against the 100 shown.
            int gold = melbeVo.GameProxy.m_PlayerInfo.playervo.gold;
            // a furniture got, with the papers and gold for its next level: upgrade and make, not the grey upgrade
            Assert.Null(game.Find(Detail + "btnParent/upLevelGrayBtn"));
            Assert.NotNull(game.Find(Detail + "btnParent/makeBtn/makeBtn"));

            game.Click(Detail + "btnParent/upLevelBtn/upLevelBtn");
            Assert.NotNull(game.WaitFor("Canvas/UI_HouseAtlasUP/UI/AboutScore/score", 5f));
            // The server's deduction has reached the client's player data.
            Assert.Equal(gold - 100, melbeVo.GameProxy.m_PlayerInfo.playervo.gold);
            Assert.Equal("+2", game.TextOf(Detail + "lev"));
            // The detail page's total score and the level-up panel's score are separate texts,
            // each checked as shown.
            Assert.Equal("Furniture score: 24", game.TextOf(Detail + "score"));
            Assert.Equal("+2", game.TextOf("Canvas/UI_HouseAtlasUP/UI/parent/2500001/lev"));
            Assert.Equal("20", game.TextOf("Canvas/UI_HouseAtlasUP/UI/AboutScore/score"));
            Assert.Equal("+2", game.TextOf(Cate + "Content/2500001/lev"));

            // Clicking each mask closes its panel: the level-up first, then the detail.
            game.Click("Canvas/UI_HouseAtlasUP/Mask");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_HouseAtlasUP"));
            game.Click("Canvas/UI_HouseAtlasDetial/Mask");
            game.Wait(1f);
            Assert.Null(game.Find("Canvas/UI_HouseAtlasDetial"));
        }
    }
}
