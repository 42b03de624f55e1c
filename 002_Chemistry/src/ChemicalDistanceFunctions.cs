using System;
using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Distances between vectors of torsion angles (radians): each difference is taken modulo a
	/// full turn, so it lies in [0, π].
	/// </summary>
	public static class ChemicalDistanceFunctions
	{
		/// <summary>
		/// The sum of the angle differences; normalized, their mean.
		/// </summary>
		public static double CalculateTorsionalManhattanDistance(Vector<double> vA, Vector<double> vB, bool normalized)
		{
			int dim = CheckDimension(vA, vB);
			double distance = 0.0;
			for (int i = 0; i < dim; i++)
				distance += CalcTorsionalDifference(vA[i], vB[i]);

			return (normalized && dim > 0) ? distance / dim : distance;
		}

		/// <summary>
		/// The root of the sum of the squared angle differences; normalized, the root of their mean.
		/// </summary>
		public static double CalculateTorsionalEuclideanDistance(Vector<double> vA, Vector<double> vB, bool normalized)
		{
			int dim = CheckDimension(vA, vB);
			double distance = 0.0;
			for (int i = 0; i < dim; i++)
				distance += MathExt.Pow2(CalcTorsionalDifference(vA[i], vB[i]));

			return Math.Sqrt((normalized && dim > 0) ? distance / dim : distance);
		}

		private static double CalcTorsionalDifference(double a, double b)
		{
			return Math.Abs(MathExt.GetSignedAngle(a - b));
		}

		private static int CheckDimension(Vector<double> vA, Vector<double> vB)
		{
			if (vA == null)
				throw new ArgumentNullException("vA");
			if (vB == null)
				throw new ArgumentNullException("vB");
			if (vA.Dimension != vB.Dimension)
				throw new ArgumentException("Vectors A and B are not of equal dimension");
			return vA.Dimension;
		}
	}
}
