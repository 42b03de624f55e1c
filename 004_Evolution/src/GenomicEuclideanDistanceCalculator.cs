using System;

namespace Evolution
{
	/// <summary>
	/// This class represents a distance calculator that calculates a euclidean distance by using the genomes of two individuals.
	/// </summary>
	public class GenomicEuclideanDistanceCalculator : DistanceCalculator
	{
		/// <summary>
		/// Creates a new instance of this class
		/// </summary>
		public GenomicEuclideanDistanceCalculator()
		{
		}

		/// <summary>
		/// Creates a new instance of this class as a copy of the specified original
		/// </summary>
		/// <param name="toCopy"></param>
		private GenomicEuclideanDistanceCalculator(GenomicEuclideanDistanceCalculator toCopy)
			: base(toCopy)
		{
		}

		public override EvolutionObject Clone()
		{
			return new GenomicEuclideanDistanceCalculator(this);
		}

		/// <summary>
		/// Gets the name of this evolution element
		/// </summary>
		public override string Name
		{
			get
			{
				return "Genomic euclidean distance";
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

			// Genomes must have equal lengths, since values are compared position by position.
			if (individualA.Genome.CountGenomeElements != individualB.Genome.CountGenomeElements)
			{
				throw new ArgumentException("Genome vectors are not compatible due to a different number of genome elements");
			}

			//	distance := sqrt(sum((x_i - y_i)^2)) / n for all i in 1..n
			//	n     -->   count genome elements

			double distance = 0.0;

			int n = individualA.Genome.CountGenomeElements;

			for (int i = 0; i < n; i++)
			{
                double f = (individualA.Genome.GetGenomeElementValue(i) - individualB.Genome.GetGenomeElementValue(i));

                distance += (f * f);
			}

            // Root of the squared sum divided by n; for example, value differences of 1 in 4 of 16
            // elements give sqrt(4)/16 = 0.125.
            distance = Math.Sqrt(distance);

            // Empty genomes give 0/0, which is NaN.
            distance /= n;

			return distance;
		}
	}
}
