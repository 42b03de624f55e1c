namespace Evolution
{
	/// <summary>
	/// The base class of the operators that decide each single application anew, such as the
	/// selection of one individual or the mutation of one genome element.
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
