/*
 * Adapts Molecule.Compare to a Comparer so molecules can be keys in sorted collections.
 */
using Base;
using System.Collections.Generic;

namespace Chemistry
{
	public class MoleculeComparer : Comparer<Molecule>
	{
		public MoleculeComparer(): base()
		{
		}

		public override int Compare(Molecule x, Molecule y)
		{
			return Molecule.Compare(x, y);
		}
	}
}
