/*
 * Holds the settings for an evolution run, and which settings are filled depends on the
 * constructor called. Each constructor checks only its own arguments and leaves the other fields
 * at their defaults.
 */
using System;

namespace Evolution.Lorlavia
{
    public class EvolutionParameters
    {
        /// <summary>
        /// The initializer applies only to maxGenerations, so it stays 1 unless the (int, bool)
        /// constructor sets it, while the other two fields start at zero.
        /// </summary>
        private int countInteractions, subSpaceSize, maxGenerations = 1;
        public EvolutionParameters(int maxGenerations, bool dummy)
        {
            if (maxGenerations < 1) throw new ArgumentOutOfRangeException("maxGenerations", "The maximum number of evolutionary generations to breed must satisfy condition: G ≥ 1");
            this.maxGenerations = maxGenerations;
        }
        public EvolutionParameters(int countInteractions)
        {
            if (countInteractions < 1) throw new ArgumentOutOfRangeException("countInteractions", "The number of interactions to form must satisfy condition: #I*(A, B) > 1");
            this.countInteractions = countInteractions;
            this.subSpaceSize = 0;
        }
        public EvolutionParameters(int subSpaceSize, int countInteractions)
        {
            if (countInteractions < 1) throw new ArgumentOutOfRangeException("countInteractions", "The number of interactions to form must satisfy condition: #I*(A, B) > 1");
            if (subSpaceSize < 2) throw new ArgumentOutOfRangeException("subSpaceSize", "The size of an evolutinoary subspace must satisfy condition: N > 1");
            this.countInteractions = countInteractions;
            this.subSpaceSize = subSpaceSize;
        }
        public int CountInteractions { get { return countInteractions; } }
        public int SubSpaceSize { get { return subSpaceSize; } }
        /// <summary>
        /// True only after the two-int constructor, which demands a size of at least 2; for
        /// example, new EvolutionParameters(5) leaves the size at 0, so this is false.
        /// </summary>
        public bool UseSubSpaces { get { return subSpaceSize > 0; } }
        public int MaxGenerations { get { return maxGenerations; } }
    }
}
