/*
 * Ranks stored, precomputed topological torsion descriptors against descriptors calculated from
 * reference molecules. Query entries come from an ITotoDescriptorEnumerator, so no query molecule
 * is described here. Each cycle takes the enumerator's Current descriptor directly, scores it
 * against every reference and records the ranking item by the enumerator's Smiles string instead
 * of a Molecule. Initialize opens both enumerators before the references are read. Reset rewinds
 * both enumerators and rebuilds the references.
 */
using System;
using System.Collections.Generic;

using Mathematics;

namespace Chemistry
{
	/// <seealso cref="T:SimilaritySearchImp"/>
	public class SimilaritySearchTotoBinary : SimilaritySearchImp
	{
		private ITotoDescriptorEnumerator totoDescriptorEnumerator = null;
		private IMoleculeEnumerator moleculeEnumeratorRef = null;
		private List<TopologicalTorsionDescriptor> refDescriptors = null;
		private double[] distances = null;

		public SimilaritySearchTotoBinary()
		{
		}

    public override void Close()
    {
			this.totoDescriptorEnumerator.Close();
			this.moleculeEnumeratorRef.Close();
    }

    public void Initialize(ITotoDescriptorEnumerator theTotoDescriptorEnumerator, IMoleculeEnumerator theMoleculeEnumeratorRef)
    {
			if (theTotoDescriptorEnumerator == null)
				throw new ArgumentNullException("theTotoDescriptorEnumerator");
      if (theMoleculeEnumeratorRef == null)
        throw new ArgumentNullException("theMoleculeEnumeratorRef");

			this.totoDescriptorEnumerator = theTotoDescriptorEnumerator;
      this.moleculeEnumeratorRef = theMoleculeEnumeratorRef;
			this.totoDescriptorEnumerator.Open();
      this.moleculeEnumeratorRef.Open();
      this.Initialize();
    }

		private void Initialize()
		{
      this.refDescriptors = new List<TopologicalTorsionDescriptor>(5);
      while (this.moleculeEnumeratorRef.MoveNext())
			{
				TopologicalTorsionDescriptor desc = new TopologicalTorsionDescriptor();        
				desc.MolecularSystem = this.moleculeEnumeratorRef.Current.Clone();
				desc.Calculate();
				this.refDescriptors.Add(desc);
			}
			// The distances array has one slot per reference descriptor and is reused on each
			// cycle.
			this.distances = new double[this.refDescriptors.Count];
		}

		public override void Reset()
		{
			this.totoDescriptorEnumerator.Reset();
      this.moleculeEnumeratorRef.Reset();
			this.Initialize();
		}

		public override bool DoNextCycle()
		{
			if (this.totoDescriptorEnumerator.MoveNext())
			{        
				int refDescriptorCount = this.refDescriptors.Count;
				for (int i = 0; i < refDescriptorCount; i++)
				{
					TopologicalTorsionDescriptor rd = this.refDescriptors[i];
					// The enumerator's Current descriptor is compared as given, with no Calculate
					// call in this class.
					this.distances[i] = rd.CalcDistance(this.totoDescriptorEnumerator.Current);
				}

				SimilarityRankingItem item = new SimilarityRankingItem();
				// Only the SMILES text identifies the ranked entry, since no molecule is loaded
				// for it.
				item.Smiles = this.totoDescriptorEnumerator.Smiles;
				item[0] = refDescriptorCount > 1 ? Statistics.CalcArithmeticMean(this.distances) : this.distances[0];
				item[1] = refDescriptorCount > 1 ? Statistics.CalcGeometricMean(this.distances) : this.distances[0];
				this.SimilaritySearch.TryStoreToRanking(item);

				return true;
			}
			
			return false;
		}
  }
}
