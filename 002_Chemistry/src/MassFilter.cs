namespace Chemistry
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Setting the boundaries of molecular weight. The boundaries to be passed must satisfy condition: l ≤ w ≤ u.
	/// </summary>
	public class MassFilter : ChemicalFilter
	{
		/// <summary>
		/// Defaults give the range [0, 500]; a filter built with the parameterless constructor
		/// passes every molecule whose mass falls in it.
		/// </summary>
		private double minMass = 0.0;

		private double maxMass = 500.0;

		/// <summary>
		/// A standard constructor for a new object that specifies the mass filter.
		/// </summary>
		public MassFilter() { }

		/// <summary>
		/// A standard constructor for a new object that specifies the mass filter for a given information.
		/// </summary>
		/// <param name="minMass">A lower mass. The value must satisfy condition: minMass ≥ 0.</param>
		/// <param name="maxMass">An upper mass. The value must satisfy condition: maxMass ≥ 0.</param>
		public MassFilter(double minMass, double maxMass)
		{
			if (minMass < 0.0)
				throw new ArgumentOutOfRangeException("minMass",
					"A physical mass must satisfy condition: m ≥ 0");

			if (maxMass < 0.0)
				throw new ArgumentOutOfRangeException("maxMass",
					"A physical mass must satisfy condition: m ≥ 0");

			// Equal bounds are rejected here, so a filter for one exact mass cannot be built; the
			// setters keep the same strict order.
			if (!(minMass < maxMass))
				throw new ArgumentException(
					"The boundaries of the mass filter must satisfy condition: minMass < maxMass");

			this.minMass = minMass;
			this.maxMass = maxMass;
		}

		/// <summary>
		/// An upper mass. The value must satisfy condition: maxMass ≥ 0.
		/// </summary>
		[Category("Settings")]
		[Description("The upper boundary value of the mass filter.")]
		public double MaxMass
		{
			get { return maxMass; }
			set {
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("MaxMass",
						"A physical mass must satisfy condition: m ≥ 0");

				// Compared against the current lower bound, so when both bounds move up, MaxMass
				// must be set before MinMass or this throws.
				if (value <= minMass)
					throw new ArgumentOutOfRangeException("MaxMass",
						"The upper boundary of the mass filter must satisfy condition: maxMass > minMass");
	
				maxMass = value;
			}
		}

		/// <summary>
		/// A lower mass. The value must satisfy condition: minMass ≥ 0.
		/// </summary>
		[Category("Settings")]
		[Description("The lower boundary value of the mass filter.")]
		public double MinMass
		{
			get { return minMass; }
			set {
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("MinMass",
						"A physical mass must satisfy condition: m ≥ 0");

				// Compared against the current upper bound, so when both bounds move down, MinMass
				// must be set before MaxMass.
				if (value >= maxMass)
					throw new ArgumentOutOfRangeException("MinMass",
						"The lower boundary of the mass filter must satisfy condition: minMass < maxMass");

				minMass = value;
			}
		}

		/// <summary>
		/// Determines if a given molecular structure passes the mass filter, fulfilling the boundaries criteria.
		/// </summary>
		/// <param name="molecule">A molecular structure.</param>
		/// <returns>true if the molecule is in the filter boundaries, otherwise false.</returns>
		public override bool CanPass(Molecule molecule)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			double mass = molecule.Mass;
			// Both ends are inclusive: with bounds 0 and 500 a mass of exactly 500.0 passes.
			return (mass >= minMass && mass <= maxMass);
		}

	}

}
