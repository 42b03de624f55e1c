using System;
using System.Collections.Generic;

namespace Mathematics
{
	/// <summary>
	/// One half-open interval [Lower, Upper) of a histogram with its own count.
	/// </summary>
	public class Bin
	{
		/// <summary>Data members element for start of a histogram</summary>
		private double start = 0.0;
		/// <summary>Data members element for width of a histogram</summary>
		private double width = 0.0;
		/// <summary>Columns-dependent histogram frequency</summary>
		private int frequency = 0;
		/// <summary>Data members element for percentage of a histogram</summary>
		private double percentage = 0.0;

		/// <summary>Constructs a bin</summary>
		public Bin(double start, double width)
		{
			if (!(width > 0.0))
				throw new ArgumentOutOfRangeException("width", "The width of a bin must satisfy condition: w > 0");

			this.start = start;
			this.width = width;
		}

		#region Properties

		public int Frequency
		{
			get { return frequency; }
		}

		public double Percentage
		{
			get { return percentage; }
			set
			{
				// The check reads the stored percentage, not the incoming value.
				if ((percentage < 0.0) || (percentage > 100.0))
					throw new ArgumentOutOfRangeException("Percentage", "The percentage must satisfy condition: p e [0, 100]");

				percentage = value;
			}
		}

		public double Lower
		{
			get { return start; }
		}

		public double Upper
		{
			get { return start + width; }
		}

		#endregion

		#region Methods

		public void IncFrequency()
		{
			frequency++;
		}

		#endregion
	}

	/// <summary>
	/// A histogram of equal-width bins over [minValue, maxValue).
	/// </summary>
	public class Histogram
	{
		#region Members

		/// <summary>Columns-dependent histogram list</summary>
		private List<Bin> bins = null;

		#endregion

		#region Construction

		/// <summary>Constructs a histogram</summary>
		/// <param name="minValue">Specifies the minimum value of a histogram</param>
		/// <param name="maxValue">Specifies the maximum value of a histogram</param>
		/// <param name="countBins">Specifies the number of bins for a histogram</param>
		public Histogram(double minValue, double maxValue, int countBins)
		{
			if (!(minValue < maxValue))
				throw new ArgumentException("The boundaries of a histogram must satisfy condition: minValue < maxValue");

			if (countBins <= 0)
				throw new ArgumentOutOfRangeException("countBins", "The number of bins of a histogram must satisfy condition: n > 0");

			bins = new List<Bin>(countBins);
			double increment = (maxValue - minValue) / countBins;
			double start = minValue;

			for (int i = 0; i < countBins; i++)
			{
				Bin bin = new Bin(start, increment);
				bins.Add(bin);

				// The starts are built by repeated addition, so rounding can leave tiny gaps or
				// overlaps between neighbouring bins.
				start += increment;
			}
		}

		#endregion

		#region Properties

		public int CountBins
		{
			get { return bins.Count; }
		}

		public Bin this[int index]
		{
			get { return bins[index]; }
		}

		#endregion

		#region Methods

		public void Process(double value)
		{
			for (int i = 0; i < bins.Count; i++)
			{
				Bin bin = bins[i];
				// Half-open test: maxValue and values outside the range are not counted.
				if (value >= bin.Lower && value < bin.Upper)
				{
					bin.IncFrequency();
					break;
				}
			}
		}

		public void Normalize()
		{
			int totalFreq = 0;
			for (int i = 0; i < bins.Count; i++)
			{
				Bin bin = bins[i];
				totalFreq += bin.Frequency;
			}

			for (int i = 0; i < bins.Count; i++)
			{
				Bin bin = bins[i];
				// With no counted values totalFreq is 0, and 0/0 gives NaN percentages.
				bin.Percentage = ((double)bin.Frequency / (double)totalFreq) * 100.0;
			}
		}

		#endregion
	}
}
