using System.Collections.Generic;
using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// The base class of the strategies that pair individuals for recombination.
	/// </summary>
	public abstract class PairBuilder : EvolutionElement
	{
		protected PairBuilder()
		{
		}

		protected PairBuilder(PairBuilder toCopy)
			: base(toCopy)
		{
		}

		/// <summary>
		/// Replaces the pairs by new ones from the population.
		/// </summary>
		public abstract void BuildPairs(Population population);

		[Browsable(false)]
		public int CountPairs {get {return this.pairs.Count;}}

		public Pair this[int index] {get {return this.pairs[index];}}

		protected List<Pair> Pairs {get {return this.pairs;}}

		private List<Pair> pairs = new List<Pair>();
	}
}
