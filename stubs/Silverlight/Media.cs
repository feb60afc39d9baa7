// Stand-in of the Silverlight runtime (System.Windows.Media, .Imaging, .Animation, .Shapes): only
// the types and members that WoopGame calls. It draws nothing; PluginHost drives it.
using System.Collections.Generic;
using System.IO;
using Silverlight;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color LightGray { get { return Color.FromArgb(255, 211, 211, 211); } }
        public static Color Magenta { get { return Color.FromArgb(255, 255, 0, 255); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
    }

    public abstract class Brush : DependencyObject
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

    public abstract class Transform : DependencyObject
    {
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }

        /// <summary>
        /// Turns the point by Angle degrees about the centre.
        /// </summary>
        public Point Transform(Point point)
        {
            double radians = Angle * Math.PI / 180, x = point.X - CenterX, y = point.Y - CenterY;
            return new Point(CenterX + x * Math.Cos(radians) - y * Math.Sin(radians), CenterY + x * Math.Sin(radians) + y * Math.Cos(radians));
        }
    }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class TransformGroup : Transform
    {
        public List<Transform> Children { get; } = new List<Transform>();
    }

    public abstract class Geometry : DependencyObject
    {
    }

    public class RectangleGeometry : Geometry
    {
        public Rect Rect { get; set; }
    }

    public abstract class ImageSource : DependencyObject
    {
    }

    public enum Stretch { None, Fill }

    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            if (reference == null) throw new ArgumentNullException("reference");
            return reference is UIElement ? ((UIElement)reference).Parent : null;
        }
    }

    public class TimelineMarker : DependencyObject
    {
        public TimeSpan Time { get; set; }
        public string Text { get; set; }
        public string Type { get; set; }
    }

    public class TimelineMarkerRoutedEventArgs : RoutedEventArgs
    {
        public TimelineMarker Marker { get; set; }
    }

    public delegate void TimelineMarkerRoutedEventHandler(object sender, TimelineMarkerRoutedEventArgs e);
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        Size? _pixelSize;

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }

        /// <summary>
        /// Read from the PNG file's header, beside the program; 0 by 0 where there is none.
        /// </summary>
        internal Size PixelSize
        {
            get
            {
                if (_pixelSize == null)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, UriSource.OriginalString);
                    byte[] header = new byte[24];
                    if (!File.Exists(file)) _pixelSize = new Size(0, 0);
                    else using (var stream = File.OpenRead(file))
                    {
                        // The image is read from disk at once, taking width and height from the
                        // big-endian IHDR fields of a PNG, while the real BitmapImage loads its
                        // image asynchronously.
                        stream.ReadExactly(header);
                        _pixelSize = new Size(ReadInt(header, 16), ReadInt(header, 20));
                    }
                }
                return _pixelSize.Value;
            }
        }

        static int ReadInt(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Animates nothing: Begin raises Completed once Duration has passed on the host's clock.
    /// </summary>
    public class Storyboard : DependencyObject
    {
        /// <summary>
        /// Duration is a TimeSpan that starts at zero, so a storyboard begun without one completes
        /// at the next Advance; the real Storyboard takes a Duration whose default, Automatic,
        /// follows its animations.
        /// </summary>
        public TimeSpan Duration { get; set; }

        public event EventHandler Completed;

        public void Begin()
        {
            PluginHost.Storyboards[this] = PluginHost.Now + Duration;
        }

        public void Stop()
        {
            PluginHost.Storyboards.Remove(this);
        }

        internal void OnCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1;
        /// <summary>
        /// Stretch starts at None for every shape here, while the real Rectangle and Ellipse
        /// default to Fill.
        /// </summary>
        public Stretch Stretch { get; set; }
    }

    public class Ellipse : Shape
    {
    }

    public class Rectangle : Shape
    {
    }

    public class Path : Shape
    {
        /// <summary>
        /// The path markup stays an unparsed string, where the real Path.Data is a Geometry.
        /// </summary>
        public string Data { get; set; }
    }
}
