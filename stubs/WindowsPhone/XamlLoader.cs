// Stand-in for the XAML parser of Silverlight for Windows Phone: reads a page's XAML, embedded in
// the app assembly, into its component. Supports what the app's five XAML files use: elements
// (default xmlns -> System.Windows.Controls, clr-namespace:N -> N), plain and attached
// attributes, events hooked to the root's handlers, x:Name, and children of panels, content
// properties and property-element collections.
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>The XAML named by "/Page.xaml" or "/Assembly;component/Page.xaml", or null.</summary>
        private static XElement Read(Assembly assembly, Uri uri)
        {
            string path = uri.OriginalString.TrimStart('/');
            int component = path.IndexOf(";component/", StringComparison.Ordinal);
            if (component >= 0)
                path = path.Substring(component + ";component/".Length);
            using Stream stream = assembly.GetManifestResourceStream(path);
            return stream == null ? null : XDocument.Load(stream).Root;
        }

        /// <summary>The x:Class of the app's page at uri, or null where there is none.</summary>
        internal static Type PageType(Uri uri)
        {
            Assembly app = Application.Current.GetType().Assembly;
            string className = (string)Read(app, uri)?.Attribute(X + "Class");
            return className == null ? null : app.GetType(className);
        }

        internal static void Load(object component, Uri uri)
        {
            XElement root = Read(component.GetType().Assembly, uri)
                ?? throw new IOException("No XAML resource " + uri);
            Fill(component, root, component);
        }

        private static void Fill(object target, XElement element, object root)
        {
            foreach (XAttribute attribute in element.Attributes())
                SetAttribute(target, attribute, root);
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                int dot = name.IndexOf('.');
                if (dot > 0)
                {
                    // A property element: <Grid.RowDefinitions> adds its children to that collection.
                    IList collection = (IList)target.GetType().GetProperty(name.Substring(dot + 1)).GetValue(target);
                    foreach (XElement item in child.Elements())
                        collection.Add(Create(item, root));
                }
                else
                {
                    AddChild(target, Create(child, root));
                }
            }
        }

        private static object Create(XElement element, object root)
        {
            object created = Activator.CreateInstance(ResolveType(element.Name, root));
            Fill(created, element, root);
            return created;
        }

        private static void AddChild(object parent, object child)
        {
            if (parent is Controls.Panel panel)
                panel.Children.Add((UIElement)child);
            else
                parent.GetType().GetProperty("Content").SetValue(parent, child);
        }

        private static Type ResolveType(XName name, object root)
        {
            // Outside a clr-namespace, an element is looked up only in System.Windows.Controls.
            // Silverlight's default XAML namespace also covers System.Windows, shapes, media and
            // other namespaces.
            string ns = name.NamespaceName.StartsWith("clr-namespace:")
                ? name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0]
                : "System.Windows.Controls";
            string fullName = ns + "." + name.LocalName;
            return typeof(UIElement).Assembly.GetType(fullName)
                ?? root.GetType().Assembly.GetType(fullName)
                ?? throw new InvalidOperationException("Unknown XAML element " + name);
        }

        private static void SetAttribute(object target, XAttribute attribute, object root)
        {
            XName name = attribute.Name;
            if (attribute.IsNamespaceDeclaration || name == X + "Class")
                return;
            if (name == X + "Name")
            {
                ((FrameworkElement)target).Name = attribute.Value;
                ((FrameworkElement)root).RegisterName(attribute.Value, target);
                return;
            }
            string local = name.LocalName;
            int dot = local.IndexOf('.');
            if (dot > 0)
            {
                // An attached property such as Grid.Row goes through its owner's static Set method.
                Type owner = ResolveType(XName.Get(local.Substring(0, dot), attribute.Parent.Name.NamespaceName), root);
                MethodInfo set = owner.GetMethod("Set" + local.Substring(dot + 1));
                set.Invoke(null, new[] { target, Convert(attribute.Value, set.GetParameters()[1].ParameterType) });
                return;
            }
            EventInfo handlerEvent = target.GetType().GetEvent(local);
            if (handlerEvent != null)
            {
                MethodInfo handler = root.GetType().GetMethod(attribute.Value,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                handlerEvent.AddEventHandler(target, Delegate.CreateDelegate(handlerEvent.EventHandlerType, root, handler));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(local)
                ?? throw new InvalidOperationException("Unknown XAML attribute " + local);
            property.SetValue(target, Convert(attribute.Value, property.PropertyType));
        }

        /// <summary>
        /// Brush strings such as colour names fail in ChangeType here. Markup extensions such as
        /// {StaticResource} are passed on as plain text. The Silverlight parser converts both.
        /// </summary>
        private static object Convert(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Thickness))
            {
                double[] v = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                // Only one or four comma-separated values work here; two values index past the
                // array and throw. Silverlight also accepts the two-value form and space
                // separators.
                return v.Length == 1 ? new Thickness(v[0]) : new Thickness(v[0], v[1], v[2], v[3]);
            }
            if (type == typeof(GridLength))
            {
                if (text == "Auto")
                    return GridLength.Auto;
                if (text.EndsWith("*"))
                    return new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                return new GridLength(double.Parse(text, CultureInfo.InvariantCulture), GridUnitType.Pixel);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
