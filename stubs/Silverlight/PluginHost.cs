// Stand-in only, no part of the Silverlight runtime: the browser plug-in's side of an application.
// It starts the Application, runs the clock, and delivers the mouse and keys at points of the page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Silverlight
{
    public static class PluginHost
    {
        internal static readonly Dictionary<Storyboard, TimeSpan> Storyboards = new Dictionary<Storyboard, TimeSpan>();
        internal static readonly List<MediaElement> Playing = new List<MediaElement>();
        static readonly List<UIElement> _joined = new List<UIElement>();
        static Application _application;
        static Point _mouse;

        public static TimeSpan Now { get; private set; }

        /// <summary>
        /// Ends the application that ran before, then raises the new one's Startup.
        /// </summary>
        public static void Start(Application application)
        {
            if (_application != null) Exit();
            Now = TimeSpan.Zero;
            Storyboards.Clear();
            Playing.Clear();
            _joined.Clear();
            Deployment.Current.Dispatcher.Queue.Clear();
            _application = application;
            Application.Guard(application.OnStartup);
        }

        /// <summary>
        /// Raises Exit and takes the page apart, freeing its elements as a new plug-in would.
        /// </summary>
        public static void Exit()
        {
            _application.OnExit();
            foreach (Panel panel in Tree(_application.RootVisual).OfType<Panel>().ToList()) panel.Children.Clear();
            _application = null;
        }

        /// <summary>
        /// One frame, the clock moved on by the given time: Loaded for what joined the tree,
        /// BeginInvoke actions, media, then the storyboards whose Duration has passed.
        /// </summary>
        public static void Advance(double milliseconds)
        {
            TimeSpan time = TimeSpan.FromMilliseconds(milliseconds);
            Now += time;
            List<Action> actions = Deployment.Current.Dispatcher.Queue.ToList();
            Deployment.Current.Dispatcher.Queue.Clear();
            List<UIElement> joined = _joined.Where(IsShown).ToList();
            _joined.Clear();
            foreach (FrameworkElement element in joined.SelectMany(Tree).OfType<FrameworkElement>()) Application.Guard(element.OnLoaded);
            foreach (Action action in actions) Application.Guard(action);
            foreach (MediaElement media in Playing.ToList()) Application.Guard(() => media.Advance(time));
            foreach (Storyboard storyboard in Storyboards.Where(s => s.Value <= Now).Select(s => s.Key).ToList())
            {
                Storyboards.Remove(storyboard);
                Application.Guard(storyboard.OnCompleted);
            }
        }

        public static void MouseDown(double x, double y)
        {
            Mouse(x, y, true);
        }

        public static void MouseUp(double x, double y)
        {
            Mouse(x, y, false);
        }

        static void Mouse(double x, double y, bool down)
        {
            _mouse = new Point(x, y);
            var e = new MouseButtonEventArgs();
            foreach (UIElement element in Route()) Application.Guard(() => element.RaiseMouse(down, e));
        }

        /// <summary>
        /// A key down, from the element under the last mouse point.
        /// </summary>
        public static void KeyDown(Key key)
        {
            var e = new KeyEventArgs { Key = key };
            foreach (UIElement element in Route()) Application.Guard(() => element.RaiseKeyDown(e));
        }

        /// <summary>
        /// The screen as text: a line for each visible element, with its type, position and size,
        /// and a text block's text or an image's source.
        /// </summary>
        public static string Screen()
        {
            var screen = new StringBuilder();
            Print(screen, _application.RootVisual, 0, 0, "");
            return screen.ToString();
        }

        static void Print(StringBuilder screen, UIElement element, double x, double y, string indent)
        {
            if (element.Visibility != Visibility.Visible) return;
            x += Left(element);
            y += Top(element);
            Size? size = element.HitSize;
            var control = element as Control;
            var image = (control == null ? element : control.TemplateRoot) as Image;
            screen.AppendFormat(CultureInfo.InvariantCulture, "{0}{1} at {2:0.#},{3:0.#}", indent, element.GetType().Name, x, y);
            if (size != null) screen.AppendFormat(CultureInfo.InvariantCulture, " size {0:0.#}x{1:0.#}", size.Value.Width, size.Value.Height);
            if (element is TextBlock) screen.Append(" \"" + ((TextBlock)element).Text + "\"");
            if (image != null && image.Source is BitmapImage) screen.Append(" " + ((BitmapImage)image.Source).UriSource);
            screen.AppendLine();
            if (control != null && !(control is UserControl)) return;
            foreach (UIElement child in element.VisualChildren) Print(screen, child, x, y, indent + "  ");
        }

        internal static void Joined(UIElement element)
        {
            if (IsShown(element)) _joined.Add(element);
        }

        static bool IsShown(UIElement element)
        {
            while (element.Parent != null) element = element.Parent;
            return _application != null && element == _application.RootVisual;
        }

        static IEnumerable<UIElement> Tree(UIElement element)
        {
            return new[] { element }.Concat(element.VisualChildren.SelectMany(Tree));
        }

        static List<UIElement> Route()
        {
            var route = new List<UIElement>();
            for (UIElement element = HitTest(_application.RootVisual, _mouse.X, _mouse.Y); element != null; element = element.Parent) route.Add(element);
            return route;
        }

        /// <summary>
        /// The topmost visible element at the point: children first, by ZIndex and then the last
        /// added; an element without a size takes any point.
        /// </summary>
        static UIElement HitTest(UIElement element, double x, double y)
        {
            if (element.Visibility != Visibility.Visible) return null;
            foreach (UIElement child in element.VisualChildren.Reverse().OrderByDescending(c => Convert.ToInt32(c.GetValue(Canvas.ZIndexProperty))))
            {
                UIElement hit = HitTest(child, x - Left(child), y - Top(child));
                if (hit != null) return hit;
            }
            Size? size = element.HitSize;
            return size == null || (x >= 0 && y >= 0 && x < size.Value.Width && y < size.Value.Height) ? element : null;
        }

        static double Left(UIElement element)
        {
            return Convert.ToDouble(element.GetValue(Canvas.LeftProperty));
        }

        static double Top(UIElement element)
        {
            return Convert.ToDouble(element.GetValue(Canvas.TopProperty));
        }
    }
}
