using System;
using Base;

namespace Chemistry
{
	/// <summary>
	/// Calculates the hybridization state of a single atom (HyperChem compatibility).
	/// </summary>
	public class HyperChemHybridizationCalculator : AtomicCalculator<Hybridization>
	{
		/// <summary>
		/// Instantiates a new instance of the <see cref="HyperChemHybridizationCalculator"/> class.
		/// </summary>
		public HyperChemHybridizationCalculator()
		{			
		}

		/// <summary>
		/// Creates a new instance of this calculator.
		/// </summary>
		/// <returns>The new instance.</returns>
		public override IChemicalCalculator<Hybridization> CreateNew()
		{
			return new HyperChemHybridizationCalculator();
		}

		/// <summary>
		/// The name of the calculation.
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("The name of the calculation.")]
		public override string Name
		{
			get { return "Hybridization calculation (HyperChem)"; }
		}

		// Derived from ChemicalCalculatorBase
		
		/// <summary>
		/// Gets all different result types of the hybridization calculation.
		/// </summary>
		/// <returns>A list of result types.</returns>
		public override ResultType[] GetResultTypes()
		{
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

			if (countConnectedAtoms > 0)
			{
				int countSingleBonds = Atom.GetCountBonds(BondType.Single); // single bonds
				int countDoubleBonds = Atom.GetCountBonds(BondType.Double); // double bonds
				int countTripleBonds = Atom.GetCountBonds(BondType.Triple); // triple bonds
				int countAromaticBonds = Atom.GetCountBonds(BondType.Aromatic); // aromatic bonds

				// Combinations not covered below leave the state at none instead of throwing; only
				// a shell count above 8 throws.
				switch (Atom.CountShellElectrons)
				{
					case 1:
						// H (H+), Cl
						hybridization = Hybridization.s;
						break;
					case 2:
						// Be, Mg (Mg+)
						if (countConnectedAtoms == 4) hybridization = Hybridization.sp3;
						if (countConnectedAtoms == 3) hybridization = Hybridization.sp2;
						if (countConnectedAtoms == 2 || countConnectedAtoms == 1) hybridization = Hybridization.sp;
						break;
					case 3:
						// B (B+), Al
						if (countConnectedAtoms == 4) hybridization = Hybridization.sp3;
						if (countConnectedAtoms == 3) hybridization = Hybridization.sp2;
						if (countConnectedAtoms == 2 || countConnectedAtoms == 1) hybridization = Hybridization.sp;
						break;
					case 4:
						// C, Si
						if (countConnectedAtoms == 4) hybridization = Hybridization.sp3;
						if (countConnectedAtoms == 3)
						{
							if (countAromaticBonds >= 1) // aromatic atoms
								hybridization = Hybridization.sp25;
							else
								hybridization = Hybridization.sp2;
						}
						if (countConnectedAtoms == 2)
						{
							// Carbonmonoxid etc..
							if (countTripleBonds == 1)
								hybridization = Hybridization.sp;
							else
							{
								if (countSingleBonds == 2) hybridization = Hybridization.sp3;
								if (countSingleBonds == 1) hybridization = Hybridization.sp2;
								if (countSingleBonds == 0) hybridization = Hybridization.sp;
							}
						}
						if (countConnectedAtoms == 1)
						{
							if (countTripleBonds == 1) hybridization = Hybridization.sp;
							if (countDoubleBonds == 1) hybridization = Hybridization.sp2;
							if (countAromaticBonds == 1) hybridization = Hybridization.sp25; // aromatic atoms
							// The later checks win: with one neighbour, a single bond overrides
							// every earlier assignment.
							if (countSingleBonds == 1) hybridization = Hybridization.sp3;
						}
						break;
					case 5:
						// N, P, As, Sb
						if (countConnectedAtoms == 4 || countConnectedAtoms == 3)
						{
							hybridization = Hybridization.sp3;
							// Any multiple or aromatic bond on three or four neighbours gives sp2,
							// including aromatic atoms.
							if (countTripleBonds > 0 || countDoubleBonds > 0 || countAromaticBonds > 0) 
								hybridization = Hybridization.sp2; // aromatic atoms
						}
						if (countConnectedAtoms == 2)
						{
							if (countAromaticBonds >= 1) // aromatic atoms
                                hybridization = Hybridization.sp25;
							else
								hybridization = Hybridization.sp2;
						}
						if (countConnectedAtoms == 1)
						{
							if (countTripleBonds == 1) hybridization = Hybridization.sp;
							if (countDoubleBonds == 1) hybridization = Hybridization.sp2;
							if (countAromaticBonds == 1) hybridization = Hybridization.sp25; // aromatic atoms
							if (countSingleBonds == 1) hybridization = Hybridization.sp3;
						}
						break;
					case 6: // O, S
						if ((countConnectedAtoms == 4 || countConnectedAtoms == 3 || countConnectedAtoms == 2))
						{
							hybridization = Hybridization.sp3;
							if (countTripleBonds > 0 || countDoubleBonds > 0 || countAromaticBonds > 0) 
								hybridization = Hybridization.sp2; // aromatic atoms

							// Sulfur with two double and two single bonds is put back to sp3 after
							// the multiple-bond rule above made it sp2.
							if (Atom.Element == PeriodicTable.Element.S && countConnectedAtoms == 4)
							{
								if (countDoubleBonds == 2 && countSingleBonds == 2)
									hybridization = Hybridization.sp3;
							}
						}
						if (countConnectedAtoms == 1)
						{
							if (countTripleBonds == 1) hybridization = Hybridization.sp;
							if (countDoubleBonds == 1) hybridization = Hybridization.sp2;
							if (countAromaticBonds == 1) hybridization = Hybridization.sp25; // aromatic atoms
							if (countSingleBonds == 1) hybridization = Hybridization.sp3;
						}
						break;
					case 7:
						// F, Br, I
						hybridization = Hybridization.s;
						break;
					case 8:
						// noble gases
						hybridization = Hybridization.none;
						break;
					default:
						throw new OperationFailedException("Cannot provide a hybridization state for the specfied number (e > 8) of shell electrons: " + Atom.ToString() , "HyperChemHybridizationCalculator.CalcHybridization");
				}
			}
			return hybridization;
		}
	}
}
