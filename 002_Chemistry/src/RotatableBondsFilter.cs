namespace Chemistry
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Setting the boundaries of the number of rotatable bonds. The boundaries to be passed must satisfy the condition:
	/// l ≤ w ≤ u.
	/// </summary>
	public class RotatableBondsFilter : ChemicalFilter
	{
		private int minCount = 0;

		/// <summary>
		/// Defaults give the range [0, 8] with terminal bonds ignored.
		/// </summary>
		private int maxCount = 8;

		private bool ignoreTerminalBonds = true;

		/// <summary>
		/// A standard constructor for a new object that specifies the rotatable bonds are filter.
		/// </summary>
		public RotatableBondsFilter() { }

		/// <summary>
		/// A standard constructor for a new object that specifies the rotatable bonds filter for a given information.
		/// </summary>
		/// <param name="minCount">A lower bound for the number of rotatable bonds.</param>
		/// <param name="maxCount">An upper bound for the number of rotatable bonds.</param>
		public RotatableBondsFilter(int minCount, int maxCount)
		{
			// Unlike the setters, this constructor does not reject negative bounds; equal bounds
			// are allowed, so one exact count can be selected.
			if (minCount > maxCount)
				throw new ArgumentException(
					"The boundaries for rotatable bonds must satisfy condition: minCount ≤ maxCount");

			this.minCount = minCount;
			this.maxCount = maxCount;
		}

		/// <summary>
		/// Indicates whether to ignore the terminal rotatable bonds for a molecular structure.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates whether to ignore terminal rotatable bonds.")]
		public bool IgnoreTerminalBonds
		{
			get { return ignoreTerminalBonds; }
			set { ignoreTerminalBonds = value; }
		}

		/// <summary>
		/// An upper bound for the number of rotatable bonds. The value must satisfy condition: maxCount ≥ minCount.
		/// </summary>
		[Category("Settings")]
		[Description("The upper boundary value for rotatable bonds.")]
		public int MaxCount
		{
			get { return maxCount; }
			set {
				// Setting both bounds in sequence can throw depending on order: raise MaxCount
				// before MinCount, lower MinCount before MaxCount.
				if (value < 0)
					throw new ArgumentOutOfRangeException("MaxCount",
						"The upper boundary for rotatable bonds must satisfy condition: maxCount ≥ 0");

				if (value < minCount)
					throw new ArgumentOutOfRangeException("MaxCount",
						"The upper boundary for rotatable bonds must satisfy condition: maxCount ≥ minCount");

				maxCount = value;
			}
		}

		/// <summary>
		/// A lower bound for the number of rotatable bonds. The value must satisfy condition: minCount ≤ maxCount.
		/// </summary>
		[Category("Settings")]
		[Description("The lower boundary value for rotatable bonds.")]
		public int MinCount
		{
			get { return minCount; }
			set {
				if (value < 0)
					throw new ArgumentOutOfRangeException("MinCount",
						"The lower boundary for rotatable bonds must satisfy condition: minCount ≥ 0");

				if (value > maxCount)
					throw new ArgumentOutOfRangeException("MinCount",
						"The lower boundary for rotatable bonds must satisfy condition: minCount ≤ maxCount");

				minCount = value;
			}
		}

		/// <summary>
		/// Determines if a given molecular structure passes the rotatable bonds filter, fulfilling the boundaries
		/// criteria.
		/// </summary>
		/// <param name="molecule">A molecular structure.</param>
		/// <returns>true if the molecule is in the filter boundaries, otherwise false.</returns>
		public override bool CanPass(Molecule molecule)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			// Internal coordinates are rebuilt before counting, so this changes the molecule's
			// state on each call.
			molecule.SetupInternalCoordinates();
			int countRotBonds = molecule.GetCountRotatableBondsExt(ignoreTerminalBonds);
			// Both ends inclusive: with bounds 0 and 8, a count of 8 passes.
			return (countRotBonds >= minCount && countRotBonds <= maxCount);
		}

	}

}
