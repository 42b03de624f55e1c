/*
 * Enumerations choosing the genetic algorithm's mutator, niche builder, recombinator and selector,
 * plus the optimization direction and whether time dependency is constant or variable.
 */
namespace Evolution
{
	/// <summary>
	/// RandomMutation is declared first, so it is the default value rather than None.
	/// </summary>
	public enum MutatorType
	{
		RandomMutation,

		None
	}

	public enum NicheBuilderType
	{
		ElitistModel,

		NicheModel,

		None
	}

	public enum OptimizationType
	{
		Minimization,

		Maximization
	}

	public enum RecombinatorType
	{
		SinglePointCrossOver,

		MultiPointCrossOver,

		UniformCrossOver,

		SingleGeneCrossOver,

		None
	}

	public enum SelectorType
	{
		RouletteWheelSelection,

		TournamentSelection,

		UniformNicheSelection,

		None
	}

	public enum TimeDependency
	{
		Constant,

		Variable
	}
}
