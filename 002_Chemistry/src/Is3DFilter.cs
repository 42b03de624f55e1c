namespace Chemistry
{
	using System;

	/// <summary>
	/// Determines if atoms of a molecule lie in different planes, and thus do not belong to a two-dimensional structure.
	/// </summary>
	public class Is3DFilter : ChemicalFilter
	{
		/// <summary>
		/// A standard constructor for a new object specifying the is 3D filter.
		/// </summary>
		public Is3DFilter() { }

		/// <summary>
		/// Determines if a given molecular structure belongs to a three-dimensional structure.
		/// </summary>
		/// <param name="molecule">A molecular structure.</param>
		/// <returns>true if the molecule does not belong to a two-dimensional structure, otherwise false.</returns>
		public override bool CanPass(Molecule molecule)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			bool is3D = false;
			// A molecule with no atoms, or with all Z equal to exactly 0.0, is treated as flat and
			// rejected.
			for (int i = 0; i < molecule.CountAtoms; ++i)
			{
				// Exact comparison with no tolerance: any nonzero Z, however small, makes the
				// molecule pass, and a planar molecule lying in a plane other than Z = 0 also
				// passes.
				if (molecule.GetAtom(i).Z != 0.0)
				{
					is3D = true;
					break;
				}
			}
			return is3D;
		}

	}

}
