/*
 * Tests the game scene by driving a simulated phone and comparing the static board in Global with
 * boards worked out by the PhoneTest helpers. Every test starts on a freshly dealt scene. A cell
 * index maps to row i / 8 and column i % 8 of 55-pixel squares. AssertSettled holds the invariants
 * that must be true after every deal or move has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Xunit;
using Kind = WP7_myDemo01.Relic.relicsType;

namespace WP7_myDemo01.Tests
{
    public class GameTests : PhoneTest
    {
        /// <summary>
        /// Translucent background colours, alpha 120: cells the tests expect to be painted are Red,
        /// unpainted ones Blue.
        /// </summary>
        static readonly Color Red = Color.FromArgb(120, 255, 50, 50);
        static readonly Color Blue = Color.FromArgb(120, 50, 50, 255);

        public GameTests()
        {
            // The base constructor has already started the app, so tapping Play puts each test on
            // a freshly dealt board.
            phone.Input("tap Play");
        }

        /// <summary>
        /// The board is settled when each of the 64 relics sits at the index matching its pos and
        /// is not EMPTY. It must sit on the canvas at its cell, for example index 10 at left 2 * 55
        /// = 110 and top 1 * 55 = 55. No run of three may remain, and input must be on again.
        /// </summary>
        static void AssertSettled()
        {
            Assert.Equal(64, Global.relics.Count);
            for (int i = 0; i < 64; i++)
            {
                Relic relic = Global.relics[i];
                Assert.Equal(i, relic.pos);
                Assert.NotEqual(Kind.EMPTY, relic.type);
                Assert.Equal((i % 8 * 55, i / 8 * 55), (Canvas.GetLeft(relic), Canvas.GetTop(relic)));
            }
            Assert.DoesNotContain(true, Runs(Board()));
            Assert.True(Global.touchable);
        }

        /// <summary>
        /// The cast assumes each cell background is a SolidColorBrush.
        /// </summary>
        static Color Back(int i) => ((SolidColorBrush)Global.backs[i].Background).Color;

        [Fact]
        public void DealFillsTheBoardWithoutRuns()
        {
            var kinds = new HashSet<Kind>();
            // Back then Play deals a new board, so each pass checks a different deal.
            for (int deal = 0; deal < 3; deal++)
            {
                AssertSettled();
                Assert.All(Enumerable.Range(0, 64), i => Assert.Equal(Blue, Back(i)));
                Assert.DoesNotContain(true, Global.paintwork);
                kinds.UnionWith(Board());
                phone.Input("back");
                phone.Input("tap Play");
            }
            // All three deals together must show exactly six different kinds.
            Assert.Equal(6, kinds.Count);
            Assert.Contains("Scene01: Jeweled Guest", output.ToString());
        }

        [Fact]
        public void SwapWithoutMatchSwapsBack()
        {
            (int a, int b) = FindSwap(false);
            // References are kept so the test can check that the same objects, not merely equal
            // kinds, return to their cells.
            Relic first = Global.relics[a], second = Global.relics[b];
            phone.Input(Tap(a));
            phone.Input(Tap(b));
            Assert.Same(first, Global.relics[a]);
            Assert.Same(second, Global.relics[b]);
            AssertSettled();
            Assert.Null(Global.activeRelic);
        }

        [Fact]
        public void SwapWithMatchPaintsAndSettles()
        {
            (int a, int b) = FindSwap(true);
            // The expected runs are computed before tapping, because the clear and refill change
            // the board.
            bool[] matched = Runs(Swapped(a, b));
            phone.Input(Tap(a));
            phone.Input(Tap(b));
            for (int i = 0; i < 64; i++)
                if (matched[i])
                    Assert.True(Global.paintwork[i] && Back(i).Equals(Red));
            AssertSettled();
        }

        [Fact]
        public void TurningMovesTheInfoPanel()
        {
            // The info panel is looked up by name in the page currently shown.
            var info = (StackPanel)Shown.FindName("Scene01_info");
            phone.Input("turn LandscapeLeft");
            Assert.Equal((0, 1, new Thickness(20, 20, 0, 0)), (Grid.GetRow(info), Grid.GetColumn(info), info.Margin));
            phone.Input("turn PortraitUp");
            Assert.Equal((1, 0), (Grid.GetRow(info), Grid.GetColumn(info)));
        }

        /// <summary>
        /// New relics are built at position 0 until one comes up with the requested kind.
        /// </summary>
        static Relic Of(Kind kind)
        {
            Relic relic;
            do relic = new Relic(0); while (relic.type != kind);
            return relic;
        }

        [Fact]
        public void RunsAndNeighbours()
        {
            // A checkerboard has no runs; add a run of three across, four down, and a pair.
            Kind[] board = Enumerable.Range(0, 64).Select(i => (i / 8 + i) % 2 == 0 ? Kind.GOLD : Kind.SKULL).ToArray();
            // Cell i holds GOLD when (i / 8 + i) is even, so every neighbour differs. Cells 2 to 4
            // make a run across row 0, and 30, 38, 46, 54 make a run down column 6. The pair 57,
            // 58 is too short to be marked.
            int[] across = { 2, 3, 4 }, down = { 30, 38, 46, 54 }, pair = { 57, 58 };
            foreach (int i in across) board[i] = Kind.DIAMOND;
            foreach (int i in down) board[i] = Kind.WATERSTONE;
            foreach (int i in pair) board[i] = Kind.GREENSTONE;
            List<Relic> relics = board.Select(Of).ToList();
            Global.connected = Global.Cleaner(Global.connected);
            List<bool> marked = Global.Connected(relics);
            // The marked indices must equal the across and down cells, in ascending order, with no
            // others.
            Assert.Equal(across.Concat(down).OrderBy(i => i), Enumerable.Range(0, 64).Where(i => marked[i]));

            // Indices 7 and 8 are consecutive but lie at opposite ends of two rows, so they are
            // not neighbours. Cells 0 and 8 are one row apart in the same column.
            Assert.False(Global.isNeighborhood(new Relic(7), new Relic(8)));
            Assert.True(Global.isNeighborhood(new Relic(0), new Relic(8)));
        }

        [Fact]
        public void TapsSelectOnlyWhileInputIsOn()
        {
            phone.Input(Tap(0));
            phone.Input(Tap(2));
            // Cells 0 and 2 are not neighbours, so the second tap moves the selection to 2. The
            // selected relic gets a radial border while the other returns to a solid one.
            Assert.Same(Global.relics[2], Global.activeRelic);
            Assert.IsType<RadialGradientBrush>(Global.relics[2].pic.BorderBrush);
            Assert.IsType<SolidColorBrush>(Global.relics[0].pic.BorderBrush);

            // With input off, tapping neighbour 3 neither changes the selection nor moves relic 2.
            Global.touchable = false;
            phone.Input(Tap(3));
            Assert.Same(Global.relics[2], Global.activeRelic);
            Assert.Equal(2, Global.relics[2].pos);
        }

        [Fact]
        public void ClearDropsRelicsAboveAndFillsColumnTops()
        {
            (int a, int b) = FindSwap(true);
            // The swap and the end of the fall are called directly; the completion handler gets a
            // null sender.
            Animations.swapping(Global.relics[a], Global.relics[b]);
            bool[] cleared = Runs(Board());
            Relic[] before = Global.relics.ToArray();
            Global.StepFirst();
            Animations.fallingStoryBoard_Completed(null, EventArgs.Empty);
            for (int column = 0; column < 8; column++)
            {
                // fall counts the cleared cells in a column, which is how many new relics must
                // fill its top rows.
                int fall = Enumerable.Range(0, 8).Count(row => cleared[row * 8 + column]);
                for (int row = 0; row < 8; row++)
                {
                    // A surviving relic drops by the number of cleared cells below it. If rows 5
                    // to 7 are cleared, the relic in row 2 lands in row 5.
                    int landed = Enumerable.Range(row, 8 - row).Count(r => cleared[r * 8 + column]);
                    if (!cleared[row * 8 + column])
                        Assert.Same(before[row * 8 + column], Global.relics[(row + landed) * 8 + column]);
                    if (row < fall)
                        Assert.DoesNotContain(Global.relics[row * 8 + column], before);
                }
            }
            // After the fall, every relic's pos and canvas top must match its new index.
            for (int i = 0; i < 64; i++)
                Assert.Equal((i, i / 8 * 55.0), (Global.relics[i].pos, Canvas.GetTop(Global.relics[i])));
        }
    }
}
