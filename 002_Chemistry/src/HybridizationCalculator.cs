using System;
using Base;

namespace Chemistry
{
	/// <summary>
	/// Calculates the hybridization state of a single atom.
	/// </summary>
	public class HybridizationCalculator : AtomicCalculator<Hybridization>
	{
		/// <summary>
		/// Instantiates a new instance of the <see cref="HybridizationCalculator"/> class.
		/// </summary>
		public HybridizationCalculator()
		{
		}

		/// <summary>
		/// Creates a new instance of this calculator.
		/// </summary>
		/// <returns>The new instance.</returns>
		public override IChemicalCalculator<Hybridization> CreateNew()
		{
			return new HybridizationCalculator();
		}


		/// <summary>
		/// The name of the calculation.
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("The name of the calculation.")]
		public override string Name
		{
			get { return "Hybridization calculation"; }
		}

		// Derived from ChemicalCalculatorBase

		/// <summary>
		/// Gets all different result types of the hybridization calculation.
		/// </summary>
		/// <returns>A list of result types.</returns>
		public override ResultType[] GetResultTypes()
		{
			// The array holds one null entry.
			return new ResultType[1];
		}

		/// <summary>
		/// Performs the initialization phase of the calculation.
		/// </summary>
		protected override void Initialize()
		{
		}

		/// <summary>
		/// Performs the actual hybridization calculation.
		/// </summary>
		public override void Calculate() {}

		// Derived from AtomicCalculator<Hybridization>
			
		/// <summary>
		/// Gets the hybridization state for the currently visited atom.
		/// </summary>
		/// <returns>The hybridization state of the currently visited atom.</returns>
		/// <exception cref="OperationFailedException">The hybridization state for the given
		/// atom could not be determined.</exception>
		public override Hybridization GetResult()
		{
			// With no atom being visited the result is none rather than an exception.
			return (this.Atom != null) ? CalcHybridization() : Hybridization.none;
		}

