/*
 * Ranks molecules from one enumerator by topological torsion distance to reference molecules read
 * from a second enumerator. The public Initialize opens both enumerators and builds one calculated
 * descriptor per reference. Each DoNextCycle call describes the next query molecule with a single
 * reused descriptor and fills the shared distances array. It then passes the arithmetic and
 * geometric means of those distances to SimilaritySearch.TryStoreToRanking. Reset rewinds both
 * enumerators and rebuilds the references.
 */
using System;
using System.Collections.Generic;

using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Implements similarity search based on a topological torsion descriptor.
	/// </summary>
	/// <seealso cref="T:SimilaritySearchImp"/>
  public class SimilaritySearchToto : SimilaritySearchImp
  {
    private IMoleculeEnumerator moleculeEnumerator = null;
    private IMoleculeEnumerator moleculeEnumeratorRef = null;
    private TopologicalTorsionDescriptor moleculeDescriptor = null;
    private List<TopologicalTorsionDescriptor> refDescriptors = null;
    private double[] distances = null;

    public SimilaritySearchToto()
    {
    }

    public override void Close()
    {
      this.moleculeEnumerator.Close();
      this.moleculeEnumeratorRef.Close();
    }

    public void Initialize(IMoleculeEnumerator theMoleculeEnumerator, IMoleculeEnumerator theMoleculeEnumeratorRef)
    {
      if (theMoleculeEnumerator == null)
        throw new ArgumentNullException("theMoleculeEnumerator");
      if (theMoleculeEnumeratorRef == null)
        throw new ArgumentNullException("theMoleculeEnumeratorRef");

      this.moleculeEnumerator = theMoleculeEnumerator;
      this.moleculeEnumeratorRef = theMoleculeEnumeratorRef;
      this.moleculeEnumerator.Open();
      this.moleculeEnumeratorRef.Open();
      this.Initialize();
    }

		private void Initialize()
		{
      this.refDescriptors = new List<TopologicalTorsionDescriptor>(5);
      while (this.moleculeEnumeratorRef.MoveNext())
			{
				TopologicalTorsionDescriptor desc = new TopologicalTorsionDescriptor();        
				// The clone keeps each reference descriptor's molecule fixed after the enumerator
				// advances.
				desc.MolecularSystem = this.moleculeEnumeratorRef.Current.Clone();
				desc.Calculate();
				this.refDescriptors.Add(desc);
			}
      this.moleculeDescriptor = new TopologicalTorsionDescriptor();
			// Sized to the reference count and overwritten in place on every cycle.
			this.distances = new double[this.refDescriptors.Count];
		}

		public override void Reset()
		{
      this.moleculeEnumerator.Reset();
      this.moleculeEnumeratorRef.Reset();
			this.Initialize();
		}

		/// <summary>
		/// Returns false once no query molecule remains. Otherwise it scores exactly one molecule
		/// and returns true.
		/// </summary>
		public override bool DoNextCycle()
		{
      if (this.moleculeEnumerator.MoveNext())
			{
        Molecule mol = this.moleculeEnumerator.Current;
        this.moleculeDescriptor.MolecularSystem = mol;
				this.moleculeDescriptor.Calculate();        

				int refDescriptorCount = this.refDescriptors.Count;
        for (int i = 0; i < refDescriptorCount; i++)
        {
					TopologicalTorsionDescriptor rd = this.refDescriptors[i];
					this.distances[i] = rd.CalcDistance(this.moleculeDescriptor);
        }

				SimilarityRankingItem item = new SimilarityRankingItem();
				item.Molecule = mol;
				// Index 0 receives the arithmetic mean and index 1 the geometric mean. A single
				// reference skips the averaging and stores its distance in both.
				item[0] = refDescriptorCount > 1 ? Statistics.CalcArithmeticMean(this.distances) : this.distances[0];
				item[1] = refDescriptorCount > 1 ? Statistics.CalcGeometricMean(this.distances) : this.distances[0];
				this.SimilaritySearch.TryStoreToRanking(item);
				
				return true;
			}
			
			return false;
		}
  }
}
