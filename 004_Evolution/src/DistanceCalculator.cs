namespace Evolution
{
	/// <summary>
	/// Base class for a distance calculator that calculates a distance value from the genomes of two given individuals.
	/// </summary>
	public abstract class DistanceCalculator : EvolutionElement
	{
		protected DistanceCalculator()
		{
		}

		/// <summary>
		/// Copy constructor of this class
		/// </summary>
		/// <param name="toCopy"></param>
		protected DistanceCalculator(DistanceCalculator toCopy)
			: base(toCopy)
		{
		}

		/// <summary>
		/// Calculates the distance between two specified individuals
		/// </summary>
		/// <param name="individualA"></param>
		/// <param name="individualB"></param>
		/// <returns></returns>
		public abstract double CalculateDistance(Individual individualA, Individual individualB);
	}
}
