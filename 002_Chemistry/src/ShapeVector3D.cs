/*
 * Holds a group of atoms, together with the base vector from the molecule center that defines the
 * group and four non-negative values that callers set. The Calc methods add up per-atom properties
 * over the member atoms, optionally divided by the atom count; integer versions truncate when
 * averaging. The bond counts include only bonds whose two atoms both belong to the group. The
 * first atom added serves as BaseAtom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Space3D;

namespace Chemistry
{
	public class ShapeVector3D : IAtomicEnsemble
	{
		private List<Atom> atoms = new List<Atom>(25);
		private Vector3D baseVector = new Vector3D();

		private double priority = 0.0;
		private double length = 0.0;
		private double radius = 0.0;
		private double volume = 0.0;

		#region Constructors and destructor

		public ShapeVector3D()
		{
		}

		#endregion

		#region Public methods

		#region Properties

		/// <summary>
		/// Returns the first atom added, or null while the group is empty.
		/// </summary>
		public Atom BaseAtom
		{
			get
			{
				return (this.atoms.Count > 0) ? this.atoms[0] : null;
			}
		}

		public Vector3D BaseVector
		{
			get
			{
				return this.baseVector;
			}
		}

		public double Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		public double Length
		{
			get
			{
				return this.length;
			}
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("Length", "A length must satisfy condition: l ≥ 0");

				this.length = value;
			}
		}

		public double Radius
		{
			get
			{
				return this.radius;
			}
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("Radius", "A radius must satisfy condition: r ≥ 0");

				this.radius = value;
			}
		}

		public double Volume
		{
			get
			{
				return this.volume;
			}
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("Volume", "A volume must satisfy condition: v ≥ 0");

				this.volume = value;
			}
		}

		#endregion

		#region General Calculations

		/// <param name="mean">If TRUE, the sum will be divided by the count of
		/// contributions.</param>
		public int CalcSumBranches(bool mean)
		{
			int sum = 0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					// We don't consider connections to hydrogen atoms as branching.
					//
					sum += this.atoms[i].CountConnectedNonHydrogens;
				}

				if (mean)
					sum /= count;
			}

			return sum;
		}

		public double CalcSumElectroNegativities(bool mean)
		{
			double sum = 0.0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					sum += ChemicalData.GetElectroNegativity(this.atoms[i].Element);
				}

				if (mean)
					sum /= count;
			}

			return sum;
		}

		public int CalcSumAtomsInGroup(PeriodicTable.Group group)
		{
			int sum = 0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
					if (PeriodicTable.GetGroup(this.atoms[i].Element) == group)
						++sum;
			}

			return sum;
		}

		public int CalcSumHeteroAtoms(bool mean)
		{
			int sum = 0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
					if (this.atoms[i].Element != PeriodicTable.Element.C &&
						this.atoms[i].Element != PeriodicTable.Element.H)
						++sum;

				if (mean)
					sum /= count;
			}

			return sum;
		}

		/// <summary>
		/// Calculate the sum of the masses of those atoms within a specified group.
		/// </summary>
		/// <param name="mean">If TRUE, the sum will be divided by the count of
		/// contributions.</param>
		public double CalcSumMasses(PeriodicTable.Group group, bool mean)
		{
			double sum = 0.0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
					if (PeriodicTable.GetGroup(this.atoms[i].Element) == group)
						sum += this.atoms[i].Mass;

				if (mean)
					sum /= count;
			}

			return sum;
		}

		public double CalcSumMasses(bool mean)
		{
			double sum = 0.0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
					sum += this.atoms[i].Mass;

				if (mean)
					sum /= count;
			}

			return sum;
		}

		public int CalcSumPiElectrons(bool mean)
		{
			int sum = 0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					sum += this.atoms[i].CountPiElectrons;
				}

				if (mean)
					sum /= count;
			}

			return sum;
		}

		/// <summary>
		/// Each qualifying bond is found from both of its atoms, hence the halving: a C=C bond
		/// inside the group counts 2, then 1. Bonds to atoms outside the group are never counted.
		/// </summary>
		public int CalcSumMultipleBonds()
		{
			int sum = 0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					// Iterate over all atoms
					//
					Atom currentAtom = this.atoms[i];

					for (int j = 0; j < currentAtom.CountBonds; ++j)
					{
						Bond currentBond = currentAtom.GetBond(j);

						if (currentBond.BondType == BondType.Double ||
							currentBond.BondType == BondType.Triple ||
							currentBond.BondType == BondType.Aromatic)
						{
							// Does this shape vector contain the connected atom of currentBond?
							//
							if (this.atoms.Contains(currentBond.GetAtomConnectedTo(currentAtom)))
								++sum;
						}
					}
				}

				// Each multiple bond was counted twice sum
				//
				sum /= 2;
			}

			return sum;
		}

		/// <summary>
		/// Counts every single bond with both atoms in the group, halved for the same two-sided
		/// reason as CalcSumMultipleBonds.
		/// </summary>
		public int CalcSumRotatableBonds()
		{
			int sum = 0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					// Iterate over all atoms
					//
					Atom currentAtom = this.atoms[i];

					for (int j = 0; j < currentAtom.CountBonds; ++j)
					{
						Bond currentBond = currentAtom.GetBond(j);

						if (currentBond.BondType == BondType.Single)
						{
							// Does this shape vector contain the connected atom of currentBond?
							//
							if (this.atoms.Contains(currentBond.GetAtomConnectedTo(currentAtom)))
								++sum;
						}
					}
				}

				// Each rotatable bond was counted twice sum
				//
				sum /= 2;
			}

			return sum;
		}

		public double CalcSumVdwRadii(bool mean)
		{
			double sum = 0.0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					sum += this.atoms[i].VanDerWaalsRadius;
				}

				if (mean)
					sum /= count;
			}

			return sum;
		}

		/// <summary>
		/// Adds one independent sphere volume per atom, so regions where atoms overlap are counted
		/// more than once, unlike CalcVdwVolume.
		/// </summary>
		public double CalcSumAtomicVolumes(bool mean)
		{
			double sum = 0.0;
			int count = this.atoms.Count;

			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					sum += Mathematics.MathExt.CalcSphericalVolume(this.atoms[i].VanDerWaalsRadius);
				}

				if (mean)
					sum /= count;
			}

			return sum;
		}

		/// <summary>
		/// Builds a Molecule from the member atoms and runs the van der Waals volume calculator on
		/// it.
		/// </summary>
		public double CalcVdwVolume()
		{
			Molecule molecule = Molecule.FromAtomicEnsemble(this);

			VanDerWaalsVolumeCalculatorSAC calc = new VanDerWaalsVolumeCalculatorSAC();
			calc.MolecularSystem = molecule;
			calc.Calculate();

			return calc.GetResult();
		}

		#endregion

		#endregion

		#region IAtomicEnsemble Members

		public int CountAtoms
		{
			get
			{
				return this.atoms.Count;
			}
		}

		/// <summary>
		/// The duplicate check is a Debug.Assert, so it is active only in debug builds; the list
		/// overload does no check at all.
		/// </summary>
		public void Add(Atom atom)
		{
			System.Diagnostics.Debug.Assert(!this.atoms.Contains(atom), "ShapeVector3D.Add.atom: Atom is already part of this ShapeVector3D object.");
		
			this.atoms.Add(atom);
		}

		public void Add(IList<Atom> atomSet)
		{
			this.atoms.AddRange(atomSet);
		}

		public Atom GetAtom(int index)
		{
			return this.atoms[index];
		}

		#endregion
	}
}
