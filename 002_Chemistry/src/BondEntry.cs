namespace Chemistry
{
	/// <summary>
	/// A bond entry encodes an atom to atom connection. A BondEntry object is similar to an edge object
	/// in graph theory.
	/// </summary>
	public class BondEntry
	{
		private int idAtomA = 0;
		private int idAtomB = 0;
		private BondType bondType = BondType.None;

		/// <summary>
		/// Instanciates a bond entry object.
		/// </summary>
		/// <param name="idAtomA">Atom identification number.</param>
		/// <param name="idAtomB">Atom identification number.</param>
		/// <param name="bondType">Bond type of the connecting bond (i.e. single, double, triple)</param>
		public BondEntry(int idAtomA, int idAtomB, BondType bondType)
		{
			// Ids start at 1; 0 or negative values throw ArgumentOutOfRangeException. The bond
			// type is not checked.
			if (idAtomA < 1)
				throw new System.ArgumentOutOfRangeException("idAtomA", "An identification number of an atom must satisfy condition: id > 0");
			if (idAtomB < 1)
				throw new System.ArgumentOutOfRangeException("idAtomB", "An identification number of an atom must satisfy condition: id > 0");

			this.idAtomA = idAtomA;
			this.idAtomB = idAtomB;
			this.bondType = bondType;
		}

		/// <summary>
		/// Gets the identification number of an atom.
		/// </summary>
		public int IdAtomA
		{
			get{return idAtomA;}
		}

		/// <summary>
		/// Gets the identification number of an atom.
		/// </summary>
		public int IdAtomB
		{
			get{return idAtomB;}
		}

		/// <summary>
		/// Gets the bond type of a connecting bond.
		/// </summary>
		public BondType BondType
		{
			get{return bondType;}
		}
	}
}
