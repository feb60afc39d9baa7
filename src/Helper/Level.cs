/*
 * A Sprite with a hand cursor that shows a level image and animates it in two steps, each driven
 * by a flag. FadeInLevel raises Opacity while FadingIn is set, and ZoomOutLevel shrinks the scale
 * while ZoomingOut is set. Each step is meant to be called repeatedly, does nothing until its flag
 * is set, and clears its own flag when done.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Helper;

namespace Helper
{
    public class Level : Sprite
    {
        public enum Levels { level1, level2, level3, level4, level5, playagain }
        public Levels GameLevel;

        double _scalex = 1;
        double _scaley = 1;

        public bool ZoomingOut = false;
        public bool Complete = false;
        public bool FadingIn = false;

        public Level(int width, int height, int left, int top, string image)
            : base(width, height, left, top, image)
        {
            this.Cursor = Cursors.Hand;
        }

        
        /// <summary>
        /// The level is added fully transparent, so a later fade-in starts from 0.
        /// </summary>
        public void ShowLevel(Canvas MyCanvas)
        {
            this.Opacity = 0;
            MyCanvas.Children.Add(this);
        }

        //Faing In the level
        public void FadeInLevel(double speed)
        {
            if (!this.FadingIn) return;

            this.Opacity += speed;

            if (this.Opacity >= 1)
            {
                this.FadingIn = false;
            }
        }

        public void ZoomOutLevel(double speed)
        {
            if (this.ZoomingOut == false) return;
            this._scalex -= speed;
            this._scaley -= speed;

            // The step that reaches 0 is not applied. At speed 0.25 the scales shown are 0.75, 0.5
            // and 0.25, then the flag clears.
            if (this._scalex <= 0)
            {
                this.ZoomingOut = false;
            }
            else this.Scale(this._scalex, this._scaley);
        }
    }
}
