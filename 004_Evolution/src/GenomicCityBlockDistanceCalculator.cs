using System;

namespace Evolution
{
	/// <summary>
	/// This class represents a distance calculator that calculates a city block distance by using two the genomes of two individuals.
	/// </summary>
	public class GenomicCityBlockDistanceCalculator : DistanceCalculator
	{
		/// <summary>
		/// Creates a new instance of this class
		/// </summary>
		public GenomicCityBlockDistanceCalculator()
		{
		}

		/// <summary>
		/// Creates a new instance of this class as a copy of the specified original
		/// </summary>
		/// <param name="toCopy"></param>
		private GenomicCityBlockDistanceCalculator(GenomicCityBlockDistanceCalculator toCopy)
			: base(toCopy)
		{
		}

		public override EvolutionObject Clone()
		{
			return new GenomicCityBlockDistanceCalculator(this);
		}

		/// <summary>
		/// Gets the name of this evolution element
		/// </summary>
		public override string Name
		{
			get
			{
				return "Genomic city block distance";
			}
		}

		/// <summary>
		/// Calculates the distance between two specified individuals
		/// </summary>
		/// <param name="individualA"></param>
		/// <param name="individualB"></param>
		/// <returns></returns>
		public override double CalculateDistance(Individual individualA, Individual individualB)
		{
			if (individualA == null)
			{
				throw new ArgumentNullException("individualA");
			}

			if (individualB == null)
			{
				throw new ArgumentNullException("individualB");
			}

			if (individualA.Genome.CountGenomeElements != individualB.Genome.CountGenomeElements)
			{
				throw new ArgumentException("Genome vectors are not compatible due to a different number of genome elements");
			}

			//	distance := stardardize(sum(abs(x_i - y_i))) for all i in 1..n
			//	n     -->   count genome elements

			double distance = 0.0;

			int n = individualA.Genome.CountGenomeElements;

			for (int i = 0; i < n; i++)
			{
				// For example, value differences of 1 in 4 of 16 elements sum to 4, giving 0.25
				// after the division; empty genomes give NaN.
				distance += Math.Abs(individualA.Genome.GetGenomeElementValue(i) - individualB.Genome.GetGenomeElementValue(i));
			}

			//	standardization of distance value := distance / n
			distance /= n;

			return distance;
		}
	}
}
