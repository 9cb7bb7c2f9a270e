using System;
using System.IO;
using System.Linq;
using Microsoft.Phone.Controls;
using WindowsPhone;
using Xunit;
using Kind = WP7_myDemo01.Relic.relicsType;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WP7_myDemo01.Tests
{
    /// <summary>Starts the app on a new phone, as the start command does.</summary>
    public abstract class PhoneTest
    {
        protected readonly StringWriter output = new StringWriter();
        protected readonly Phone phone;

        protected PhoneTest()
        {
            phone = new Phone(output);
            phone.Start<App>();
        }

        protected PhoneApplicationPage Shown => phone.Frame.Content;

        protected static string Tap(int pos) => $"tap {pos % 8 * 55 + 27} {pos / 8 * 55 + 27}";

        /// <summary>The cells in runs of three or more alike, across or down.</summary>
        protected static bool[] Runs(Kind[] board)
        {
            bool[] run = new bool[64];
            for (int a = 0; a < 8; a++)
                for (int b = 0; b < 6; b++)
                    foreach (Func<int, int> cell in new Func<int, int>[] { k => a * 8 + b + k, k => (b + k) * 8 + a })
                        if (board[cell(0)] == board[cell(1)] && board[cell(1)] == board[cell(2)])
                            for (int k = 0; k < 3; k++)
                                run[cell(k)] = true;
            return run;
        }

        protected static Kind[] Board() => Global.relics.Select(r => r.type).ToArray();

        protected static Kind[] Swapped(int a, int b)
        {
            Kind[] board = Board();
            (board[a], board[b]) = (board[b], board[a]);
            return board;
        }

        /// <summary>A pair of neighbours whose swap does or does not make a run; deals again where none does.</summary>
        protected (int, int) FindSwap(bool match)
        {
            while (true)
            {
                for (int a = 0; a < 64; a++)
                    foreach (int b in new[] { a + 1, a + 8 })
                        if (b < 64 && (b == a + 8 || b % 8 != 0) && Runs(Swapped(a, b)).Contains(true) == match)
                            return (a, b);
                phone.Input("back");
                phone.Input("tap Play");
            }
        }
    }
}
