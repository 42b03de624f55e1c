/*
 * Extends the three-atom angle with a bending force-field parameter. It treats AtomB as the vertex
 * and finds the two bonds that form the angle by looking them up from AtomB.
 */
using System;

namespace Chemistry
{
	public class BondAngle : AngleCoordinate
	{
		private AngleBendParam forceFieldParam = null;


		public BondAngle(Atom atomA, Atom atomB, Atom atomC)
		:
		base(atomA, atomB, atomC)
		{
		}


		#region Properties [public]

		public AngleBendParam ForceFieldParam
		{
			get { return forceFieldParam; }
			set { forceFieldParam = value; }
		}

		public Bond BondA
		{
			get { return AtomB.FindBondTo(AtomA); }
		}

		public Bond BondB
		{
			get { return AtomB.FindBondTo(AtomC); }
		}

		#endregion // Properties [public]


		#region Methods

		public bool IsCentralAtom(Atom atom)
		{
			return atom == AtomB;
		}

		/// <summary>
		/// True when both ends of the bond are among the three atoms, which also includes a bond
		/// joining AtomA and AtomC.
		/// </summary>
		public bool Contains(Bond bond)
		{
			if (bond == null)
				throw new ArgumentNullException("bond");

			return (base.Contains(bond.AtomA) && base.Contains(bond.AtomB));
		}

		public override string ToString()
		{
			return "BondAngle(" + AtomA.ToString() + "," + AtomB.ToString() + "," + AtomC.ToString() + ")";
		}

		#endregion // Methods
	}
}
