using System;
using System.Collections.Generic;
using System.IO;

namespace Chemistry
{
	/// <summary>
	/// Holds unique gaps in insertion order, with a dictionary keyed by hash index for lookup.
	/// </summary>
	internal class GeometricAtomPairStore
	{
		#region Members

		private GeometricAtomPair trialGap = null;
		private List<GeometricAtomPair> gaps = new List<GeometricAtomPair>(200);

		// A dictionary to speed up the searching of unique gaps.
		//
		private Dictionary<int, GeometricAtomPair> gapHashTable = new Dictionary<int, GeometricAtomPair>(200);

		#endregion

		#region Constructors and destructor

		internal GeometricAtomPairStore()
		{
		}

		#endregion

		#region Properties

		internal GeometricAtomPair this[int index]
		{
			get
			{
				return this.gaps[index];
			}
		}

		internal int Count
		{
			get
			{
				return this.gaps.Count;
			}
		}

		/// <summary>
		/// Sum of multiplicity times weight over all gaps; the denominator part used in
		/// CalcSimilarity.
		/// </summary>
		internal double SumWeights
		{
			get
			{
				double sum = 0.0;

				for (int i = 0; i < this.gaps.Count; ++i)
					sum += this.gaps[i].Multiplicity * this.gaps[i].Weight;

				return sum;
			}
		}

		#endregion

		#region Methods

		// Add a gap to this store.
		//
		internal void Add(GeometricAtomPair gap)
		{
			this.gaps.Add(gap);
			// Dictionary.Add throws on a duplicate hash index, so callers must Find first.
			this.gapHashTable.Add(gap.HashIndex, gap);
		}

		// Add a new gap to this store, based on the atoms.
		//
		internal void Add(Atom atomA, Atom atomB, int distanceBin)
		{
			// Sometimes we find the same GAP over and over again. Therefore, we construct
			// only one instance of a geometric pair object and compute the hash code with
			// the existing trial gap.
			//
			if (this.trialGap == null)
				this.trialGap = new GeometricAtomPair();

			// The trial gap is reused across calls while it matches existing gaps, avoiding one
			// allocation per repeated pair.
			this.trialGap.Calculate(atomA, atomB, distanceBin);

			// Search the gap index
			//
			GeometricAtomPair foundGap = this.Find(this.trialGap);

			if (foundGap != null)
			{
				// A GAP was already collected in the gap store.
				// Update the number of occurrences.
				// 
				++foundGap.Multiplicity;
			}
			else
			{
				// Finalize the trial gap
				//
				this.trialGap.Multiplicity = 1;
				this.Add(this.trialGap);

				// Trigger allocation of a new trial gap.
				// We cannot re-use this gap object as it was added to the list.
				//
				this.trialGap = null;
			}
		}

		// Clears this store
		//
		internal void Clear()
		{
			this.gaps.Clear();
			this.gapHashTable.Clear();
		}

		// Returns the stored gap or null if the gap was not found.
		//
		internal GeometricAtomPair Find(GeometricAtomPair gap)
		{
			GeometricAtomPair foundGap = null;

			// Search with the unique hash index
			//
			if (!this.gapHashTable.TryGetValue(gap.HashIndex, out foundGap) )
			{
				// Search with the reverse hash index (GAP properties have been swapped).
				//
				this.gapHashTable.TryGetValue(gap.HashIndexReverse, out foundGap);
			}

			return foundGap;
		}

		/// <summary>
		/// Keeps gaps whose multiplicity is at least the given value; list order of kept gaps is
		/// preserved.
		/// </summary>
		internal void RemoveGapsBelowMultiplicity(int multiplicity)
		{
			// Store the current GAPs in a temporary list
			//
			List<GeometricAtomPair> temporary = new List<GeometricAtomPair>(this.gaps.Count);
			temporary.AddRange(this.gaps);

			// Reset this store
			//
			this.Clear();

			// Add only GAPs with sufficient high multiplicity.
			//
			for (int i = 0; i < temporary.Count; ++i)
			{
				GeometricAtomPair currentGap = temporary[i];
				
				if (currentGap.Multiplicity >= multiplicity)
					this.Add(currentGap);
			}
		}

		#region Persistence

		// Loads this store
		//
		public void Load(BinaryReader stream)
		{		
			this.Clear();

			// Get the count of GAPs
			//
			int count = stream.ReadInt32();

			for (int i = 0; i < count; ++i)
			{
				GeometricAtomPair gap = new GeometricAtomPair();
				gap.Load(stream);
				// Goes through Add so the dictionary is rebuilt along with the list.
				this.Add(gap);
			}
		}

		// Saves this store
		//
		public void Save(BinaryWriter stream)
		{
			int countGaps = this.gaps.Count;
			stream.Write(countGaps);

			for (int i = 0; i < countGaps; ++i)
				this.gaps[i].Save(stream);
		}

		#endregion

		#endregion
	}
}
