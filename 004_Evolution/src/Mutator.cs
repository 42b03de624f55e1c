using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// The base class of the mutation operators.
	/// </summary>
	public abstract class Mutator : ProbabilisticOperator
	{
		protected Mutator(MutatorType mutatorType)
		{
			this.mutatorType = mutatorType;
		}

		protected Mutator(Mutator toCopy)
			: base(toCopy)
		{
			if (null == toCopy) throw new System.ArgumentNullException("toCopy");
			this.mutatorType = toCopy.mutatorType;
		}

		public abstract void Mutate(Population population);

		[Browsable(false)]
		public MutatorType MutatorType {get {return this.mutatorType;}}

		public static MutatorType GetMutatorType(Mutator mutator)
		{
			// A null mutator maps to MutatorType.None instead of throwing.
			return null == mutator ? MutatorType.None : mutator.MutatorType;
		}

		private MutatorType mutatorType = MutatorType.None;
	}
}
