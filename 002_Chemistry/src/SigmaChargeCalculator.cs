using System;
using System.Collections.Generic;
using System.ComponentModel;
using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Calculates sigma partial charges by partial equalization of orbital electronegativity
	/// [Gasteiger and Marsili (1980)]: charge flows along each bond from the less to the more
	/// electronegative atom, damped by one half in each of six cycles. Charge only moves between
	/// atoms, so the charges sum to the sum of the formal charges.
	/// </summary>
	public class SigmaChargeCalculator : MolecularCalculator<double>
	{
		#region Constants
		private const int Cycles = 6;
		/// <summary>
		/// The electronegativity of the hydrogen cation, used instead of a + b + c for hydrogen.
		/// </summary>
		private const double HydrogenCationElectronegativity = 20.02;
		#endregion

		#region Fields
		private bool applyToMolecularSystem = false;
		private double[] charges = new double[0];
		#endregion

		#region Constructors [public]
		public SigmaChargeCalculator()
		{ }
		#endregion

		#region Properties [public]
		[Category("General")] [Description("The name of the calculation.")]
		public override string Name
		{
			get { return "Sigma Charges (Gasteiger-Marsili)"; }
		}

		[Category("General")] [Description("Indicates whether the charges are assigned to the atoms.")]
		public bool ApplyToMolecularSystem
		{
			get { return applyToMolecularSystem; }
			set { applyToMolecularSystem = value; }
		}
		#endregion

		#region Properties [protected]
		protected override int VectorDimension
		{
			get { return charges.Length; }
		}
		#endregion

		#region Methods [public]
		public override IChemicalCalculator<double> CreateNew()
		{
			return new SigmaChargeCalculator();
		}

		public override ResultType[] GetResultTypes()
		{
			return new ResultType[] { ResultType.Vector };
		}

		public override void Calculate()
		{
			Atom[] atoms = MolecularSystem.GetAtoms();
			Dictionary<Atom, int> indexes = new Dictionary<Atom, int>(atoms.Length);
			double[] a = new double[atoms.Length];
			double[] b = new double[atoms.Length];
			double[] c = new double[atoms.Length];
			bool[] hasParams = new bool[atoms.Length];
			double[] q = new double[atoms.Length];

			for (int i = 0; i < atoms.Length; i++)
			{
				indexes.Add(atoms[i], i);
				hasParams[i] = GetParams(atoms[i], out a[i], out b[i], out c[i]);
				q[i] = atoms[i].FormalCharge;
			}

			double[] chi = new double[atoms.Length];
			double damping = 1.0;
			for (int cycle = 0; cycle < Cycles; cycle++)
			{
				damping *= 0.5;
				for (int i = 0; i < atoms.Length; i++)
					chi[i] = a[i] + (b[i] + c[i] * q[i]) * q[i];

				double[] dq = new double[atoms.Length];
				for (int i = 0; i < atoms.Length; i++)
				{
					for (int k = 0; k < atoms[i].CountBonds; k++)
					{
						int j;
						// Each bond is visited once, from the atom with the lower index; atoms outside
						// the system or without parameters take part in no transfer.
						if (!indexes.TryGetValue(atoms[i].GetBond(k).GetAtomConnectedTo(atoms[i]), out j) || j < i)
							continue;
						if (!hasParams[i] || !hasParams[j])
							continue;

						// The donor is the less electronegative atom; its cation electronegativity scales the flow.
						int donor = (chi[j] > chi[i]) ? i : j;
						double chiPlus = (atoms[donor].Element == PeriodicTable.Element.H) ?
							HydrogenCationElectronegativity : a[donor] + b[donor] + c[donor];
						double transfer = damping * Math.Abs(chi[j] - chi[i]) / chiPlus;
						dq[donor] += transfer;
						dq[donor == i ? j : i] -= transfer;
					}
				}

				for (int i = 0; i < atoms.Length; i++)
					q[i] += dq[i];
			}

			charges = q;

			if (applyToMolecularSystem)
			{
				for (int i = 0; i < atoms.Length; i++)
					atoms[i].Charge = q[i];
			}
		}

		public override void GetResult(Vector<double> x)
		{
			EnsureVectorDimension(x);
			for (int i = 0; i < charges.Length; i++)
				x[i] = charges[i];
		}
		#endregion

		#region Methods [protected]
		protected override void Initialize()
		{
			charges = new double[0];
		}
		#endregion

		#region Methods [private]
		/// <summary>
		/// The coefficients of the orbital electronegativity chi = a + b q + c q² by element and
		/// hybridization; false for atoms without published coefficients.
		/// </summary>
		private static bool GetParams(Atom atom, out double a, out double b, out double c)
		{
			Hybridization hybridization = atom.Hybridization;
			bool sp = hybridization == Hybridization.sp;
			bool sp2 = hybridization == Hybridization.sp2 || hybridization == Hybridization.sp25;

			a = b = c = 0.0;
			switch (atom.Element)
			{
				case PeriodicTable.Element.H:
					a = 7.17; b = 6.24; c = -0.56;
					break;
				case PeriodicTable.Element.C:
					if (sp) { a = 10.39; b = 9.45; c = 0.73; }
					else if (sp2) { a = 8.79; b = 9.32; c = 1.51; }
					else { a = 7.98; b = 9.18; c = 1.88; }
					break;
				case PeriodicTable.Element.N:
					if (sp) { a = 15.68; b = 11.70; c = -0.27; }
					else if (sp2) { a = 12.87; b = 11.15; c = 0.85; }
					else { a = 11.54; b = 10.82; c = 1.36; }
					break;
				case PeriodicTable.Element.O:
					if (sp2) { a = 17.07; b = 13.79; c = 0.47; }
					else { a = 14.18; b = 12.92; c = 1.39; }
					break;
				case PeriodicTable.Element.F:
					a = 14.66; b = 13.85; c = 2.31;
					break;
				case PeriodicTable.Element.Cl:
					a = 11.00; b = 9.69; c = 1.35;
					break;
				case PeriodicTable.Element.Br:
					a = 10.08; b = 8.47; c = 1.16;
					break;
				case PeriodicTable.Element.I:
					a = 9.90; b = 7.96; c = 0.96;
					break;
				case PeriodicTable.Element.S:
					if (sp2) { a = 10.88; b = 9.485; c = 1.325; }
					else { a = 10.14; b = 9.13; c = 1.38; }
					break;
				case PeriodicTable.Element.P:
					a = 8.90; b = 8.24; c = 0.96;
					break;
				default:
					return false;
			}

			return true;
		}
		#endregion
	}
}