		/// <summary>
		/// Calculates the hybridization state of an atom.
		/// </summary>
		/// <returns>Thehybridization state.</returns>
		/// <exception cref="OperationFailedException">The hybridization state for the given
		/// atom could not be determined.</exception>
		private Hybridization CalcHybridization()
		{
			Hybridization hybridization = Hybridization.none;

			int countConnectedAtoms = Atom.CountBonds;

			// An atom without bonds is reported as none and never throws.
			if (countConnectedAtoms > 0)
			{
				int countSingleBonds = Atom.GetCountBonds(BondType.Single); //  single bonds
				int countDoubleBonds = Atom.GetCountBonds(BondType.Double); // double bonds
				int countTripleBonds = Atom.GetCountBonds(BondType.Triple); // triple bonds
				int countAromaticBonds = Atom.GetCountBonds(BondType.Aromatic); // aromatic bonds

				bool valid = true;

				// Unlike the HyperChem calculator, every bond combination not listed below is
				// rejected with an exception instead of falling back to a default.
				switch (Atom.CountShellElectrons)
				{
					// Only one single bond is accepted; any other bond type fails.
					case 1: // H (H+), Cl
						if (countSingleBonds == 1) hybridization = Hybridization.s;
						else valid = false;
						break;
					case 2: // Be, Mg (Mg+)
						switch (countConnectedAtoms)
						{
							case 1:
							// The state depends only on the number of bonded neighbours here, not
							// on the bond types.
							case 2:  hybridization = Hybridization.sp;  break;
							case 3:  hybridization = Hybridization.sp2; break;
							case 4:  hybridization = Hybridization.sp3; break;
							default: valid = false; break;
						}
						break;
					case 3: // B (B+), Al
						switch (countConnectedAtoms)
						{
							case 1:
							case 2:  hybridization = Hybridization.sp;  break;
							case 3:  hybridization = Hybridization.sp2; break;
							case 4:  hybridization = Hybridization.sp3; break;
							default: valid = false; break;
						}
						break;
					case 4: // C, Si
						switch (countConnectedAtoms)
						{
							case 1:
								if (countSingleBonds == 1) hybridization = Hybridization.sp3;
								else if (countDoubleBonds == 1) hybridization = Hybridization.sp2;
								else if (countTripleBonds == 1) hybridization = Hybridization.sp;
								else if (countAromaticBonds == 1) hybridization = Hybridization.sp25;
								else valid = false;
								break;
							case 2:
								if (countSingleBonds == 2) hybridization = Hybridization.sp3;
								else if (countSingleBonds == 1 && countDoubleBonds == 1) hybridization = Hybridization.sp2;
								else if (countSingleBonds == 1 && countTripleBonds == 1) hybridization = Hybridization.sp;
								else if (countDoubleBonds == 2) hybridization = Hybridization.sp;
								else if (countAromaticBonds == 2) hybridization = Hybridization.sp25;
								else valid = false;
								break;
							case 3:
								if (countSingleBonds == 3) hybridization = Hybridization.sp3;
								else if (countSingleBonds == 2 && countDoubleBonds == 1) hybridization = Hybridization.sp2;
								else if (countSingleBonds == 1 && countAromaticBonds == 2) hybridization = Hybridization.sp25;
								else if (countAromaticBonds == 3) hybridization = Hybridization.sp25;
								else valid = false;
								break;
							case 4:
								if (countSingleBonds == 4) hybridization = Hybridization.sp3;
								else valid = false;
								break;
							default: valid = false; break;
						}
						break;
					case 5: // N, P, As, Sb
						switch (countConnectedAtoms)
						{
							case 1:
								if (countSingleBonds == 1) hybridization = Hybridization.sp3;
								else if (countDoubleBonds == 1) hybridization = Hybridization.sp2;
								else if (countTripleBonds == 1) hybridization = Hybridization.sp;
								else if (countAromaticBonds == 1) hybridization = Hybridization.sp25;
								else valid = false;
								break;
							case 2:
								if (countSingleBonds == 2) hybridization = Hybridization.sp3;
								else if (countSingleBonds == 1 && countDoubleBonds == 1) hybridization = Hybridization.sp2;
								else if (countSingleBonds == 1 && countTripleBonds == 1) hybridization = Hybridization.sp;
								else if (countAromaticBonds == 2) hybridization = Hybridization.sp25;
								else valid = false;
								break;
							case 3:
								if (countSingleBonds == 3) hybridization = Hybridization.sp3;
								else if (countSingleBonds == 2 && countDoubleBonds == 1) hybridization = Hybridization.sp2;
								else if (countSingleBonds == 1 && countAromaticBonds == 2) hybridization = Hybridization.sp25;
								else if (countSingleBonds == 2 && countAromaticBonds == 1) hybridization = Hybridization.sp25;
								else valid = false;
								break;
							case 4:
								if (countSingleBonds == 4) hybridization = Hybridization.sp3;
								else valid = false;
								break;
							// Five neighbours are listed explicitly but rejected like the default.
							case 5:
								valid = false;
								break;
							default: valid = false; break;
						}
						break;
					case 6: // O, S
						switch (countConnectedAtoms)
						{
							case 1:
								if (countSingleBonds == 1) hybridization = Hybridization.sp3;
								else if (countDoubleBonds == 1) hybridization = Hybridization.sp2;
								else if (countAromaticBonds == 1) hybridization = Hybridization.sp25;
								else valid = false;
								break;
							case 2:
								if (countSingleBonds == 2) hybridization = Hybridization.sp3;
								else if (countSingleBonds == 1 && countDoubleBonds == 1) hybridization = Hybridization.sp2;
								else if (countAromaticBonds == 2) hybridization = Hybridization.sp25;
								else valid = false;
								break;
							case 3:
								if (countSingleBonds == 3) hybridization = Hybridization.sp3;
								else valid = false;
								break;
							default: valid = false; break;
						}
						break;
					case 7: // F, Br, I
						if (countSingleBonds == 1) hybridization = Hybridization.s;
						else valid = false;
						break;
					// Any bonded atom with a full shell fails.
					case 8: // noble gases
						valid = false;
						break;
					default:
						// More than 8 shell electrons throws even before the bond checks.
						throw new OperationFailedException("Cannot provide a hybridization state for the specfied number (e > 8) of shell electrons: " + Atom.ToString() , "HybridizationCalculator.CalcHybridization");
				}

				if (!valid) throw new OperationFailedException("Cannot provide a hybridization state for the specified atom: " + Atom.ToString() , "HybridizationCalculator.CalcHybridization");
			}

			return hybridization;
		}
	}
}
