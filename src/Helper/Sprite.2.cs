using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Helper
{
    /// <summary>
    /// An Image placed on a Canvas, with its position kept in the attached Canvas.Left and
    /// Canvas.Top properties.
    /// </summary>
    public class Sprite : Image
    {
        //Canvas properties
        public double PosX
        {
            get { return (double)this.GetValue(Canvas.LeftProperty); }
            set { this.SetValue(Canvas.LeftProperty, value); }
        }

        public double PosY
        {
            get { return (double)this.GetValue(Canvas.TopProperty); }
            set { this.SetValue(Canvas.TopProperty, value); }
        }
        //Constructor
        public Sprite(int width, int height, int left, int top, string image)
        {
            this.Name = image;
            this.Height = height;
            this.Width = width;
            this.PosX = left;
            this.PosY = top;
            this.SetImage(image);
        }

        public void SetImage(string source)
        {
            // The path is relative, so it resolves against the application package or its origin.
            this.Source = new BitmapImage(new Uri(source, UriKind.Relative));
        }

        public void MoveLeft(double speed)
        {
            // Canvas Y grows downward, so up and down subtract and add on PosY while left and
            // right do the same on PosX.
            PosX -= speed;
        }

        public void MoveRight(double speed)
        {
            PosX += speed;
        }


        public void MoveUp(double speed)
        {
            PosY -= speed;
        }

        public void MoveDown(double speed)
        {
            PosY += speed;
        }

        public void AddSpriteToCanvase(Canvas parentcanvase)
        {
            parentcanvase.Children.Add(this);
        }

        /// <summary>
        /// Only parses imagename; a non-numeric value throws FormatException, and the other
        /// arguments are not used.
        /// </summary>
        public void Animate(int totalanimatecount, double ratio, string imagename, int imagestart)
        {
            Int32.Parse(imagename);
        }

    }
}
