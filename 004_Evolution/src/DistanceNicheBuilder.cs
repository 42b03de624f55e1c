/*
 * Marks as protected a spread-out set of fit individuals in a population, using only the
 * IsProtected flag of each individual. BuildNiches clears every flag, orders a copy of the
 * individuals by final fitness, best first, and walks it greedily. A candidate becomes a niche
 * only if its species distance to every niche chosen so far exceeds NicheDistanceFactor. The walk
 * stops once MaxNiches niches exist, so MaxNiches of 0 leaves nobody protected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// The niche model: the fittest individuals that lie farther than the niche distance from
	/// each other become niches, up to MaxNiches of them.
	/// </summary>
	public class DistanceNicheBuilder : NicheBuilder
	{
		public DistanceNicheBuilder()
			: base(NicheBuilderType.NicheModel)
		{
		}

		/// <summary>
		/// Copies both niching settings so a clone builds the same niches.
		/// </summary>
		private DistanceNicheBuilder(DistanceNicheBuilder toCopy)
			: base(toCopy)
		{
			this.maxNiches = toCopy.maxNiches;
			this.nicheDistanceFactor = toCopy.nicheDistanceFactor;
		}

		public override EvolutionObject Clone()
		{
			return new DistanceNicheBuilder(this);
		}

		[
		Category("General"),
		Description("The name of the niche builder.")
		]
		public override string Name {get {return "Niche model";}}

		[
		Category("Niching"),
		Description("The maximum number of niches; it must stay below the population size.")
		]
		public int MaxNiches
		{
			get {return this.maxNiches;}
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException("MaxNiches", value, "The number of niches must satisfy condition: n ≥ 0");
				this.maxNiches = value;
			}
		}

		[
		Category("Niching"),
		Description("The distance (as the species measures it) that two niches must exceed.")
		]
		public double NicheDistanceFactor
		{
			get {return this.nicheDistanceFactor;}
			set
			{
				if (value < 0.0) throw new ArgumentOutOfRangeException("NicheDistanceFactor", value, "The niche distance must satisfy condition: d ≥ 0");
				this.nicheDistanceFactor = value;
			}
		}

		public override void BuildNiches(Population population)
		{
			if (null == population) throw new ArgumentNullException("population");

			List<Individual> candidates = new List<Individual>(population.Size);
			for (int i = 0; i < population.Size; i++)
			{
				// Clears flags left from an earlier call, so only this call's niches stay
				// protected.
				population[i].IsProtected = false;
				candidates.Add(population[i]);
			}
			// Fittest first, so each niche holds the best individual of its region.
			candidates.Sort((a, b) => b.Fitness[Fitness.Final].CompareTo(a.Fitness[Fitness.Final]));

			List<Individual> niches = new List<Individual>(this.maxNiches);
			// Example with a factor of 0.15 and fitnesses 9, 7 and 5: 9 becomes a niche; 7 at
			// distance 0.1 from 9 is rejected; 5 at distance 0.3 from 9 is accepted.
			for (int i = 0; i < candidates.Count && niches.Count < this.maxNiches; i++)
			{
				Individual candidate = candidates[i];
				bool isApart = true;
				// Stops at the first niche that is too close; a distance equal to the factor
				// counts as too close.
				for (int j = 0; j < niches.Count && isApart; j++)
					isApart = population.Species.CalcDistance(candidate, niches[j]) > this.nicheDistanceFactor;

				if (isApart)
				{
					candidate.IsProtected = true;
					niches.Add(candidate);
				}
			}
		}

		private int maxNiches = Population.DefaultSize / 2;
		private double nicheDistanceFactor = 0.15;
	}
}
