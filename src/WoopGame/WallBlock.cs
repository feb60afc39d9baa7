/*
 * Defines the wall blocks and the small sprites that work with them. All blocks share one
 * explosion sprite, kept off screen at x -1000 and added to each constructor's canvas that does
 * not yet hold it. Explode hides a block and claims the sprite, and DoExplode, called each frame
 * while Exploding is true, fades the sprite and parks it again. LaserUp and Sheild change image on
 * every tenth Animate call, and Banner tests a proposed position and size against a block's box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Helper;

namespace WoopGame
{
    /// <summary>
    /// A block of the wall; Exploding stays true from Explode until the shared explosion image has
    /// faded out, or a later block's Explode has taken it.
    /// </summary>
    public class WallBlock : VectorShape
    {
        public bool IsPartOfWall = true;
        public bool Exploding = false;
        public bool DontMove = false;

        /// <summary>
        /// Because this is static, every block moves and fades this same sprite; its starting left
        /// of -1000 keeps it out of view until a block explodes.
        /// </summary>
        private static Sprite _explosion = new Sprite(100, 124, -1000, 0, "images/wallexplosion.png");
        private static WallBlock _explodingblock = null;

        public class LaserUp : Sprite
        {

            int _starindex = 2;
            int _animatecount = 0;
            public LaserUp(int width, int height, int left, int top, string image)
                : base(width, height, left, top, image)
            {

            }

            /// <summary>
            /// Every tenth call shows the next star image, cycling 2, 3, 1, 2 and so on, because
            /// _starindex wraps from 4 back to 1.
            /// </summary>
            public void Animate()
            {
                this._animatecount++;

                if (this._animatecount % 10 == 0)
                {
                    this.SetImage("images/star" + this._starindex.ToString() + ".png");
                    this._starindex++;
                    if (this._starindex > 3) this._starindex = 1;
                }
            }
        }

        //Sheild That Come With Laser Up
        public class Sheild : Sprite
        {
            int _shieldindex = 2;
            int _animatecount = 0;
            public Sheild(int width, int height, int left, int top, string image)
                : base(width, height, left, top, image)
            {

            }

            /// <summary>
            /// Uses the same ten-call cycle as LaserUp, over sheild images 2, 3 and 1.
            /// </summary>
            public void Animate()
            {
                this._animatecount++;

                if (this._animatecount % 10 == 0)
                {
                    this.SetImage("images/sheild" + this._shieldindex.ToString() + ".png");
                    this._shieldindex++;
                    if (this._shieldindex > 3) this._shieldindex = 1;
                }
            }
        }
        
        //Banner Helping for Collision
        public class Banner : Sprite
        {
            public Banner(int width, int height, int left, int top, string image)
                : base(width, height, left, top, image)
            {
            }

            /// <summary>
            /// Tests the proposed newposx, newposy, newwidth and newheight, so a move can be
            /// checked before it is made. The two checks on each axis amount to inclusive overlap,
            /// so touching edges count as a hit. With a block at x 100 and width 50, a banner at
            /// 140 with width 20 has its right edge at 160, outside the block. The block's right
            /// edge, 150, lies within 140 to 160, so xcol holds.
            /// </summary>
            public bool HitsWallBlock(WallBlock wb, double newposx, double newposy, double newwidth, double newheight)
            {
                double my_right = newposx + newwidth;
                double ob_right = wb.PosX + wb.GetWidth();

                //Calculate bottom of object
                double my_bottom = newposy + newheight;
                double ob_bottom = wb.PosY + wb.GetHeight();

                bool xcol = false;
                bool ycol = false;

                if (my_right >= wb.PosX && my_right <= ob_right)
                {
                    xcol = true;
                }
                if (ob_right >= newposx && ob_right <= my_right)
                {
                    xcol = true;
                }
                if (my_bottom >= wb.PosY && my_bottom <= ob_bottom)
                {
                    ycol = true;
                }
                if (ob_bottom >= newposy && ob_bottom <= my_bottom)
                {
                    ycol = true;
                }

                if (xcol && ycol)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }

        private static Canvas _parentcanvase = null;

        /// <summary>
        /// Only the first block's canvas is kept in the static field. The Contains check keeps the
        /// shared explosion from being added twice to the same canvas.
        /// </summary>
        public WallBlock(int width, int height, double left, double top, enShape shape, Canvas parentcanvase)
            : base(width, height, left, top, shape)
        {
            //We need a refrence to the parent canvase.
            if (_parentcanvase == null) _parentcanvase = parentcanvase;


            //Adding Explosion To Main Canvas
            if (!parentcanvase.Children.Contains(_explosion)) parentcanvase.Children.Add(_explosion);
        }

        public void Explode(Canvas parentcanvase)
        {

            // The explosion is placed 50 to the left of the block, at the block's top.
            _explosion.PosX = this.PosX - 50;
            _explosion.PosY = this.PosY;
            // The sprite starts its fade again for this block, which takes it from any other.
            _explosion.Opacity = 1;
            _explodingblock = this;



            this.Visibility = Visibility.Collapsed;
            this.Exploding = true;


        }

        public void DoExplode(double speed)
        {
            // A block whose explosion was taken by a later one is done at once.
            if (_explodingblock != this)
            {
                this.Exploding = false;
                return;
            }
            // Each call lowers opacity by speed and keeps the sprite 50 left of the block.
            // Starting from 1 at speed 0.25, the fourth call reaches 0 and ends the explosion.
            _explosion.Opacity -= speed;
            _explosion.PosX = this.PosX - 50;


            if (_explosion.Opacity <= 0)
            {

                // The sprite is moved off screen and reset to full opacity, ready for the next
                // Explode.
                this.Exploding = false;
                _explosion.PosX = -1000;
                _explosion.Opacity = 1;
            }
        }


    }
}
