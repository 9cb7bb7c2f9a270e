// Stand-in for System.Windows.Media (brushes, colours, images and animation) of Silverlight for
// Windows Phone. Brushes keep what they are given; images are not decoded; values are not animated:
// a storyboard only ends, on the dispatcher queue that the phone runs after each input.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Transparent => Color.FromArgb(0, 255, 255, 255);
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    /// <summary>A gradient from one colour to another; it is never drawn here.</summary>
    public class RadialGradientBrush : Brush
    {
        public RadialGradientBrush(Color startColor, Color endColor)
        {
        }
    }

    public class ImageSource
    {
    }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline
    {
        public Duration Duration { get; set; }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }

        public double? To { get; set; }
    }

    public class Storyboard : Timeline
    {
        /// <summary>The run whose end is queued; null when stopped or ended.</summary>
        private object running;

        public List<Timeline> Children { get; } = new List<Timeline>();

        public event EventHandler Completed;

        public static void SetTarget(Timeline timeline, DependencyObject target)
        {
        }

        public static void SetTargetProperty(Timeline timeline, PropertyPath path)
        {
        }

        public void Begin()
        {
            object run = new object();
            running = run;
            Dispatcher.Enqueue(() =>
            {
                if (running != run)
                    return;
                running = null;
                Completed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Pause()
        {
        }

        public void Stop()
        {
            running = null;
        }
    }
}
