using System;
using System.Collections.Generic;

namespace Chemistry
{
	/// <summary>
	/// This class implements a Comparer for BondEntries which is needed to sort a list of bonds by 
	/// atom ID. It implements a sorting function based on the atom ID numbers of the atoms connecting the bond.
	/// Since atoms can be connected only once we do not need to consider the bond type here.
	/// </summary>
	public class BondEntryComparer: Comparer<BondEntry>
	{
		/// <summary>
		/// Compares two bond entries by atom ID. Therefore, we first compare BondEntry.AtomA atom IDs then
		/// BondEntry.AtomB atom IDs.
		/// </summary>
		/// <param name="x">Bond entry to be tested.</param>
		/// <param name="y">Bond entry to be tested.</param>
		/// <returns>-1 if x &lt; y. 0 if x = y else 1.</returns>
		public override int Compare(BondEntry x, BondEntry y)
		{
			// Null entries throw instead of being sorted first, unlike the default Comparer
			// behaviour.
			if (x == null) 
				throw new ArgumentNullException("x");
			if (y == null)
				throw new ArgumentNullException("y");

			if (x.IdAtomA < y.IdAtomA)
				return -1;
			else if (x.IdAtomA > y.IdAtomA)
				return 1;
			else
			{
				if (x.IdAtomB < y.IdAtomB)
					return -1;
				else if (x.IdAtomB > y.IdAtomB)
					return 1;
				else
					return 0;
			}
		}
	}
}
