// Stand-in of the Silverlight runtime (System.Windows.Input, .Markup, .Browser, .Threading): only
// the types and members that WoopGame calls. PluginHost drives it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows.Input
{
    /// <summary>
    /// Only two keys exist here, where the real Key enum covers the whole keyboard.
    /// </summary>
    public enum Key { None, Space }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public sealed class Cursor
    {
    }

    public static class Cursors
    {
        public static Cursor Hand { get; } = new Cursor();
    }
}

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        /// <summary>
        /// Types are found by element name among this assembly's public types, ignoring xmlns, so
        /// an unknown name throws KeyNotFoundException and not Silverlight's XamlParseException.
        /// </summary>
        public static object Load(string xaml)
        {
            return Xaml.Create(XElement.Parse(xaml), new Dictionary<string, object>());
        }
    }

    /// <summary>
    /// Builds objects from XAML: elements by type name, x:Name into the name scope, property
    /// elements, content children and plain attributes.
    /// </summary>
    internal static class Xaml
    {
        static readonly XName XName = XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml") + "Name";
        static readonly Dictionary<string, Type> Types = typeof(Xaml).Assembly.GetTypes().Where(t => t.IsPublic).ToDictionary(t => t.Name);

        internal static object Create(XElement element, Dictionary<string, object> names)
        {
            object created = Activator.CreateInstance(Types[element.Name.LocalName]);
            if (created is ControlTemplate) ((ControlTemplate)created).Root = element.Elements().Single();
            else Fill(created, element, names);
            return created;
        }

        internal static void Fill(object target, XElement element, Dictionary<string, object> names)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == XName)
                {
                    names[attribute.Value] = target;
                    if (target is FrameworkElement) ((FrameworkElement)target).Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    // Values go through Convert.ChangeType only, so enum, brush and
                    // attached-property attributes such as Canvas.Left fail here, though real XAML
                    // converts all three.
                    var property = target.GetType().GetProperty(attribute.Name.LocalName);
                    property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    XElement value = child.Elements().FirstOrDefault();
                    if (value != null) target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1)).SetValue(target, Create(value, names));
                }
                else
                {
                    object created = Create(child, names);
                    var children = target.GetType().GetProperty("Children");
                    if (children == null) target.GetType().GetProperty("Content").SetValue(target, created);
                    else
                    {
                        object list = children.GetValue(target);
                        list.GetType().GetMethod("Add").Invoke(list, new[] { created });
                    }
                }
            }
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    /// <summary>
    /// Writes what the page's browser is asked to do to the console.
    /// </summary>
    public sealed class HtmlWindow
    {
        public void Navigate(Uri navigateToUri)
        {
            Console.WriteLine("Browser navigate: " + navigateToUri);
        }

        /// <summary>
        /// Nothing runs and null comes back, where the real Eval runs the script in the page and
        /// returns its result.
        /// </summary>
        public object Eval(string code)
        {
            Console.WriteLine("Browser eval: " + code);
            return null;
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal readonly List<Action> Queue = new List<Action>();

        /// <summary>
        /// Runs the action at the host clock's next step.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            Queue.Add(a);
        }
    }
}

// Namespaces that the project's files name in using lines and take nothing from.
namespace System.Windows.Documents { internal static class Unused { } }
namespace System.Windows.Ink { internal static class Unused { } }
namespace System.Windows.Controls.Primitives { internal static class Unused { } }
