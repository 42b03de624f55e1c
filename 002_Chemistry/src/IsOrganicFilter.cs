namespace Chemistry
{
	using System;
	using static Chemistry.PeriodicTable;

	/// <summary>
	/// Determines if a molecule contains only atoms of organic elements (chemical groups).
	/// </summary>
	public class IsOrganicFilter : ChemicalFilter
	{
		/// <summary>
		/// A standard constructor for a new object that specifies the organic filter.
		/// </summary>
		public IsOrganicFilter() { }

		/// <summary>
		/// Determines if a given molecular structure only contains atoms of organic elements.
		/// </summary>
		/// <param name="molecule">A molecular structure.</param>
		/// <returns>true if the molecule is organic, and false otherwise.</returns>
		public override bool CanPass(Molecule molecule)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			bool canPass = true;
			// A molecule with no atoms never enters the loop and passes.
			for (int i = 0; i < molecule.CountAtoms; ++i)
			{
				// The first atom outside the subset ends the scan; one such atom is enough to
				// reject.
				if (!IsInOrganicSubset(molecule.GetAtom(i).Element))
				{
					canPass = false;
					break;
				}
			}
			return canPass;
		}

		/// <summary>
		/// Checks if a given element belongs to the organic subset.
		/// </summary>
		/// <param name="element">A chemical element.</param>
		/// <returns>true if the element belongs to the organic subset, and false otherwise.</returns>
		public static bool IsInOrganicSubset(Element element)
		{
			bool result = false;
			// A linear scan over eleven entries; elements are matched by equality with the listed
			// values.
			for (int i = 0; i < organicSubset.Length; ++i)
			{
				if (element == organicSubset[i])
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// The array of chemical elements registered as belonging to the organic subset.
		/// </summary>
		private static Element[] organicSubset = 
		{
			Element.H, Element.B, Element.C, Element.N, Element.O, Element.F, Element.P, Element.S,
			Element.Cl, Element.Br, Element.I
		};

	}

}
