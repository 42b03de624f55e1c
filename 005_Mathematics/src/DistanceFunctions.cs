using System;
using Mathematics;

namespace Mathematics
{
	/// <summary>Defines distance and similarity functions for mathematical constructs</summary>
	public static class DistanceFunctions
	{
		/// <summary>Calculates a distance of of specified metric</summary>
		/// <param name="metric">The metric of measurement</param>
		/// <param name="vA">Vector A</param>
		/// <param name="vB">Vector B</param>
		/// <exception cref="System.ArgumentNullException">vA or vB must not be null</exception>
		/// <exception cref="System.ArgumentException">vA and vB must be of equal dimension</exception>
		/// <returns>The distance between two vectors</returns>
		public static double CalculateDistance(Metric metric, Vector<double> vA, Vector<double> vB)
		{
			if (vA == null)
				throw new ArgumentNullException("vA");

			if (vB == null)
				throw new ArgumentNullException("vB");

			if (vA.Dimension != vB.Dimension)
				throw new ArgumentException("Vectors A and B are not of equal dimension");

			switch (metric)
			{
				// Every metric applies the same checks as the public entry point, so the private
				// helpers can be called directly as well.
				case Metric.Manhattan:
					return CalcManhattanDistance(vA, vB, false);

				case Metric.ManhattanMean:
					return CalcManhattanDistance(vA, vB, true);

				case Metric.Euclidean:
					return CalcEuclideanDistance(vA, vB, false);

				case Metric.EuclideanRms:
					return CalcEuclideanDistance(vA, vB, true);

				default:
					// Any Metric value without a case here throws.
					throw new NotImplementedException("DistanceFunctions.CalculateDistance: Cannot calculate a distance of metric: " + metric.ToString());
			}
		}

		/// <summary>Calculates the Manhattan distance between two vectors</summary>
		/// <param name="vA">Vector A</param>
		/// <param name="vB">Vector B</param>
		/// <param name="calcMeanValue">True: Calculates the mean distance by expression: (d(v) / dim(v)); False: Otherwise</param>
		/// <exception cref="System.ArgumentNullException">vA or vB must not be null</exception>
		/// <exception cref="System.ArgumentException">vA and vB must be of equal dimension</exception>
		/// <returns>The Manhattan distance between two vectors</returns>
		/// <remarks>Manhattan distance : d = |x1 – x2| + |y1 – y2|</remarks>
		private static double CalcManhattanDistance(Vector<double> vA, Vector<double> vB, bool calcMeanValue)
		{
			if (vA == null)
				throw new ArgumentNullException("vA");

			if (vB == null)
				throw new ArgumentNullException("vB");

			if (vA.Dimension != vB.Dimension)
				throw new ArgumentException("Vectors A and B are not of equal dimension");

			double distance = 0.0;
			int dim = vA.Dimension;

			// An empty vector returns 0, which avoids division by zero in the mean.
			if (dim > 0)
			{
				for (int i = 0; i < dim; i++)
				{
					distance += Math.Abs(vA[i] - vB[i]);
				}

				if (calcMeanValue)
					distance /= dim;
			}

			return distance;
		}

		/// <summary>The Euclidean distance between two vectors</summary>
		/// <param name="vA">Vector A</param>
		/// <param name="vB">Vector B</param>
		/// <param name="calcRmsd">True: Calculates the rmsd value by expression: sqrt(d(v) / dim(v)); False: Otherwise</param>
		/// <exception cref="System.ArgumentNullException">vA or vB must not be null</exception>
		/// <exception cref="System.ArgumentException">vA and vB must be of equal dimension</exception>
		/// <returns>The Euclidean distance between two vectors</returns>
		/// <remarks>Euclidean distance : d = sqrt((x1 – x2)2 + (y1 – y2)2)</remarks>
		private static double CalcEuclideanDistance(Vector<double> vA, Vector<double> vB, bool calcRmsd)
		{
			if (vA == null)
				throw new ArgumentNullException("vA");

			if (vB == null)
				throw new ArgumentNullException("vB");

			if (vA.Dimension != vB.Dimension)
				throw new ArgumentException("Vectors A and B are not of equal dimension");

			double distance = 0.0;
			int dim = vA.Dimension;

			if (dim > 0)
			{
				for (int i = 0; i < dim; i++)
				{
					distance += (vA[i] - vB[i]) * (vA[i] - vB[i]);
				}

				// The root mean square divides by the dimension before taking the root. Example:
				// differences (3, 4) give 5 as Euclidean and about 3.536 as RMS.
				if (calcRmsd)
					distance /= dim;

				distance = Math.Sqrt(distance);
			}

			return distance;
		}

		/// <summary>Calculates the similarity of two mathematical constructs</summary>
		/// <param name="distance">The distance of two mathematical constructs</param>
		/// <param name="useSquareDistance">True: Uses square distance (inverse square law): sim = 1 / (1 + d²); False: Uses linear distance (first law): sim = 1 / (1 + d)</param>
		/// <remarks>It is recommended to set <paramref name="distance"/> ≥ 0 and <paramref name="useSquareDistance"/> = true</remarks>
		public static double CalcSimilarity(double distance, bool useSquareDistance)
		{
			if (distance < 0.0)
				throw new ArgumentOutOfRangeException("distance", "A distance must satisfy condition: d ≥ 0");

			// Maps a distance d ≥ 0 into (0, 1], with distance 0 giving 1. Example: d = 1 gives
			// 0.5 in both modes.
			return (useSquareDistance) ? 1.0 / (1.0 + distance * distance) : 1.0 / (1.0 + distance);
		}
	}
}
