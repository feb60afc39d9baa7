/*
 * Drives a player ship sprite that pitches within a limited angle, fires a limited supply of
 * lasers and, on a crash, swaps itself for six separate image sprites that fly apart. Fire adds a
 * laser to the canvas and the list, DoFire moves the listed lasers each call and drops those past
 * maxx, and LasersHitWallBlock hides lasers that touch a block. BreakApart removes the ship and
 * adds the pieces, and DoBreakApart animates them until BreakApartDone is set. Reset removes the
 * pieces and restores the ship with three lasers, invincible and faded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Browser;
using System.Windows.Controls.Primitives;

namespace WoopGame
{
    public class Ship : Helper.Sprite
    {

        /// <summary>
        /// BreakApart sets this, DoBreakApart sets BreakApartDone once every moving piece is off
        /// screen, and Reset clears both.
        /// </summary>
        public bool BreakingApart = false;
        public bool BreakApartDone = false;

        int _bodyspeed;
        int _legsspeed;
        int _propellerspeed;
        int _tailspeed;
        int _windshieldspeed;

        public bool Firing = false;
        public int LaserCount = 0;

        public Ship.Laser LaserToRemove;
        /// <summary>
        /// While true, HitsWallBlock reports no hit; it starts true and Reset sets it back to true.
        /// </summary>
        public bool IsInvinceable = true;
        public int SheildCount = 0;

        /// <summary>
        /// Tracked apart from the rotate transform, so the pitch limits are checked against this
        /// value.
        /// </summary>
        int _angle = 0;

        /// <summary>
        /// The pieces are made once and added to the canvas again on each BreakApart.
        /// </summary>
        Helper.Sprite _body = new Helper.Sprite(50, 33, 0, 0, "images/body.png");
        Helper.Sprite _legs = new Helper.Sprite(40, 5, 0, 0, "images/legs.png");
        Helper.Sprite _propeller = new Helper.Sprite(66, 7, 0, 0, "images/propeller.png");
        Helper.Sprite _tail = new Helper.Sprite(13, 16, 0, 0, "images/tail.png");
        Helper.Sprite _windshield = new Helper.Sprite(22, 17, 0, 0, "images/windshield.png");
        Helper.Sprite _explode = new Helper.Sprite(75, 57, 0, 0, "images/explode.png");

        List<Ship.Laser> _lasers = new List<Ship.Laser>();

        double _breakapartyoffset = 0;
        /// <summary>
        /// Applied to every piece, so the pieces show at 70% size.
        /// </summary>
        double _breakapartscale = .7;

        public Ship(int width, int height, int left, int top, string image)
            : base(width, height, left, top, image)
        {
            this.Opacity = .3;

        }
        public void PitchUp(int speed)
        {
            // The limit is checked before turning, so one call can pass it: at -18 with speed 5
            // the angle ends at -23.
            if (_angle > -20)
            {
                Rotate(speed * -1);
                _angle -= speed;
            }
        }
        public void PitchDown(int speed)
        {
            if (_angle < 20)
            {
                Rotate(speed);
                _angle += speed;
            }
        }
        public bool HitsWallBlock(WallBlock wb)
        {
            if (IsInvinceable)
            {
                return false;
            }
            double wbwidth = wb.GetWidth();
            double wbheight = wb.GetHeight();

            // Quick rejects use a 75 by 40 box from the ship's position before the finer test
            // below.
            if (this.PosX + 75 < wb.PosX)
            {
                return false;
            }

            if (this.PosX > wb.PosX + wbwidth)
            {
                return false;
            }

            if (this.PosY + 40 < wb.PosY)
            {
                return false;
            }

            if (this.PosY > wb.PosY + wbheight)
            {
                return false;
            }

            // The overlap test uses a smaller 65 by 35 box; for example, a ship at X 100 has a
            // right edge of 165 for the checks below.
            double xw = this.PosX + 65;
            double pxw = wb.PosX + wbwidth;

            double xh = this.PosY + 35;
            double pxh = wb.PosY + wbheight;

            bool width_passed = false;
            bool height_passed = false;

            if (xw >= wb.PosX && xw <= pxw)
            {
                width_passed = true;
            }

            if (pxw >= this.PosX && pxw <= xw)
            {
                width_passed = true;
            }
            if (xh >= wb.PosY && xh <= pxh)
            {
                height_passed = true;
            }
            if (pxh >= this.PosY && pxh <= xh)
            {
                height_passed = true;
            }
            if (width_passed && height_passed)
            {
                // Stored in the inherited VectorShape field, so a caller can read which block was
                // hit.
                LastIntersectVectorShape = wb;
                return true;
            }
            else
            {
                LastIntersectVectorShape = null;
                return false;
            }
        }


        public void Fire(Canvas c)
        {
            // Out of lasers: no shot is made and Firing keeps its value.
            if (LaserCount == 0)
            {
                return;
            }
            LaserCount--;
            Ship.Laser l = new Ship.Laser(50, 9, 0, 0, "images/laser.png");

            // The laser starts at the ship's center, using integer halves of its stored size.
            l.PosX = this.PosX + this.GetWidth() / 2;
            l.PosY = this.PosY + this.GetHeight() / 2;
            l.Scale(.7,.7);
            c.Children.Add(l);
            this._lasers.Add(l);
            Firing = true;

        }

        public void DoFire(double speed, int maxx, Canvas parentcanvase)
        {
            if (_lasers.Count == 0)
            {
                Firing = false;
                return;
            }
            // Lasers are not removed from _lasers inside the foreach but gathered here instead; at
            // most 10 go per call, and the rest leave on later calls.
            Ship.Laser[] lasersremove = new Ship.Laser[10];
            int c = 0;

            foreach (Ship.Laser l in this._lasers)
            {
                l.PosX += speed;
                // Lasers reaching maxx leave the canvas at once but stay in the list until the
                // loop below.
                if (l.PosX >= maxx && c < lasersremove.Length)
                {
                    parentcanvase.Children.Remove(l);
                    lasersremove[c] = l;
                    c++;
                }
            }
            if (c > 0)
            {
                for (int i2 = 0; i2 < c; i2++)
                {

                    this._lasers.Remove(lasersremove[i2]);
                    lasersremove[i2] = null;
                }
            }
        }
        public bool LasersHitWallBlock(WallBlock wb, Canvas parentcanvase)
        {
            if (this._lasers.Count == 0)
            {
                return false;
            }

            bool hits = false;
            foreach (Ship.Laser l in this._lasers)
            {

                // Hidden lasers are skipped, so each laser hits at most once; it stays in the
                // list, hidden, until DoFire moves it past maxx.
                if (l.IntersectsWith(wb) && l.Visibility == Visibility.Visible)
                {
                    // If several lasers hit in one call, this holds the last of them.
                    LaserToRemove = l;
                    l.Visibility = Visibility.Collapsed;
                    hits = true;
                }

            }
            return hits;
        }
        public void Reset(Canvas c)
        {
            c.Children.Remove(this._body);
            c.Children.Remove(this._legs);
            c.Children.Remove(this._propeller);
            c.Children.Remove(this._tail);
            c.Children.Remove(this._windshield);
            c.Children.Remove(this._explode);
            // The check avoids adding the ship twice when Reset runs without a BreakApart before
            // it.
            if (!c.Children.Contains(this)) c.Children.Add(this);

            this.ResetRotate();
            this.BreakApartDone = false;
            this.BreakingApart = false;
            this.PosX = 200;
            this.PosY = 200;
            this._angle = 0;
            // The explosion fades during DoBreakApart, so it is made opaque again for the next
            // crash.
            this._explode.Opacity = 1;
            this._breakapartyoffset = 0;
            this.LaserCount = 3;
            this.IsInvinceable = true;
            this.Opacity = .3;
        }

        public void BreakApart(Canvas c)
        {
            // Bounds for the piece speeds drawn from Helper.Utils.RandomNumber below.
            int minx = 5;
            int maxx = 8;

            this._body.Scale(this._breakapartscale, this._breakapartscale);
            this._legs.Scale(this._breakapartscale, this._breakapartscale);
            this._propeller.Scale(this._breakapartscale, this._breakapartscale);
            this._tail.Scale(this._breakapartscale, this._breakapartscale);
            this._windshield.Scale(this._breakapartscale, this._breakapartscale);
            this._explode.Scale(this._breakapartscale, this._breakapartscale);

            this._body.PosX = this.PosX;
            this._legs.PosX = this.PosX;
            this._propeller.PosX = this.PosX;
            this._tail.PosX = this.PosX;
            this._windshield.PosX = this.PosX;
            this._explode.PosX = this.PosX;

            this._body.PosY = this.PosY;
            this._legs.PosY = this.PosY;
            this._propeller.PosY = this.PosY;
            this._tail.PosY = this.PosY;
            this._windshield.PosY = this.PosY;
            this._explode.PosY = this.PosY;

            this._body.zIndex = 500;
            this._legs.zIndex = 500;
            this._propeller.zIndex = 500;
            this._tail.zIndex = 500;
            this._windshield.zIndex = 500;
            this._explode.zIndex = 500;

            c.Children.Add(this._body);
            c.Children.Add(this._legs);
            c.Children.Add(this._propeller);
            c.Children.Add(this._tail);
            c.Children.Add(this._windshield);
            c.Children.Add(this._explode);

            // From here the ship itself is off the canvas until Reset adds it back.
            c.Children.Remove(this);

            this._bodyspeed = Helper.Utils.RandomNumber(minx, maxx);
            this._legsspeed = Helper.Utils.RandomNumber(minx, maxx);
            this._propellerspeed = Helper.Utils.RandomNumber(minx, maxx);
            this._tailspeed = Helper.Utils.RandomNumber(minx, maxx);
            this._windshieldspeed = Helper.Utils.RandomNumber(minx, maxx);
            this.BreakingApart = true;
        }

        public void DoBreakApart(int maxheight)
        {
            // Grows by 0.1 per call. Pieces moving up by speed minus offset slow down and then
            // fall; for example, speed 6 rises 5.9 on the first call and turns after 60 calls.
            this._breakapartyoffset += .1;
            this._body.PosX += this._bodyspeed;
            this._legs.PosX += this._legsspeed;
            this._propeller.PosX += this._propellerspeed;
            this._tail.PosX += this._tailspeed;
            this._windshield.PosX += this._windshieldspeed;

            this._body.PosY -= (this._bodyspeed - this._breakapartyoffset) ;
            this._legs.PosY += this._legsspeed;
            this._propeller.PosY -= (this._propellerspeed - this._breakapartyoffset);
            this._tail.PosY += this._tailspeed;
            this._windshield.PosY -= (this._windshieldspeed - this._breakapartyoffset) ;

            // Spin per call comes from the speeds; for example, 5 times 7 gives 35 degrees.
            this._body.Rotate(this._bodyspeed * this._legsspeed);
            this._legs.Rotate(this._legsspeed * this._bodyspeed);
            this._propeller.Rotate(this._propellerspeed * -1);
            this._tail.Rotate(this._tailspeed * this._propellerspeed);
            this._windshield.Rotate(this._windshieldspeed * -1);

            // No speed moves the explosion; starting from opacity 1, it reaches 0 after 20 calls.
            this._explode.Opacity -= .05;

            // The explosion sprite is not checked; the animation is done when all five moving
            // pieces are above -100 or below maxheight.
            if ((this._body.PosY < -100 ||
                this._body.PosY > maxheight) &&

                (this._legs.PosY < -100 ||
                this._legs.PosY > maxheight) &&

                (this._propeller.PosY < -100 ||
                this._propeller.PosY > maxheight) &&

                (this._tail.PosY < -100 ||
                this._tail.PosY > maxheight) &&

                (this._windshield.PosY < -100 ||
                this._windshield.PosY > maxheight))
            {
                this.BreakApartDone = true;
            }

        }
        /// <summary>
        /// Adds nothing to Sprite and exists as its own type.
        /// </summary>
        public class Puff : Helper.Sprite
        {
            public Puff(int width, int height, int left, int top, string image)
                : base(width, height, left, top, image)
            {

            }
        }
        public class Laser : Helper.Sprite
        {
            public Laser(int width, int height, int left, int top, string image)
                : base(width, height, left, top, image)
            {

            }
        }
    }
}
