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
    /// title fade in.
    /// </summary>
    public class GameTests
    {
        readonly App app = new App();
        readonly Canvas canvas;
        readonly StringWriter browser = new StringWriter();

        public GameTests()
        {
            typeof(Helper.Utils).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Random(7));
            Console.SetOut(browser);
            PluginHost.Start(app);
            PluginHost.Advance(240);
            canvas = (Canvas)((Page)app.RootVisual).Content;
        }

        static void Click(double x, double y)
        {
            PluginHost.MouseDown(x, y);
            PluginHost.MouseUp(x, y);
        }

        static void Ticks(int count)
        {
            PluginHost.Advance(10 * count);
        }

        string Label(string name)
        {
            return canvas.Children.OfType<TextBlock>().Select(t => t.Text).Single(t => t.StartsWith(name));
        }

        Ship Play()
        {
            Click(350, 250);
            return canvas.Children.OfType<Ship>().Single();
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
            Ticks(50);
            Assert.Equal("Distance: 50", Label("Distance"));
        }
    }
}
