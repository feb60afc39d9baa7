/*
 * Provides a canvas-positioned vector shape control drawn by a template string built per instance.
 * One constructor wraps caller path data in a Path with a rotate transform; the other makes an
 * Ellipse for circle and a Rectangle for any other enShape value. OnApplyTemplate fetches all
 * three part names, and only the part present in the template is non-null, so each setter and
 * Rotate checks for null and updates whichever part exists. Position, z-order and the
 * IntersectsWith overlap tests follow the same scheme as Sprite, using the stored width and
 * height.
 */
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;
using System.Windows.Markup;
namespace Helper
{
    public partial class VectorShape : Control
    {
        /// <summary>
        /// Only circle gets its own template; triangle and rectangle both produce a Rectangle in
        /// the shape-only constructor.
        /// </summary>
        public enum enShape
        {
            circle = 0,
            triangle = 1,
            rectangle = 2
        }
        //properties
        private double _posX = 0;
        private double _posY = 0;
        /// <summary>
        /// At most one of these three is non-null once the template is applied, and that one
        /// decides what the setters change.
        /// </summary>
        private Ellipse _vectorellipse;
        private Path _vectorpath;
        private Rectangle _vectorrectangle;
        /// <summary>
        /// Present only in the path template, so rotation has no effect on ellipses and rectangles.
        /// </summary>
        private RotateTransform _vectorpathtransform;
        private int _width;
        private int _height;
        private int _zIndex;
        public Sprite LastIntersectSprite;
        /// <summary>
        /// Private, unlike LastIntersectSprite; IntersectsWith(VectorShape) sets it on a hit and
        /// clears it on a miss.
        /// </summary>
        VectorShape LastIntersectVectorShape;
        private double _StrokeThickness = 1;
        /// <summary>
        /// These defaults match the brushes the constructors assign, so the getters agree with the
        /// drawing before any set.
        /// </summary>
        private Color _StrokeColor = Colors.Black;
        private Color _FillColor = Colors.White;
        private string _shapeTemplate;

