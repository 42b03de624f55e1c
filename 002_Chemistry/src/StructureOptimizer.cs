/*
 * Turns queued start structures into optimized ones and keeps a filtered result list in energy
 * order. AddStructuresToProcess fills a queue. Each DoNextCycle call optimizes the next queued
 * structure with the molecular mechanics object, appends the result and reruns the filters, which
 * then act on the whole list. The filters merge energy or torsional duplicates into the entry kept
 * first, drop unconverged results when that criterion is set, and trim the list to the energy
 * window and the maximum count. Torsional comparisons load both structures into two molecular
 * systems cloned in the constructor. Reset empties the queue and the results.
 */
namespace Chemistry
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  using Base;
  using Mathematics;
  
  /// <summary>
  /// Abstract structure optimizer.
  /// </summary>
  public abstract class StructureOptimizer : IStructureProcessor, IIterativeProcessor
  {
    #region Constructors

    protected StructureOptimizer()
    {
    }
    
    #endregion Constructors

    #region Public properties

    [Browsable(false)]         
    public abstract int CountCycles { get; }
        
    #endregion // of Public properties

    #region Public methods

    public abstract void Close();
    /// <summary>
    /// Implementations return whether a cycle was carried out. StructureOptimizerChemSpace3D
    /// returns false once its queue is used up.
    /// </summary>
    public abstract bool DoNextCycle();
        
    [Browsable(false)]         
    public abstract bool IsInitialized { get; }

    public abstract void Reset();      
    #endregion Public methods
  }

  /// <summary>
  /// Structure optimizer by optimization in Cartesian space.
  /// </summary>
  public class StructureOptimizerChemSpace3D : StructureOptimizer
  {      
    #region Constructors

    /// <summary>
    /// Throws on a null mechanics object, which is why IsInitialized can rely on the field. The two
    /// clones get their internal coordinate setup once here, so IsStructureDuplicate only loads
    /// coordinates and converts them.
    /// </summary>
    public StructureOptimizerChemSpace3D (IMolecularMechanics molecularMechanics) 
    {
      if (molecularMechanics == null) throw new ArgumentNullException("molecularMechanics");
      this.molecularMechanics = molecularMechanics;
      this.molecularSystemA = molecularMechanics.MolecularModel.MolecularSystem.Clone();
      this.molecularSystemB = molecularMechanics.MolecularModel.MolecularSystem.Clone();
      this.molecularSystemA.SetupInternalCoordinates();
      this.molecularSystemB.SetupInternalCoordinates();
    }
    
    #endregion // of Constructors

    #region Public properties

    [Browsable(false)]
    public override bool IsInitialized
    {
      get { return (this.molecularMechanics != null); }
    }
    
    [Browsable(false)]
    public IMolecularMechanics MolecularMechanics 
    {
      get { return this.molecularMechanics; }
    }

    [Browsable(false)]
    public int CountStructures 
    {
      get { return this.optimizedStructures.Count; }
    }

    /// <summary>
    /// A negative count returns every result and zero returns an empty array. A positive count
    /// returns at most that many from the front of the filtered list; for example, 3 of 5 stored
    /// results gives entries 0 to 2.
    /// </summary>
    public StructureInfo[] GetStructuresFromProcess (int maxStructures)
    {
      if (maxStructures < 0)
        return this.optimizedStructures.ToArray();
      else if (maxStructures == 0)
        return new StructureInfo[0];
      else if (this.optimizedStructures.Count > maxStructures)
        return this.optimizedStructures.GetRange(0, maxStructures).ToArray();
      else 
        return this.optimizedStructures.ToArray();
    }

    /// <summary>
    /// Loads the optimized coordinates, or with nativeStructure set the coordinates the
    /// optimization started from, into the molecular mechanics object. A negative index does
    /// nothing, an index past the end throws from the list indexer, and a result lacking the chosen
    /// coordinates is skipped.
    /// </summary>
    public void SetCurrentStructure (int index, bool nativeStructure)
    {
      if (index > -1)
      {
        if (nativeStructure)
        {
          if (this.optimizedStructures[index].CartesianCoordinatesNative != null)
          {
            this.molecularMechanics.SetCartesianCoordinates(this.optimizedStructures[index].CartesianCoordinatesNative);
          }
        }
        else
        {
          if (this.optimizedStructures[index].CartesianCoordinates != null)
          {
            this.molecularMechanics.SetCartesianCoordinates(this.optimizedStructures[index].CartesianCoordinates);
          }
        }
      }
    }

    [Browsable(false)]    
    public double LowestEnergy
    {
      // Reads the first entry of the filtered list and reports 0.0 when there are none. Since 0.0
      // can also be a real energy, check CountStructures first.
      get { return (this.optimizedStructures.Count > 0) ? this.optimizedStructures[0].Energy : 0.0; }
    }

    public double[] GetCartesianCoordinates (int index)
    {
      return this.optimizedStructures[index].CartesianCoordinates;
    }

    public bool GetConverged (int index)
    {
      return this.optimizedStructures[index].Converged;
    }     

    public int GetFound (int index)
    {
      return this.optimizedStructures[index].Found;
    }
    
    public double GetEnergy (int index)
    {
      return this.optimizedStructures[index].Energy;
    }
    
    public double GetEnergyNative (int index)
    {
      return this.optimizedStructures[index].EnergyNative;
    }

    public double GetEnergyDelta (int index)
    {
      // Energy gained by optimization. For example, a native energy of 12.5 and an optimized
      // energy of 8.0 give 4.5.
      return GetEnergyNative(index) - GetEnergy(index);
    }

    public double GetRmsGradient (int index)
    {
      return this.optimizedStructures[index].RmsGradient;
    }

    public int GetUsed (int index)
    {
      return this.optimizedStructures[index].Used;
    }

    [Browsable(false)]         
    public override int CountCycles 
    {
      get { return this.countCycles; }
    }
    #endregion

    #region Public, private, and internal methods

    public override void Close()
    {
    }

    public void Cancel()
    {
      this.molecularMechanics.CancelOptimization();
    }

    /// <summary>
    /// Each call optimizes one queued structure, advances processIndex, and refilters the whole
    /// result list. It returns false without doing any work when the queue is empty or fully
    /// processed, which tells the caller to stop or add more structures.
    /// </summary>
    public override bool DoNextCycle()
    {
      bool running = false;

      if (this.structuresToProcess.Count > 0)
      {
        if (this.processIndex < this.structuresToProcess.Count)
        {
          this.Optimize(this.structuresToProcess[this.processIndex ++]);
          ApplyStructureFilters();

          countCycles ++;
          running = true;
        }
      }
      
      return running;
    }

    /// <summary>
    /// The input coordinates are loaded and a separate array copy is kept as the native
    /// coordinates. The single-point calculation runs before the native energy is read. Energy, RMS
    /// gradient and coordinates are read after DoOptimization and before EndOptimization. Found
    /// starts at 1 so that merging duplicates adds up how often a minimum was reached.
    /// </summary>
    private void Optimize (StructureInfo structureToOptimize)
    {
      StructureInfo optimizedStructure = new StructureInfo();
      optimizedStructure.Found = 1;
      this.molecularMechanics.SetCartesianCoordinates(structureToOptimize.CartesianCoordinates);
      optimizedStructure.CartesianCoordinatesNative = (double[]) structureToOptimize.CartesianCoordinates.Clone();

      this.molecularMechanics.BeginOptimization(false);      
      this.molecularMechanics.CalcSinglePoint();
      optimizedStructure.EnergyNative = this.molecularMechanics.CalcEnergy();
      // The returned flag is the one checked by the Converged acceptance criterion.
      optimizedStructure.Converged = this.molecularMechanics.DoOptimization();
      optimizedStructure.Energy = this.molecularMechanics.CalcEnergy();
      optimizedStructure.RmsGradient = this.molecularMechanics.CalcRmsGradient();
      optimizedStructure.CartesianCoordinates = this.molecularMechanics.GetCartesianCoordinates();
      this.molecularMechanics.EndOptimization(false);
                  
      this.optimizedStructures.Add(optimizedStructure); 
    }
    
    /// <summary>
    /// Sorts by energy and rebuilds the list, keeping a structure only if it duplicates none
    /// already kept. Example with minEnergyDifference 0.0005, window 2.52 and all results
    /// converged: energies 1.0, 1.0003, 2.0 and 4.0 become 1.0 (Found 2), 2.0 and 4.0, and then the
    /// bound 1.0 + 2.52 = 3.52 removes 4.0. With fewer than two results nothing here runs.
    /// </summary>
    private void ApplyStructureFilters()
    {
      if (this.optimizedStructures.Count > 1)
      {
        // Create a new energy ordered list of optimized structures 
        // by adding only bottom energy, non duplicated structures 
        // that have converged.
        this.optimizedStructures.Sort(StructureInfo.CompareByEnergy);
        List<StructureInfo> bottomEnergyStructures = new List<StructureInfo>(this.optimizedStructures.Count);

        for (int i = 0; i < this.optimizedStructures.Count; ++ i)
        {
          StructureInfo c = this.optimizedStructures[i];
          bool add = true;
                    
          // Start with the bottom energy structure.
          for (int j = 0; j < bottomEnergyStructures.Count; ++ j)
          {
            StructureInfo b = bottomEnergyStructures[j];
            System.Diagnostics.Debug.Assert((b.Energy <= c.Energy), "Structure duplication checks: Basic precondition: 'b.Energy <= a.Energy' not satisfied");
                        
            // Add structure that converged.
            if (UseStructureAcceptanceCriterion(StructureAcceptanceCriterion.Converged))
            {
              // Once a structure has been kept, an unconverged candidate is rejected here. For the
              // first candidate, the check after the loop does the same.
              if (!c.Converged) { add = false; break; } 
            }
          
            // Energy duplication test.
            if (UseStructureAcceptanceCriterion(StructureAcceptanceCriterion.Energy)) 
            {
              if (IsEnergyDuplicate(c, b))
              {
                // The kept structure absorbs the duplicate's Found and Used counts. If the
                // duplicate started from a lower native energy, the kept structure also takes over
                // that energy and its native coordinates, so it keeps the best start seen for this
                // minimum.
                b.Found += c.Found;
                // So do the picks as a start, which the usage-directed selection counts.
                b.Used += c.Used;
                if (c.EnergyNative < b.EnergyNative)
                {
                  b.EnergyNative = c.EnergyNative;
                  b.CartesianCoordinatesNative = c.CartesianCoordinatesNative;
                }
                add = false; break;
              }
            }
            
            // Structure duplication test.
            if (UseStructureDuplicationTest(StructureDuplicationTest.ByTorsionalMeanDeviation) ||
                UseStructureDuplicationTest(StructureDuplicationTest.ByTorsionalRms))
            {
              if (IsStructureDuplicate(c, b))
              {
                b.Found += c.Found;
                b.Used += c.Used;
                add = false; break;
              }
            }
          }

          // Structure passed all filters.
          if (add && (c.Converged || !UseStructureAcceptanceCriterion(StructureAcceptanceCriterion.Converged))) 
          {
            bottomEnergyStructures.Add(c);
          }          
        }
        
        this.optimizedStructures.Clear();
        this.optimizedStructures = bottomEnergyStructures;          
                                  
        // Apply energy window.
        double upperEnergyBound = (this.optimizedStructures.Count > 0) ? this.optimizedStructures[0].Energy + this.energyWindow : 0.0;
        while (this.optimizedStructures.Count > 0 && this.optimizedStructures[this.optimizedStructures.Count-1].Energy > upperEnergyBound)
          if (this.optimizedStructures.Count > 0) this.optimizedStructures.RemoveAt(this.optimizedStructures.Count-1); else { break; };
        
        // Apply max structures.
        while (this.optimizedStructures.Count > this.maxStructures)
          if (this.optimizedStructures.Count > 0) this.optimizedStructures.RemoveAt(this.optimizedStructures.Count-1); else { break; };
      }
    }
    
    /// <summary>
    /// The comparison is strict. With minEnergyDifference 0 no two structures count as energy
    /// duplicates, while with 0.0005 energies of 1.0 and 1.0004 do.
    /// </summary>
    private bool IsEnergyDuplicate(StructureInfo a, StructureInfo b)
    {
      double difference = a.Energy - b.Energy;
      return Math.Abs(difference) < this.minEnergyDifference;
    }
    
    /// <summary>
    /// Each configured test builds its own distance calculator, loads a into molecularSystemA and b
    /// into molecularSystemB, derives internal coordinates, and compares the torsional distance
    /// with minTorsionalDistance in radians (30 degrees is about 0.5236). The flag is overwritten
    /// on every pass, so with several tests the last one in the array decides. The Cartesian RMS,
    /// ARDF and USR tests throw NotImplementedException when reached.
    /// </summary>
    private bool IsStructureDuplicate(StructureInfo a, StructureInfo b)
    {
      bool isStructureDuplicate = false;
      
      for (int i = 0; i < this.structureDuplicationTests.Length; ++ i)
      {
        MolecularDistanceCalculator3D directedStructureDistanceCalculator = new MolecularDistanceCalculator3D();
        
        switch(this.structureDuplicationTests[i])
        {
          case StructureDuplicationTest.ByTorsionalMeanDeviation :
            directedStructureDistanceCalculator.MolecularDescriptorType = MolecularDescriptorType3D.Torsions;
            directedStructureDistanceCalculator.Metric = Metric.ManhattanMean;
            break;

          case StructureDuplicationTest.ByTorsionalRms :
            directedStructureDistanceCalculator.MolecularDescriptorType = MolecularDescriptorType3D.Torsions;
            directedStructureDistanceCalculator.Metric = Metric.EuclideanRms;
            break;

          case StructureDuplicationTest.ByCartesianRms :
            throw new NotImplementedException("StructureOptimizer.IsStructureDuplicate: The current version does not provide cartesian RMS calculations.");

          case StructureDuplicationTest.ByArdf3D :
            throw new NotImplementedException("StructureOptimizer.IsStructureDuplicate: The current version does not provide cartesian ARDF calculations.");

          case StructureDuplicationTest.ByUsr3D :
            throw new NotImplementedException("StructureOptimizer.IsStructureDuplicate: The current version does not provide cartesian USR calculations.");

          case StructureDuplicationTest.ByGap3D :
            break;
        }
        
        if (directedStructureDistanceCalculator != null)
        {
          this.molecularSystemA.SetCartesianCoordinates(a.CartesianCoordinates);
          this.molecularSystemA.CartesianToInternal();
          directedStructureDistanceCalculator.MolecularSystemA = this.molecularSystemA;

          this.molecularSystemB.SetCartesianCoordinates(b.CartesianCoordinates);
          this.molecularSystemB.CartesianToInternal();
          directedStructureDistanceCalculator.MolecularSystemB = this.molecularSystemB;

          isStructureDuplicate = directedStructureDistanceCalculator.Distance < this.minTorsionalDistance;
        }
      }
        
      return isStructureDuplicate;
    }

    /// <summary>
    /// Linear membership test over the configured array. The same pattern serves acceptance
    /// criteria below.
    /// </summary>
    private bool UseStructureDuplicationTest (StructureDuplicationTest structureDuplicationTest)
    {
      for (int i = 0; i < this.structureDuplicationTests.Length; ++ i)
        if (this.structureDuplicationTests[i] == structureDuplicationTest)
          return true;
      return false;
    }

    private bool UseStructureAcceptanceCriterion (StructureAcceptanceCriterion structureAcceptanceCriterion)
    {
      for (int i = 0; i < this.structureAcceptanceCriteria.Length; ++ i)
        if (this.structureAcceptanceCriteria[i] == structureAcceptanceCriterion)
          return true;
      return false;
    }

    /// <summary>
    /// Clears the queue, the results and the counters. Settings and the molecular mechanics
    /// coordinates are left as they are.
    /// </summary>
    public override void Reset()
    {   
      this.optimizedStructures.Clear();
      this.structuresToProcess.Clear();
      this.processIndex = 0;
      this.countCycles = 0;
    }

    #endregion // of Public, private, and internal methods

    #region Public methods

    /// <summary>
    /// With removeExistingStructures set, the queue restarts at index 0. Otherwise the new
    /// structures are appended, and DoNextCycle reaches them only after any earlier entries it has
    /// not processed yet.
    /// </summary>
    public void AddStructuresToProcess(StructureInfo[] structures, bool removeExistingStructures)
    {
      if (structures == null) throw new System.ArgumentNullException("structures");

      if (removeExistingStructures) 
      { 
        this.structuresToProcess.Clear(); 
        this.processIndex = 0; 
      }
      this.structuresToProcess.AddRange(structures);
    }

    #endregion

    #region Public properties used by the property grid

    // Acceptance criteria

    [Category("Acceptance")]
    [Description("The criterion to check for acceptance.")]
    public StructureAcceptanceCriterion[] StructureAcceptanceCriteria
    {
      get { return this.structureAcceptanceCriteria; }
      set { this.structureAcceptanceCriteria = value; }
    }

    [Category("Acceptance")]
    [Description("The energy window ΔE with respect to the lowest energy found E° (GEM). Energies E > (E° + ΔE) are discarded.")]
    public double EnergyWindow
    {
      // Compared against the first result's energy in ApplyStructureFilters. A window of 0 keeps
      // only results whose energy does not exceed that first one.
      get { return this.energyWindow; }
      set 
      { 
        if (value < 0.0) throw new ArgumentOutOfRangeException("EnergyWindow", 
          "The value of the energy window above the lowest energy found must satisfy condition: ΔE ≥ 0");    
        this.energyWindow = value;
      }
    }

    // Duplication tests

    [Category("Duplication")]
    [Description("The minimum required energy difference ΔE between two optimized structures. Structures of energies |(E1 - E2)| < ΔE are considered duplicates.")]
    public double MinEnergyDifference
    {
      get { return this.minEnergyDifference; }
      set 
      { 
        if (value < 0.0) throw new ArgumentOutOfRangeException("MinEnergyDifference", 
          "The value of the minimum required energy difference between two optimized structures must satisfy condition: ΔE ≥ 0");    
        this.minEnergyDifference = value;
      }
    }

    [Category("Duplication")]
    [Description("The minimum required torsional distance ΔΦ between two optimized structures. Structures with |(ΔΦ1 - ΔΦ2)| < ΔΦ are considered duplicates.")]
    public double MinTorsionalDistance
    {
      get { return MathExt.ToDegrees(this.minTorsionalDistance); }
      set 
      {
        if (value < 0.0) throw new ArgumentOutOfRangeException("MinTorsionalDistance", 
          "The value of the minimum required torsional distance between two optimized structures must satisfy condition: ΔΦ ≥ 0");
        // Stored in radians for comparison with the calculator's distance. For example, setting 45
        // stores about 0.7854.
        this.minTorsionalDistance = MathExt.ToRadians(value);
      }
    }

    [Category("Duplication")]
    [Description("The tests to check for structure duplication.")]
    public StructureDuplicationTest[] StructureDuplicationTests
    {
      get { return this.structureDuplicationTests; }
      set 
      {
        // Null is rejected because UseStructureDuplicationTest and IsStructureDuplicate read the
        // array's Length.
        if (value == null) throw new System.ArgumentNullException("StructureDuplicationTests"); 
        this.structureDuplicationTests = value; 
      }
    }

    // Limits

    [Category("Limits")]
    [Description("The maximum number of optimized structures to keep.")]
    public int MaxStructures
    {
      get { return this.maxStructures; }
      set 
      { 
        // At least 1, so trimming in ApplyStructureFilters always leaves the first result.
        if (value < 1) throw new ArgumentOutOfRangeException("MaxStructures", 
          "The value of the maximum number of optimized structures to keep must satisfy condition: N ≥ 1");    
        this.maxStructures = value;
      }
    }

    #endregion

    #region Private and protected data members

    private IMolecularMechanics molecularMechanics = null;
    /// <summary>
    /// Queue of start structures. processIndex points at the next one to optimize and only resets
    /// through Reset or a replacing AddStructuresToProcess.
    /// </summary>
    private List<StructureInfo> structuresToProcess = new List<StructureInfo>();
    private int processIndex = 0;
    
    private List<StructureInfo> optimizedStructures = new List<StructureInfo>(100);
    /// <summary>
    /// By default both the energy duplicate test and the convergence requirement apply.
    /// </summary>
    private StructureAcceptanceCriterion[] structureAcceptanceCriteria = new StructureAcceptanceCriterion[] 
    { 
      StructureAcceptanceCriterion.Energy, 
      StructureAcceptanceCriterion.Converged, 
      StructureAcceptanceCriterion.None 
    };

    private double energyWindow = 2.52;
    /// <summary>
    /// Holds seven entries, each the enum type's default value, until StructureDuplicationTests is
    /// assigned.
    /// </summary>
    private StructureDuplicationTest[] structureDuplicationTests = new StructureDuplicationTest[7];
    private double minEnergyDifference = 0.0005;            // in KJ/mol 
    private double minTorsionalDistance = MathExt.ToRadians(30.0);  // in radians
    private int maxStructures = 100;

    private int countCycles = 0;
    /// <summary>
    /// Scratch systems for IsStructureDuplicate. Their coordinates are overwritten on every
    /// comparison.
    /// </summary>
    private MolecularSystem molecularSystemA = null;
    private MolecularSystem molecularSystemB = null;

    #endregion
  }    
}
