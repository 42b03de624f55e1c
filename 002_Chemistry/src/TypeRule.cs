/*
 * Holds one atom-typing rule: an atom type name stored with an element, a hybridization, a set of
 * distinct ring sizes of at least three, and substructures parsed from SMILES strings. Ring sizes
 * and substructures are added one at a time and read back as array copies.
 */
using System;
using System.Collections.Generic; 
using static Chemistry.PeriodicTable;

namespace Chemistry
{
	public class TypeRule
	{
		#region Data members

		private	string atomType = string.Empty;
		private	Element element = Element.Unknown;
		private	Hybridization hybridization = Hybridization.none;
		/// <summary>
		/// Both lists start with capacity 2 and are only ever appended to; nothing here removes
		/// entries.
		/// </summary>
		private	List<int>		 ringSizes = new List<int>(2);
		private List<Molecule> subStructures = new List<Molecule>(2);

		#endregion // Data members

		#region Constructor
		public TypeRule()
		{}
		#endregion

		#region Public properties.

		public string AtomType
		{
			get
			{
				return atomType;
			}
			set
			{
				atomType = value;
			}
		}

		public Element Element
		{
			get
			{
				return element;
			}
			set
			{
				element = value;
			}
		}

		public Hybridization	Hybridization
		{
			get
			{
				return hybridization;
			}
			set
			{
				hybridization = value;
			}
		}

		/// <summary>
		/// Returns a fresh copy on each call, so callers cannot change the rule's list through it.
		/// </summary>
		public int[] RingSizes
		{
			get
			{
				return ringSizes.ToArray();
			}
		}

		public Molecule[]	SubStructures
		{
			get
			{
				return subStructures.ToArray();
			}
		}
		#endregion // Public properties.

		#region Public methods.

		public void AddRingSize(int ringSize)
		{
			if (ringSize < 3)
				throw new ArgumentOutOfRangeException("ringSize", "A ring size must satisfy condition:  n ≥ 3");

			// Duplicates are rejected with an exception rather than ignored, so a size can appear
			// only once.
			if (ringSizes.Contains(ringSize))
				throw new ArgumentException("Type rule already contains the specified ring size: " + ringSize.ToString(), "ringSize");

			ringSizes.Add(ringSize);
		}

		/// <summary>
		/// Add a sub-structure Molecule based upon a SMILES string. 
		/// </summary>
		/// <param name="smiles"></param>
		public void AddSubStructure(string smiles)
		{
			if (smiles == null)
				throw new ArgumentNullException("smiles");

			// Each call parses into a new Molecule and stores the source text under the "SMILES"
			// property key, so the string can be recovered from the stored structure.
			Chemistry.Molecule structure = new Chemistry.Molecule();
			SmilesReader reader = new SmilesReader();
			reader.Smiles = smiles;
			reader.Read(structure);
			structure.Properties.Add("SMILES", smiles);
			subStructures.Add(structure);
		}
		#endregion // Public methods.
	}
}
