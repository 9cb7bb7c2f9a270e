/*
 * A 55 by 55 Canvas that holds one bordered board tile. The constructor picks one of six tile
 * kinds at random and sets the matching image and type. setActive and setInactive only repaint the
 * border. disappear turns the tile EMPTY, clears its image and detaches the tap and hold handlers
 * from Events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WP7_myDemo01
{
    public class Relic : Canvas
    {
        public enum relicsType
        {
            EMPTY,
            GOLD,
            SKULL,
            DIAMOND,
            WATERSTONE,
            GREENSTONE,
            STONE
        }

        public Border pic;
        /// <summary>
        /// Index into Global.relics. The column is pos % Global.size and the row is pos /
        /// Global.size, with each cell 55 px wide.
        /// </summary>
        public int pos;
        public int drop;
        public relicsType type { get; private set; }
        /// <summary>
        /// One generator is shared by every tile, so tiles built in quick succession don't share a
        /// time-based seed and repeat the same sequence.
        /// </summary>
        private static Random rnd = new Random();

        ImageBrush imgGold = new ImageBrush();
        ImageBrush imgSkull = new ImageBrush();
        ImageBrush imgDiamond = new ImageBrush();
        ImageBrush imgWaterStone = new ImageBrush();
        ImageBrush imgGreenStone = new ImageBrush();
        ImageBrush imgStone = new ImageBrush();
        ImageBrush imgBlank = new ImageBrush();

        public Relic(int pos)
        {
            this.pos = pos;
            this.drop = 0;
            this.Width = 55;
            this.Height = 55;
            this.Background = new SolidColorBrush(Colors.Transparent);

            pic = new Border();
            pic.Width = 55;
            pic.Height = 55;
            pic.Margin = new Thickness(0);
            // The 4 px border stays transparent until setActive paints it, so selecting a tile
            // changes no layout.
            pic.BorderThickness = new Thickness(4);
            pic.BorderBrush = new SolidColorBrush(Colors.Transparent);
            this.Children.Add(pic);

            imgGold.ImageSource = new BitmapImage(new Uri("Resources\\gold.png", UriKind.Relative));
            imgSkull.ImageSource = new BitmapImage(new Uri("Resources\\skull.png", UriKind.Relative));
            imgDiamond.ImageSource = new BitmapImage(new Uri("Resources\\diamond.png", UriKind.Relative));
            imgWaterStone.ImageSource = new BitmapImage(new Uri("Resources\\water_stone.png", UriKind.Relative));
            imgGreenStone.ImageSource = new BitmapImage(new Uri("Resources\\green_stone.png", UriKind.Relative));
            imgBlank.ImageSource = new BitmapImage(new Uri("Resources\\blank_icon.png", UriKind.Relative));
            imgStone.ImageSource = new BitmapImage(new Uri("Resources\\stone.png", UriKind.Relative));

            // Next(0, 6) yields 0 to 5, so a new tile is never EMPTY. Only disappear sets EMPTY.
            int rndPic = rnd.Next(0, 6);
            if (rndPic == 0) { pic.Background = imgGold; type = relicsType.GOLD; }
            if (rndPic == 1) { pic.Background = imgSkull; type = relicsType.SKULL; }
            if (rndPic == 2) { pic.Background = imgDiamond; type = relicsType.DIAMOND; }
            if (rndPic == 3) { pic.Background = imgWaterStone; type = relicsType.WATERSTONE; }
            if (rndPic == 4) { pic.Background = imgGreenStone; type = relicsType.GREENSTONE; }
            if (rndPic == 5) { pic.Background = imgStone; type = relicsType.STONE; }
        }

        public void setActive()
        {
            pic.BorderBrush = new RadialGradientBrush(Colors.Transparent, Color.FromArgb(235, 6, 134, 18));
        }

        public void setInactive()
        {
            pic.BorderBrush = new SolidColorBrush(Colors.Transparent);
        }

        public void disappear()
        {
            type = relicsType.EMPTY;
            pic.Background = null;

            // With both handlers removed, an emptied tile no longer reacts to taps or holds.
            this.MouseLeftButtonDown -= Events.relic_MouseLeftButtonDown;
            this.Hold -= Events.relic_Hold;
        }

        private void setType(relicsType type)
        {
            this.type = type;
        }
    }
}
