// Stand-in for System.Windows.Threading, .Input and .Navigation of Silverlight for Windows Phone.
using System.Collections.Generic;

namespace System.Windows.Threading
{
    /// <summary>The UI thread's queue of pending work; the phone runs it after each input.</summary>
    internal static class Dispatcher
    {
        private static readonly Queue<Action> queue = new Queue<Action>();

        internal static void Enqueue(Action action) => queue.Enqueue(action);

        internal static void Clear() => queue.Clear();

        internal static void RunAll()
        {
            while (queue.Count > 0)
                queue.Dequeue()();
        }
    }

    /// <summary>Keeps its interval; it never ticks here.</summary>
    public class DispatcherTimer
    {
        public TimeSpan Interval { get; set; }

        /// <summary>
        /// This timer has no Tick event and no Stop method, unlike Silverlight's DispatcherTimer,
        /// which raises Tick each Interval once started.
        /// </summary>
        public void Start()
        {
        }
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class GestureEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(object content)
        {
            Content = content;
        }

        public object Content { get; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; }

        public Exception Exception { get; }
    }

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    /// <summary>A page's way to its frame.</summary>
    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source) => frame.Navigate(source);

        public void GoBack() => frame.GoBack();

        public void RemoveBackEntry() => frame.RemoveBackEntry();
    }
}
