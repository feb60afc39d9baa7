/*
 * Provides a canvas-positioned image control whose look comes from a XAML template parsed in the
 * constructor. ApplyTemplate runs OnApplyTemplate, which looks up the Image and its rotate and
 * scale transforms; only after that can SetImage, Opacity, Rotate and Scale touch them. Position
 * and z-order are stored in fields and mirrored into Canvas attached properties, so the control
 * moves only inside a Canvas. The two IntersectsWith overloads test axis-aligned overlap using the
 * stored width and height, and remember the last object hit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Helper
{
    public partial class Sprite : System.Windows.Controls.Control
    {
        //properties
        private double _posX = 0;
        private double _posY = 0;
        private Image _spriteImage;
        private RotateTransform _rotateTransform;
        private ScaleTransform _scaleTransform;
        /// <summary>
        /// Set by IntersectsWith(Sprite) on a hit and reset to null on a miss, so it reflects only
        /// the latest test.
        /// </summary>
        public Sprite LastIntersectSprite;
        public VectorShape LastIntersectVectorShape;
        private double _Opacity = 1;
        /// <summary>
        /// Stored size used for the transform centers and for collision; it is not applied to the
        /// Image.
        /// </summary>
        private int _width;
        private int _height;
        private int _zIndex;
        /// <summary>
        /// The x:Name values in this template are the keys OnApplyTemplate looks up, so renaming
        /// one here means changing it there too.
        /// </summary>
        private string _spriteTemplate = "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
                                           "                 xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">" +
                                          "<Image x:Name=\"SpriteImage\">" +
                                          "   <Image.RenderTransform>" +
                                          "      <TransformGroup>" +
                                          "      <RotateTransform x:Name=\"ImageTransform\">" +
                                          "      </RotateTransform>" +
                                          "      <ScaleTransform x:Name=\"ImageTransform_Scale\">" +
                                          "      </ScaleTransform>" +
                                          "      </TransformGroup>" +
                                          "   </Image.RenderTransform>" +
                                          "</Image>" +
                                        "</ControlTemplate>";
        public Sprite(int width, int height, int left, int top, string image)
        {
            this._width = width;
            this._height = height;

            // The template must be set and applied before SetImage, because _spriteImage stays
            // null until OnApplyTemplate runs.
            this.Template = (ControlTemplate)System.Windows.Markup.XamlReader.Load(this._spriteTemplate);
            this.ApplyTemplate();

            this.SetImage(image);
            this.PosX = left;
            this.PosY = top;

        }
        /// <summary>
        /// Only the stored size changes; the transform centers set in OnApplyTemplate keep their
        /// earlier values.
        /// </summary>
        public void setWidth(int value)
        {
            this._width = value;
        }
        public void setHeight(int value)
        {
            this._height = value;
        }
        public int GetWidth()
        {
            return this._width;
        }
        public int GetHeight()
        {
            return this._height;
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._spriteImage = (Image)this.GetTemplateChild("SpriteImage");
            this._rotateTransform = (System.Windows.Media.RotateTransform)this.GetTemplateChild("ImageTransform");
            this._scaleTransform = (System.Windows.Media.ScaleTransform)this.GetTemplateChild("ImageTransform_Scale");
            // Integer division puts the pivot in the middle in whole pixels; for example, a
            // 33-pixel-high sprite pivots at 16.
            this._rotateTransform.CenterX = this._width / 2;
            this._rotateTransform.CenterY = this._height / 2;
            this._scaleTransform.CenterX = this._width / 2;
            this._scaleTransform.CenterY = this._height / 2;
        }
        public void SetImage(string resource)
        {
            Uri spriteImageUri = new Uri(resource, UriKind.Relative);

            ImageSource spriteImageSource = new BitmapImage(spriteImageUri);
            this._spriteImage.Source = spriteImageSource;

        }
        /// <summary>
        /// Hides the inherited Opacity: the value goes to the Image, not to the control.
        /// </summary>
        public double Opacity
        {
            get
            {
                return this._Opacity;
            }
            set
            {
                this._Opacity = value;
                _spriteImage.Opacity = value;
            }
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
        /// Adds to the current angle, so calls accumulate: Rotate(5) three times turns 15 degrees.
        /// </summary>
        public void Rotate(int angle)
        {
            this._rotateTransform.Angle += angle;
            _rotateTransform.Transform(new Point(_width, _height));
        }
        public void ResetRotate()
        {
            this._rotateTransform.Angle = 0;
            _rotateTransform.Transform(new Point(_width, _height));
        }
        /// <summary>
        /// Two boxes overlap on an axis when either one's right (or bottom) edge lies inside the
        /// other's span, and touching edges count. For example, with this at X 0 and width 50 and
        /// sp at X 40 and width 20, xw 50 lies within 40..60, so the X test passes.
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

            // This second check catches sp ending inside this box, for example when sp starts to
            // the left of it.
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
        /// Same test as the VectorShape overload, but the hit is recorded in LastIntersectSprite.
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
        /// <summary>
        /// Sets absolute factors rather than multiplying, so Scale(.7,.7) called twice stays at
        /// 0.7.
        /// </summary>
        public void Scale(double scalex, double scaley)
        {
            this._scaleTransform.ScaleX = scalex;
            this._scaleTransform.ScaleY = scaley;
        }

    }
}
