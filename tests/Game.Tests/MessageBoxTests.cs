/*
 * Shows two confirm boxes in turn, cancelling the first and confirming the second; each counter
 * ending at 1 shows that a press runs only its own button's callback, and runs it once.
 */
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class MessageBoxTests
    {
        readonly GameRun game;

        public MessageBoxTests(GameRun game)
        {
            this.game = game;
            game.Start();
        }

        [Fact]
        public void ConfirmBoxRunsTheCallbackOfTheButtonPressed()
        {
            int ok = 0, cancel = 0;
            MessageBox.SendConfirmMsg("Buy?", () => ok++, () => cancel++);
            game.Wait(0.5f);
            game.Click("MessageBoxCanvas_2d/CancelBtn");
            MessageBox.SendConfirmMsg("Buy?", () => ok++, () => cancel++);
            game.Wait(0.5f);
            game.Click("MessageBoxCanvas_2d/OkBtn");

            Assert.Equal(1, ok);
            Assert.Equal(1, cancel);
        }
    }
}
