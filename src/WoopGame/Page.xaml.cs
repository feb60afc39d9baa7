/*
 * Runs a side-scrolling tunnel game on MyCanvas, driven by Helper.GameLoop ticks. The first tick
 * builds the canvas and fades in the title. The loop then halts itself until the title is clicked,
 * and ResetGame restarts it. Each running tick applies mouse-driven rise or gravity to the ship,
 * generates tunnel columns when the last one nears the right edge, and lets MoveLandScape scroll
 * and collision-check every child. It also spawns blocks, pickups and banners from separate tick
 * counters. Every 1000 distance AdvanceLevel swaps the tuning fields; after the ship breaks apart
 * a play-again prompt fades in and the loop stops again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;

namespace WoopGame
{
    public partial class Page : UserControl
    {
        //this starting width and height is important**************************
        private int _startingWidth = 700;
        private int _startingHeight = 500;

        /// <summary>
        /// Floor height, measured up from the bottom edge, of the last control point
        /// GenerateLandScape placed. The next stretch starts from it so the tunnel joins without a
        /// step.
        /// </summary>
        private double landscapeendingy;
        /// <summary>
        /// X of the last tunnel column seen by MoveLandScape, overwritten in child order. Once it
        /// falls to or below _startingWidth, the tick generates a new stretch starting at that X.
        /// AdvanceLevel also sets it directly for config 5.
        /// </summary>
        private double landscpaeendingx;
        /// <summary>
        /// Holds only the latest exhaust puff; MoveLandScape finds puffs through the canvas
        /// children, not through this field.
        /// </summary>
        private Ship.Puff puff;

        Helper.GameLoop gameloop = new Helper.GameLoop();
        
        /// <summary>
        /// False until the first tick has run LoadCanvas; that tick does setup only and no game
        /// logic.
        /// </summary>
        bool CanvasLoaded = false;
        
        /// <summary>
        /// Ticks since the last random wall block was placed. It is also the puff cadence, so
        /// placing a block restarts the every-10-ticks puff count.
        /// </summary>
        Int64 tickcount = 0;
       
        Ship ship = new Ship(75, 45, 200, 200, "images/ship.png");

        bool mouseisdown = false;
        /// <summary>
        /// Grows by .2 per tick while the button is held, so the climb accelerates: five held ticks
        /// move the ship .2+.4+.6+.8+1.0 = 3 pixels up. Cleared when the ship starts falling.
        /// </summary>
        double shipriseoffset = 0;

        TextBlock lblcounter = new TextBlock();
        TextBlock lbllasers = new TextBlock();
        TextBlock lblbestdistance = new TextBlock();
        /// <summary>
        /// Ticks of play in the current run. It is shown in lblcounter and compared to bestdistance
        /// at the end, and each multiple of 1000 triggers AdvanceLevel.
        /// </summary>
        int distance = 0;

        Helper.Level playagain = new Helper.Level(359, 70, 0, 0, "images/playagain.png");
        Helper.Level title = new Helper.Level(376, 221, 0, 0, "images/title.png");
        Helper.Level bannerend = new Helper.Level(292, 182, 0, 0, "images/cicbannerend.png");
                
        /// <summary>
        /// When true the tick returns at once, and MoveLandScape queues every movable child for
        /// removal instead of only those off screen. ResetGame relies on this to clear the
        /// landscape.
        /// </summary>
        bool stopgameloop = false;

        /// <summary>
        /// Fall speed in pixels per tick, grown by .5 each falling tick: four ticks after release
        /// the ship drops .5+1+1.5+2 = 5 pixels. Zeroed while the button is held.
        /// </summary>
        double gravity = 0;
   

        #region Colors for the landscape

        /// <summary>
        /// Control points per landscape stretch; 0 stops generation. With 1, each stretch repeats
        /// the previous floor height, since point 0 is always replaced by the starting point. The
        /// fields in this region hold the config-1 values that AdvanceLevel rewrites.
        /// </summary>
        private int POINTCOUNT = 2;

        private Color WALLBLOCK_COLOR = Colors.LightGray;

        /// <summary>
        /// Size of random floating blocks; when both height and width are 0 AddRandomWallBlock
        /// places none.
        /// </summary>
        private int WALLBLOCK_HEIGHT = 50;

        private int WALLBLOCK_WIDTH = 25;

        /// <summary>
        /// Vertical gap in pixels between the bottom of a ceiling column and the top of the floor
        /// column below it.
        /// </summary>
        private int TUNNELWIDTH = 250;

        /// <summary>
        /// Minimum ticks between random block placements. The counter is cleared only on a
        /// successful placement, so a rejected spot is retried on the next tick.
        /// </summary>
        private int WALLBLOCK_FREQUENCY = 80;

        private int LASERUP_FREQUENCY = 500;

        /// <summary>
        /// Scroll speed in pixels per tick; AdvanceLevel adds 3 each time the eight level configs
        /// wrap around.
        /// </summary>
        private int MOVE_SPEED = 6;


        #endregion

        /// <summary>
        /// Number of the next config AdvanceLevel will apply; it is incremented after applying. So
        /// while config 7 is active this holds 8, the value MoveLandScape and AddRandomWallBlock
        /// test for falling blocks.
        /// </summary>
        int level = 0;

        /// <summary>
        /// Ticks since the last laser-up or shield was placed; like tickcount, each is cleared only
        /// when a placement succeeds.
        /// </summary>
        int laseruptickcount=0;
        int sheildtickcount = 0;

        /// <summary>
        /// Ticks since the last banner attempt; cleared whether or not AddBanner placed one.
        /// </summary>
        int bannertickcount = 0;

        /// <summary>
        /// Set when a pickup flashes the background; the tick then counts backgroundresetticks up
        /// to 5 and restores black.
        /// </summary>
        bool backgroundreset = false;

        int backgroundresetticks = 0;

        /// <summary>
        /// Longest distance of any finished run in this session. It is recorded when the end
        /// sequence completes and shown only when play again is clicked.
        /// </summary>
        int bestdistance = 0;
        
        /// <summary>
        /// Set once the title has faded in, after which the title branch of the tick is never taken
        /// again.
        /// </summary>
        bool gamestarted = false;

        /// <summary>
        /// Selects banner image 0, 1 or 2. It advances only when AddBanner places one and wraps
        /// back to 0 at 3.
        /// </summary>
        int bannercount = 0;

        /// <summary>
        /// Counts ticks while the ship is invincible; once past 100 the tick ends invincibility and
        /// restores full opacity.
        /// </summary>
        int invincibletickcount = 0;


        /// <summary>
        /// Only wires handlers here; the loop is started from Page_Loaded, so no tick runs before
        /// the Loaded event.
        /// </summary>
        public Page()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(Page_Loaded);

            MyCanvas.MouseLeftButtonDown += new MouseButtonEventHandler(MyCanvas_MouseLeftButtonDown);
            MyCanvas.MouseLeftButtonUp += new MouseButtonEventHandler(MyCanvas_MouseLeftButtonUp);

            MyCanvas.KeyDown += new KeyEventHandler(MyCanvas_KeyDown);
            



        }



        /// <summary>
        /// Space fires one laser through the ship and refreshes the laser label from
        /// ship.LaserCount.
        /// </summary>
        void MyCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key  == Key.Space) //space
            {

                ship.Fire(MyCanvas);
                lbllasers.Text = "Lasers: " + ship.LaserCount;
                

            }
 
        }


        /// <summary>
        /// Only records button state; the tick reads mouseisdown to choose between rising and
        /// falling.
        /// </summary>
        void MyCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseisdown = false;
        }

        void MyCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseisdown = true;

        }

        /// <summary>
        /// One-time canvas setup, run from the first tick. The ship stays collapsed until the title
        /// is clicked. The three labels are each 570 wide and centered, so left offsets 300, 100
        /// and -160 put their text centers at x 585, 385 and 125.
        /// </summary>
        private void LoadCanvas()
        {


            //SET CLIP REGION FOR THE CANVAS
            System.Windows.Media.RectangleGeometry rgPageClip = new System.Windows.Media.RectangleGeometry();
            rgPageClip.Rect = new System.Windows.Rect(0, 0, _startingWidth , _startingHeight + 50);
            MyCanvas.Clip = rgPageClip;

            MyCanvas.Background = new System.Windows.Media.SolidColorBrush(Colors.Black);

            ship.LaserCount = 3;

            ship.Scale(.7, .7);
            ship.Visibility = System.Windows.Visibility.Collapsed;
            MyCanvas.Children.Add(ship);

            SetLabelDefaults(lblcounter, Colors.Yellow,300, "Distance: 0");
            SetLabelDefaults(lbllasers, Color.FromArgb(255, 102, 255, 0),100, "Lasers: " + ship.LaserCount);
            SetLabelDefaults(lblbestdistance, Colors.White, -160, "Your Best: 0");

            //add the backing block for the distance stuff
            WallBlock blk = new WallBlock(_startingWidth, 50,0,_startingHeight,Helper.VectorShape.enShape.rectangle, MyCanvas);
            blk.FillColor = Colors.Black;
            blk.DontMove = true; 
            blk.zIndex = 499;
            MyCanvas.Children.Add(blk);

            CanvasLoaded = true;




        }

        /// <summary>
        /// Puts a status label on the strip below the play area at top 505, 570 wide and centered,
        /// above the backing strip.
        /// </summary>
        private void SetLabelDefaults(TextBlock lbl, Color forcolor, double left, string text)
        {
            lbl.SetValue(Canvas.LeftProperty, left);
            lbl.Text = text;
            lbl.SetValue(Canvas.TopProperty, Convert.ToDouble(505));
            lbl.TextAlignment = TextAlignment.Center;
            lbl.Width = 570;
            lbl.FontSize = 25;
            lbl.FontWeight = FontWeights.Bold;

            lbl.Foreground = new SolidColorBrush(forcolor);
            lbl.SetValue(Canvas.ZIndexProperty, 500);
            MyCanvas.Children.Add(lbl);
        }

        /// <summary>
        /// One pass over all canvas children per tick: it moves each kind by its own rule, tests
        /// the ship and lasers against blocks, and applies pickups. Children can't be removed
        /// during the foreach, so each kind is queued in a fixed-size array and removed afterwards.
        /// The capacities bound how many of each kind one pass can queue. With stopgameloop set it
        /// becomes a sweep that queues every movable item.
        /// </summary>
        private void MoveLandScape(double speed)
        {

            WallBlock[] wbToRemove = new WallBlock[1000];
            Ship.Puff[] pfToRemove = new Ship.Puff[100];
            Ship.Laser[] lsToRemove = new Ship.Laser[100];
            // Laser-ups and shields leave only when picked up or swept, so a long run can
            // queue as many as the canvas holds.
            WallBlock.LaserUp[] laseruptoremove = new WallBlock.LaserUp[MyCanvas.Children.Count];
            WallBlock.Banner[] bannertoremove = new WallBlock.Banner[10];
            WallBlock.Sheild[] sheildtoremove = new WallBlock.Sheild[MyCanvas.Children.Count];

            WallBlock blk;
            Ship.Puff pf;
            WallBlock.LaserUp lu;
            WallBlock.Banner bnr;
            WallBlock.Sheild sh;

            int numwbtoremove = 0;
            int numpftoremove = 0;
            int numlstoremmove = 0;
            int numlutoremove = 0;
            int numbnrtoremove = 0;
            int numshtoremove = 0;

            bool hitwallblock = false;

            foreach (Object o in MyCanvas.Children)
            {
                //loop through everything
                //WallBlocks 
                if (o is WallBlock)
                {
                    blk = (WallBlock)o;

                    // Only DontMove blocks stay put. Exploding blocks keep scrolling too, since
                    // this step comes before the Exploding check.
                    if (!blk.DontMove) blk.PosX -= speed;

                    // While level holds 8, floating blocks also drop by speed/2.5 per tick: at
                    // speed 6 that is 2.4 pixels.
                    if (level == 8 && !blk.IsPartOfWall) blk.PosY += speed/2.5;

                     

                    //check to see if the ship intersects the block
                    if (!blk.Exploding)
                    {
                        // A shield absorbs one hit: it is spent, the ship turns translucent and
                        // invincible, and no breakup follows. Without one, breakup is only flagged
                        // here and started after the removal loops.
                        if (ship.HitsWallBlock(blk) && !ship.BreakingApart)    //if they hit - break the ship apart
                        {
                            //no longer invinceable after a hit
                            if (ship.SheildCount > 0)
                            {
                                ship.SheildCount = 0;
                                ship.IsInvinceable = true;
                                ship.Opacity = .4;
                                ship.SetImage("images/ship.png");


                            }
                            else
                            {
                                hitwallblock = true;

                            }

                        }
                        else if (!blk.IsPartOfWall)
                        {

                            if (ship.LasersHitWallBlock(blk, MyCanvas)) //blow it up, remvoe both the wallblock and the laser
                            {
                                blk.Explode(MyCanvas);
                                // The laser that hit is read from ship.LaserToRemove right after
                                // the call and queued while the block starts exploding.
                                lsToRemove[numlstoremmove] = ship.LaserToRemove;

                                numlstoremmove++;

                            }

                        }


                    

                        if (blk.IsPartOfWall) landscpaeendingx = blk.PosX; //keep track of our last block.
                        // During a sweep every movable, non-exploding block is queued here;
                        // DontMove blocks such as the backing strip survive a reset.
                        if ((blk.PosX + blk.GetWidth()) < -100 || (stopgameloop && !blk.DontMove)) //-100 so that we don't get the wall refresh thing
                        {
                            wbToRemove[numwbtoremove] = blk;
                            numwbtoremove++ ;
                        }
                    }
                    else
                    {
                        // An exploding block is left out of hit tests and steps its explosion by
                        // .1 per tick. It is queued only once the explosion finishes, even during
                        // a sweep.
                        blk.DoExplode(.1);
                        if (!blk.Exploding)
                        {
                            wbToRemove[numwbtoremove] = blk;
                            numwbtoremove++;
                        }

                    }

                }
                else if (o is Ship.Puff) //puffs from the ship
                {
                    pf = (Ship.Puff)o;

                    // At speed 6 puffs drift 4 pixels per tick.
                    pf.PosX -= speed / 1.5; //puffs move slower

                    if (pf.PosX < -100 || stopgameloop) //-100 so that we don't get the wall refresh thing
                    {
                        pfToRemove[numpftoremove] = pf;
                        numpftoremove++;
                    }

                }
                else if (o is WallBlock.LaserUp)
                {
                    lu = (WallBlock.LaserUp)o;

                    // Collecting a laser-up adds 3 lasers and flashes the background green. The
                    // flash is reverted after 5 ticks by backgroundresetticks. During a stop sweep
                    // it is only removed, with no lasers and no flash.
                    if (lu.IntersectsWith(ship) || stopgameloop)
                    {
                        if (!stopgameloop) {
                            MyCanvas.Background = new System.Windows.Media.SolidColorBrush(Color.FromArgb(255, 102, 255, 0)); //add the green background for three seconds
                            backgroundreset = true;

                            ship.LaserCount += 3;
                            lbllasers.Text = "Lasers: " + ship.LaserCount; }

                        laseruptoremove[numlutoremove] = lu;
                        numlutoremove++;
                    }
                    else
                    {
                        lu.PosX -= speed;
                        lu.Animate();
                    }

                }
                else if (o is WallBlock.Sheild)
                {
                    sh = (WallBlock.Sheild)o;

                    // A shield is not picked up while the ship is breaking apart. During a stop
                    // sweep it is only removed, with no shield granted and no flash.
                    if ((sh.IntersectsWith(ship) && !ship.BreakingApart) || stopgameloop)
                    {
                        if (!stopgameloop) {
                            MyCanvas.Background = new System.Windows.Media.SolidColorBrush(Color.FromArgb(255, 5, 205, 241)); //add the blue background for three seconds
                            backgroundreset = true;
                            ship.SetImage("images/shipsheild.png");
                            ship.SheildCount++; }

                        sheildtoremove[numshtoremove] = sh;
                        numshtoremove++;
                    }
                    else
                    {
                        sh.PosX -= speed;
                        sh.Animate();
                    }

                }

                else if (o is WallBlock.Banner)
                {
                    bnr = (WallBlock.Banner)o;


                    bnr.PosX -= speed;
                    


                    // Banners scroll with the walls without any hit test, and leave 100 pixels
                    // past the left edge or on a sweep.
                    if ((bnr.PosX + bnr.GetWidth()) <= -100|| stopgameloop) //-100 so that we don't get the wall refresh thing
                    {
                        bannertoremove[numbnrtoremove] = bnr;
                        numbnrtoremove++;
                    }


                }

        }



            //now loop and remove off canvas walls
            if (numwbtoremove > 0)
            {
                // Removal runs only after the foreach has ended; each slot is cleared as it is
                // used.
                for (int i = 0; i < numwbtoremove; i++)
                {
                    MyCanvas.Children.Remove(wbToRemove[i]);
                    wbToRemove[i] = null;
                }

            }

            if (numpftoremove > 0)
            {
                for (int i = 0; i < numpftoremove; i++)
                {
                    MyCanvas.Children.Remove(pfToRemove[i]);
                    pfToRemove[i] = null;
                }
            }

            if (numlstoremmove > 0)
            {
                for (int i = 0; i < numlstoremmove; i++)
                {
                    MyCanvas.Children.Remove(lsToRemove[i]);
                    lsToRemove[i] = null;
                }
            }

            if (numlutoremove > 0)
            {
                for (int i = 0; i < numlutoremove; i++)
                {
                    MyCanvas.Children.Remove(laseruptoremove[i]);
                    laseruptoremove[i] = null;
                }
            }

            if (numbnrtoremove > 0)
            {
                for (int i = 0; i < numbnrtoremove; i++)
                {
                    MyCanvas.Children.Remove(bannertoremove[i]);
                    bannertoremove[i] = null;
                }
            }
            if (numshtoremove > 0)
            {
                for (int i = 0; i < numshtoremove; i++)
                {
                    MyCanvas.Children.Remove(sheildtoremove[i]);
                    sheildtoremove[i] = null;
                }
            }



            // Breakup starts after all removals, once per pass even if several blocks were hit.
            if (hitwallblock) ship.BreakApart(MyCanvas);
            


        }

     

      
        

        /// <summary>
        /// Also adds the block to the canvas, so each generated column is live at once.
        /// </summary>
        private void SetWallBlockDefaults(WallBlock wb)
        {
            wb.FillColor = WALLBLOCK_COLOR;
            wb.StrokeThickness = 0;
            wb.StrokeColor = WALLBLOCK_COLOR;
            MyCanvas.Children.Add(wb);
        }

        /// <summary>
        /// Builds one stretch of tunnel, _startingWidth wide, starting at startingx; Y values are
        /// floor heights up from the bottom. It picks one point per equal slice, with Y between 10
        /// and TUNNELWIDTH - TUNNELWIDTH/8 (219 for a width of 250), and replaces point 0 with the
        /// given start. It then places a 25-wide floor and ceiling column at each point and at each
        /// 25-pixel step between points.
        /// </summary>
        private void GenerateLandScape(double startingx, double startingy)
        {
            if (POINTCOUNT == 0) return;

            WallBlock wb;
            
            //pick a bunch of points
            Point[] points = new Point[POINTCOUNT];
            
            Int32 minboundsx = 0;

            double heightdif, slope;
            int numwallblocks;


            minboundsx += (int)startingx;


            for (int i = 0; i <= POINTCOUNT - 1;i++ )
            {
                // Slice i starts at startingx + i * _startingWidth / POINTCOUNT; with 2 points and
                // startingx 0, the second point's X is drawn between 350 and 700.
                points[i].X = Helper.Utils.RandomNumber(minboundsx, minboundsx + _startingWidth / POINTCOUNT);
                points[i].Y = Helper.Utils.RandomNumber(10, TUNNELWIDTH - (TUNNELWIDTH/8)); //to get just the right slope and keep the points spread out

                //inrement the minx for the next point
                minboundsx += (_startingWidth / POINTCOUNT);
            }



            //store the starting one at its starting point
            points[0].X = startingx;
            // Point 0 takes the start values so this stretch begins where the previous one ended.
            points[0].Y = startingy;

            minboundsx = 0;

            for (int i = 0; i <= points.Length - 1; i++) 
            {
                //generate a point
                //part of the actual landscape
                wb = new WallBlock(25, (int)(_startingHeight - points[i].Y), points[i].X, _startingHeight - points[i].Y, Helper.VectorShape.enShape.rectangle, MyCanvas);
                // The floor column's top is at 500 - Y, and the ceiling column runs from 0 down to
                // 500 - Y - TUNNELWIDTH, leaving exactly TUNNELWIDTH between them. Y 100 with
                // width 250 gives a ceiling down to 150 and a floor from 400.
                SetWallBlockDefaults(wb);




                //make another one for the space above
                wb = new WallBlock(25, (int)(_startingHeight - (points[i].Y + TUNNELWIDTH)), points[i].X, 0, Helper.VectorShape.enShape.rectangle, MyCanvas);
                SetWallBlockDefaults(wb);



                heightdif = 0;

                //this is for the point after it
                minboundsx = 0;
                if (i < points.Length - 1)
                {
                    //this starts at zero - we don't need to redraw one for the first one
                    numwallblocks = (int)(points[i + 1].X - points[i].X) / 25;
                    // Per-column change of the floor top, interpolated linearly. Example: Y 100 to
                    // Y 50 over 200 pixels gives 8 steps of 6.25. The seven in-between floor tops
                    // then sit at 406.25 through 443.75, before the next point's 450. Ceiling
                    // heights take the same offset, keeping the gap.
                    slope = (points[i].Y - points[i + 1].Y) / numwallblocks; //what is the difference in height, divided by the number of wallblocks we are going to make
                                        
                    // Stops one column short of the next point, whose own column is placed on its
                    // turn of the outer loop.
                    for (double x = points[i].X; x < points[i + 1].X - 25; x += 25)
                    {
                        heightdif += slope;

                        minboundsx += 25;
                        wb = new WallBlock(25, (int)(_startingHeight - points[i].Y + heightdif), points[i].X + minboundsx, _startingHeight - points[i].Y + heightdif, Helper.VectorShape.enShape.rectangle, MyCanvas);
                        SetWallBlockDefaults(wb);




                   


                        //make another one for the space above
                        wb = new WallBlock(25, (int)(_startingHeight - points[i].Y - TUNNELWIDTH + heightdif), points[i].X + minboundsx, 0, Helper.VectorShape.enShape.rectangle, MyCanvas);
                        SetWallBlockDefaults(wb);



                    }
                }

            }

            // Only the end height is stored; the end X is picked up by MoveLandScape from the
            // columns themselves.
            landscapeendingy = points[POINTCOUNT-1].Y;


        }









        #region Loop Code

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            // The handler is hooked before the loop starts, so the first tick already reaches
            // gameloop_tick.
            gameloop.tick += new Helper.GameLoop.GameLoopTick(gameloop_tick);
            gameloop.Start(10);
        }






        /// <summary>
        /// Tries once to place a floating block at the right edge at a random Y. It fails when both
        /// sizes are 0 or the block overlaps any existing WallBlock, including tunnel columns and
        /// the backing strip. The caller then retries on the next tick.
        /// </summary>
        private bool AddRandomWallBlock()
        {

            //new wall block
            if (WALLBLOCK_HEIGHT == 0 && WALLBLOCK_WIDTH == 0) return false;
            WallBlock blk = new WallBlock(WALLBLOCK_WIDTH, WALLBLOCK_HEIGHT, _startingWidth, 200, Helper.VectorShape.enShape.rectangle, MyCanvas);
            blk.IsPartOfWall = false;

            //randomly set its height
            blk.PosY = Helper.Utils.RandomNumber(0, _startingHeight);

            // While level holds 8 (config 7 active), only blocks drawn within 25 pixels of the top
            // are kept, with no overlap test; MoveLandScape then drops them down the screen. Any
            // other draw fails.
            if (level == 8 && blk.PosY <= 25 )
            {
                MyCanvas.Children.Add(blk);
                return true;
            }
            else if (level == 8)
            {
                return false;
            }


            //see if it intersects with any of the main wall block objects
            foreach (Object o in MyCanvas.Children)
            {
                if (o is WallBlock)
                {
                    //intersects?? cant add put
                    WallBlock blk2 = (WallBlock)o;
                    if (blk2.IntersectsWith(blk))
                    {
                        return false;
                    }

                }
            }

            MyCanvas.Children.Add(blk);
            return true;

        }


        /// <summary>
        /// Same placement rule as AddRandomWallBlock for a 25 by 25 laser-up: a random Y at the
        /// right edge, rejected if it overlaps any WallBlock.
        /// </summary>
        private bool AddRandomLaserUp()
        {
            WallBlock.LaserUp blk = new WallBlock.LaserUp(25, 25, _startingWidth, 200, "Images/star1.png");
            
            //randomly set its height
            blk.PosY = Helper.Utils.RandomNumber(0, _startingHeight);


            //see if it intersects with any of the main wall block objects
            foreach (Object o in MyCanvas.Children)
            {
                if (o is WallBlock)
                {
                    //intersects?? cant add put
                    WallBlock blk2 = (WallBlock)o;
                    if (blk2.IntersectsWith(blk))
                    {
                        return false;
                    }

                }
            }




            MyCanvas.Children.Add(blk);
            return true;

        }


        /// <summary>
        /// Shield counterpart of AddRandomLaserUp, tried once 1250 ticks have passed since the last
        /// one was placed.
        /// </summary>
        private bool AddRandomSheild()
        {
            WallBlock.Sheild blk = new WallBlock.Sheild(25, 25, _startingWidth, 200, "Images/sheild1.png");

            //randomly set its height
            blk.PosY = Helper.Utils.RandomNumber(0, _startingHeight);


            //see if it intersects with any of the main wall block objects
            foreach (Object o in MyCanvas.Children)
            {
                if (o is WallBlock)
                {
                    //intersects?? cant add put
                    WallBlock blk2 = (WallBlock)o;
                    if (blk2.IntersectsWith(blk))
                    {
                        return false;
                    }

                }
            }




            MyCanvas.Children.Add(blk);
            return true;

        }


        /// <summary>
        /// Applies config number level, then moves level on. Configs set only the fields they name,
        /// so values carry over: configs 2 and 3 keep the tunnel width and frequencies set before
        /// them. After config 8 level is 9, which wraps to 1 and raises MOVE_SPEED by 3.
        /// </summary>
        private void AdvanceLevel()
        {

            if (level == 9)
            {
                level=1;
                MOVE_SPEED += 3; //subsequent rounds get faster
            }

            switch (level)
                {
                    case 1:
                        POINTCOUNT = 2;

                        WALLBLOCK_COLOR = Colors.LightGray;

                        WALLBLOCK_HEIGHT = 50;

                        WALLBLOCK_WIDTH = 25;

                        TUNNELWIDTH = 250;

                        LASERUP_FREQUENCY = 500;
                        WALLBLOCK_FREQUENCY = 80;

                        break;

                    case 2:

                        POINTCOUNT = 3;
                        WALLBLOCK_COLOR = Colors.Magenta;
                        WALLBLOCK_HEIGHT = 100;



                        break;

                    case 3:

                        POINTCOUNT = 4;
                        WALLBLOCK_COLOR = Colors.Orange;
                        WALLBLOCK_HEIGHT = 150;
                        break;
                    
                    case 4:

                        TUNNELWIDTH=_startingHeight ; //new landscape is allllllll walls
                        POINTCOUNT = 1;
                        WALLBLOCK_COLOR = Colors.White;
                        WALLBLOCK_HEIGHT = 350;
                        WALLBLOCK_WIDTH = 50;

                        break;

                    case 5:

                        POINTCOUNT = 5;
                        WALLBLOCK_COLOR = Colors.Yellow;
                        WALLBLOCK_HEIGHT = 0; //no random blocks
                        WALLBLOCK_WIDTH = 0;

                        TUNNELWIDTH = 125; //narrow

                        // Forcing the end X to the right edge makes the tick generate a new
                        // five-point stretch there in the same tick, since it checks
                        // landscpaeendingx right after AdvanceLevel.
                        landscpaeendingx = _startingWidth;


                        break;
                    case 6:

                        POINTCOUNT = 2;
                        WALLBLOCK_COLOR = Colors.Red;
                        WALLBLOCK_HEIGHT = 25;
                        WALLBLOCK_WIDTH = 300;
                        TUNNELWIDTH = 250;
                        break;
                    case 7:

                        POINTCOUNT = 2;
                        WALLBLOCK_COLOR = Colors.Green;
                        WALLBLOCK_HEIGHT = 100;
                        WALLBLOCK_WIDTH = 25;
                        TUNNELWIDTH = 250;
                        WALLBLOCK_FREQUENCY = 40;
                        break;

                    case 8:

                        POINTCOUNT = 2;
                        WALLBLOCK_COLOR = Colors.Green;
                        WALLBLOCK_HEIGHT = 100;
                        WALLBLOCK_WIDTH = 50;
                        TUNNELWIDTH = 250;
                        WALLBLOCK_FREQUENCY = 20;
                        LASERUP_FREQUENCY = 50;
                        break;
                
                }

            level++;
            
        }

        /// <summary>
        /// Tries to place the next of three banners at the right edge. It is kept only if each of
        /// its four corners, probed with a 2 by 2 area, hits some tunnel column, so it sits over
        /// wall rather than in the open tunnel. Corner flags accumulate across columns, so each
        /// corner may match a different one. Returns false when no fit is found.
        /// </summary>
        private bool AddBanner()
        {

            // Placeholder that the switch replaces, since bannercount is 0, 1 or 2 by then.
            WallBlock.Banner blk = new WallBlock.Banner(0, 0, 0 , 0, "images/cicbanner.png");

            if (bannercount == 3)
            {
                bannercount = 0;
            }


            switch (bannercount)
            {
                case 0:
                    // Y is drawn from 15 up to the play height minus the banner's height, keeping
                    // the banner above the status strip.
                    blk = new WallBlock.Banner(168, 105, _startingWidth, Helper.Utils.RandomNumber(15, _startingHeight - 105), "images/cicbanner.png");
                    break;
                case 1:
                    blk = new WallBlock.Banner(200, 68, _startingWidth, Helper.Utils.RandomNumber(15, _startingHeight - 68), "images/lbpbanner.png");
                    break;
                case 2:
                    blk = new WallBlock.Banner(146, 117, _startingWidth, Helper.Utils.RandomNumber(15, _startingHeight - 117), "images/woopbanner.png");
                    break;
            }
            bool toptop=false;
            bool bottomtop=false;
            bool topright = false;
            bool bottomright = false;
            //see if it intersects with any of the main wall block objects
            foreach (Object o in MyCanvas.Children)
            {
                if (o is WallBlock)
                {


                    WallBlock blk2 = (WallBlock)o;

                    if (blk2.IsPartOfWall)
                    {
                        if(!toptop) toptop = blk.HitsWallBlock(blk2,blk.PosX,blk.PosY,2,2);
                        if (!bottomtop) bottomtop = blk.HitsWallBlock(blk2, blk.PosX, blk.PosY + blk.GetHeight(), 2, 2);
                        if (!topright) topright = blk.HitsWallBlock(blk2, blk.PosX + blk.GetWidth(), blk.PosY, 2, 2);
                        if (!bottomright) bottomright = blk.HitsWallBlock(blk2, blk.PosX + blk.GetWidth(), blk.PosY + blk.GetHeight(), 2, 2);

                        if (toptop && bottomtop && topright && bottomright)
                        {
                            // Drawn above the labels at 500 and semi-transparent.
                            blk.zIndex = 501;
                            blk.Opacity = .7;
                            MyCanvas.Children.Add(blk);
                            bannercount++;
                            return true;
                        }



                    }

                }
            }

            return false;
        }


        /// <summary>
        /// Adds the end banner and its click handler the first time; later runs only make it
        /// visible again, so the handler is attached once. It sits at x 215, y 300.
        /// </summary>
        private void ShowEndBanner()
        {
            if (!MyCanvas.Children.Contains(bannerend))
            {
                bannerend.ShowLevel(MyCanvas);
                bannerend.PosX = _startingWidth / 2 - 135;
                bannerend.PosY = _startingHeight / 2 + 50;
                bannerend.zIndex = 600;
                bannerend.FadingIn = true;
                bannerend.FadeInLevel(1);
                bannerend.MouseLeftButtonDown += new MouseButtonEventHandler(bannerend_MouseLeftButtonDown);
            }
            else
            {
                bannerend.Visibility = System.Windows.Visibility.Visible;

            }
        }

        /// <summary>
        /// Sends the hosting browser window to a fixed web page.
        /// </summary>
        void bannerend_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Browser.HtmlPage.Window.Navigate(new Uri("https://www.lender.example/newapply/"));
        }

        /// <summary>
        /// Per-tick driver. Counters advance first, then setup, the title or the end sequence can
        /// take over the tick. Otherwise the ship moves, and new landscape is generated before
        /// MoveLandScape so fresh columns move in the same pass. Spawning and per-tick animations
        /// run last.
        /// </summary>
        void gameloop_tick()
        {
            if (stopgameloop) return;

            tickcount++;
            laseruptickcount++;
            bannertickcount++;
            sheildtickcount++;

            if (ship.IsInvinceable) invincibletickcount++;


            if (!CanvasLoaded)
            {
                //fun to go ahead and show the title
                title.ShowLevel(MyCanvas);
                title.zIndex = 600;
                title.FadingIn = true;
                // 700/2 - 180 = 170 and 500/2 - 110 = 140.
                title.PosX = _startingWidth / 2 - 180;
                title.PosY = _startingHeight / 2 - 110;
                
                LoadCanvas();
                
                
            }
            else
            {
                //lets run the title if the game has not started
                if (!gamestarted) //check to see if the page has been clicked only, dont animate anything
                {
                    // The title fades in .05 per tick with nothing else running. When done, its
                    // click handler is attached and the loop stops until title_MouseLeftButtonDown
                    // calls ResetGame.
                    if (title.FadingIn)
                    {
                        title.FadeInLevel(.05);
                        return;
                    }
                    else if (!title.FadingIn)
                    {
                        title.MouseLeftButtonDown += new MouseButtonEventHandler(title_MouseLeftButtonDown);
                        gamestarted = true;
                        stopgameloop = true;
                        return;

                    }
                }



                // End sequence in three stages across ticks. After breakup the prompt and end
                // banner are shown once, with Complete marking them shown. The prompt then fades
                // in .05 per tick, and once faded the loop stops and the best distance is
                // recorded. Play resumes only through playagain_MouseLeftButtonDown.
                if (ship.BreakApartDone && !playagain.Complete && !playagain.FadingIn) 
                {
                    // Dropped first, so the handler stays attached once over several runs.
                    playagain.MouseLeftButtonDown -= new MouseButtonEventHandler(playagain_MouseLeftButtonDown);
                    playagain.MouseLeftButtonDown += new MouseButtonEventHandler(playagain_MouseLeftButtonDown); 

                    // Prompt at x 170, y 215.
                    playagain.PosX = _startingWidth / 2 - 180;
                    playagain.PosY = _startingHeight / 2 - 35;
                    playagain.ShowLevel(MyCanvas);
                    ShowEndBanner();
                    playagain.FadingIn = true;
                    playagain.Complete = true;
                }
                else if (playagain.FadingIn)
                {
                    playagain.FadeInLevel(.05);
                }
                else if (ship.BreakApartDone && !playagain.FadingIn && playagain.Complete)
                {
                    stopgameloop = true;
                    if (distance > bestdistance) //store the best one here.
                    {
                        bestdistance = distance;
                    }
                }
                else
                {
                    // Counts every live tick, including those while the ship is breaking apart,
                    // until BreakApartDone.
                    distance++;




                    //move the ship
                    if (mouseisdown) { gravity = 0;
                        shipriseoffset+=.2;
                        ship.PitchUp(2);
                        if (ship.PosY > 15) ship.PosY -= shipriseoffset;

                       


                    } //pitch up and rise
                    else if (!ship.IsInvinceable || ship.PosY <= _startingHeight - 200) //if the ship is invinceable, lets not let it fall off the screen
                    {
                        ship.PitchDown(3);
                        shipriseoffset = 0;
                        if (ship.PosY < _startingHeight - 60)
                        {
                            gravity += .5;
                            ship.PosY += gravity;

                        }
                        //fall down
                    }

                    //do puff crap
                    if (tickcount % 10 == 0 && !ship.BreakingApart)
                    {


                        puff = new Ship.Puff(25, 25, (int)ship.PosX, (int)ship.PosY+22, "images/puff.png");
                        MyCanvas.Children.Add(puff);

                    }


                    //do landscape
                    if (distance % 1000 == 0 && distance >= 1000) //advance levels
                    {
                        AdvanceLevel();
                    }

                    // A new stretch is generated as soon as the last column is within the visible
                    // width.
                    if (landscpaeendingx <= _startingWidth)
                    {
                        GenerateLandScape(landscpaeendingx, landscapeendingy);
                    }


                    MoveLandScape(MOVE_SPEED);


                    //wallblocks..
                    if (tickcount >= WALLBLOCK_FREQUENCY)
                    {
                        if (AddRandomWallBlock())
                        {
                            tickcount = 0;
                        }
                    }

                    if (laseruptickcount >= LASERUP_FREQUENCY)
                    {
                        if (AddRandomLaserUp())
                        {
                            laseruptickcount = 0;
                        }
                    }

                    if (sheildtickcount >= 1250)
                    {
                        if (AddRandomSheild())
                        {
                            sheildtickcount = 0;
                        }
                    }

                    // Banner attempts reset the counter regardless of outcome, so a failed one
                    // waits another 250 ticks.
                    if (bannertickcount >= 250)
                    {
                        AddBanner();
                        bannertickcount = 0;
                    }


                    if (ship.BreakingApart)
                    {
                        // Steps the breakup each tick; the BreakApartDone it leads to is what
                        // starts the end sequence.
                        ship.DoBreakApart(_startingHeight + 100);

                    }

                    if (ship.Firing)
                    {
                        // Laser flight is stepped here once per tick while ship.Firing is set.
                        ship.DoFire(20, _startingWidth, MyCanvas);
                    }

                    if (backgroundreset)
                    {
                        backgroundresetticks++;

                        // Five ticks after a pickup the background returns to black.
                        if (backgroundresetticks >= 5)
                        {
                            MyCanvas.Background = new System.Windows.Media.SolidColorBrush(Colors.Black);
                            backgroundreset = false;
                            backgroundresetticks = 0;
                        }
                    }

                    // Invincibility from a spent shield lasts just over 100 ticks, counted at the
                    // top of each tick.
                    if (ship.IsInvinceable && invincibletickcount > 100)
                    {
                        invincibletickcount = 0;
                        ship.IsInvinceable = false;
                        ship.Opacity = 1;
                    }

                    lblcounter.Text = "Distance: " + distance;
                
                
                }

            }
        }

        /// <summary>
        /// Starts the first run. title is set to null, but the tick reads it only while gamestarted
        /// is false, which it no longer is.
        /// </summary>
        void title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MyCanvas.Children.Remove(title);
            title = null;
            ship.Visibility = System.Windows.Visibility.Visible;
            ResetGame();
        }

        void playagain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            //remove the banner
            bannerend.Visibility = System.Windows.Visibility.Collapsed;

            // The best label is refreshed only here, after the loop has stored bestdistance.
            lblbestdistance.Text = "Your Best: " + bestdistance.ToString();
            ResetGame();

        }

        /// <summary>
        /// stopgameloop is set first so MoveLandScape(20) acts as a sweep over all movable
        /// children. The stretch generated from -1000 lies wholly left of view, with points from
        /// -1000 to -300. Once MoveLandScape records its last column, a visible stretch is
        /// generated from there. Setting level to 1 and calling AdvanceLevel applies config 1 and
        /// leaves level at 2, and the loop resumes only at the end.
        /// </summary>
        private void ResetGame()
        {
 
            stopgameloop = true;
            gravity = 0;

            MoveLandScape(20); //clears the landscape
            GenerateLandScape(-1000, 0); //genrates a 'new landscape'

            MyCanvas.Children.Remove(playagain);

            tickcount = 0;
            distance = 0;
            laseruptickcount = 0;
            sheildtickcount = 0;

            ship.Reset(MyCanvas);

            // Clearing both flags lets the end sequence run again after the next breakup.
            playagain.FadingIn = false;
            playagain.Complete = false;

            lbllasers.Text = "Lasers: " + ship.LaserCount;


            level = 1;
            AdvanceLevel();
            stopgameloop = false;

        }
        #endregion



    }




}
