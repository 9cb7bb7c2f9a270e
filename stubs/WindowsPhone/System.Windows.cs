// Stand-in for System.Windows of Silverlight for Windows Phone: the application, the element base
// classes and the small value types that the game calls. Nothing is rendered or laid out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Interop;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void RaiseUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(this, e);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public enum MessageBoxResult { None = 0, OK = 1 }

    public static class MessageBox
    {
        internal static TextWriter Output = Console.Out;

        /// <summary>
        /// The text is written out and OK is returned at once. Silverlight blocks until the user
        /// dismisses the box.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            Output.WriteLine("MessageBox: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public sealed class DependencyProperty
    {
        internal readonly object DefaultValue;

        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }

    /// <summary>Holds the attached values (Canvas.Left, Grid.Row) set on an object.</summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        /// <summary>
        /// GetValue and SetValue are internal here, while Silverlight's DependencyObject makes them
        /// public to app code.
        /// </summary>
        internal object GetValue(DependencyProperty property)
        {
            return values.TryGetValue(property, out object value) ? value : property.DefaultValue;
        }

        internal void SetValue(DependencyProperty property, object value)
        {
            values[property] = value;
        }
    }

    public class UIElement : DependencyObject
    {
        internal UIElement Parent;

        public event Input.MouseButtonEventHandler MouseLeftButtonDown;

        /// <summary>
        /// Nothing in this stub raises Hold. On the phone a long press on the element raises it.
        /// </summary>
        public event EventHandler<Input.GestureEventArgs> Hold;

        /// <summary>The elements drawn inside this one, in drawing order.</summary>
        internal virtual IEnumerable<UIElement> Elements => Array.Empty<UIElement>();

        internal void RaiseMouseLeftButtonDown(Input.MouseButtonEventArgs e)
        {
            MouseLeftButtonDown?.Invoke(this, e);
        }
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public class FrameworkElement : UIElement
    {
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public Thickness Margin { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;

        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;

        public string Name { get; set; }

        /// <summary>
        /// Only names that the XAML loader registered on this element are found, so FindName on any
        /// element but a page's root gives null. Silverlight searches the whole namescope from any
        /// element in it.
        /// </summary>
        public object FindName(string name)
        {
            return names.TryGetValue(name, out object found) ? found : null;
        }

        internal void RegisterName(string name, object element)
        {
            names[name] = element;
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; }
    }

    /// <summary>Names the property an animation targets; values are not animated here.</summary>
    public sealed class PropertyPath
    {
        public PropertyPath(object parameter)
        {
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

// The game's files name these namespaces in using lines but use none of their types.
namespace System.Windows.Ink
{
    internal static class NamespaceOnly { }
}

namespace System.Windows.Documents
{
    internal static class NamespaceOnly { }
}
