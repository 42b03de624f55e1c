/*
 * Enumerates every combination of countParameters values taken from an evenly spaced grid,
 * stepping like an odometer. Reset zeroes the index digits. Each Next writes the current
 * combination into parameterSet, which the indexer reads, then advances the digits. Next returns
 * false once all countValues^countParameters combinations have been produced.
 */
using System;

namespace Mathematics
{
	public class ParameterSetEnumerator
	{
		private int countValues = 1;
		private double minValue = 0F;
		private double maxValue = 0F;

		private double[] parameterSet = null;
		private int[] parameterIndex = null;

		private long countEnumerations = 0;

		private bool terminated = true;

		public ParameterSetEnumerator(int countParameters, int countValues, double minValue, double maxValue)
		{
			if (countParameters <= 0)
				throw new ArgumentOutOfRangeException("countParameters", "The number of parameters must satisfy condition: n > 0");

			if (countValues <= 0)
				throw new ArgumentOutOfRangeException("countValues", "The number of values must satisfy condition: v > 0");

			if (minValue >= maxValue)
				throw new ArgumentException("The boundaries of parameter values must satisfy condition: minValue < maxValue");

			this.minValue = minValue;
			this.maxValue = maxValue;
			this.countValues = countValues;

			this.parameterSet = new double[countParameters];
			this.parameterIndex = new int[countParameters];

			Reset();
		}

		// Property
		public int CountParameters
		{
			get { return this.parameterSet.Length; }
		}

		// Property
		public double this[int index]
		{
			get { return this.parameterSet[index]; }
		}

		// Property
		private double Increment
		{
			// With minValue 0, maxValue 1 and countValues 4 the step is 0.25, so values are 0,
			// 0.25, 0.5 and 0.75; maxValue itself is never produced.
			get { return (maxValue - minValue) / countValues; }
		}


		/// <summary>Sets the next parameter value subset</summary>
		/// <returns>false: No more enumerations may be executed; true: Otherwise</returns>
		public bool Next()
		{
			if (!this.terminated)
			{
				int cc = countValues;

				for (int i = 0; i < this.parameterIndex.Length; i++)
					this.parameterSet[i] = this.minValue + (this.parameterIndex[i] * Increment);

				this.countEnumerations++;

				// When every digit already sits at its top index cc - 1, this call emits the last
				// combination and the next call returns false.
				bool saturated = true;
				for (int i = 0; i < this.parameterIndex.Length; i++)
				{
					if (this.parameterIndex[i] < cc - 1)
					{
						saturated = false;
						break;
					}
				}

				this.terminated = saturated;

				// Update of parameter indices
				this.parameterIndex[0]++;
				// Carries overflow from each lower digit into the next; with two parameters and
				// two values the indices run (0,0), (1,0), (0,1), (1,1).
				for (int i = 0; i < this.parameterIndex.Length - 1; i++)
				{
					if (this.parameterIndex[i] == cc)
					{
						this.parameterIndex[i] = 0;
						this.parameterIndex[i + 1]++;
					}
				}

				return true;
			}
			else
				return false;
		}

		/// <summary>Resets the enumerator to the initial state</summary>
		public void Reset()
		{
			this.terminated = false;
			this.countEnumerations = 0;

			for (int i = 0; i < this.parameterSet.Length; i++)
			{
				// Until the first Next, the indexer reports 0 here rather than minValue.
				this.parameterSet[i] = 0;
				this.parameterIndex[i] = 0;
			}
		}
	}
}
