/*
 * Moves relics on the board canvas with storyboards. swap animates two neighbouring relics trading
 * cells over swapTime ms. Its completion handler checks for matches through Global and either
 * swaps the pair back once or restores touch and calls Global.StepFirst. Falling animates every
 * relic's Canvas.Top in one storyboard and then hands over to Global.Mover and Global.StepSecond.
 * Static fields hold the shared state: two reusable storyboards, the pair being animated, and the
 * canConverse flag. Global.touchable is cleared when either animation starts. Each relic's pos
 * must match its index in Global.relics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace WP7_myDemo01
{
    public class Animations
    {
        /// <summary>
        /// Times are in milliseconds. swapTime sets the length of each half of a swap, and fallTime
        /// (5000 ms) sets the length of the whole fall, which every falling animation shares.
        /// </summary>
        public static double startFallTime = 900;
        public static double swapTime = 300;
        public static double fallTime = 5000;

        /// <summary>
        /// One static storyboard serves every swap. Its children are cleared and rebuilt on each
        /// call, so only one swap animation runs at a time.
        /// </summary>
        static Storyboard swapStoryBoard = new Storyboard();

        static DoubleAnimation animForth = new DoubleAnimation();
        static DoubleAnimation animBack = new DoubleAnimation();

        /// <summary>
        /// These hold the pair that is being animated or was animated last. The completion handler
        /// reads them, so each swap call replaces them before starting.
        /// </summary>
        static Relic actRel1, actRel2;


        static Storyboard fallingStoryBoard = new Storyboard();

        /// <summary>
        /// Moves two relics at once, with no animation. The array entries are exchanged first, then
        /// each pos is rewritten from its index, so rel1.pos and rel2.pos already hold the new
        /// cells when the coordinates are computed.
        /// </summary>
        public static void swapping(Relic rel1, Relic rel2)
        {
            Relic swap = Global.relics[rel1.pos]; //ideiglenes mezo beillesztés s felcserélés
            Global.relics[rel1.pos] = Global.relics[rel2.pos];
            Global.relics[rel2.pos] = swap;

            for (int i = 0; i < 64; i++)
            {
                Global.relics[i].pos = i;
            }

            if (Math.Abs(rel1.pos - rel2.pos) == 1)
            {
                // Each cell is 55 px wide. If Global.size is 8, pos 10 gives left (10 % 8) * 55 =
                // 110 and top (10 / 8) * 55 = 55.
                Canvas.SetLeft(rel1, (rel1.pos % Global.size) * 55);
                Canvas.SetLeft(rel2, (rel2.pos % Global.size) * 55);
            }
            else if (Math.Abs(rel1.pos - rel2.pos) == Global.size)
            {
                Canvas.SetTop(rel1, (rel1.pos / Global.size) * 55);
                Canvas.SetTop(rel2, (rel2.pos / Global.size) * 55);
            }

            // Removing and re-adding a child puts it last in Children, so it is drawn above its
            // neighbours.
            Global.canvas.Children.Remove(rel1);
            //Majd visszatesz
            Global.canvas.Children.Add(rel1);
            Canvas.SetLeft(rel1, (rel1.pos % Global.size) * 55);
            Canvas.SetTop(rel1, (rel1.pos / Global.size) * 55);

            Global.canvas.Children.Remove(rel2);
            Global.canvas.Children.Add(rel2);

            Canvas.SetLeft(rel2, (rel2.pos % Global.size) * 55);
            Canvas.SetTop(rel2, (rel2.pos / Global.size) * 55);
        }

        /// <summary>
        /// Animates two neighbouring relics trading cells. Touch stays blocked until the completion
        /// handler decides whether the swap stands.
        /// </summary>
        public static void swap(Relic rel1, Relic rel2)
        {
            Global.touchable = false;

            // The pos fields are swapped first, then the array entries are exchanged at the new
            // positions. Example: with rel1 at 3 and rel2 at 4, rel1.pos becomes 4, rel2.pos
            // becomes 3, relics[3] = rel2 and relics[4] = rel1.
            int swap = rel1.pos; //ideiglenes mezo beillesztés s felcserélés
            rel1.pos = rel2.pos;
            rel2.pos = swap;

            Relic rSwap = Global.relics[rel2.pos];
            Global.relics[rel2.pos] = Global.relics[rel1.pos];
            Global.relics[rel1.pos] = rSwap;

            double act1Left = 0, act1Top = 0, act2Left = 0, act2Top = 0;
            // Pausing freezes a previous swap that is still running, so its current animated
            // coordinates can be read. Stop would reset them to their base values.
            swapStoryBoard.Pause();
            if (actRel1 != null && actRel2 != null)
            {
                act1Left = Canvas.GetLeft(actRel1);
                act1Top = Canvas.GetTop(actRel1);
                act2Left = Canvas.GetLeft(actRel2);
                act2Top = Canvas.GetTop(actRel2);
            }

            swapStoryBoard.Stop();
            swapStoryBoard.Children.Clear();

            // Writing the captured coordinates back as local values keeps an interrupted pair
            // where it was frozen instead of letting it snap back.
            if (actRel1 != null && actRel2 != null)
            {
                Canvas.SetLeft(actRel1, act1Left);
                Canvas.SetTop(actRel1, act1Top);
                Canvas.SetLeft(actRel2, act2Left);
                Canvas.SetTop(actRel2, act2Top);
            }

            actRel1 = rel1;
            actRel2 = rel2;

            animForth.Duration = new Duration(TimeSpan.FromMilliseconds(swapTime));
            animBack.Duration = new Duration(TimeSpan.FromMilliseconds(swapTime));

            // A pos difference of 1 means the relics share a row, so Canvas.Left is animated. A
            // difference of Global.size means they share a column, so Canvas.Top is animated.
            if (Math.Abs(actRel1.pos - actRel2.pos) == 1)
            {
                animForth.From = (actRel1.pos % Global.size) * 55;
                animForth.To = (actRel2.pos % Global.size) * 55;
                animBack.From = (actRel2.pos % Global.size) * 55;
                animBack.To = (actRel1.pos % Global.size) * 55;

                Storyboard.SetTargetProperty(animForth, new PropertyPath(Canvas.LeftProperty));
                Storyboard.SetTargetProperty(animBack, new PropertyPath(Canvas.LeftProperty));
            }

            if (Math.Abs(actRel1.pos - actRel2.pos) == Global.size)
            {
                animForth.From = actRel1.pos / Global.size * 55;
                animForth.To = actRel2.pos / Global.size * 55;
                animBack.From = actRel2.pos / Global.size * 55;
                animBack.To = actRel1.pos / Global.size * 55;

                Storyboard.SetTargetProperty(animForth, new PropertyPath(Canvas.TopProperty));
                Storyboard.SetTargetProperty(animBack, new PropertyPath(Canvas.TopProperty));
            }

            // animForth moves actRel2 from actRel1's new cell, which was actRel2's old cell, to
            // actRel2's new cell. animBack does the reverse for actRel1, so each relic travels
            // from its old cell to its new one.
            Storyboard.SetTarget(animForth, actRel2);
            Storyboard.SetTarget(animBack, actRel1);

            swapStoryBoard.Children.Add(animForth);
            swapStoryBoard.Children.Add(animBack);
            swapStoryBoard.Begin();

            // Removing the handler before adding it keeps exactly one subscription on the shared
            // storyboard across repeated calls.
            swapStoryBoard.Completed -= swapStoryBoard_Completed;
            swapStoryBoard.Completed += swapStoryBoard_Completed;
        }

        /// <summary>
        /// Sets both relics at their final cells, recomputes the matches through Global, then
        /// either reverts the swap or releases the board.
        /// </summary>
        private static void swapStoryBoard_Completed(object sender, EventArgs e)
        {
            //storyBoard Finish
            Global.canvas.Children.Remove(actRel1);
            Global.canvas.Children.Add(actRel1);

            Canvas.SetLeft(actRel1, (actRel1.pos % Global.size) * 55);
            Canvas.SetTop(actRel1, (actRel1.pos / Global.size) * 55);

            Global.canvas.Children.Remove(actRel2);
            Global.canvas.Children.Add(actRel2);

            Canvas.SetLeft(actRel2, (actRel2.pos % Global.size) * 55);
            Canvas.SetTop(actRel2, (actRel2.pos / Global.size) * 55);

            Global.connected = Global.Cleaner(Global.connected);
            Global.connected = Global.Connected(Global.relics);

            // If the first swap forms no match, canConverse is cleared and the pair is swapped
            // back. The second completion then takes the else branch, so the revert happens only
            // once, and touch and Global.StepFirst follow in both cases.
            if (!Global.connected.Contains(true) && canConverse == true)
            {
                canConverse = false;
                swap(Global.swapRel1, Global.swapRel2);
            }
            else
            {
                canConverse = true;
                Global.touchable = true;
                Global.StepFirst();
            }
        }

        public static bool canConverse = true;

        /// <summary>
        /// Animates each relic's Canvas.Top from Global.calcOldTopProp to Global.calcNewTopProp
        /// within one storyboard lasting fallTime ms. Relics flagged in Global.dropTableNormalize
        /// are emptied first but still get an animation.
        /// </summary>
        public static void Falling(List<Relic> relics, List<Relic> newRelics)
        {
            Global.touchable = false;

            // Animations for new relics are inserted from index 64 onward, so relics needs at
            // least 64 entries, or List.Insert throws ArgumentOutOfRangeException.
            int n = 64;
            Duration duration = new Duration(TimeSpan.FromMilliseconds(fallTime));
            List<DoubleAnimation> doubDown = new List<DoubleAnimation>();
            fallingStoryBoard.Duration = duration;

            for (int i = 0; i < relics.Count; i++)
            {
                if (Global.dropTableNormalize.ElementAt(i))
                {
                    relics[i].disappear();
                }
                doubDown.Insert(i, new DoubleAnimation());
                doubDown[i].Duration = duration;
                fallingStoryBoard.Children.Add(doubDown[i]);

                Storyboard.SetTarget(doubDown[i], relics[i]);
                Storyboard.SetTargetProperty(doubDown[i], new PropertyPath("(Canvas.Top)"));

                int oldTopPos = Global.calcOldTopProp(relics[i]);
                int newTopPos = Global.calcNewTopProp(relics[i]);

                doubDown[i].From = oldTopPos;
                doubDown[i].To = newTopPos; 
            }

            for (int i = 0; i < newRelics.Count; i++)
            {
                doubDown.Insert(i + n, new DoubleAnimation());
                doubDown[i + n].Duration = duration;
                fallingStoryBoard.Children.Add(doubDown[i + n]);

                Storyboard.SetTarget(doubDown[i + n], newRelics[i]);
                Storyboard.SetTargetProperty(doubDown[i + n], new PropertyPath("(Canvas.Top)"));

                int oldTopPos = Global.calcOldTopProp(newRelics[i]);
                int newTopPos = Global.calcNewTopProp(newRelics[i]);

                doubDown[i + n].From = oldTopPos;
                doubDown[i + n].To = newTopPos;
            }

            fallingStoryBoard.Begin();

            fallingStoryBoard.Completed -= fallingStoryBoard_Completed;
            fallingStoryBoard.Completed += fallingStoryBoard_Completed;
        }

        /// <summary>
        /// Stop and Clear empty the storyboard for the next Falling call before Global.Mover and
        /// Global.StepSecond continue the turn. Touch is not restored here.
        /// </summary>
        public static void fallingStoryBoard_Completed(object sender, EventArgs e)
        {
            fallingStoryBoard.Stop();
            fallingStoryBoard.Children.Clear();
            Global.Mover(Global.relics, Global.newRelicList);
            Global.StepSecond();
        }
    }
}
