using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// The base class of the strategies that pick niches: individuals protected so that they pass
	/// into the next generation unchanged.
	/// </summary>
	public abstract class NicheBuilder : EvolutionElement
	{
		protected NicheBuilder(NicheBuilderType nicheBuilderType)
		{
			this.nicheBuilderType = nicheBuilderType;
		}

		protected NicheBuilder(NicheBuilder toCopy)
			: base(toCopy)
		{
			if (null == toCopy) throw new System.ArgumentNullException("toCopy");
			this.nicheBuilderType = toCopy.nicheBuilderType;
		}

		/// <summary>
		/// Called when the genetic algorithm starts over; the built-in builders keep no state
		/// between generations.
		/// </summary>
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Sets the protection of every individual of the population.
		/// </summary>
		public abstract void BuildNiches(Population population);

		[Browsable(false)]
		public NicheBuilderType NicheBuilderType {get {return this.nicheBuilderType;}}

		public static NicheBuilderType GetNicheBuilderType(NicheBuilder nicheBuilder)
		{
			// A null builder maps to NicheBuilderType.None instead of throwing.
			return null == nicheBuilder ? NicheBuilderType.None : nicheBuilder.NicheBuilderType;
		}

		private NicheBuilderType nicheBuilderType = NicheBuilderType.None;
	}
}
