/*
 * Moves a VectorShape by shifting PosX and PosY and places it on a canvas. A static search climbs
 * the visual tree from any element to the nearest WallBlock above it.
 */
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
    /// The movement, canvas and parent helpers of VectorShape.
    /// </summary>
    public partial class VectorShape
    {
        //Properties
        public Canvas MyCanvas;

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
            // Past the root, with no WallBlock ancestor found, the answer is null.
            if (obj == null) return null;
            // The search starts at the parent, so obj itself is never returned even when it is a
            // WallBlock. Each miss recurses one level up until a WallBlock is found or the top is
            // passed.
            WallBlock dpm = VisualTreeHelper.GetParent(obj) as WallBlock;
            if (dpm == null)
                return GetParent(VisualTreeHelper.GetParent(obj));
            return dpm;
        }
    }
}
