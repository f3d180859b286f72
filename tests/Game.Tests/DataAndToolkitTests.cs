/*
 * Runs game code directly, without the game's screens: the shop and language tables loaded from
 * JSON, text lookup with parameters, and the common button's text and click. The constructor
 * resets the engine loop before each test, and Run drives the loaders' coroutines to their end
 * synchronously.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using CoreGameLib;
using melbeVo;
using net.ib.dt.db.vo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DataAndToolkitTests
    {
        public DataAndToolkitTests()
        {
            EngineLoop.Reset();
        }

        /// <summary>
        /// Steps the routine to its end and recurses into every IEnumerator it yields, so a nested
        /// loader finishes before the outer one goes on; other yielded values are ignored.
        /// </summary>
        static void Run(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator nested) Run(nested);
            }
        }

        [Fact]
        public void ShopTableLoadsEveryRowByIdAndItsCostsParseToCurrencies()
        {
            DataBase.JsonFilaPath = "JsonDatas/";
            Run(DataBase.LoadData<ShopVO>("json_bundle", "Shop"));

            string file = Path.Combine(Resources.Root, "Data", "Resources", "JsonDatas", "Shop.json");
            // The expected row count is read from the same JSON file, so the check holds whatever
            // rows the table has.
            int rows = JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetArrayLength();
            Assert.Equal(rows, DataBase.GetDataDictionary<ShopVO>().Count);
            Assert.False(DataBase.HasData<ShopVO>("999999"));

            // Row 90002's cost string parses into two entries in order: id 14 amount 10, then id 3
            // amount 5.
            List<proto.Res> cost = UIHelper.String2ResList(DataBase.GetData<ShopVO>("90002").saleCost);
            Assert.Equal(new uint[] { 14, 3 }, cost.Select(r => r.id));
            Assert.Equal(new[] { 10, 5 }, cost.Select(r => r.amount));
        }

        [Fact]
        public void TextsResolveByIdWithTheirParametersFilledInOrder()
        {
            Run(DataBase.LoadData<LanguageVO>("json_bundle", "Language"));
            GameConfig.LANGUAGE_SETTING = Assets.Script.Enum_Language.English;

            // The comma-separated parameters fill text 20's placeholders in order: "2,5" gives
            // "Training room 2-5".
            Assert.Equal("Training room 2-5", ConvertDataMgr.GetTextByID("20", "2,5"));
            Assert.Equal("Egg fragments: 7", ConvertDataMgr.GetTextByID("46", "7"));
        }

        [Fact]
        public void CommonButtonShowsItsTextAndRunsItsCallbackOnClick()
        {
            GameObject btn = Object.Instantiate(GameObject.Placeholder("UI_CommonBtn"));
            int clicks = 0;
            btn.FillCommonBtn(new UIHelper.FillCommonBtnData { text = "OK", clickEvent = go => clicks++ });

            PointerInput.Click(btn);
            // Two frames let the simulated click reach the button's callback.
            EngineLoop.RunFrames(2);

            Assert.Equal("OK", btn.transform.Find("Text").GetComponent<Text>().text);
            Assert.Equal(1, clicks);
        }
    }
}