        public VectorShape(int width, int height, double left, double top, enShape shape, string pathdata)
        {
            // The path data is placed into the Data attribute as is, so it must be valid XAML path
            // markup with no double quote, or XamlReader.Load throws.
            this._shapeTemplate = "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                                  "                 xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">" +

                                  "     <Path Data=\"" + pathdata + "\" x:Name=\"VectorPath\">" +

                                  "      <Path.RenderTransform>" +
                                  "          <TransformGroup>" +
                                  "              <RotateTransform x:Name=\"VectorPathTransform\">" +
                                  "              </RotateTransform>" +
                                  "          </TransformGroup>" +
                                  "      </Path.RenderTransform>" +
                                  "    </Path>" +

                                  "</ControlTemplate>";
            this._width = width;
            this._height = height;

            // Applying the template now fills _vectorpath, which the lines below use at once.
            this.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Load(this._shapeTemplate);
            this.ApplyTemplate();

            this.PosX = left;
            this.PosY = top;
            this._vectorpath.Width = width;
            this._vectorpath.Height = height;

            this._vectorpath.Fill =  new SolidColorBrush(Colors.White);
            this._vectorpath.Stroke = new SolidColorBrush(Colors.Black);
            // Stretch.Fill stretches the geometry to the width and height above, so the path
            // coordinates fix the outline's shape but not its size.
            this._vectorpath.Stretch =  Stretch.Fill;

        }
        public VectorShape(int width, int height, double left, double top, enShape shape)
        {
            // The template is chosen here and the same test recurs below, because only the part
            // named in the chosen template will exist.
            if (shape == VectorShape.enShape.circle)
            {
                this._shapeTemplate =
                                      "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                                      "                 xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">" +

                                      "     <Ellipse x:Name=\"VectorEllipse\">" +
                                      "     </Ellipse>" +

                                      "</ControlTemplate>";

            }
            else
            {
                this._shapeTemplate =
                          "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                          "                 xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">" +

                          "     <Rectangle x:Name=\"VectorRectangle\">" +
                          "     </Rectangle>" +

                          "</ControlTemplate>";
            }

            this._width = width;
            this._height = height;

            this.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Load(this._shapeTemplate);
            this.ApplyTemplate();

            this.PosX = left;
            this.PosY = top;

            if (shape == VectorShape.enShape.circle)
            {
                this._vectorellipse.Width = width;
                this._vectorellipse.Height = height;
                this._vectorellipse.Fill = new SolidColorBrush(Colors.White);
                this._vectorellipse.Stroke = new SolidColorBrush(Colors.Black);
            }
            else
            {
                // A negative height is drawn as 0, while _height, and so GetHeight and the
                // collision tests, keep the value given.
                if (height < 0) height = 0;
                this._vectorrectangle.Width = width;
                this._vectorrectangle.Height = height;
                this._vectorrectangle.Fill = new SolidColorBrush(Colors.White);
                this._vectorrectangle.Stroke = new SolidColorBrush(Colors.Black);
            }

        }
        /// <summary>
        /// The rotate center keeps the value set in OnApplyTemplate even after a resize.
        /// </summary>
        public void setWidth(int value)
        {
            this._width = value;
            // Like the properties below, these setters update whichever shape the template made.
            if (_vectorellipse != null) this._vectorellipse.Width = value;
            if (_vectorpath != null) this._vectorpath.Width = value;
            if (_vectorrectangle != null) this._vectorrectangle.Width = value;
        }
        public void setHeight(int value)
        {
            this._height = value;
            if (_vectorellipse != null) this._vectorellipse.Height = value;
            if (_vectorpath != null) this._vectorpath.Height = value;
            if (_vectorrectangle != null) this._vectorrectangle.Height = value;
        }
        public int GetWidth()
        {
            return this._width;
        }
        public int GetHeight()
        {
            return this._height;
        }
        public double StrokeThickness
        {
            get
            {
                return _StrokeThickness;
            }
            set
            {
                _StrokeThickness = value;
                if (_vectorellipse != null)
                {
                    _vectorellipse.StrokeThickness = value;
                }
                if (_vectorpath != null)
                {
                    _vectorpath.StrokeThickness = value;
                }
                if (_vectorrectangle != null)
                {
                    _vectorrectangle.StrokeThickness = value;
                }
            }
        }
        public Color StrokeColor
        {
            get
            {
                return _StrokeColor;
            }
            // Each set builds a new SolidColorBrush from the stored color.
            set
            {
                _StrokeColor = value;
                if (_vectorellipse != null)
                {
                    _vectorellipse.Stroke = new SolidColorBrush(_StrokeColor);
                }
                if (_vectorpath != null)
                {
                    _vectorpath.Stroke = new SolidColorBrush(_StrokeColor);
                }
                if (_vectorrectangle != null)
                {
                    _vectorrectangle.Stroke = new SolidColorBrush(_StrokeColor);
                }
            }
        }
        public Color FillColor
        {
            get
            {
                return _FillColor;
            }
            set
            {
                _FillColor = value;
                if (_vectorellipse != null)
                {
                    _vectorellipse.Fill = new SolidColorBrush(_FillColor);
                }
                if (_vectorpath != null)
                {
                    _vectorpath.Fill = new SolidColorBrush(_FillColor);
                }
                if (_vectorrectangle != null)
                {
                    _vectorrectangle.Fill = new SolidColorBrush(_FillColor);
                }
            }
        }
        /// <summary>
        /// GetTemplateChild returns null for names the template lacks, so after this call two of
        /// the three shape fields are null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._vectorellipse = (Ellipse)this.GetTemplateChild("VectorEllipse");
            this._vectorpath = (Path)this.GetTemplateChild("VectorPath");
            this._vectorrectangle = (Rectangle)this.GetTemplateChild("VectorRectangle");
            this._vectorpathtransform = (System.Windows.Media.RotateTransform)this.GetTemplateChild("VectorPathTransform");
            // Integer division sets the pivot; for example, a width of 75 gives CenterX 37.
            if(this._vectorpathtransform !=null) this._vectorpathtransform.CenterX = this._width / 2;
            if(this._vectorpathtransform !=null) this._vectorpathtransform.CenterY = this._height / 2;
            
        }
        public int zIndex
        {
            get
            {
                return this._zIndex;
            }
            set
            {
                this._zIndex = value;
                this.SetValue(Canvas.ZIndexProperty, this._zIndex);
            }
        }
        /// <summary>
        /// Mirrored into Canvas.Left; the stored value is what the intersection tests read.
        /// </summary>
        public double PosX
        {
            get
            {
                return this._posX;
            }
            set
            {
                this._posX = value;
                this.SetValue(Canvas.LeftProperty, this._posX);
            }
        }
        public double PosY
        {
            get
            {
                return this._posY;
            }
            set
            {
                this._posY = value;
                this.SetValue(Canvas.TopProperty, this._posY);
            }
        }
        /// <summary>
        /// Accumulates like Sprite.Rotate and does nothing for ellipse or rectangle templates.
        /// </summary>
        public void Rotate(int angle)
        {
            if(this._vectorpathtransform !=null) this._vectorpathtransform.Angle += angle;
            if(this._vectorpathtransform !=null) _vectorpathtransform.Transform(new Point(_width, _height));
        }
        public void ResetRotate()
        {
            if(this._vectorpathtransform !=null) this._vectorpathtransform.Angle = 0;
            if(this._vectorpathtransform !=null) _vectorpathtransform.Transform(new Point(_width, _height));
        }
        /// <summary>
        /// Uses the same overlap rule as Sprite.IntersectsWith: an axis passes if either right or
        /// bottom edge lies in the other's span, touching edges included.
        /// </summary>
        public bool IntersectsWith(VectorShape sp)
        {
            double xw = this.PosX + this._width;
            double pxw = sp.PosX + sp.GetWidth();

            double xh = this.PosY + this._height;
            double pxh = sp.PosY + sp.GetHeight();

            bool width_passed = false;
            bool height_passed = false;

            if (xw >= sp.PosX && xw <= pxw)
            {
                width_passed = true;
            }

            if (pxw >= this.PosX && pxw <= xw)
            {
                width_passed = true;
            }
            if (xh >= sp.PosY && xh <= pxh)
            {
                height_passed = true;
            }
            if (pxh >= this.PosY && pxh <= xh)
            {
                height_passed = true;
            }
            if (width_passed && height_passed)
            {
                LastIntersectVectorShape = sp;
                return true;
            }
            else
            {
                LastIntersectVectorShape = null;
                return false;
            }

        }
        /// <summary>
        /// Records a hit in the public LastIntersectSprite, which a caller can read after a true
        /// result.
        /// </summary>
        public bool IntersectsWith(Sprite sp)
        {
            double xw = this.PosX + this._width;
            double pxw = sp.PosX + sp.GetWidth();

            double xh = this.PosY + this._height;
            double pxh = sp.PosY + sp.GetHeight();

            bool width_passed = false;
            bool height_passed = false;

            if (xw >= sp.PosX && xw <= pxw)
            {
                width_passed = true;
            }

            if (pxw >= this.PosX && pxw <= xw)
            {
                width_passed = true;
            }
            if (xh >= sp.PosY && xh <= pxh)
            {
                height_passed = true;
            }
            if (pxh >= this.PosY && pxh <= xh)
            {
                height_passed = true;
            }
            if (width_passed && height_passed)
            {
                LastIntersectSprite = sp;
                return true;
            }
            else
            {
                LastIntersectSprite = null;
                return false;
            }

        }

    }
}
