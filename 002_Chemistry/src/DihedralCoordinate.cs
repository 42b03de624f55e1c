/*
 * Holds four atoms in the fixed order A, B, C, D and computes their dihedral angle with
 * Vector3D.CalcDihedralAngle. Contains tests membership with == only, so atom order does not
 * affect it.
 */
using Space3D;
using System;

namespace Chemistry
{
	public class DihedralCoordinate : InternalCoordinate
	{
		private Atom[] atoms = new Atom[4];


		/// <summary>
		/// Every argument is checked for null before any is stored, so all four slots are always
		/// filled.
		/// </summary>
		public DihedralCoordinate(Atom atomA, Atom atomB, Atom atomC, Atom atomD)
		{
			if (atomA == null)
				throw new ArgumentNullException("atomA");
			if (atomB == null)
				throw new ArgumentNullException("atomB");
			if (atomC == null)
				throw new ArgumentNullException("atomC");
			if (atomD == null)
				throw new ArgumentNullException("atomD");

			atoms[0] = atomA;
			atoms[1] = atomB;
			atoms[2] = atomC;
			atoms[3] = atomD;
		}


		#region Properties

		public Atom AtomA
		{
			get { return atoms[0]; }
		}

		public Atom AtomB
		{
			get { return atoms[1]; }
		}

		public Atom AtomC
		{
			get { return atoms[2]; }
		}

		public Atom AtomD
		{
			get { return atoms[3]; }
		}

		#endregion // Properties


		#region Methods

		protected override double Calculate()
		{
			return Vector3D.CalcDihedralAngle(atoms[0], atoms[1], atoms[2], atoms[3]);
		}

		public bool Contains(Atom atom)
		{
			if (atom == atoms[0] || atom == atoms[1] || atom == atoms[2])
				return true;

			return (atom == atoms[3]);
		}

		#endregion // Methods
	}
}
