/*
 * Represents an internal coordinate fixed by three atoms. Calculate gets its value from
 * Vector3D.CalcAngle, passing the atoms in stored order A, B, C. The atoms are set once in the
 * constructor and are only read afterwards, and Contains and IsDefinedBy compare atoms with ==.
 */
using Space3D;
using System;

namespace Chemistry
{
	public class AngleCoordinate : InternalCoordinate
	{
		private Atom[] atoms = new Atom[3];


		/// <summary>
		/// Each argument is checked for null before any is stored, so a constructed instance always
		/// holds three non-null atoms.
		/// </summary>
		public AngleCoordinate(Atom atomA, Atom atomB, Atom atomC)
		{
			if (atomA == null)
				throw new ArgumentNullException("atomA");
			if (atomB == null)
				throw new ArgumentNullException("atomB");
			if (atomC == null)
				throw new ArgumentNullException("atomC");

			atoms[0] = atomA;
			atoms[1] = atomB;
			atoms[2] = atomC;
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

		#endregion // Properties


		#region Methods

		protected override double Calculate()
		{
			return Vector3D.CalcAngle(atoms[0], atoms[1], atoms[2]);
		}

		public bool Contains(Atom atom)
		{
			if (atom == atoms[0] || atom == atoms[1])
				return true;
			
			return (atom == atoms[2]);
		}

		/// <summary>
		/// Tests all six orderings of the arguments. So (A, B, C) and (C, B, A) match, and so does
		/// (B, A, C): the middle argument need not be the stored AtomB.
		/// </summary>
		public bool IsDefinedBy(Atom atomA, Atom atomB, Atom atomC)
		{
			if ((atomA == atoms[0] && atomB == atoms[1]) && atomC == atoms[2])
				return true;
			else if ((atomA == atoms[2] && atomB == atoms[1]) && atomC == atoms[0])
				return true;
			else if ((atomA == atoms[1] && atomB == atoms[0]) && atomC == atoms[2])
				return true;
			else if ((atomA == atoms[1] && atomB == atoms[2]) && atomC == atoms[0])
				return true;
			else if ((atomA == atoms[0] && atomB == atoms[2]) && atomC == atoms[1])
				return true;
			else if ((atomA == atoms[2] && atomB == atoms[0]) && atomC == atoms[1])
				return true;
			else
				return false;		
		}

		#endregion // Methods
	}
}
