using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// The base class of the genetic operators (selection, recombination and mutation). An
	/// operator acts at its rate.
	/// </summary>
	public abstract class GeneticOperator : EvolutionElement
	{
		protected GeneticOperator()
		{
		}

		protected GeneticOperator(GeneticOperator toCopy)
			: base(toCopy)
		{
			if (null == toCopy) throw new System.ArgumentNullException("toCopy");
			// The rate is shared; the genetic algorithm pushes its own rate into its operators.
			this.rate = toCopy.rate;
			this.operationLevel = toCopy.operationLevel;
		}

		/// <summary>
		/// The probability with which the operator acts.
		/// </summary>
		[Browsable(false)]
		public Rate Rate
		{
			get {return this.rate;}
			set {this.rate = value;}
		}

		/// <summary>
		/// The genetic level the operator works on.
		/// </summary>
		[
		Category("Genetic Operator"),
		Description("The genetic level (genome element, gene or genome) the operator works on.")
		]
		public GeneticLevel OperationLevel
		{
			get {return this.operationLevel;}
			set {this.operationLevel = value;}
		}

		/// <summary>
		/// Each read is a new draw: true with the probability given by the rate. An operator
		/// without a rate never acts.
		/// </summary>
		[Browsable(false)]
		public bool CanOperate
		{
			get {return null != this.rate && EvolutionRandom.NextDouble() < this.rate.Value;}
		}

		private Rate rate = null;
		private GeneticLevel operationLevel = GeneticLevel.Gene;
	}
}
