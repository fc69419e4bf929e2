/*
 * Draws from one shared Random instance, so all range helpers take values from the same sequence.
 */
namespace Obravel.Common
{
    using System;

    public static class CustomRandom
    {
        static readonly Random random = new Random();


        /// <summary>
        /// The integer overloads return values from min inclusive up to max exclusive, and
        /// Random.Next throws ArgumentOutOfRangeException if min exceeds max.
        /// </summary>
        public static int RandomRange(byte min, byte max)
        {
            return random.Next(min, max);
        }

        public static int RandomRange(short min, short max)
        {
            return random.Next(min, max);
        }

        public static int RandomRange(int min, int max)
        {
            return random.Next(min, max);
        }

        public static double RandomRangeDouble(float min, float max)
        {
            // Scales NextDouble, which lies in [0, 1), onto [min, max): 0.5 with min 2 and max 6
            // gives 4.
            return random.NextDouble()*(max - min) + min;
        }

        public static double RandomRange(double min, double max)
        {
            return RandomRange()*(max - min) + min;
        }

        public static double RandomRange()
        {
            return random.NextDouble();
        }
    }
}
