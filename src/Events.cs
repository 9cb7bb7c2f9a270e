/*
 * Static input handlers for relics. A first tap selects a relic, and a second tap on a neighbour
 * of the selection starts Animations.swap; a tap anywhere else moves the selection. Taps are
 * ignored while Global.touchable is false, which is the case during animations.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace WP7_myDemo01
{
    public class Events
    {
        public static void currentBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("szöveg: "+sender.ToString());
        }

        public static void relic_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            int posit = ((Relic)sender).pos;
        }

        public static void relic_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!Global.touchable)
                return;
            Global.following = (Relic)sender;
            if (Global.activeRelic == null)
            {
                Global.activeRelic = Global.following;
                Global.activeRelic.setActive();
            }
            else
            {
                if (Global.isNeighborhood(Global.activeRelic, Global.following))
                {
                    // The pair is stored so the swap completion handler can swap it back if no
                    // match forms. The selection is cleared right after the swap starts.
                    Global.swapRel1 = Global.following;
                    Global.swapRel2 = Global.activeRelic;
                    Animations.swap(Global.following, Global.activeRelic);
                    Global.activeRelic.setInactive();
                    Global.activeRelic = null;
                }
                else
                {
                    Global.activeRelic.setInactive();
                    Global.activeRelic = Global.following;
                    Global.activeRelic.setActive();
                }
            }
        }

    }
}
