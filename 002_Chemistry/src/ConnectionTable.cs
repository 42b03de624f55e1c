using System;
using System.IO;

using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Represents a reduced connectivity matrix. Each position of an element in the connectivity matrix indexes an ordered
	/// pair of vertices of the molecular graph. In our interpretation an entry in the connectivity matrix tells us
	/// that the atoms corresponding to the first and second vertex, respectively form a connecting bond of a particular
	/// bond type. A ConnectionTable is often used in combination with a SmilesReader in order to decode a Smiles string.
	/// </summary>
	public class ConnectionTable: IConnectivityMatrix
	{
		// The connection table is represented by a list of BondEntry objects.
		private System.Collections.Generic.List<BondEntry> bondList = new System.Collections.Generic.List<BondEntry>();

		/// <summary>
		/// Instanciates a ConnectionTable object.
		/// </summary>
		public ConnectionTable()
		{
		}

		// IConnectvityMatrix methods
		#region IConnectivityMatrix interface methods

		/// <summary>
		/// The total number of bond entries in the connection table.
		/// </summary>
		public int CountBondEntries
		{
			get{return bondList.Count;}
		}

		/// <summary>
		/// Gets the bond entry at a particular offset in the connection table.
		/// </summary>
		/// <param name="index">The index of the element in the connection table.</param>
		/// <returns>The bond entry at a particular offset in the connection table.</returns>
		public BondEntry this[int index]
		{
			get{return bondList[index];}
		}

		/// <summary>
		/// The total number of bond entries of the connection table which is equal to the number of columns of the 
		/// reduced connectivity matrix it represents.
		/// </summary>
		public int CountColumns
		{
			get{return CountBondEntries;}
		}

		/// <summary>
		/// The total number of rows of the reduced connectivity matrix the connection table represents.
        /// NOTE: Each row in the reduced connectivity matrix represents a statement concerning two atoms:
		///   Row 0: Identification number of first atom.
		///   Row 1: Identification number of second atom.
		///   Row 2: Bond type of connecting bond (for example single, double, triple)
		/// </summary>
		public int CountRows
		{
			get{return 3;}
		}

		/// <summary>
		/// A reduced connectivity matrix has the following properties:
		/// (1) there are no rows identically 0.
		/// (2) there are no two identical columns.
		/// (3) rows consist of an ordered pair of integers found in columns.
		/// </summary>
		public bool  IsReduced
		{
			// NOTE: Property (3) is automatically fullfilled since each AddBondEntry(...) call requires
			// an ordered pair of atom ID values and a BondType.
			// NOTE: Property (2) should be checked. Two bond entries with the same bond type and atom IDs
			// cannot exist in the connection table. The connecting bond would be redundant. However, the same pair
			// of atoms can exist between the two entries with different bond types. Then, bonds
			// would occur twice in a molecule.
			get{return true;}
		}

		#endregion

		/// <summary>
		/// Appends a BondEntry object to the connection table. Before a bond entry object is added all
		/// arguments are checked for validity. If the BondEntry object is appended the total number of
		/// bond entries stored is increased.
		/// </summary>
		/// <param name="idAtomA">Identification number of an atom.</param>
		/// <param name="idAtomB">Identification number of an atom.</param>
		/// <param name="bondType">Bond type of the connecting bond.</param>
		public void AddBondEntry(int idAtomA, int idAtomB, BondType bondType)
		{
			if (idAtomA < 1)
				throw new System.ArgumentOutOfRangeException("idAtomA", "An identification number of an atom must satisfy condition: id > 0");
			if (idAtomB < 1)
				throw new System.ArgumentOutOfRangeException("idAtomB", "An identification number of an atom must satisfy condition: id > 0");

			// The duplicate check ignores atom order and bond type, so (2,1) is rejected when
			// (1,2) exists. Each call scans the whole list.
			if (ContainsBondEntry(idAtomA, idAtomB))
				throw new System.ArgumentException("This connection table already contains an entry for chemical bond: "+
					idAtomA.ToString()+"-"+idAtomB.ToString());

			bondList.Add(new BondEntry(idAtomA, idAtomB, bondType));
		}

		/// <summary>
		/// Skips the id check and the duplicate check (ids are still checked by the BondEntry
		/// constructor). SmilesReader relies on this, so a repeated bond in the input creates a
		/// second entry.
		/// </summary>
		internal void AddBondEntryFast(int idAtomA, int idAtomB, BondType bondType)
		{
			bondList.Add(new BondEntry(idAtomA, idAtomB, bondType));
		}

		/// <summary>
		/// Clears the connection table.
		/// </summary>
		public void Clear()
		{
			bondList.Clear();
		}

		/// <summary>
		/// Searches for the appearance of a bond between two atoms in the connection table.
		/// </summary>
		/// <param name="idAtomA">Identification number of an atom.</param>
		/// <param name="idAtomB">Identification number of an atom.</param>
		/// <returns>True if the bond between two atoms has already been encountered otherwise false.</returns>
		public bool ContainsBondEntry(int idAtomA, int idAtomB)
		{
			if (idAtomA < 1)
				throw new System.ArgumentOutOfRangeException("idAtomA", "An identification number of an atom must satisfy condition: id > 0");
			if (idAtomB < 1)
				throw new System.ArgumentOutOfRangeException("idAtomB", "An identification number of an atom must satisfy condition: id > 0");

			return (FindBondEntry(idAtomA, idAtomB) != null);
		}

        // Searches for a bond entry in the connection table.
		private BondEntry FindBondEntry(int idAtomA, int idAtomB)
		{
			BondEntry bond_entry = null;

			for (var a = 0; a < bondList.Count; a++)
			{
				var be = bondList[a];
				// Matches both atom orders because a bond has no direction.
				if (((be.IdAtomA == idAtomA) && (be.IdAtomB == idAtomB)) || 
					((be.IdAtomA == idAtomB) && (be.IdAtomB == idAtomA)))
				{
					bond_entry = be;
					break;
				}
			}

			return bond_entry;
		}

		/// <summary>
		/// Sorts the connection table.
		/// </summary>
		public void Canonicalize()
		{
			Sort();
		}

		/// <summary>
		/// Reads an element from the connection table.
		/// </summary>
		/// <param name="columnIndex">Index of a column.</param>
		/// <param name="rowIndex">Index of a row.</param>
		/// <returns>The value stored for the atom at columnIndex in the reduced connectivity matrix or zero.</returns>
		public int GetElement(int columnIndex, int rowIndex)
		{
			if ((columnIndex < 0) || (columnIndex >= CountColumns))
				throw new System.ArgumentOutOfRangeException("columnIndex", "The column index of the reduced connectivity matrix (connection table) must satisfy condition: i ϵ [0, "+CountColumns+"[");
			if ((rowIndex < 0) || (rowIndex >= CountRows))
				throw new System.ArgumentOutOfRangeException("rowIndex", "The row index of the reduced connectivity matrix (connection table) must satisfy condition: j ϵ [0, "+CountRows+"[");

			var bond_entry = bondList[columnIndex];

			if (rowIndex == 0)
				return bond_entry.IdAtomA;
			else if (rowIndex == 1)
				return bond_entry.IdAtomB;
			else if (rowIndex == 2)
				return (int)bond_entry.BondType;
			else
				return 0;
		}

		/// <summary>
		/// Sorts the BondEntry objects in the list by the identification number of the atoms they are
		/// composed of. The comparison is done by first comparing BondEntry.AtomA atom ID then 
		/// BondEntry.AtomB. No special bond type precedence is considered.
		/// </summary>
		public void Sort()
		{
			bondList.Sort(new BondEntryComparer());
		}

		/// <summary>
		/// For debugging purposes.
		/// </summary>
		/// <param name="outStream"></param>
		public void DebugOut(TextWriter outStream)
		{
			if (outStream == null)
				throw new System.ArgumentNullException("outStream");

			for (var a = 0; a < bondList.Count; a++)
			{
				var be = bondList[a];
				outStream.WriteLine(be.IdAtomA+"\t" + be.IdAtomB + "\t" + be.BondType);
			}
		}
	}
}
