/*
 * Scores pairs of molecules against each other with one of five molecular descriptors and can sort
 * and print the scores. The selected SimilarityDescriptor decides how each molecule is described.
 * The Toto2D case compares two descriptor objects directly. The other cases extract numeric
 * vectors and score them through SimilaritySearch using the configured Metric. UseDistances
 * decides whether the stored value is a distance or a similarity, and it sets the sort direction
 * and the label in the printed output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mathematics;
using Base;
using System.ComponentModel;
using Space3D;


namespace Chemistry
{
	public class SimilarityRanker
	{
		/// <summary>
		/// Used only by the vector-based cases (Vib2D, Ardf3D, Dpsm3D, Usr3D); the Toto2D case
		/// scores with the descriptor's own CalcDistance and CalcSimilarity and ignores this
		/// metric.
		/// </summary>
		private Metric metric = default(Metric);
		/// <summary>
		/// When true, results hold distances and are sorted ascending; when false, they hold
		/// similarities and are sorted descending.
		/// </summary>
		private bool useDistances = false;
    /// <summary>
    /// Toto2D is the case used when the caller never sets a descriptor.
    /// </summary>
    private SimilarityDescriptor similarityDescriptor = SimilarityDescriptor.Toto2D;

		public SimilarityRanker()
		{
		}

		/// <summary>
		/// Gets or sets the metric to use.
		/// </summary>
    [Category("Parameters")]
    [Description("The metric (distance function) to use for similarity calculations.")]
		public Metric Metric
		{
			get
			{
				return this.metric;
			}
			set
			{
				this.metric = value;
			}
		}

    public Chemistry.SimilarityDescriptor SimilarityDescriptor
    {
      get
      {
        return this.similarityDescriptor;
      }
      set
      {
        this.similarityDescriptor = value;
      }
    }

		/// <summary>
		/// Gets or sets a value indicating whether distances between descriptors should be used.
		/// </summary>
		public bool UseDistances
		{
			get
			{
				return this.useDistances;
			}
			set
			{
				this.useDistances = value;
			}
		}

		/// <summary>
		/// Delegates to SimilaritySearch so this class and the search classes share one definition
		/// of each metric.
		/// </summary>
		private double CalcDistance(Vector<double> a, Vector<double> b)
		{
			return SimilaritySearch.CalcDistance(a, b, this.metric);
		}

		/// <summary>
		/// A similarity is computed in two steps: a distance under the current metric, then
		/// SimilaritySearch converts that distance with the same metric.
		/// </summary>
		private double CalcSimilarity(Vector<double> a, Vector<double> b)
		{
			double distance = this.CalcDistance(a, b);
			return SimilaritySearch.CalcSimilarity(distance, this.metric);
		}

		/// <summary>
		/// Returns one result per (reference, molecule) pair, including each reference paired with
		/// itself, and appends copies of the computed vectors to moleculeDescriptors for every case
		/// except Toto2D.
		/// </summary>
		public IList<SimilarityCompareResult> CalcSimilarityRanking(IList<Molecule> molecules, bool useFirstAsReference, bool sortResults, IList<Vector<double>> moleculeDescriptors)
		{
			if (molecules == null)
				throw new ArgumentNullException("molecules");
			if (moleculeDescriptors == null)
				throw new ArgumentNullException("moleculeDescriptors");

			List<SimilarityCompareResult> result = new List<SimilarityCompareResult>(molecules.Count + 1);

			// An empty molecule list returns an empty result without touching any descriptor.
			if (molecules.Count > 0)
			{
        // With useFirstAsReference only molecule 0 is a reference, so 3 molecules give the pairs
        // (0,0), (0,1) and (0,2); otherwise every molecule is a reference, which gives 3+2+1 = 6
        // pairs.
        int refCount = useFirstAsReference ? 1 : molecules.Count;

        switch (this.similarityDescriptor)
        {
          case SimilarityDescriptor.Toto2D:
            {
              // Two instances are needed because desc1 must keep mol1's calculated state while
              // desc2 is recalculated for every mol2 it is compared with.
              TopologicalTorsionDescriptor desc1 = new TopologicalTorsionDescriptor();        
              TopologicalTorsionDescriptor desc2 = new TopologicalTorsionDescriptor();        
              for (int i = 0; i < refCount; i++)
              {
                Molecule mol1 = molecules[i];
                desc1.MolecularSystem = mol1;
                desc1.Calculate();
                // Starting at i rather than 0 skips mirrored pairs already produced by an earlier
                // reference and keeps the self-pair (i,i).
                for (int j = i; j < molecules.Count; j++)
                {
                  Molecule mol2 = molecules[j];
                  desc2.MolecularSystem = mol2;
                  desc2.Calculate();
                  
                  SimilarityCompareResult cr = new SimilarityCompareResult(mol1, mol2);                  
                  cr.CompareValue = this.useDistances ? desc1.CalcDistance(desc2) : desc1.CalcSimilarity(desc2);
                  result.Add(cr);
                }
              }
              break;
            }

          case SimilarityDescriptor.Vib2D:
            {
              VibrationalDescriptor desc = new VibrationalDescriptor();
              // A single descriptor is shared, so the reference vector must be read into vector1
              // before the inner loop reassigns the descriptor to mol2; vector2 is overwritten on
              // every pass.
              Vector<double> vector1 = new Vector<double>(1);
              Vector<double> vector2 = new Vector<double>(1);
              for (int i = 0; i < refCount; i++)
              {
                Molecule mol1 = molecules[i];
                desc.MolecularSystem = mol1;
                desc.Calculate();                
                desc.GetResult(vector1);
                // Fresh copies are appended because vector1 and vector2 are reused. With all 3
                // molecules as references this adds 3 reference vectors plus 6 pair vectors, 9
                // entries in all.
                if (moleculeDescriptors != null)
                {
                  Vector<double> vector1_ = new Vector<double>(vector1.Dimension);
                  vector1_.CopyFrom(vector1);
                  moleculeDescriptors.Add(vector1_);
                }

                for (int j = i; j < molecules.Count; j++)
                {
                  Molecule mol2 = molecules[j];
                  desc.MolecularSystem = mol2;
                  desc.Calculate();
                  desc.GetResult(vector2);
                  
                  if (moleculeDescriptors != null)
                  {
                    Vector<double> vector2_ = new Vector<double>(vector2.Dimension);
                    vector2_.CopyFrom(vector2);
                    moleculeDescriptors.Add(vector2_);
                  }

                  SimilarityCompareResult cr = new SimilarityCompareResult(mol1, mol2);                  
                  cr.CompareValue = this.useDistances ? this.CalcDistance(vector1, vector2) : this.CalcSimilarity(vector1, vector2);
                  result.Add(cr);
                }
              }
              break;
            }

          case SimilarityDescriptor.Ardf3D:
            {
              ArdfDescriptor desc = new ArdfDescriptor();
              // The maximum is taken over the whole list, and the descriptor settings are fixed
              // once before the loop, so every molecule is binned with the same range and
              // resolution.
              desc.MaxDistance = MolecularGeometry.GetMaxInterAtomicDistance(molecules);
              double distanceRange = desc.MaxDistance - desc.MinDistance;
              // The cast truncates toward zero, giving one bin per 0.1 of range; a range of 5.05
              // yields 50 bins, not 51.
              desc.Resolution = (int)(distanceRange / 0.1);
              desc.Normalize = false;
              Vector<double> vector1 = new Vector<double>(1);
              Vector<double> vector2 = new Vector<double>(1);
              for (int i = 0; i < refCount; i++)
              {
                Molecule mol1 = molecules[i];
                desc.MolecularSystem = mol1;
                desc.Calculate();                
                desc.GetResult(vector1);
                if (moleculeDescriptors != null)
                {
                  Vector<double> vector1_ = new Vector<double>(vector1.Dimension);
                  vector1_.CopyFrom(vector1);
                  moleculeDescriptors.Add(vector1_);
                }

                for (int j = i; j < molecules.Count; j++)
                {
                  Molecule mol2 = molecules[j];
                  desc.MolecularSystem = mol2;
                  desc.Calculate();
                  desc.GetResult(vector2);
                  
                  if (moleculeDescriptors != null)
                  {
                    Vector<double> vector2_ = new Vector<double>(vector2.Dimension);
                    vector2_.CopyFrom(vector2);
                    moleculeDescriptors.Add(vector2_);
                  }

                  SimilarityCompareResult cr = new SimilarityCompareResult(mol1, mol2);                  
                  cr.CompareValue = this.useDistances ? this.CalcDistance(vector1, vector2) : this.CalcSimilarity(vector1, vector2);
                  result.Add(cr);
                }
              }
              break;
            }

          case SimilarityDescriptor.Dpsm3D:
            {
              DpsmMolecularDescriptor desc = new DpsmMolecularDescriptor();
              // The parameter set is enabled once here, before any Calculate call, so every
              // molecule is described with the same set.
              desc.EnableParamSet(0);
              Vector<double> vector1 = new Vector<double>(1);
              Vector<double> vector2 = new Vector<double>(1);
              for (int i = 0; i < refCount; i++)
              {
                Molecule mol1 = molecules[i];
                desc.MolecularSystem = mol1;
                desc.Calculate();                
                desc.GetResult(vector1);
                if (moleculeDescriptors != null)
                {
                  Vector<double> vector1_ = new Vector<double>(vector1.Dimension);
                  vector1_.CopyFrom(vector1);
                  moleculeDescriptors.Add(vector1_);
                }
                
                for (int j = i; j < molecules.Count; j++)
                {
                  Molecule mol2 = molecules[j];
                  desc.MolecularSystem = mol2;
                  desc.Calculate();
                  desc.GetResult(vector2);

                  if (moleculeDescriptors != null)
                  {
                    Vector<double> vector2_ = new Vector<double>(vector2.Dimension);
                    vector2_.CopyFrom(vector2);
                    moleculeDescriptors.Add(vector2_);
                  }
                  
                  SimilarityCompareResult cr = new SimilarityCompareResult(mol1, mol2);                  
                  cr.CompareValue = this.useDistances ? this.CalcDistance(vector1, vector2) : this.CalcSimilarity(vector1, vector2);
                  result.Add(cr);
                }
              }
              break;
            }

          case SimilarityDescriptor.Usr3D:
            {                            
              UsrShapeDescriptor desc = new UsrShapeDescriptor();              
              Vector<double> vector1 = new Vector<double>(1);
              Vector<double> vector2 = new Vector<double>(1);
              for (int i = 0; i < refCount; i++)
              {
                Molecule mol1 = molecules[i];
                desc.MolecularSystem = mol1;
                desc.Calculate();
                desc.GetResult(vector1);
                if (moleculeDescriptors != null)
                {
                  Vector<double> vector1_ = new Vector<double>(vector1.Dimension);
                  vector1_.CopyFrom(vector1);
                  moleculeDescriptors.Add(vector1_);
                }
                
                for (int j = i; j < molecules.Count; j++)
                {
                  Molecule mol2 = molecules[j];
                  desc.MolecularSystem = mol2;
                  desc.Calculate();
                  desc.GetResult(vector2);

                  if (moleculeDescriptors != null)
                  {
                    Vector<double> vector2_ = new Vector<double>(vector2.Dimension);
                    vector2_.CopyFrom(vector2);
                    moleculeDescriptors.Add(vector2_);
                  }
                  
                  SimilarityCompareResult cr = new SimilarityCompareResult(mol1, mol2);                  
                  cr.CompareValue = this.useDistances ? this.CalcDistance(vector1, vector2) : this.CalcSimilarity(vector1, vector2);
                  result.Add(cr);
                }
              }
              break;
            }
        }
  			
				// Either direction puts the closest pairs first: the smallest distances when
				// ascending, the largest similarities when descending.
				if (sortResults)	
					result.Sort(new SimilarityCompareResultComparer(useDistances ? SortOrder.Ascending : SortOrder.Descending));        
			}

      return result;
		}

		/// <summary>
		/// Each line reads "NameA/NameB", three tabs, the label, and the value to four decimals.
		/// The label follows the current UseDistances, not the setting in effect when the ranking
		/// was computed.
		/// </summary>
		public string WriteSimilarityRanking(IList<SimilarityCompareResult> ranking)
		{
			if (ranking == null)
				throw new ArgumentNullException("ranking");
			
			StringBuilder sb = new StringBuilder();

      string name = this.useDistances ? "distance = " : "similarity = ";

			for (int i = 0; i < ranking.Count; i++)			
				sb.AppendLine(ranking[i].MoleculeA.Name + "/" + ranking[i].MoleculeB.Name + "\t\t\t" + name + ranking[i].CompareValue.ToString("F4"));

			return sb.ToString();
		}

		internal class SimilarityCompareResultComparer : Comparer<SimilarityCompareResult>
		{
			private SortOrder sortOrder = SortOrder.Ascending;

			internal SimilarityCompareResultComparer(SortOrder sortOrder)
			{
				this.sortOrder = sortOrder;
			}

			/// <summary>
			/// Equal values, and any comparison involving NaN, leave the result at 0. The
			/// Descending case simply swaps the signs of the Ascending case.
			/// </summary>
			public override int Compare(SimilarityCompareResult x, SimilarityCompareResult y)
			{
				if (x == null)
					throw new ArgumentNullException("x");
				if (y == null)
					throw new ArgumentNullException("y");

				int result = 0;

				switch (sortOrder)
				{
					case SortOrder.Ascending:
						{
							if (x.CompareValue < y.CompareValue)
								result = -1;
							if (x.CompareValue > y.CompareValue)
								result = 1;
							break;
						}
					case SortOrder.Descending:
						{
							if (x.CompareValue < y.CompareValue)
								result = 1;
							if (x.CompareValue > y.CompareValue)
								result = -1;
							break;
						}
				}
				return result;			
			}
		}
	}
}
