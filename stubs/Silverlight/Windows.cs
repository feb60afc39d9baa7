// Stand-in of the Silverlight runtime (System.Windows): only the types and members that WoopGame
// calls. It draws nothing; PluginHost drives it.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Silverlight;

namespace System.Windows
{
    public sealed class DependencyProperty
    {
        internal readonly object DefaultValue;

        /// <summary>
        /// Only a default value is kept, where real properties come from
        /// DependencyProperty.Register with a name, a type and an owner.
        /// </summary>
        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        /// <summary>
        /// Any value is stored with no type check or change notice, while Silverlight throws
        /// ArgumentException for a value of the wrong type and runs the property's change callback.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            _values[dp] = value;
        }
    }

    public enum Visibility { Visible, Collapsed }

    public enum TextAlignment { Left, Center, Right }

    public struct FontWeight
    {
        internal int Weight;
    }

    public static class FontWeights
    {
        public static FontWeight Bold { get { return new FontWeight { Weight = 700 }; } }
    }

    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        internal UIElement Parent;

        public double Opacity { get; set; } = 1;
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public Geometry Clip { get; set; }

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event KeyEventHandler KeyDown;

        internal virtual IEnumerable<UIElement> VisualChildren
        {
            get { return Enumerable.Empty<UIElement>(); }
        }

        /// <summary>
        /// The size that a hit test uses; null for an element that takes any point.
        /// </summary>
        internal virtual Size? HitSize
        {
            get { return new Size(0, 0); }
        }

        internal void RaiseMouse(bool down, MouseButtonEventArgs e)
        {
            (down ? MouseLeftButtonDown : MouseLeftButtonUp)?.Invoke(this, e);
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
        }
    }

    internal record struct Size(double Width, double Height);

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> NameScope = new Dictionary<string, object>();

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public string Name { get; set; }
        public Cursor Cursor { get; set; }

        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Only the scope that LoadComponent set on this element is searched, so an element it did
        /// not load finds nothing, while Silverlight searches the namescope that the element
        /// belongs to.
        /// </summary>
        public object FindName(string name)
        {
            object element;
            return NameScope.TryGetValue(name, out element) ? element : null;
        }

        internal virtual void OnLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }

        internal override Size? HitSize
        {
            get { return double.IsNaN(Width) || double.IsNaN(Height) ? NaturalSize : new Size(Width, Height); }
        }

        internal virtual Size? NaturalSize
        {
            get { return base.HitSize; }
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        UIElement _rootVisual;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual
        {
            get { return _rootVisual; }
            set
            {
                _rootVisual = value;
                PluginHost.Joined(value);
            }
        }

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Loads "/Assembly;component/File.xaml", an embedded resource of the component's
        /// assembly, into the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            path = path.Substring(path.IndexOf(";component/") + ";component/".Length);
            using (var stream = component.GetType().Assembly.GetManifestResourceStream(path))
            {
                var names = new Dictionary<string, object>();
                Xaml.Fill(component, XElement.Load(stream), names);
                if (component is FrameworkElement) ((FrameworkElement)component).NameScope = names;
            }
        }

        internal void OnStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs code of the application's; what it throws goes to UnhandledException, and is
        /// thrown on when no handler marks it handled.
        /// </summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                var e = new ApplicationUnhandledExceptionEventArgs(ex, false);
                Current?.UnhandledException?.Invoke(Current, e);
                if (!e.Handled) throw;
            }
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}
