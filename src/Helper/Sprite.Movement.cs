/*
 * Moves a Sprite by adding to or subtracting from PosX and PosY, and places it on a canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Helper
{
    /// <summary>
    /// The movement, canvas and animation helpers of Sprite.
    /// </summary>
    public partial class Sprite
    {
        public void MoveLeft(double speed)
        {
            PosX -= speed;
        }

        public void MoveRight(double speed)
        {
            PosX += speed;
        }


        public void MoveUp(double speed)
        {
            // Up subtracts from PosY and Down adds to it, so speed 5 from PosY 100 gives 95.
            PosY -= speed;
        }

        public void MoveDown(double speed)
        {
            PosY += speed;
        }

        /// <summary>
        /// The caller supplies the canvas; the sprite keeps no reference to it.
        /// </summary>
        public void AddSpriteToCanvase(Canvas parentcanvase)
        {
            parentcanvase.Children.Add(this);
        }

        public void Animate(int totalanimatecount, double ratio, string imagename, int imagestart)
        {
            Int32.Parse(imagename);
        }

    }
}
