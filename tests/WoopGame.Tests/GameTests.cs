/*
 * Drives WoopGame.App through the static PluginHost from xUnit. The constructor seeds the game's
 * shared Random by reflection, routes console output into a StringWriter, starts the app and finds
 * the page's canvas. Tests then act only through PluginHost input and 10 ms Advance steps, and
 * read results from canvas children, label texts and PluginHost.Screen(). The seed, the console
 * and the host are process-wide, so the assembly attribute turns off parallel runs and each test's
 * new instance has them to itself. Play starts a run, Fly ticks with the ship kept invincible, and
 * WaitFor flies until a wanted element appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Silverlight;
using WoopGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WoopGame.Tests
{
    /// <summary>
    /// Each test starts WoopGame.App as the host does, with Utils' Random seeded, and lets the
    /// title fade in; the clock runs in frames of 10 ms, a tick of the game loop each.
    /// </summary>
    public class GameTests
    {
        readonly App app = new App();
        readonly Canvas canvas;
        /// <summary>
        /// Collects everything written to the console once the constructor swaps it in; the host's
        /// browser calls show up here as "Browser navigate:" and "Browser eval:" lines, which two
        /// tests search for.
        /// </summary>
        readonly StringWriter browser = new StringWriter();

        public GameTests()
        {
            // Swaps the private static random field of Helper.Utils for a generator seeded with 7,
            // so the game's random choices after this point repeat from run to run; the crash
            // timing and the laser-up count checks depend on that.
            typeof(Helper.Utils).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Random(7));
            // Comes before Start so that browser calls made while the app starts are captured too.
            Console.SetOut(browser);
            PluginHost.Start(app);
            // 240 ms of game time; the cast below only succeeds once RootVisual is a Page whose
            // Content is the Canvas.
            Ticks(24);
            canvas = (Canvas)((Page)app.RootVisual).Content;
        }

        /// <summary>
        /// Press and release at one point with no tick between, so the game never sees the button
        /// held during a tick.
        /// </summary>
        static void Click(double x, double y)
        {
            PluginHost.MouseDown(x, y);
            PluginHost.MouseUp(x, y);
        }

        /// <summary>
        /// Ticks(50) is half a second of game time and, in the first test, 50 units of distance.
        /// </summary>
        static void Ticks(int count)
        {
            for (int i = 0; i < count; i++) PluginHost.Advance(10);
        }

        /// <summary>
        /// Returns the whole text of the one TextBlock starting with name; Single throws on zero or
        /// several matches, so each prefix must be unique among the labels.
        /// </summary>
        string Label(string name)
        {
            return canvas.Children.OfType<TextBlock>().Select(t => t.Text).Single(t => t.StartsWith(name));
        }

        /// <summary>
        /// Single throws if the click did not start a run.
        /// </summary>
        Ship Play()
        {
            Click(350, 250);
            return canvas.Children.OfType<Ship>().Single();
        }

        /// <summary>
        /// Runs the loop tick by tick with the ship kept invincible, so that it survives.
        /// </summary>
        static void Fly(Ship ship, int ticks)
        {
            for (int i = 0; i < ticks; i++)
            {
                // Set before every tick rather than once, because the game itself clears the flag
                // (the falling test sees it go from true to false).
                ship.IsInvinceable = true;
                Ticks(1);
            }
        }

        /// <summary>
        /// Checks before each tick, so an element already present is returned at once; a null match
        /// accepts any T, and after 3000 ticks (30 s of game time) a TimeoutException named after T
        /// ends the wait.
        /// </summary>
        T WaitFor<T>(Ship ship, Func<T, bool> match = null)
        {
            for (int i = 0; i < 3000; i++)
            {
                T found = canvas.Children.OfType<T>().FirstOrDefault(match ?? (t => true));
                if (found != null) return found;
                Fly(ship, 1);
            }
            throw new TimeoutException(typeof(T).Name);
        }

        static double Angle(Helper.Sprite sprite)
        {
            // Reads the private _rotateTransform by reflection; the value is the sprite's rotation
            // in degrees, and the cast assumes the field holds a RotateTransform.
            return ((RotateTransform)typeof(Helper.Sprite).GetField("_rotateTransform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sprite)).Angle;
        }

        Color Background()
        {
            // The pickup test reads this to see the flash colour; the cast assumes a
            // SolidColorBrush.
            return ((SolidColorBrush)canvas.Background).Color;
        }

        [Fact]
        public void StartShowsTheTitleAndAClickOnItStartsARun()
        {
            Assert.Contains(canvas.Children, e => e is Helper.Level);
            Ship ship = Play();

            Assert.DoesNotContain(canvas.Children, e => e is Helper.Level);
            Assert.Equal(Visibility.Visible, ship.Visibility);
            Assert.Equal("Lasers: 3", Label("Lasers"));
            Assert.Equal("Your Best: 0", Label("Your Best"));
            // Distance grows by one per tick: 50 ticks give "Distance: 50".
            Ticks(50);
            Assert.Equal("Distance: 50", Label("Distance"));
        }

        [Fact]
        public void HoldingRaisesTheShipFasterAndReleasingLetsItFallUntilItTurnsSolid()
        {
            Ship ship = Play();
            PluginHost.MouseDown(350, 250);
            double y = ship.PosY;
            Ticks(2);
            // Holding accelerates upward: the two ticks lift the ship by 0.2 and then 0.4; the
            // comparison uses six decimals to absorb floating-point error.
            Assert.Equal(y - 0.2 - 0.4, ship.PosY, 6);
            Ticks(20);
            Assert.InRange(Angle(ship), -21, -20);

            PluginHost.MouseUp(350, 250);
            y = ship.PosY;
            Ticks(2);
            // Falling speeds up as well, 0.5 then 1.0 per tick, and the nose turns back from about
            // -20 degrees.
            Assert.Equal(y + 0.5 + 1.0, ship.PosY, 6);
            Assert.True(Angle(ship) > -20);
            Ticks(50);
            Assert.True(ship.IsInvinceable);
            // Fifty-two ticks after release the ship is still invincible and lies between y 300
            // and 315; 30 ticks later the invincibility is over and the opacity is fully 1.
            Assert.InRange(ship.PosY, 300, 315);
            Ticks(30);
            Assert.False(ship.IsInvinceable);
            Assert.Equal(1, ship.Opacity);
        }

        [Fact]
        public void TheCaveScrollsGrowsLooseBlocksAndChangesWithTheLevels()
        {
            Ship ship = Play();
            Fly(ship, 100);
            Assert.Contains(canvas.Children, e => e is WallBlock && !((WallBlock)e).IsPartOfWall);
            WallBlock column = canvas.Children.OfType<WallBlock>().Last(w => w.IsPartOfWall);
            // The last wall column is the newest one and still lies beyond x 600.
            Assert.True(column.PosX > 600);
            double x = column.PosX;
            Fly(ship, 1);
            // At the start the cave scrolls 6 units left per tick.
            Assert.Equal(x - 6, column.PosX);
            Assert.Equal("Distance: 101", Label("Distance"));

            Fly(ship, 1050);
            Assert.Equal(Colors.Magenta, canvas.Children.OfType<WallBlock>().Last(w => w.IsPartOfWall).FillColor);
            // 100 + 1 + 1050 = 1151 ticks flown so far, so this brings the total to exactly 8000,
            // by which time the scroll step is 9.
            Fly(ship, 8000 - 1151);
            column = canvas.Children.OfType<WallBlock>().Last(w => w.IsPartOfWall);
            x = column.PosX;
            Fly(ship, 1);
            Assert.Equal(x - 9, column.PosX);
        }

        [Fact]
        public void SpaceFiresALaserThatExplodesLooseBlocksButNotWalls()
        {
            Ship ship = Play();
            // The found loose block is moved onto the laser by hand rather than waiting for the
            // two to meet.
            WallBlock block = WaitFor<WallBlock>(ship, b => !b.IsPartOfWall);
            PluginHost.KeyDown(Key.Space);
            Assert.Equal("Lasers: 2", Label("Lasers"));
            Ship.Laser laser = canvas.Children.OfType<Ship.Laser>().Single();
            // Puts the block just ahead of the laser so that they meet on the next tick.
            block.PosX = laser.PosX + 16;
            block.PosY = laser.PosY - 10;
            Fly(ship, 1);
            Assert.True(block.Exploding);
            Assert.DoesNotContain(laser, canvas.Children);
            // Ship, lasers and blocks also count as Helper.Sprite, so the exact type check leaves
            // only the explosion.
            Helper.Sprite explosion = canvas.Children.OfType<Helper.Sprite>().Single(s => s.GetType() == typeof(Helper.Sprite));
            Fly(ship, 1);
            Assert.Equal(0.9, explosion.Opacity, 6);
            Fly(ship, 10);
            Assert.DoesNotContain(block, canvas.Children);
            // The explosion is not checked for removal; its PosX of -1000 puts it off the visible
            // area.
            Assert.Equal(-1000, explosion.PosX);

            PluginHost.KeyDown(Key.Space);
            laser = canvas.Children.OfType<Ship.Laser>().Single();
            WallBlock wall = canvas.Children.OfType<WallBlock>().First(w => w.IsPartOfWall);
            // A wall block placed the same way neither hides nor explodes.
            wall.PosX = laser.PosX + 16;
            wall.PosY = laser.PosY - 10;
            Fly(ship, 1);
            Assert.Equal(Visibility.Visible, wall.Visibility);
            Assert.False(wall.Exploding);

            PluginHost.KeyDown(Key.Space);
            PluginHost.KeyDown(Key.Space);
            Assert.Equal("Lasers: 0", Label("Lasers"));
            Assert.Equal(2, canvas.Children.OfType<Ship.Laser>().Count());
            // Both lasers leave the canvas within 40 ticks.
            Fly(ship, 40);
            Assert.Empty(canvas.Children.OfType<Ship.Laser>());
        }

        [Fact]
        public void LaserUpsAddLasersAndShieldsTakeTheNextHit()
        {
            Ship ship = Play();
            WallBlock.LaserUp laserUp = WaitFor<WallBlock.LaserUp>(ship);
            laserUp.PosX = ship.PosX;
            laserUp.PosY = ship.PosY;
            Fly(ship, 1);
            // Collecting adds three lasers to the starting three and flashes the background green,
            // back to black within four more ticks.
            Assert.Equal("Lasers: 6", Label("Lasers"));
            Assert.Equal(Color.FromArgb(255, 102, 255, 0), Background());
            Fly(ship, 4);
            Assert.Equal(Colors.Black, Background());

            WallBlock.Sheild shield = WaitFor<WallBlock.Sheild>(ship);
            shield.PosX = ship.PosX;
            shield.PosY = ship.PosY;
            Fly(ship, 1);
            Assert.Equal(1, ship.SheildCount);
            Assert.Equal(Color.FromArgb(255, 5, 205, 241), Background());
            // The shield also changes the ship's image, as the host's screen text shows for the
            // ship at x 200 with its 75x45 size.
            Assert.Contains("Ship at 200," + ship.PosY + " size 75x45 images/shipsheild.png", PluginHost.Screen());

            ship.IsInvinceable = false;
            WallBlock wall = canvas.Children.OfType<WallBlock>().First(w => w.IsPartOfWall);
            // Six to the right is one tick's scroll at the first level, so the wall reaches the
            // ship on the next tick; the shield takes the hit, the ship turns invincible instead
            // of breaking apart, and the plain image returns.
            wall.PosX = ship.PosX + 6;
            wall.PosY = ship.PosY;
            Ticks(1);
            Assert.Equal(0, ship.SheildCount);
            Assert.True(ship.IsInvinceable);
            Assert.False(ship.BreakingApart);
            Assert.Contains("images/ship.png", PluginHost.Screen());
        }

        [Fact]
        public void ACrashBreaksTheShipAndPlayAgainKeepsTheBestDistance()
        {
            Ship ship = Play();
            // Without Fly nothing keeps the ship invincible, so it crashes; the loop stops on the
            // tick that sets BreakingApart.
            for (int i = 0; i < 300 && !ship.BreakingApart; i++) Ticks(1);
            Assert.DoesNotContain(ship, canvas.Children);
            // The crash takes the ship off the canvas and leaves seven plain Helper.Sprite pieces.
            Assert.Equal(7, canvas.Children.OfType<Helper.Sprite>().Count(s => s.GetType() == typeof(Helper.Sprite)));

            Ticks(300);
            // The play-again Level is told apart by its y of 215; the ten ticks after it show that
            // distance has stopped counting.
            Helper.Level playAgain = canvas.Children.OfType<Helper.Level>().Single(l => l.PosY == 215);
            string distance = Label("Distance");
            Ticks(10);
            Assert.Equal(distance, Label("Distance"));
            Click(350, 250);
            Assert.DoesNotContain(playAgain, canvas.Children);
            Assert.Contains(ship, canvas.Children);
            // The same Ship object comes back, the crashed run's distance becomes the best, lasers
            // refill to 3 and distance restarts from 0.
            Assert.Equal("Your Best: " + distance.Substring("Distance: ".Length), Label("Your Best"));
            Assert.Equal("Lasers: 3", Label("Lasers"));
            Ticks(5);
            Assert.Equal("Distance: 5", Label("Distance"));

            // A long second run leaves more than ten laser-ups behind, and play-again still
            // sweeps them and starts one run.
            Fly(ship, 7000);
            Assert.True(canvas.Children.OfType<WallBlock.LaserUp>().Count() > 10);
            for (int i = 0; i < 1000 && !ship.BreakingApart; i++) Ticks(1);
            Ticks(300);
            // Reads UIElement's private MouseLeftButtonDown delegate by reflection; play-again
            // must hold exactly one click handler, so one click starts one run however many runs
            // came before.
            var handlers = (MulticastDelegate)typeof(UIElement).GetField("MouseLeftButtonDown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(playAgain);
            Assert.Single(handlers.GetInvocationList());
            Click(350, 250);
            Assert.Empty(canvas.Children.OfType<WallBlock.LaserUp>());
            Ticks(5);
            Assert.Equal("Distance: 5", Label("Distance"));
        }

        [Fact]
        public void BannersGoOnTheWallsAndTheEndBannerOpensTheLenderPage()
        {
            Ship ship = Play();
            WallBlock.Banner banner = WaitFor<WallBlock.Banner>(ship);
            double x = banner.PosX;
            Fly(ship, 1);
            // Banners scroll with the walls at the same 6 per tick.
            Assert.Equal(x - 6, banner.PosX);

            Ticks(400);
            // After 400 unguarded ticks the end screen is the Level at y 300; a click at 350,390
            // writes a navigate line to the captured console, and one at 350,250 hides that
            // screen.
            Helper.Level end = canvas.Children.OfType<Helper.Level>().Single(l => l.PosY == 300);
            Assert.Equal(Visibility.Visible, end.Visibility);
            Click(350, 390);
            Assert.Contains("Browser navigate: https://www.lender.example/newapply/", browser.ToString());
            Click(350, 250);
            Assert.Equal(Visibility.Collapsed, end.Visibility);
        }

        [Fact]
        public void AnUnhandledErrorIsReportedToThePageAndTheGameGoesOn()
        {
            Play();
            Deployment.Current.Dispatcher.BeginInvoke(() => throw new InvalidOperationException("bad \"value\"\r\nhere\\"));
            Ticks(2);
            // The exception reaches the page as a JavaScript throw: double quotes become single
            // quotes, CRLF becomes the two characters \n and each backslash is doubled, which
            // keeps the message valid inside the script string. "Distance: 2" shows both ticks
            // still ran.
            Assert.Contains("Browser eval: throw new Error(\"Unhandled Error in Silverlight 2 Application bad 'value'\\nhere\\\\", browser.ToString());
            Assert.Equal("Distance: 2", Label("Distance"));
        }

        [Fact]
        public void ASoundPlaysOnceLoadedAndLoopsAtItsMarker()
        {
            var sound = new Helper.Sound("sounds/loop.mp3", canvas);
            MediaElement media = sound.GetMediaElement();
            sound.Play();
            Ticks(1);
            // Play before the media has opened has no effect: not playing, position still zero.
            Assert.False(sound.IsPlaying);
            Assert.Equal(TimeSpan.Zero, media.Position);

            sound.PlayInBackGround(100);
            Ticks(5);
            Assert.True(sound.IsPlaying);
            // Five 10 ms ticks reach 50 ms. Play rewinds to zero, and twelve ticks give 120 ms,
            // past the 100 ms marker, so the position wraps to 20.
            Assert.Equal(TimeSpan.FromMilliseconds(50), media.Position);
            sound.Play();
            Assert.Equal(TimeSpan.Zero, media.Position);
            Ticks(12);
            Assert.Equal(TimeSpan.FromMilliseconds(20), media.Position);

            sound.Stop();
            Ticks(3);
            Assert.False(sound.IsPlaying);
            // Stop ends playback and rewinds to zero.
            Assert.Equal(TimeSpan.Zero, media.Position);

            var opened = new Helper.Sound("sounds/loop.mp3", canvas);
            Ticks(2);
            opened.PlayInBackGround(100);
            Ticks(12);
            // A sound given two ticks to open before PlayInBackGround loops the same way.
            Assert.Equal(TimeSpan.FromMilliseconds(20), opened.GetMediaElement().Position);
        }

        [Fact]
        public void CollisionsCountTouchingEdgesAndSpareAnInvincibleShip()
        {
            var puff = new Helper.Sprite(10, 10, 0, 0, "images/puff.png");
            var other = new Helper.Sprite(10, 10, 10, 10, "images/puff.png");
            // The 10x10 sprites at 0,0 and 10,10 share only a corner point, and that counts as a
            // hit. At x 11 they miss, and LastIntersectSprite is cleared to null.
            Assert.True(puff.IntersectsWith(other));
            Assert.Same(other, puff.LastIntersectSprite);
            other.PosX = 11;
            Assert.False(puff.IntersectsWith(other));
            Assert.Null(puff.LastIntersectSprite);

            var ship = new Ship(75, 45, 200, 200, "images/ship.png");
            var wall = new WallBlock(25, 100, 265, 235, Helper.VectorShape.enShape.rectangle, canvas);
            // A new ship starts invincible and misses everything. Without it, touching edges
            // counting, the wall hits at x 265 but not at 266, so the ship's hit area ends ten
            // units short of its 200 + 75 = 275 image edge.
            Assert.False(ship.HitsWallBlock(wall));
            ship.IsInvinceable = false;
            Assert.True(ship.HitsWallBlock(wall));
            wall.PosX = 266;
            Assert.False(ship.HitsWallBlock(wall));

            var banner = new WallBlock.Banner(168, 105, 0, 0, "images/cicbanner.png");
            // This overload takes its own box: a 2x2 box at 264 touches the wall, now at 266, with
            // its right edge, and its y of 335 meets the wall's bottom, 235 + 100; at 263 it falls
            // one short.
            Assert.True(banner.HitsWallBlock(wall, 264, 335, 2, 2));
            Assert.False(banner.HitsWallBlock(wall, 263, 335, 2, 2));

            canvas.Children.Add(wall);
            wall.setWidth(50);
            wall.setHeight(20);
            // The screen text reports the new size, with the position still at 266,235.
            Assert.Contains("WallBlock at 266,235 size 50x20", PluginHost.Screen());
        }
    }
}
