// Stand-in of the Silverlight runtime (System.Windows.Controls): only the types and members that
// WoopGame calls. It draws nothing; PluginHost drives it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Silverlight;

namespace System.Windows.Controls
{
    public class UIElementCollection : IEnumerable<UIElement>
    {
        readonly UIElement _owner;
        readonly List<UIElement> _items = new List<UIElement>();

        internal UIElementCollection(UIElement owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(UIElement element)
        {
            if (element.Parent != null) throw new InvalidOperationException("Element is already the child of another element.");
            _items.Add(element);
            element.Parent = _owner;
            PluginHost.Joined(element);
        }

        public bool Remove(UIElement element)
        {
            if (element == null || !_items.Remove(element)) return false;
            element.Parent = null;
            return true;
        }

        public bool Contains(UIElement element)
        {
            return _items.Contains(element);
        }

        internal void Clear()
        {
            foreach (UIElement element in _items) element.Parent = null;
            _items.Clear();
        }

        public IEnumerator<UIElement> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return Children; }
        }

        internal override Size? NaturalSize
        {
            get { return null; }
        }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty(0);
    }

    public class ControlTemplate
    {
        internal XElement Root;
    }

    public class Control : FrameworkElement
    {
        internal UIElement TemplateRoot;
        Dictionary<string, object> _templateNames = new Dictionary<string, object>();

        public ControlTemplate Template { get; set; }

        public bool ApplyTemplate()
        {
            if (Template == null || TemplateRoot != null) return false;
            TemplateRoot = (UIElement)Xaml.Create(Template.Root, _templateNames);
            TemplateRoot.Parent = this;
            OnApplyTemplate();
            return true;
        }

        public virtual void OnApplyTemplate()
        {
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            object child;
            return _templateNames.TryGetValue(childName, out child) ? child as DependencyObject : null;
        }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return TemplateRoot == null ? base.VisualChildren : new[] { TemplateRoot }; }
        }

        internal override Size? NaturalSize
        {
            get
            {
                UIElement child = VisualChildren.FirstOrDefault();
                return child == null ? base.NaturalSize : child.HitSize;
            }
        }
    }

    public class UserControl : Control
    {
        UIElement _content;

        public UIElement Content
        {
            get { return _content; }
            set
            {
                if (_content != null) _content.Parent = null;
                _content = value;
                _content.Parent = this;
                PluginHost.Joined(value);
            }
        }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return _content == null ? base.VisualChildren : new[] { _content }; }
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }

        internal override Size? NaturalSize
        {
            get { return Source is BitmapImage ? ((BitmapImage)Source).PixelSize : base.NaturalSize; }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public TextAlignment TextAlignment { get; set; }
        /// <summary>
        /// FontSize starts at 0 and Foreground at null here, where a real TextBlock starts at about
        /// 14.67 pixels with a black brush.
        /// </summary>
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public Brush Foreground { get; set; }
    }

    /// <summary>
    /// Loads once it has joined the tree with a Source, then plays on the host's clock. It decodes
    /// nothing, so it has no length and never ends.
    /// </summary>
    public class MediaElement : FrameworkElement
    {
        public Uri Source { get; set; }
        public bool AutoPlay { get; set; }
        public TimeSpan Position { get; set; }
        /// <summary>
        /// The app fills this list itself, where the real Markers collection is read from the media
        /// file once it opens; no media is read here.
        /// </summary>
        public List<TimelineMarker> Markers { get; } = new List<TimelineMarker>();

        public event RoutedEventHandler DownloadProgressChanged;
        public event RoutedEventHandler MediaOpened;
        public event RoutedEventHandler MediaEnded;
        public event TimelineMarkerRoutedEventHandler MarkerReached;

        public void Play()
        {
            if (!PluginHost.Playing.Contains(this)) PluginHost.Playing.Add(this);
        }

        public void Stop()
        {
            PluginHost.Playing.Remove(this);
            Position = TimeSpan.Zero;
        }

        internal override void OnLoaded()
        {
            base.OnLoaded();
            if (Source == null) return;
            // Both events come at the next Advance whenever a Source is set, with no download or
            // file check, while Silverlight raises them only after the media has been fetched and
            // opened, and raises MediaFailed otherwise.
            Deployment.Current.Dispatcher.BeginInvoke(delegate
            {
                DownloadProgressChanged?.Invoke(this, new RoutedEventArgs());
                MediaOpened?.Invoke(this, new RoutedEventArgs());
            });
        }

        internal void Advance(TimeSpan time)
        {
            TimeSpan from = Position;
            Position += time;
            foreach (TimelineMarker marker in Markers.Where(m => m.Time > from && m.Time <= Position).ToList())
            {
                MarkerReached?.Invoke(this, new TimelineMarkerRoutedEventArgs { Marker = marker });
            }
        }
    }
}
