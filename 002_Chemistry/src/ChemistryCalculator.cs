namespace Chemistry
{
	using System;

	/// <summary>
	/// Provides basic computational support for mainly structural and electrostatic calculations.
	/// </summary>
	public static class ChemistryCalculator
	{
		/// <summary>
		/// Shared by every caller of CalcHybridization, and its Atom is overwritten on each call,
		/// so concurrent use from several threads can mix results.
		/// </summary>
		private static AtomicCalculator<Hybridization> hybridizationCalculator = new HyperChemHybridizationCalculator();

		/// <summary>
		/// A reference to hybridization calculator used to perform calculations.
		/// </summary>
		public static AtomicCalculator<Hybridization> HybridizationCalculator
		{
			get { return hybridizationCalculator; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("HybridizationCalculator");

				hybridizationCalculator = value;
			}
		}

		/// <summary>
		/// Obtains hybridization of a given atom.
		/// </summary>
		/// <param name="atom">An atom in a molecular structure.</param>
		/// <returns>A hybridization of an atom.</returns>
		public static Hybridization CalcHybridization(Atom atom)
		{
			if (atom == null)
				throw new ArgumentNullException("atom");

			// The three steps must run in this order: assign the atom, calculate, then read the
			// result.
			hybridizationCalculator.Atom = atom;
			hybridizationCalculator.Calculate();

			return hybridizationCalculator.GetResult();
		}

		/// <summary>
		/// Calculates partial charges of a given molecular structure according to an argument.
		/// </summary>
		/// <param name="molecule">A molecular structure.</param>
		/// <param name="partialChargeType">A partial charge type.</param>
		public static void CalcPartialCharges(Molecule molecule, PartialChargeType partialChargeType)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			// Only the Sigma type is handled; any other value returns without changing the
			// molecule.
			if (partialChargeType == PartialChargeType.Sigma)
			{
				// A new calculator is created on each call instead of reusing a shared one.
				SigmaChargeCalculator calc = new SigmaChargeCalculator();
				calc.ApplyToMolecularSystem = true;
				calc.MolecularSystem = molecule;
				calc.Calculate();
			}
		}

	}

}
