using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Helper
{
    /// <summary>
    /// A repeating tick built from a Storyboard that is restarted each time its Duration completes.
    /// </summary>
    public class GameLoop
    {
        //Delegate tick.
        public delegate void GameLoopTick();
        public event GameLoopTick tick;

        Storyboard timer = new Storyboard();
        public void Start(int interval)
        {
            stoptimer = false;

            timer.Duration = TimeSpan.FromMilliseconds(interval);
            // The handler is dropped first, so it stays attached once however often Start runs.
            timer.Completed -= new EventHandler(timer_Completed);
            timer.Completed += new EventHandler(timer_Completed);

            timer.Begin();
        }

        public void Stop()
        {
            this.stoptimer = true;
            this.timer.Stop();
        }

        bool stoptimer = false;
        void timer_Completed(object sender, EventArgs e)
        {
            //tick event.
            tick();

            //If the game loop needs to be stopped then don't begin the timer again
            if (this.stoptimer == true)
                return;

            timer.Begin();

        }
    }
}
