namespace Evolution
{
	/// <summary>
	/// The base class of the operators that act on one individual or one genome element at a
	/// time (selection, mutation), each act drawn anew at the rate.
	/// </summary>
	public abstract class ProbabilisticOperator : GeneticOperator
	{
		protected ProbabilisticOperator()
		{
		}

		protected ProbabilisticOperator(ProbabilisticOperator toCopy)
			: base(toCopy)
		{
		}
	}
}
