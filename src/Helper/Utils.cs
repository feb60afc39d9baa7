/*
 * Holds one shared Random, seeded from the clock, for the game's random numbers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Helper
{
    public static class Utils
    {
        static Random random = new Random((int)DateTime.Now.Ticks);

        public static int RandomNumber(int min, int max)
        {


            // Adding 1 to max lets max itself be returned.
            return random.Next(min, max+1);

        }




    }
}
