using System;

namespace Mathematics
{
	/// <summary>Defines statistical functions such as means and moments</summary>
	public static class Statistics
	{
		#region Mean Calculation

		/// <summary>Calculates the arithmetic mean of a value set</summary>
		/// <param name="values">Specifies an array of values to calculate the arithmetic mean for</param>
		/// <returns>The arithmetic mean of a set of values</returns>
		public static double CalcArithmeticMean(double[] values)
		{
			if (values == null)
				throw new ArgumentNullException("values");

			int countValues = values.Length;

			// An empty array returns 0 rather than NaN.
			if (countValues > 0)
			{
				double arithmeticMean = 0.0;
				for (int i = 0; i < countValues; i++)
					arithmeticMean += values[i];

				return arithmeticMean / countValues;
			}
			else
				return 0.0;
		}

		/// <summary>Calculates the geometric mean of a value set</summary>
		/// <param name="values">Specifies an array of values to calculate the geometric mean for</param>
		/// <returns>The geometric mean of a set of values</returns>
		public static double CalcGeometricMean(double[] values)
		{
			if (values == null)
				throw new ArgumentNullException("values");

			int countValues = values.Length;

			if (countValues > 0)
			{
				// The product may overflow or underflow before the root is taken. A negative
				// product with an even count gives NaN from Math.Pow.
				double geometricMean = 1.0;
				for (int i = 0; i < countValues; i++)
					geometricMean *= values[i];

				/* In the case of 1 value set, the elements are simple multiplied, otherwise a power */
				return (countValues > 1) ? Math.Pow(geometricMean, 1.0 / countValues) : geometricMean;
			}
			else
				return 0.0;
		}

		/// <summary>Calculates the mean of a value set</summary>
		/// <param name="values">Specifies an array of values to calculate the mean for</param>
		/// <param name="mean">Specifies the type of mean to use</param>
		/// <returns>The mean of a set of values</returns>
		public static double CalcMean(double[] values, Mean mean)
		{
			if (values == null)
				throw new ArgumentNullException("values");

			switch (mean)
			{
				case Mean.Arithmetic:
					return CalcArithmeticMean(values);

				case Mean.Geometric:
					return CalcGeometricMean(values);

				default:
					throw new System.NotImplementedException("MathExt.CalcMean: Mean is not available: " + mean.ToString());
			}
		}

		#endregion

		#region Moments

		/// <summary>Calculates the minimum and maximum value of a value set</summary>
		/// <param name="values">Specifies an array of values to calculate the minimum and maximum for</param>
		public static void CalcMinMax(double[] values, ref double min, ref double max)
		{
			if (values == null)
				throw new ArgumentNullException("values");

			// The starting values are swapped extremes, so an empty array leaves min =
			// Double.MaxValue and max = Double.MinValue.
			min = Double.MaxValue;
			max = Double.MinValue;

			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] < min)
					min = values[i];

				if (values[i] > max)
					max = values[i];
			}
		}

		/// <summary>Calculates the 1st (mean), 2nd (variance), and 3rd (skewness) central moment, respectively, of the specified value set</summary>
		/// <param name="values">Specifies an array of value to calculate the central moments for</param>
		public static void CalcCentralMoments(double[] values, ref double mean, ref double variance, ref double skewness)
		{
			if (values == null)
				throw new ArgumentNullException("values");

			// The ref outputs are reset first, so an empty array yields zeros for all three.
			mean = variance = skewness = 0.0;

			int countValues = values.Length;
			if (countValues > 0)
			{
				for (int i = 0; i < countValues; i++)
					mean += values[i];

				mean /= countValues;

				for (int i = 0; i < countValues; i++)
				{
					variance += (values[i] - mean) * (values[i] - mean);
					skewness += (values[i] - mean) * (values[i] - mean) * (values[i] - mean);
				}

				// Population moments divide by n, not n - 1.
				variance /= countValues;
				skewness /= countValues;

				// A zero variance (all values equal) gives skewness 0 rather than a division by
				// zero.
				skewness = (variance > 0.0) ? skewness / (variance * Math.Sqrt(variance)) : 0.0;
			}
		}
		#endregion
	}
}
