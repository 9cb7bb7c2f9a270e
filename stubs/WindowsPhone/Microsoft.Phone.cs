// Stand-in for Microsoft.Phone.Controls and Microsoft.Phone.Shell: the page, the frame that shows
// one page at a time with its back stack, and the application service with its lifetime events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    [Flags]
    public enum PageOrientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = 5,
        PortraitDown = 9,
        LandscapeLeft = 18,
        LandscapeRight = 34
    }

    public enum SupportedPageOrientation { Portrait = 1, Landscape = 2, PortraitOrLandscape = 3 }

    public class OrientationChangedEventArgs : EventArgs
    {
        internal OrientationChangedEventArgs(PageOrientation orientation)
        {
            Orientation = orientation;
        }

        public PageOrientation Orientation { get; }
    }

    public class PhoneApplicationPage : FrameworkElement
    {
        private UIElement content;

        public UIElement Content
        {
            get => content;
            set
            {
                content = value;
                // Setting null throws here, because the new value's Parent is set with no check;
                // Silverlight lets a page's Content be null.
                value.Parent = this;
            }
        }

        public NavigationService NavigationService { get; internal set; }

        public SupportedPageOrientation SupportedOrientations { get; set; } = SupportedPageOrientation.Portrait;

        public event EventHandler<CancelEventArgs> BackKeyPress;

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        internal override IEnumerable<UIElement> Elements => content == null ? base.Elements : new[] { content };

        internal void RaiseBackKeyPress(CancelEventArgs e) => BackKeyPress?.Invoke(this, e);

        internal void RaiseOrientationChanged(PageOrientation orientation)
        {
            OrientationChanged?.Invoke(this, new OrientationChangedEventArgs(orientation));
        }
    }

    /// <summary>Shows one page at a time and keeps the pages behind it.</summary>
    public class PhoneApplicationFrame : FrameworkElement
    {
        /// <summary>The frame last made; the phone navigates it at start.</summary>
        internal static PhoneApplicationFrame Last;

        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationFrame()
        {
            Last = this;
        }

        public PhoneApplicationPage Content { get; private set; }

        public bool CanGoBack => backStack.Count > 0;

        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        /// <summary>Makes the page that the uri's XAML names, and shows it in front of the current one.</summary>
        public bool Navigate(Uri source)
        {
            Type pageType = XamlLoader.PageType(source);
            if (pageType == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(source,
                    new InvalidOperationException("No XAML page at " + source)));
                return false;
            }
            // The page is made, and Navigated is raised, before Navigate returns. Silverlight
            // navigates asynchronously and raises Navigated later.
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(pageType);
            if (Content != null)
                backStack.Push(Content);
            Show(page);
            return true;
        }

        public void GoBack() => Show(backStack.Pop());

        /// <summary>
        /// This returns nothing. The NavigationService.RemoveBackEntry of Windows Phone returns the
        /// removed JournalEntry.
        /// </summary>
        public void RemoveBackEntry() => backStack.Pop();

        private void Show(PhoneApplicationPage page)
        {
            Content = page;
            page.NavigationService = new NavigationService(this);
            Navigated?.Invoke(this, new NavigationEventArgs(page));
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        /// <summary>
        /// Only Launching and Closing have raisers in this stub, so Activated and Deactivated never
        /// fire. The phone raises them when the app is left and resumed.
        /// </summary>
        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());

        internal void RaiseClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }
}
