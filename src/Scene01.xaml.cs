/*
 * Builds the game board when the page is created. It resets Global, empties the field container
 * and attaches Global's canvas. It then creates 64 relics and 64 cell backgrounds wired to the
 * Events handlers, lays them out as an 8 by 8 grid of 55-unit cells, and runs Global.InitStep to
 * settle any runs in the starting layout. Because the page shares Global's lists, later game steps
 * change this board directly. Orientation changes move the info panel around the board.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Threading;


namespace WP7_myDemo01
{
    public partial class Scene01 : PhoneApplicationPage
    {
        private DispatcherTimer timer = new DispatcherTimer();

        public const int size = 8;             //盤面に配置できるレリックの数

        private static Canvas canvas;          //フィールドのCanvasへのポインタ
        private List<Canvas> backs;
        
        /// <summary>
        /// Global.relics is null until Global.init runs, so the constructor assigns this field
        /// again after init.
        /// </summary>
        public static List<Relic> relics = Global.relics;

        public Scene01()
        {
            InitializeComponent();

            Global.init();
            // init creates new lists, so these references must be read after it and not before.
            relics = Global.relics;

            canvas = Global.canvas;
            backs = Global.backs;

            //クリーン処理、他画面遷移時にゴミデータが蓄積 
            for (int i = Scene01_field.Children.Count - 1; i >= 0; i--)
            {
                // Walking the children backwards keeps the remaining indices valid while they are
                // removed.
                Scene01_field.Children.RemoveAt(i);
            }
            Scene01_field.Children.Add(canvas);

            for (int i = 0; i < size * size; i++)
            {
                Relic rel = new Relic(i);
                rel.MouseLeftButtonDown += Events.relic_MouseLeftButtonDown;
                rel.Hold += Events.relic_Hold;
                relics.Add(rel);

                Canvas c = new Canvas();
                c.Background = new SolidColorBrush(Colors.Transparent);
                c.Width = 55;
                c.Height = 55;

                c.MouseLeftButtonDown += Events.currentBack_MouseLeftButtonDown;
                backs.Add(c);
            }

            // For each cell the background is added before its relic, so the relic is drawn above
            // it; i gives the row (Top) and j the column (Left).
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    canvas.Children.Add(backs[i * size + j]);
                    Canvas.SetLeft(backs[i * size + j], j * 55);
                    Canvas.SetTop(backs[i * size + j], i * 55);

                    canvas.Children.Add(relics[i * size + j]);
                    Canvas.SetLeft(relics[i * size + j], j * 55);
                    Canvas.SetTop(relics[i * size + j], i * 55);
                }
            }

            Global.InitStep();

            // 右方のメッセージをつく
            TextBlock textblock = new TextBlock();
            textblock.Text = "Jeweled Guest";
            textblock.FontSize = 30;
            textblock.Foreground
                = new SolidColorBrush(Color.FromArgb(210, 255, 50, 80));
            textblock.HorizontalAlignment = HorizontalAlignment.Center;
            textblock.VerticalAlignment = VerticalAlignment.Center;
            Scene01_info.Children.Add(textblock);
            
            timer.Interval = TimeSpan.FromMilliseconds(100);
            timer.Start();
        }

        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            // PageOrientation values are flags, so this mask matches both portrait directions; in
            // portrait the info panel goes below the board, and in landscape beside it.
            if ((e.Orientation & PageOrientation.Portrait) == PageOrientation.Portrait)
            {
                Grid.SetRow(Scene01_info, 1);
                Grid.SetColumn(Scene01_info, 0);
                Scene01_info.Margin = new System.Windows.Thickness(0);
            }
            else
            {
                Grid.SetRow(Scene01_info, 0);
                Grid.SetColumn(Scene01_info, 1);
                Scene01_info.Margin = new System.Windows.Thickness(20, 20, 0, 0); 
            }
        }
    }
}
