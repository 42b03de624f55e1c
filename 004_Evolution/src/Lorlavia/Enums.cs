/*
 * Option sets for the Lorlavia model: the kind of abstract, the algorithm variant, the numeric
 * operator, and how pairs are built and selected.
 */
namespace Evolution.Lorlavia
{
	public enum AbstractType
	{
		Entity,

		Network
	}

	public enum EvolutionAlgorithm
	{
		EA1,

		EA2,

		EA3
	}

	public enum NumericOperatorType
	{
		/// <summary>
		/// None is declared first, so a default NumericOperatorType is None.
		/// </summary>
		None,

		Add,

		Substract,

		Multiply,

		Divide
	}

	public enum PairBuildingMode
	{
		DiscretePairs,

		PossiblePairs
	}

	public enum PairSelectionMode
	{
		ByRandom,

		ByValidation
	}

	public enum PairSelectionStrategy
	{
		HighestScore,

		RouletteWheel,

		Tournament
	}
}
