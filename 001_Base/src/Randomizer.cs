using System;

namespace Base
{
	/// <summary>
	/// Wraps one System.Random. The seeded constructor repeats the same sequence for the same seed.
	/// </summary>
	public class Randomizer
	{
		private System.Random random = null;

		#region Lifecycle

		public Randomizer()
		{
			this.random = new System.Random();
		}

		public Randomizer(int seed)
		{
			this.random = new System.Random(seed);
		}

		#endregion

		#region Interface

		/// <summary>
		/// Returns a random integer value below the specified maximum.
		/// </summary>
		/// <param name="maxValue">The max. value of the interval to create (exclusive).</param>
		/// <returns>An random integer value in the (half-open) interval [0, 'maxValue').</returns>
		public int Next(int maxValue)
		{
			// maxValue must not be negative; 0 yields 0.
			return this.random.Next(maxValue);
		}

		/// <summary>
		/// Returns an random double value in the interval '[0; 1.0)'.
		/// </summary>
		/// <returns>A random double value in the open interval '[0; 1.0)'.</returns>
		public double NextDouble()
		{
			return this.random.NextDouble();
		}

		/// <summary>
		/// Uses 'Next(int maxValue)' to create a double random value with a given raster.
		/// 
		/// The rater is defined between '[0; 1.0]' and determined by using '1.0/(raster-1)'.
		/// </summary>
		/// <param name="minValue">The minimum bound of the interval to create (inklusive).</param>
		/// <param name="maxValue">The maximum bound of the interval to create (inklusive).</param>
		/// <param name="raster">The raster spliting the complete interval into piece(s).</param>
		/// <returns>An random double value within "(0...1]" in the (closed) interval '[minValue, maxValue]'.</returns>
		public double NextDouble(double minValue, double maxValue, int raster)
		{
			if (!(minValue < maxValue)) throw new ArgumentException("The specified definition of closed range [minValue, maxValue] violates condition: minValue < maxValue");
			if (raster < 1) throw new ArgumentOutOfRangeException("raster", "The specified raster must satisfy condition: r >= 1");

			// Splits the range into raster equal steps and picks one of raster + 1 grid points,
			// both bounds included. For example, 0 to 1 with raster 4 gives 0, 0.25, 0.5, 0.75 or
			// 1.
			double dx = (maxValue - minValue) / raster;
			int intValue = this.Next(raster + 1);

			return minValue + intValue * dx;
		}

		/// <summary>
		/// Uses the 'Next(int)' method to create a random double value in the specified interval with the specified increment.
		/// </summary>
		/// <param name="minValue">The minimum bound of the interval to create (inclusive).</param>
		/// <param name="maxValue">The maximum bound of the interval to create (inclusive).</param>
		/// <param name="increment">The increment.</param>
		/// <returns>A random double value in the [minValue, maxValue] interval with the specified increment (0.0, 1.0].</returns>
		public double NextDouble(double minValue, double maxValue, double increment)
		{
			if (!(minValue < maxValue)) throw new ArgumentException("The specified definition of closed range [minValue, maxValue] violates condition: minValue < maxValue");
			if (!(increment > 0.0)) throw new ArgumentOutOfRangeException("increment", "The specified increment must satisfy condition: dx >= 0");

			// Truncation drops a trailing partial step, so maxValue is reached only when the range
			// is a whole multiple of increment. For example, 0 to 1 with increment 0.3 gives about
			// 0, 0.3, 0.6 or 0.9.
			int intValue = (int)((maxValue - minValue) / increment);
			intValue = this.Next(intValue + 1);

			return minValue + intValue * increment;
		}

		/// <summary>
		/// Delivers a 50:50 result of ‘+1’ or ‘-1’.
		/// </summary>
		/// <returns>A random sign (signum with {-1, +1}).</returns>
		public int NextSign()
		{
			return (random.NextDouble() <= 0.5) ? +1 : -1;
		}

		/// <summary>
		/// Delivers a 50:50 result of ‘true’ or ‘false’.
		/// </summary>
		/// <returns>A boolean value indicating success/positiv operation.</returns>
		public bool NextCoin()
		{
			return (random.NextDouble() <= 0.5);
		}

		#endregion	

	}
}
