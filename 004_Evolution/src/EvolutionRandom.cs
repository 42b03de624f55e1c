/*
 * Routes every draw made through this class to one shared Randomizer instance, so all its callers
 * share that generator's state.
 */
using Base;

namespace Evolution
{
    public static class EvolutionRandom
    {
        private static Randomizer randomizer = new Randomizer();
        public static int Next(int maxValue) { return randomizer.Next(maxValue); }
        public static double NextDouble() { return randomizer.NextDouble(); }
        public static int NextSign() { return randomizer.NextSign(); }
        public static bool NextCoin() { return randomizer.NextCoin(); }
    }
}
