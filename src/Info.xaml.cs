/*
 * A help page whose back key and Back button both reset the shared game state in Global and return
 * to the previous page.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace WP7_myDemo01
{
    public partial class Info : PhoneApplicationPage
    {
        Storyboard sb = new Storyboard();

        // constructor
        public Info()
        {
            InitializeComponent();
            BackKeyPress += new EventHandler<CancelEventArgs>
                (Info_BackKeyPress);
        }

        private void Info_BackKeyPress(object sender, CancelEventArgs e)
        {
            Global.init();
            NavigationService.GoBack();
            // Cancelling stops the system from performing a second back navigation after the
            // manual GoBack.
            e.Cancel = true;
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            Global.init();
            NavigationService.GoBack();
        }
    }
}
