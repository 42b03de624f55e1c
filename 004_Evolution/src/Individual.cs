using System;
using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// An individual of a population: a genome and its raw, mapped and final fitness.
	/// </summary>
	public class Individual : EvolutionObject
	{
		public Individual()
		{
		}

		/// <summary>
		/// The copy gets a clone of the genome, so the two individuals evolve apart.
		/// </summary>
		public Individual(Individual toCopy)
			: base(toCopy)
		{
			if (null == toCopy) throw new ArgumentNullException("toCopy");
			this.genome = (null != toCopy.genome) ? toCopy.genome.CreateClone() : null;
			toCopy.fitness.CopyTo(this.fitness, 0);
			this.isProtected = toCopy.isProtected;
		}

		public override EvolutionObject Clone()
		{
			return new Individual(this);
		}

		[Browsable(false)]
		public override string Name {get {return "Individual";}}

		/// <summary>
		/// Copies genome values, fitness and protection of another individual of the same species.
		/// </summary>
		public virtual void CopyFrom(Individual other)
		{
			if (null == other) throw new ArgumentNullException("other");
			this.genome.CopyFrom(other.genome);
			other.fitness.CopyTo(this.fitness, 0);
			this.isProtected = other.isProtected;
		}

		/// <summary>
		/// Gives every genome element a random state and clears the fitness.
		/// </summary>
		public void Initialize()
		{
			for (int i = 0; i < this.genome.CountGenomeElements; i++)
				this.genome.SetGenomeElementValue(i, EvolutionRandom.NextDouble());
			Array.Clear(this.fitness, 0, this.fitness.Length);
		}

		/// <summary>
		/// The fitness values, indexed by Fitness.Raw, Fitness.Mapped and Fitness.Final.
		/// </summary>
		[Browsable(false)]
		public double[] Fitness {get {return this.fitness;}}

		[Browsable(false)]
		public IGenome Genome
		{
			get {return this.genome;}
			set {this.genome = value;}
		}

		/// <summary>
		/// A protected individual (a niche) passes into the next generation unchanged.
		/// </summary>
		[Browsable(false)]
		public bool IsProtected
		{
			get {return this.isProtected;}
			set {this.isProtected = value;}
		}

		private IGenome genome = null;
		private double[] fitness = new double[3];
		private bool isProtected = false;
	}
}
