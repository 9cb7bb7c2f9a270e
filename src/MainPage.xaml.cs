/*
 * The start page: one button opens the game board page and the other opens the information page,
 * each through the page's NavigationService with a relative URI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace WP7_myDemo01
{
    public partial class MainPage : PhoneApplicationPage
    {
        // コンストラクター
        public MainPage()
        {
            InitializeComponent();
        }

        private void Play_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Scene01.xaml", UriKind.Relative));
        }

        private void Info_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Info.xaml", UriKind.Relative));
        }
    }
}
