/*
 * Extends the four-atom dihedral with a list of torsional force-field parameters. It finds its
 * three consecutive bonds A–B, B–C and C–D through FindBondTo. It also converts between a torsion
 * in radians and a conformational parameter in [0, 1].
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Chemistry
{
    public class BondTorsion : DihedralCoordinate
	{
		private IList<TorsionalParam> forceFieldParams = null;


		public BondTorsion(Atom atomA, Atom atomB, Atom atomC, Atom atomD)
		:
		base(atomA, atomB, atomC, atomD)
		{}


		#region Properties [public] 

		public IList<TorsionalParam> ForceFieldParams
		{
			get	{ return forceFieldParams; }
			set	{ forceFieldParams = value; }
		}

		public Bond BondA
		{
			get	{ return AtomA.FindBondTo(AtomB); }
		}

		public Bond BondB
		{
			get	{ return AtomB.FindBondTo(AtomC); }
		}

		public Bond BondC
		{
			get	{ return AtomC.FindBondTo(AtomD); }
		}
		#endregion // Properties [public]


        #region Methods

        private bool IsCentralAtom(Atom atom)
        {
            return (atom == AtomB || atom == AtomC);
        }

        /// <summary>
        /// A bond is central when both of its atoms are AtomB or AtomC.
        /// </summary>
        public bool IsCentralBond(Bond bond)
        {
            if (bond == null)
                throw new ArgumentNullException("bond");

            return IsCentralAtom(bond.AtomA) && IsCentralAtom(bond.AtomB);
        }

        public override string ToString()
        {
            return "BondTorsion(" + AtomA.ToString() + "," + AtomB.ToString() + "," + AtomC.ToString() + "," + AtomD.ToString() + ")";
        }

        public static double ConfParamToTorsion(double confParam)
        {
            Debug.Assert((0 <= confParam && confParam <= 1), "Invalid conformational parameter");

            // Maps [0, 1] linearly onto [−π, π]: 0 gives −π, 0.5 gives 0 and 1 gives π. The assert
            // is checked only in debug builds.
            return -Math.PI + 2 * Math.PI * confParam;
        }

        public static double TorsionToConfParam(double torsion)
        {
            // Inverse of ConfParamToTorsion, with no range check, so a torsion of 2π maps to 1.5.
            return (torsion + Math.PI) / (2 * Math.PI);
        }

        #endregion // Methods
	}
}
