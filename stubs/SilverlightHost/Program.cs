// Stand-in of the browser plug-in: creates WoopGame.App, raises Startup, runs the clock in real
// time at Silverlight's default 60 frames a second, and runs the typed commands in turn while the
// game keeps running.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Windows.Input;
using Silverlight;

namespace SilverlightHost
{
    public static class Program
    {
        const double FrameTime = 1000.0 / 60;
        const string Commands = "Commands: down X Y, up X Y, click X Y, key NAME (such as Space), wait MS, screen";

        public static int Main()
        {
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            try
            {
                PluginHost.Start(new WoopGame.App());
                var clock = Stopwatch.StartNew();
                long waitUntil = 0;
                while (true)
                {
                    while (PluginHost.Now.TotalMilliseconds + FrameTime <= clock.Elapsed.TotalMilliseconds) PluginHost.Advance(FrameTime);
                    string line;
                    if (clock.ElapsedMilliseconds < waitUntil || !lines.TryTake(out line, 10))
                    {
                        if (lines.IsCompleted && clock.ElapsedMilliseconds >= waitUntil) break;
                        continue;
                    }
                    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    double x, y;
                    int ms;
                    Key key;
                    if (words.Length == 3 && double.TryParse(words[1], out x) && double.TryParse(words[2], out y) && (words[0] == "down" || words[0] == "up" || words[0] == "click"))
                    {
                        if (words[0] != "up") PluginHost.MouseDown(x, y);
                        if (words[0] != "down") PluginHost.MouseUp(x, y);
                    }
                    else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key)) PluginHost.KeyDown(key);
                    else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out ms)) waitUntil = clock.ElapsedMilliseconds + ms;
                    else if (words.Length == 1 && words[0] == "screen") Console.Write(PluginHost.Screen());
                    else Console.WriteLine(Commands);
                }
                Console.Write(PluginHost.Screen());
                PluginHost.Exit();
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
