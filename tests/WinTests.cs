/*
 * Checks winning: painting every cell and then making a matching swap must show Endgame. Both the
 * Back button and the back key must then return to a main menu with no back history.
 */
using Xunit;

namespace WP7_myDemo01.Tests
{
    public class WinTests : PhoneTest
    {
        /// <summary>Starts a game, paints every cell of the dealt board and plays a swap that matches.</summary>
        void Win()
        {
            phone.Input("tap Play");
            (int a, int b) = FindSwap(true);
            // Every cell is painted before the swap, so the match made by the swap is what
            // triggers the win.
            for (int i = 0; i < 64; i++)
                Global.paintwork[i] = true;
            phone.Input(Tap(a));
            phone.Input(Tap(b));
            Assert.IsType<Endgame>(Shown);
        }

        [Fact]
        public void PaintingEveryCellWinsAndBackReturnsToMainMenu()
        {
            Win();
            Assert.Contains("MessageBox: Congratulations! You win the GAME!", output.ToString());
            phone.Input("tap Back");
            Assert.IsType<MainPage>(Shown);
            // CanGoBack false means no page remains in the back history behind the menu.
            Assert.False(phone.Frame.CanGoBack);

            Win();
            phone.Input("back");
            Assert.IsType<MainPage>(Shown);
            Assert.False(phone.Frame.CanGoBack);
            Assert.False(phone.Closed);
        }
    }
}
