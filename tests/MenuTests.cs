/*
 * Checks the main menu: that the app opens on it with its two buttons and what it writes to the
 * output. It also checks that both the Info page's Back button and the hardware back key return to
 * it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace WP7_myDemo01.Tests
{
    public class MenuTests : PhoneTest
    {
        [Fact]
        public void StartShowsMainMenu()
        {
            Assert.IsType<MainPage>(Shown);
            // The app's RootFrame must be both the root visual and the frame the phone drives.
            Assert.Same(((App)Application.Current).RootFrame, Application.Current.RootVisual);
            Assert.Same(phone.Frame, Application.Current.RootVisual);
            var buttons = ((Panel)Shown.Content).Children.OfType<Button>().Select(b => b.Content);
            Assert.Equal(new object[] { "Play", "Info" }, buttons);
            Assert.StartsWith("MainPage: Jeweled Guest [Play] [Info]", output.ToString());
        }

        [Fact]
        public void InfoBackButtonAndBackKeyReturnToMainMenu()
        {
            phone.Input("tap Info");
            Assert.IsType<Info>(Shown);
            phone.Input("tap Back");
            Assert.IsType<MainPage>(Shown);

            phone.Input("tap Info");
            phone.Input("back");
            Assert.IsType<MainPage>(Shown);
            // Back from Info must return to the menu rather than close the app.
            Assert.False(phone.Closed);
        }
    }
}
