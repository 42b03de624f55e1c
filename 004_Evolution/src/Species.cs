using System;
using System.Collections.Generic;
using Base;

namespace Evolution
{
	/// <summary>
	/// A species keeps track of what is being evolved and how
	/// chromosome structure, fitness evaluation & comparison
	/// Starting point of evolution
	/// </summary>
	public abstract class Species : EvolutionObject
	{
		protected Species()
		{
		}

		protected Species(OptimizationType optimizationType)
		{
			this.optimizationType = optimizationType;
		}

		/// <summary>
		/// Initializes a new instance of this class with its current attributes or properties
		/// </summary>
		/// <param name="toCopy"></param>
		protected Species(Species toCopy)
			: base(toCopy)
		{
			if (toCopy == null)
			{
				throw new ArgumentNullException("toCopy");
			}

			// The prototype is cloned so the copy and the original do not share genome state;
			// populations are not carried over.
			this.genomePrototype = toCopy.genomePrototype.CreateClone();
			this.optimizationType = toCopy.optimizationType;
			this.distanceCalculator = Clone(toCopy.distanceCalculator) as DistanceCalculator;
		}

		public IGenome GenomePrototype
		{
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("GenomePrototype");
				}

				// Assigning rebuilds individuals in every associated population, so setting it
				// after populations are added discards their current individuals.
				this.genomePrototype = value;

				// Because the genome prototype has changed, all populations linked to this species will receive new CreateIndividuals() that match the new and current genome prototype.

				for (int i = 0; i < this.populations.Count; i++)
				{
					this.populations[i].CreateIndividuals();
				}
			}
			get
			{
				return this.genomePrototype;
			}
		}

		/// <summary>
		/// Associates the given population with this species
		/// </summary>
		/// <param name="population"></param>
		public void Add(Population population)
		{
			if (population == null)
			{
				throw new ArgumentNullException("population");
			}

			// Containment uses the list's equality check, so one population cannot be associated
			// twice.
			if (this.populations.Contains(population) == true)
			{
				throw new DuplicateObjectException("Population is already associated with this species: " + population.ToString(), "population");
			}

			this.populations.Add(population);
		}

		/// <summary>
		/// Creates a new individual with a clone of the genome prototype
		/// </summary>
		/// <returns></returns>
		public virtual Individual CreateIndividual()
		{
			Individual individual = new Individual();
			// Each individual gets its own clone, so mutating it leaves the prototype untouched.
			individual.Genome = this.genomePrototype.CreateClone();

			return individual;
		}

		/// <summary>
		/// Evaluates fitness for the given individual
		/// </summary>
		/// <returns>fitness for the individual</returns>
		public abstract double CalcFitness(Individual individual);

		/// <summary>
		/// Creates an opportunity to apply problem specific knowledge during population initialization.
		/// </summary>
		/// <param name="individuals"></param>
		/// <returns></returns>
		public virtual bool Initialize(Individuals individuals)
		{
			return false;
		}

		public DistanceCalculator DistanceCalculator
		{
			get
			{
				return this.distanceCalculator;
			}
			set
			{
				this.distanceCalculator = value;
			}
		}

		/// <summary>
		/// Calculates the distance between the two given individuals
		/// </summary>
		/// <param name="individualA"></param>
		/// <param name="individualB"></param>
		/// <returns></returns>
		public virtual double CalcDistance(Individual individualA, Individual individualB)
		{
            // Without a distance calculator every pair is reported at distance zero.
            return (this.distanceCalculator != null) ? this.distanceCalculator.CalculateDistance(individualA, individualB) : 0.0;
        }

		public OptimizationType OptimizationType
		{
			get
			{
				return this.optimizationType;
			}
			set
			{
				this.optimizationType = value;
			}
		}

		private IGenome genomePrototype = new Genome();

		private OptimizationType optimizationType = OptimizationType.Maximization;

		/// <summary>
		/// The populations this species is associated with
		/// </summary>
		private List<Population> populations = new List<Population>();

		/// <summary>
		/// Defines the distance calculator in use that is used for the niching.
		/// </summary>
        private DistanceCalculator distanceCalculator = new GenomicEuclideanDistanceCalculator();
    }
}
