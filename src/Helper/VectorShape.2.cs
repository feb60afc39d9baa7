using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using WoopGame;

namespace Helper
{
    /// <summary>
    /// A UserControl whose content is the XAML control picked by enShape, placed on a Canvas
    /// through the attached Left and Top properties.
    /// </summary>
    public class VectorShape : UserControl
    {
        //Enumerated List
        public enum enShape
        {
            red,
            green,
            yellow,
            squirrelleft,
            squirrelright,
            squirrelrun,
            flyingsquirel,
            fishing,
            player,
            Star,
            star2,
            star3
        }
        
        //Properties
        public Canvas MyCanvas;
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
        public VectorShape(int width, int height, double left, double top, enShape enshape)
        {
            // The enum name becomes the element Name, so several shapes of the same kind share one
            // name.
            this.Name = enshape.ToString();
            this.Height = height;
            this.Width = width;
            this.PosX = left;
            // Size and position are set before Content, so they apply whichever control is chosen
            // below.
            this.PosY = top;

            switch (enshape)
            {
                case enShape.red:
                    this.Content = new shapered();
                    break;
                case enShape.green:
                    this.Content = new shapegreen();
                    break;
                case enShape.yellow:
                    this.Content = new shapeyellow();
                    break;
                case enShape.squirrelleft:
                    this.Content = new squirrelleft();
                    break;
                case enShape.squirrelright:
                    this.Content = new squirrelright();
                    break;
                case enShape.squirrelrun:
                    // squirrelrun maps to Movieclip and star3 to Defense, not to controls named
                    // after the value.
                    this.Content = new Movieclip();
                    break;
                case enShape.flyingsquirel:
                    this.Content = new flyingsquirell();
                    break;
                case enShape.fishing:
                    this.Content = new fishing();
                    break;
                case enShape.player:
                    this.Content = new playersquirrel();
                    break;
                case enShape.Star:
                    this.Content = new Star();
                    break;
                case enShape.star2:
                    this.Content = new Star2();
                    break;
                case enShape.star3:
                    this.Content = new Defense();
                    break;

            }
        }

        //Methods
        public void MoveLeft(double speed)
        {
            PosX -= speed;
        }

        public void MoveRight(double speed)
        {
            PosX += speed;
        }

        public void MoveDown(double speed)
        {
            PosY += speed;
        }

        public void AddVectorShapetoCanvase(Canvas parentcanvase)
        {
            parentcanvase.Children.Add(this);
        }

        //Animate
        public void Animate(int totalanimatecount, double ratio, string imagename, int imagestart)
        {
            Int32.Parse(imagename);
        }

        //parent
        public static WallBlock GetParent(DependencyObject obj)
        {
            WallBlock dpm = VisualTreeHelper.GetParent(obj) as WallBlock;
            // No root check: when no WallBlock ancestor exists, GetParent finally receives null
            // and the call fails rather than returning null.
            if (dpm == null)
                return GetParent(VisualTreeHelper.GetParent(obj));
            return dpm;
        }
    }
}
