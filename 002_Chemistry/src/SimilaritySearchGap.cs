/*
 * Ranks molecules from one enumerator against reference molecules from a second enumerator using
 * geometric atom pair descriptors. Initialize opens both enumerators and computes one descriptor
 * per reference molecule. Each DoNextCycle call then describes one query molecule, measures its
 * distance to every reference and hands an item holding the mean distances to
 * SimilaritySearch.TryStoreToRanking. The four parameter properties write to a prototype
 * descriptor and push the new settings to descriptors that already exist. Initialize must run
 * before DoNextCycle, Reset or Close, because until then the enumerator fields are null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Space3D;
using Mathematics;

namespace Chemistry
{
	/// <seealso cref="T:SimilaritySearchImp"/>
  public class SimilaritySearchGap : SimilaritySearchImp
  {
    private IMoleculeEnumerator moleculeEnumerator = null;
    private IMoleculeEnumerator moleculeEnumeratorRef = null;
    private GeometricAtomPairDescriptor moleculeDescriptor = null;
    private List<GeometricAtomPairDescriptor> refDescriptors = null;
    private double[] distances = null;
    /// <summary>
    /// Holds the parameter settings only and is never calculated itself; every working descriptor
    /// copies its settings from this prototype.
    /// </summary>
    private GeometricAtomPairDescriptor descriptorPrototype = new GeometricAtomPairDescriptor();

    public SimilaritySearchGap()
    {
    }

    /// <summary>
    /// Both enumerators were opened by Initialize, so Initialize must have run before this is
    /// called.
    /// </summary>
    public override void Close()
    {
      this.moleculeEnumerator.Close();
      this.moleculeEnumeratorRef.Close();
    }

    private GeometricAtomPairDescriptor CreateDescriptor()
    {
      GeometricAtomPairDescriptor result = new GeometricAtomPairDescriptor();
      result.CopySettingsFrom(this.descriptorPrototype);
      return result;
    }

    /// <summary>
    /// The enumerators are opened before the private Initialize runs, because that method reads
    /// every reference molecule through MoveNext.
    /// </summary>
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
      this.refDescriptors = new List<GeometricAtomPairDescriptor>(5);
      while (this.moleculeEnumeratorRef.MoveNext())
			{
				GeometricAtomPairDescriptor desc = this.CreateDescriptor();        
				// The reference descriptor is given the clone returned by Clone, so it keeps its
				// own molecule after the enumerator advances.
				desc.MolecularSystem = this.moleculeEnumeratorRef.Current.Clone();
				desc.Calculate();
				this.refDescriptors.Add(desc);
			}
      this.moleculeDescriptor = this.CreateDescriptor();
			// One slot per reference, reused on every cycle. Its length must match refDescriptors,
			// which is why it is rebuilt on each Initialize.
			this.distances = new double[this.refDescriptors.Count];
		}

		/// <summary>
		/// Rewinds both enumerators and rebuilds all reference descriptors, so a new pass scores
		/// every query molecule again from the start.
		/// </summary>
		public override void Reset()
		{
      this.moleculeEnumerator.Reset();
      this.moleculeEnumeratorRef.Reset();
			this.Initialize();
		}

		#region Properties

		/// <summary>
		/// Gets or sets the distance for minimal GAPs.
		/// </summary>
		/// <value>The distance for minimal GAPs.</value>
    [Description("The minimum distance for a GAP.")]
    [Category("Parameters")]
    public double MinGapDistance
		{
      get
      {
        return this.descriptorPrototype.MinGapDistance;
      }
      set
      {
        this.descriptorPrototype.MinGapDistance = value;
        this.UpdateDescriptorSettings();
      }
		}

		/// <summary>
		/// Gets or sets the distance for maximal GAPs.
		/// </summary>
		/// <value>The distance for maximal GAPs.</value>
    [Category("Parameters")]
    [Description("The maximum distance for a GAP.")]
    public double MaxGapDistance
		{
      get
      {
        return this.descriptorPrototype.MaxGapDistance;
      }
      set
      {
        this.descriptorPrototype.MaxGapDistance = value;
        this.UpdateDescriptorSettings();
      }
		}

		/// <summary>
		/// Gets or sets the distance delta for GAPs histogram binning.
		/// </summary>
		/// <value>The incremental distance for all GAPs histogram bin distances.</value>
    [Description("The distance increment that defines a distance bin.")]
    [Category("Parameters")]
    public double DistanceDelta
		{
      get
      {
        return this.descriptorPrototype.DistanceDelta;
      }
      set
      {
        this.descriptorPrototype.DistanceDelta = value;
        this.UpdateDescriptorSettings();
      }
		}

		/// <summary>
		/// Gets or sets the minimum bond distance for GAPs.
		/// </summary>
		/// <value>The minimum bond distance.</value>
    [Category("Parameters")]
    [Description("The minimum bond distance for a GAP.")]
    public int MinBondDistance
		{
      get
      {
        return this.descriptorPrototype.MinBondDistance;
      }
      set
      {
        this.descriptorPrototype.MinBondDistance = value;
        this.UpdateDescriptorSettings();
      }
		}

		#endregion

    /// <summary>
    /// Reference descriptors are recalculated because their stored results depend on the settings.
    /// The query descriptor only needs the new settings, since DoNextCycle recalculates it for
    /// every molecule.
    /// </summary>
    private void UpdateDescriptorSettings()
    {
      if (this.moleculeDescriptor != null)
      {
        this.moleculeDescriptor.CopySettingsFrom(this.descriptorPrototype);
      }
      if (this.refDescriptors != null)
      {
        for (int i = 0; i < this.refDescriptors.Count; i++)
        {
          GeometricAtomPairDescriptor desc = this.refDescriptors[i];
          desc.CopySettingsFrom(this.descriptorPrototype);
          desc.Calculate();
        }
      }
    }

		/// <summary>
		/// Processes one query molecule per call and returns false once the enumerator is
		/// exhausted, which is the caller's signal to stop cycling.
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
					GeometricAtomPairDescriptor rd = this.refDescriptors[i];
					this.distances[i] = rd.CalcDistance(this.moleculeDescriptor);
        }

				SimilarityRankingItem item = new SimilarityRankingItem();
				item.Molecule = mol;
				// With distances 2 and 8 the item holds an arithmetic mean of 5 and a geometric
				// mean of 4. With one reference, both entries equal that single distance.
				item[0] = refDescriptorCount > 1 ? Statistics.CalcArithmeticMean(this.distances) : this.distances[0];
				item[1] = refDescriptorCount > 1 ? Statistics.CalcGeometricMean(this.distances) : this.distances[0];
				this.SimilaritySearch.TryStoreToRanking(item);
				
				return true;
			}
			
			return false;
		}
  }
}
