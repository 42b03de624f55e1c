namespace Chemistry
{
	/// <summary>
	/// The similarity (or distance) of a pair of molecules, as SimilarityRanker computes it.
	/// </summary>
	public class SimilarityCompareResult
	{
		private Molecule moleculeA = null;
		private Molecule moleculeB = null;
		private double compareValue = 0.0;

		public SimilarityCompareResult(Molecule moleculeA, Molecule moleculeB)
		{
			this.moleculeA = moleculeA;
			this.moleculeB = moleculeB;
		}

		public Molecule MoleculeA
		{
			get { return moleculeA; }
		}

		public Molecule MoleculeB
		{
			get { return moleculeB; }
		}

		public double CompareValue
		{
			get { return compareValue; }
			set { compareValue = value; }
		}
	}
}
