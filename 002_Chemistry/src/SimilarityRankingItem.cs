namespace Chemistry
{
	/// <summary>
	/// Stores a molecular structure together with its similarity scores
	/// </summary>
	public class SimilarityRankingItem
	{
		// PRIVATE SECTION
		// to store molecular structure information
		private Molecule	molecule		= null;
		private string		smiles			= null;

		// to store the scores
		private double[]	data			= new double[2];

		/// <summary>
		/// Copy-Ctor
		/// </summary>
		private SimilarityRankingItem(SimilarityRankingItem toCopy)
		{
			// Deep copy: the molecule is cloned so the copy can be edited without touching the
			// original's structure or properties.
			molecule			= toCopy.molecule != null ? toCopy.molecule.Clone() : null;
			smiles				= toCopy.smiles != null ? (string)toCopy.smiles.Clone() : null;
			// Slot 0 holds the arithmetic mean score and slot 1 the geometric mean score; only
			// these two slots exist.
			data[0]				= toCopy.data[0];
			data[1]				= toCopy.data[1];
		}

		// PUBLIC SECTION
		/// <summary>
		/// Standard constructor
		/// </summary>
		public SimilarityRankingItem()
		{
		}

		/// <summary>
		/// Provides/Gets a molecule object
		/// </summary>
		public Molecule Molecule
		{
			get	{ return molecule; }
			set { molecule = value; }
		}
		/// <summary>
		/// Provides/Gets molecular structure information as SMILES string
		/// </summary>
		public string Smiles
		{
			get	{ return smiles; }
			set { smiles = value; }
		}

		/// <summary>
		/// indexer
		/// </summary>
		public double this[int index]
		{
			// Only indices 0 and 1 are valid; any other index throws IndexOutOfRangeException.
			get	{ return data[index]; }
			set { data[index] = value; }
		}

		/// <summary>
		/// Clone method
		/// </summary>
		public SimilarityRankingItem Clone()
		{
			return new SimilarityRankingItem(this);
		}

	};
}
