using System.Collections.Generic;
using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// Pairs the unprotected individuals at random; each one mates at most once.
	/// </summary>
	public class RandomPairBuilder : PairBuilder
	{
		public RandomPairBuilder()
		{
		}

		private RandomPairBuilder(RandomPairBuilder toCopy)
			: base(toCopy)
		{
		}

		public override EvolutionObject Clone()
		{
			return new RandomPairBuilder(this);
		}

		[
		Category("General"),
		Description("The name of the pair builder.")
		]
		public override string Name {get {return "Random pairing";}}

		/// <summary>
		/// Protected individuals (niches) are left out, so they pass on unchanged. With an odd
		/// number of mates one stays single.
		/// </summary>
		public override void BuildPairs(Population population)
		{
			if (null == population) throw new System.ArgumentNullException("population");

			List<Individual> mates = new List<Individual>(population.Size);
			for (int i = 0; i < population.Size; i++)
			{
				if (!population[i].IsProtected) mates.Add(population[i]);
			}

			// Fisher-Yates shuffle
			for (int i = mates.Count - 1; i > 0; i--)
			{
				int j = EvolutionRandom.Next(i + 1);
				Individual swap = mates[i];
				mates[i] = mates[j];
				mates[j] = swap;
			}

			this.Pairs.Clear();
			for (int i = 0; i + 1 < mates.Count; i += 2)
				this.Pairs.Add(new Pair(mates[i], mates[i + 1]));
		}
	}
}
