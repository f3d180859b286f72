/*
 * Checks what GameRun recorded while Start booted the game to home: the login state, the message
 * for an empty account, the open connection, and the name and gold shown on the currency bar.
 */
using melbeVo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: boot, login screen, sign-in, connection, home (J007, J011, J022, J055, J008).</summary>
    [Collection("Game")]
    public class StartTests
    {
        readonly GameRun game;

        public StartTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        [Fact]
        public void J007_GameAppBootsThroughLoginToTheHomeScreen()
        {
            Assert.True(game.HomeReached);
            Assert.True(LoginInfo.LoginState);
        }

        [Fact]
        public void J011_SignInWithAnEmptyAccountShowsTheCodesMessageAndARealOneConnects()
        {
            // EmptyAccountMessage must equal text 906.
            Assert.Equal(ConvertDataMgr.GetTextByID("906"), game.EmptyAccountMessage);
            Assert.NotNull(melbeVo.Net.ConnectionProxy.connection);
        }

        [Fact]
        public void J022_CurrencyBarShowsThePlayersNameAndCurrenciesFromTheServer()
        {
            Assert.Equal("Momo", game.HomeName);
            // The gold is compared as the label's text, not as a number.
            Assert.Equal("50000", game.HomeGold);
        }
    }
}
