/*
 * A finished-game page whose back key and Back button both reset the shared game state in Global,
 * remove the newest back-stack entry and then go back, so the player returns past the board page
 * to the page before it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace WP7_myDemo01
{
    public partial class Endgame : PhoneApplicationPage
    {
        // constructor
        public Endgame()
        {
            InitializeComponent();
            BackKeyPress += new EventHandler<CancelEventArgs>
                (Endgame_BackKeyPress);
        }

        private void Endgame_BackKeyPress(object sender, CancelEventArgs e)
        {
            Global.init();
            // ボタンでの移動のみを認めるために、これを付加すれば良いみたい。
            NavigationService.RemoveBackEntry();
            NavigationService.GoBack();
            // Navigation has already been done above, so the default back action is cancelled.
            e.Cancel = true;
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            Global.init();
            // ボタンでの移動のみを認めるために、これを付加すれば良いみたい。
            NavigationService.RemoveBackEntry();
            NavigationService.GoBack();
        }
    }
}
