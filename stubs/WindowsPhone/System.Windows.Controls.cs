// Stand-in for System.Windows.Controls of Silverlight for Windows Phone: the panels and controls
// that the game and its XAML pages use. Panels hold their children; nothing is measured or drawn.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    /// <summary>The children of a panel; adding one makes the panel its parent.</summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            // An element that already has a parent is moved here without a word. Silverlight
            // throws when a child of one element is added to another.
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; }

        public Brush Background { get; set; }

        internal override IEnumerable<UIElement> Elements => Children;
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);

        public static double GetLeft(UIElement element) => (double)element.GetValue(LeftProperty);

        public static void SetLeft(UIElement element, double length) => element.SetValue(LeftProperty, length);

        public static double GetTop(UIElement element) => (double)element.GetValue(TopProperty);

        public static void SetTop(UIElement element, double length) => element.SetValue(TopProperty, length);
    }

    public class StackPanel : Panel
    {
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; }
    }

    public class Grid : Panel
    {
        private static readonly DependencyProperty RowProperty = new DependencyProperty(0);
        private static readonly DependencyProperty ColumnProperty = new DependencyProperty(0);

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static int GetRow(FrameworkElement element) => (int)element.GetValue(RowProperty);

        public static void SetRow(FrameworkElement element, int value) => element.SetValue(RowProperty, value);

        public static int GetColumn(FrameworkElement element) => (int)element.GetValue(ColumnProperty);

        public static void SetColumn(FrameworkElement element, int value) => element.SetValue(ColumnProperty, value);
    }

    /// <summary>
    /// This stub has no Child, so a Border holds no element. Silverlight's Border draws its Child
    /// inside it.
    /// </summary>
    public class Border : FrameworkElement
    {
        public Brush Background { get; set; }

        public Brush BorderBrush { get; set; }

        public Thickness BorderThickness { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";

        public double FontSize { get; set; } = 20;

        public Brush Foreground { get; set; }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}
