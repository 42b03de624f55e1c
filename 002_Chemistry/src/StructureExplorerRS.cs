/*
 * Generates new start structures by randomly perturbing a stored start structure. Each cycle loads
 * that structure into the molecular system owned by the molecular mechanics model and converts it
 * to internal coordinates. It then changes a selection of ring and pseudo ring coordinates, or of
 * bond torsions for molecules without ring coordinates, and converts back to Cartesian
 * coordinates. The result replaces the single structure held for GetStructuresFromProcess.
 * SelectStructuresToProcess chooses one of the supplied structures by usage and makes it the new
 * start structure. The property-grid settings steer selection and modification; they are shown as
 * percentages and degrees but stored as fractions and radians.
 */
namespace Chemistry
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;

  using Base;
  using Mathematics;

  /// <summary>
  /// Structure explorer by random search.
  /// </summary>
  public class StructureExplorerRS : StructureExplorer 
  {
    /// <summary>
    /// The start structure is taken from the current coordinates of the molecular mechanics object.
    /// Every cycle randomizes from these until SelectStructuresToProcess supplies another.
    /// </summary>
    public StructureExplorerRS (IMolecularMechanics molecularMechanics, StructureExplorationType structureExplorationType)
      : base(molecularMechanics, structureExplorationType, StructureExplorerType.RandomSearch)
    {
      this.initialStructure = new StructureInfo();
      this.initialStructure.CartesianCoordinates = molecularMechanics.GetCartesianCoordinates();
    }

      #region Public properties

    [Browsable(false)]
    public override int CountCycles 
    {
      get { return this.countCycles; }
    }

    [Browsable(false)]
    public override bool IsInitialized 
    {
      // No setup step exists, so the explorer reports itself ready as soon as it is constructed.
      get { return true; }
    }
    
    #endregion // of Public properties

    #region Public methods

    public override void Close()
    {
    }

    /// <summary>
    /// Each call produces exactly one randomized structure from the current start structure and
    /// drops the one from the previous call, so fetch it through GetStructuresFromProcess before
    /// calling again. The return value is always false, yet the cycle count still grows by one.
    /// </summary>
    public override bool DoNextCycle()
    {
      bool running = false;

      this.structuresFromProcess.Clear();
      StructureInfo randomizedStructure = this.RandomizeStructure(this.initialStructure);
      this.structuresFromProcess.Add(randomizedStructure);
      ++ this.countCycles;

      return running;
    }

    /// <summary>
    /// Modify a bond torsion value at given index for a given molecule by
    /// updating the corresponding ValueNew property.
    /// </summary>
    private void ModifyBondTorsionValue (Molecule molecule, int bondTorsionIndex)
    {      
      double value, valueDeg;

      // SetRandomValue draws a fresh angle from the range and increment, ignoring the current one.
      // AddRandomOffset reads the current torsion value and passes it to the randomizer with the
      // same range and increment, so the new value depends on the old. Both pass radians, as
      // stored by the TorsionalRange and TorsionalIncrement setters, and any other mode leaves the
      // torsion unchanged.
      switch (this.torsionModifyMode)
      {          
        case TorsionModifyMode.SetRandomValue :
          value = MolecularModeller.GetRandomValueBondTorsion(this.torsionalRange, this.torsionalIncrement);
          valueDeg = MathExt.ToDegrees(value);
          molecule.SetValueBondTorsion(bondTorsionIndex, value, false);
          break;

        case TorsionModifyMode.AddRandomOffset :
          value = molecule.GetBondTorsion(bondTorsionIndex).Value;
          valueDeg = MathExt.ToDegrees(value);
          value = MolecularModeller.RandomizeValueBondTorsion(value, this.torsionalRange, this.torsionalIncrement);
          molecule.SetValueBondTorsion(bondTorsionIndex, value, false);
          break;
      }
    }

    /// <summary>
    /// Modify the value of a given ring coordinate for a given molecule,
    /// including calculation of the corresponding cartesian coordinates.
    /// </summary>
    private void ModifyRingCoordinateValue (Molecule molecule, int ringIndex, int coordinateIndex)
    {
      // The coordinate type decides which raster is used. Each case draws a new value between
      // domain[0] and domain[1] of that coordinate and passes the raster along, which with the
      // defaults is 54 for stretching, 72 for folding and 24 for torsion coordinates.
      RingCoordinateType ringCoordinateType = molecule.GetRingCoordinateType(ringIndex, coordinateIndex);
      double[] domain;
      double newValue;
      
      switch (ringCoordinateType)
      {
        case RingCoordinateType.Stretching :
          domain = molecule.GetRingCoordinateDomain(ringIndex, coordinateIndex);
          newValue = this.randomizer.NextDouble(domain[0], domain[1], stretchingCoordinateRaster);
          molecule.SetRingCoordinate(ringIndex, coordinateIndex, newValue);
          break;

        case RingCoordinateType.Folding :
          domain = molecule.GetRingCoordinateDomain(ringIndex, coordinateIndex);
          newValue = this.randomizer.NextDouble(domain[0], domain[1], foldingCoordinateRaster);
          molecule.SetRingCoordinate(ringIndex, coordinateIndex, newValue);
          break;

        case RingCoordinateType.Torsion :
          domain = molecule.GetRingCoordinateDomain(ringIndex, coordinateIndex);
          newValue = this.randomizer.NextDouble(domain[0], domain[1], torsionCoordinateRaster);
          molecule.SetRingCoordinate(ringIndex, coordinateIndex, newValue);
          break;

        // Any other type, Flapping among them, is handled only through the pseudo ring
        // coordinates. Reaching this case aborts the whole randomization with an exception.
        default:
          throw new NotImplementedException("StructureExplorerRS.ModifyRingCoordinate: No strategy available for modifying ring coordinates of type: " + ringCoordinateType.ToString());
      }
    }

    /// <summary>
    /// Modify one of the pseudo ring coordinates at given index for a given molecule.
    /// </summary>
    private void ModifyPseudoRingCoordinateValue (Molecule molecule, int ringIndex, int coordinateIndex)
    {
      // Currently, we only modify coordinates that define a ring flapping motion.
      Debug.Assert(RingCoordinateType.Flapping == molecule.GetPseudoRingCoordinateType(ringIndex, coordinateIndex),
        "StructureExplorerRS.ModifyPseudoRingCoordinateValue: Expected a pseudo ring coordinate of type: Flapping");

      // Pseudo coordinates are drawn with a fixed raster of 1 rather than a configurable one. The
      // type check above runs only in debug builds.
      double[] domain = molecule.GetPseudoRingCoordinateDomain(ringIndex, coordinateIndex);
      double newValue = randomizer.NextDouble(domain[0], domain[1], 1);
      molecule.SetPseudoRingCoordinate(ringIndex, coordinateIndex, newValue);
    }

    /// <summary>
    /// Works on the single molecular system of the molecular mechanics model, so after the call
    /// that system holds the randomized coordinates and not the input ones. Reset puts the start
    /// coordinates back.
    /// </summary>
    private StructureInfo RandomizeStructure (StructureInfo structure)
    {
      StructureInfo randomizedStructure = new StructureInfo();

      // The molecular mechanics manager provides only one molecular system
      // the first time. Each time it is queried for will deliver the same.
      MolecularSystem molecularSystem = this.MolecularMechanics.MolecularModel.MolecularSystem;
      molecularSystem.SetCartesianCoordinates(structure.CartesianCoordinates);
      molecularSystem.CartesianToInternal();

      // Both lists are reused for every molecule and ring and cleared before each selection. The
      // constructor arguments only set the initial capacity.
      List<int> bondTorsionIndexes = new List<int>(molecularSystem.CountAtoms);
      List<int> ringCoordinateIndexes = new List<int>(molecularSystem.CountRings * 18);
      for (int moleculeIndex = 0; moleculeIndex < molecularSystem.CountMolecules; ++moleculeIndex)
      {
        Molecule molecule = molecularSystem[moleculeIndex];
        
        // A molecule with ring coordinates gets only ring and pseudo ring changes here and keeps
        // its bond torsions. A molecule without them gets only torsion changes.
        if (molecule.RingCoordinatesType != RingCoordinatesType.None)
        {
          for (int ringIndex = 0; ringIndex < molecule.CountRings; ++ ringIndex)
          {
            // Select ring coordinates to be modified.
            ringCoordinateIndexes.Clear();
            SelectRingCoordinates(molecule, ringIndex, false, ringCoordinateIndexes);

            // Modify selected ring coordinates.
            for (int j = 0; j < ringCoordinateIndexes.Count; ++ j)              
              ModifyRingCoordinateValue(molecule, ringIndex, ringCoordinateIndexes[j]);

            // Select ring pseudo coordinates to be modified.
            ringCoordinateIndexes.Clear();
            SelectRingCoordinates(molecule, ringIndex, true, ringCoordinateIndexes);

            // Modify selected ring pseudo coordinates.
            for (int j = 0; j < ringCoordinateIndexes.Count; ++ j)
              ModifyPseudoRingCoordinateValue(molecule, ringIndex, ringCoordinateIndexes[j]);
          }
        }
        else
        {
          // Select torsions to be modified.
          bondTorsionIndexes.Clear();
          SelectBondTorsions(molecule, bondTorsionIndexes);

          // Modify selected torsions.
          for (int j = 0; j < bondTorsionIndexes.Count; ++ j)
            ModifyBondTorsionValue(molecule, bondTorsionIndexes[j]);
        }
      }
      // Rebuilds the Cartesian coordinates from all modified internal coordinates in one pass,
      // after every molecule has been handled.
      molecularSystem.InternalToCartesian();
      
      // Get randomized structure.
      randomizedStructure.CartesianCoordinates = molecularSystem.GetCartesianCoordinates();

      return randomizedStructure;
    }

    /// <summary>
    /// Candidates are only those torsions with an index below CountDeterministicBondTorsions that
    /// IsRotatableBondTorsion reports as rotatable. Nothing is selected when GetCountRotatableBonds
    /// returns zero, and indexes are appended to the caller's list, which RandomizeStructure clears
    /// beforehand.
    /// </summary>
    private void SelectBondTorsions (Molecule molecule, List<int> bondTorsionIndexes)
    {
      int countRotatableBonds;
      
      switch (this.torsionSelectMode)
      {          
        case TorsionSelectMode.ByProbability :          
          countRotatableBonds = molecule.GetCountRotatableBonds();
          if (countRotatableBonds > 0)
          {
            for (int i = 0; i < molecule.CountDeterministicBondTorsions; ++i)
            {
              if (molecule.IsRotatableBondTorsion(i))
              {
                // Add bond torsion to the modification list on success.
                if (this.torsionSelectProbability >= this.randomizer.NextDouble())
                {
                  bondTorsionIndexes.Add(i);
                }
              }
            }
          }
          break;

        case TorsionSelectMode.ByPercentage :
          countRotatableBonds = molecule.GetCountRotatableBonds();
          if (countRotatableBonds > 0)
          {
            // Collect rotatable bonds.
            for (int i = 0; i < molecule.CountDeterministicBondTorsions; ++i)
              if (molecule.IsRotatableBondTorsion(i))
                bondTorsionIndexes.Add(i);

            // Select a percentage of the rotatable bonds.
            int countBondTorsionsToModify = (int) (this.torsionSelectPercentage * bondTorsionIndexes.Count);
            // The target count is truncated. For example, 7 rotatable torsions at 50% give
            // (int)3.5 = 3, so four randomly placed entries are removed. At 0% the list is
            // emptied, and at 100% all candidates stay.
            while (bondTorsionIndexes.Count > countBondTorsionsToModify)
            {
              int indexRemove = this.randomizer.Next(bondTorsionIndexes.Count);
              bondTorsionIndexes.RemoveAt(indexRemove);
            }
          }
          break;
      }
    }

    /// <summary>
    /// Select ring coordinates to be modified for a given molecule.
    /// </summary>
    private void SelectRingCoordinates
      (Molecule molecule, int ringIndex, bool pseudoRingCoordinates, List<int> ringCoordinateIndexes)
    {
      int countRingCoordinates;

      // Unlike torsions, every index from 0 up to the ring's coordinate count is a candidate. The
      // flag chooses between the pseudo count and the plain count for that ring.
      switch (this.ringCoordinateSelectMode)
      {
        case RingCoordinateSelectMode.ByProbability :
          countRingCoordinates = pseudoRingCoordinates ? molecule.GetCountPseudoRingCoordinates(ringIndex) :
            molecule.GetCountRingCoordinates(ringIndex);

          for (int i = 0; i < countRingCoordinates; ++ i)
            if (this.ringCoordinateSelectProbability >= this.randomizer.NextDouble())
              ringCoordinateIndexes.Add(i);
          break;

        case RingCoordinateSelectMode.ByPercentage :
          countRingCoordinates = pseudoRingCoordinates ? molecule.GetCountPseudoRingCoordinates(ringIndex) :
            molecule.GetCountRingCoordinates(ringIndex);

          for (int i = 0; i < countRingCoordinates; ++ i)
            ringCoordinateIndexes.Add(i);

          // Truncation works as for torsions: 6 coordinates at 50% keep 3 chosen at random, and 5
          // coordinates at 50% keep 2.
          int countRingCoordinatesToModify = (int) (this.ringCoordinateSelectPercentage * ringCoordinateIndexes.Count);
          while (ringCoordinateIndexes.Count > countRingCoordinatesToModify)
          {
            int indexRemove = this.randomizer.Next(ringCoordinateIndexes.Count);
            ringCoordinateIndexes.RemoveAt(indexRemove);
          }
          break;
      }
    }

    /// <summary>
    /// Clears the structures and counters and puts the molecular system back into the start
    /// structure.
    /// </summary>
    public override void Reset()
    {   
      // Restores the start coordinates through the molecular mechanics object. The start structure
      // chosen by SelectStructuresToProcess stays in place, so later cycles still randomize from
      // it.
      this.structuresFromProcess.Clear();
      this.countCycles = 0;
      this.MolecularMechanics.SetCartesianCoordinates(this.initialStructure.CartesianCoordinates);
    }

    #endregion Public methods

    #region Public properties used by the property grid

    [Browsable(false)]
    public override int CountStructures 
    {
      get { return this.structuresFromProcess.Count; }
    }

    /// <summary>
    /// Returns a new array holding the one structure of the last cycle, or an empty array before
    /// the first cycle and after Reset. maxStructures is not consulted.
    /// </summary>
    public override StructureInfo[] GetStructuresFromProcess(int maxStructures)
    {
      return this.structuresFromProcess.ToArray();
    }

    public override void SelectStructuresToProcess(StructureInfo[] structures)
    {
      // A null array throws. An empty array leaves the start structure as it is.
      if (structures == null) throw new System.ArgumentNullException("structures");

      if (structures.Length > 0)
      {          
        StructureSelector structureSelector = new UsageDirectedStructureSelector();
        StructureInfo selectedStructure = structureSelector.SelectStructure(structures);
        // The chosen structure's Used count is raised before its data are copied into the start
        // structure by CopyFrom. StructureOptimizerChemSpace3D adds up Used counts when it merges
        // duplicates.
        selectedStructure.Used += 1;

        this.initialStructure.CopyFrom(selectedStructure);
      }
    }

    // Bond torsions

    [Category("Torsion Selection")]
    [Description("The mode how to select torsions to be modified.")]
    public TorsionSelectMode TorsionSelectMode 
    {
      get { return this.torsionSelectMode; }
      set { this.torsionSelectMode = value; }
    }

    [Category("Torsion Selection")]
    [Description("The percentage of torsions to be modified.")]
    public double TorsionSelectPercentage 
    {
      // Shown as a percentage but stored as a fraction. Setting 25 stores 0.25, which
      // SelectBondTorsions multiplies by the number of candidates.
      get { return 100.0 * this.torsionSelectPercentage; }
      set 
      { 
        if (value < 0.0 || value > 100.0) throw new ArgumentOutOfRangeException("TorsionSelectPercentage", 
          "The value defining the percentage of torsion selection must satisfy condition: p ϵ [0%, 100%]");
        this.torsionSelectPercentage = value/100.0; 
      }
    }
    
    [Category("Torsion Selection")]
    [Description("The probability for selection of a torsion to be modified.")]
    public double TorsionSelectProbability 
    {
      // Stored as a fraction in [0, 1]. In ByProbability mode it is compared with each random
      // draw.
      get { return 100.0 * this.torsionSelectProbability; }
      set 
      { 
        if (value < 0.0 || value > 100.0) throw new ArgumentOutOfRangeException("TorsionSelectProbability", 
          "The value defining the probability of torsion selection must satisfy condition: p ϵ [0%, 100%]");
        this.torsionSelectProbability = value/100.0; 
      }
    }

    // Ring coordinates

    [Category("Ring Coordinate Selection")]
    [Description("The mode how to select ring coordinates to be modified.")]
    public RingCoordinateSelectMode RingCoordinateSelectMode 
    {
      get { return this.ringCoordinateSelectMode; }
      set { this.ringCoordinateSelectMode = value; }
    }

    [Category("Ring Coordinate Selection")]
    [Description("The percentage of ring coordinates to be modified.")]
    public double RingCoordinateSelectPercentage 
    {
      // Percentage in, fraction stored. Setting 50 stores 0.5, which SelectRingCoordinates applies
      // to each ring separately.
      get { return 100.0*this.ringCoordinateSelectPercentage; }
      set 
      { 
        if (value < 0.0 || value > 100.0) throw new ArgumentOutOfRangeException("RingCoordinateSelectPercentage", 
          "The value defining the percentage of ring coordinate selection must satisfy condition: p ϵ [0%, 100%]");
        this.ringCoordinateSelectPercentage = value/100.0; 
      }
    }
    
    [Category("Ring Coordinate Selection")]
    [Description("The probability for selection of a ring coordinate to be modified.")]
    public double RingCoordinateSelectProbability 
    {
      // Fraction compared with one random draw per ring coordinate in ByProbability mode.
      get { return 100.0 * this.ringCoordinateSelectProbability; }
      set 
      { 
        if (value < 0.0 || value > 100.0) throw new ArgumentOutOfRangeException("RingCoordinateSelectProbability", 
          "The value defining the probability of ring coordinate selection must satisfy condition: p ϵ [0%, 100%]");
        this.ringCoordinateSelectProbability = value/100.0; 
      }
    }

    // Randomizer

    [Category("Random Generator")]
    [Description("The starting value for the random generator.")]
    public int RandomSeed 
    {
      get { return this.randomSeed; }
      set 
      {
        // A new generator is created only when the seed actually changes. Assigning the current
        // value again keeps the sequence at its present position instead of restarting it.
        if (this.randomSeed != value)
        {
          this.randomSeed = value;
          this.randomizer = new Randomizer(this.randomSeed);
        }
      }
    }

    // Bond torsions

    [Category("Structure Modification")]
    [Description("The mode how to modify torsions.")]
    public TorsionModifyMode TorsionModifyMode 
    {
      get { return this.torsionModifyMode; }
      set { this.torsionModifyMode = value; }
    }
  
    [Category("Structure Modification")]
    [Description("The torsional range Φ ϵ [-φ, +φ] from which random values are selected to modify torsional angles.")]
    public double TorsionalRange 
    {
      get { return MathExt.ToDegrees(this.torsionalRange); }
      set 
      { 
        if (value < 0.0 || value > 180.0) throw new ArgumentOutOfRangeException("TorsionalRange", 
          "The value defining the torsional range Φ ϵ [-φ, +φ] must satisfy condition: φ ϵ [0°, 180°]");
        // Stored in radians. For example, 90 degrees becomes about 1.5708, and values above 180
        // degrees are rejected.
        this.torsionalRange = MathExt.ToRadians(value);
      }
    }

    [Category("Structure Modification")]
    [Description("The torsional increment Δφ used to subdivide the torsional range Φ.")]
    public double TorsionalIncrement 
    {
      get { return MathExt.ToDegrees(this.torsionalIncrement); }
      set 
      { 
        if (value < 0.01 || value > 180.0) throw new ArgumentOutOfRangeException("TorsionalIncrement", 
          "The value defining the torsional increment Δφ must satisfy condition: Δφ ϵ ]0°, 180°]");
        // The increment is capped at the range in force at the time of the call: with a 10 degree
        // range, setting 15 stores 10 degrees. A later change of TorsionalRange does not revisit
        // the stored increment.
        this.torsionalIncrement = (MathExt.ToRadians(value) > this.torsionalRange) ? this.torsionalRange : 
          MathExt.ToRadians(value);
      }
    }

    [Category("Structure Modification")]
    [Description("The raster Δf used to subdivide the range of ring folding coordinates qf ϵ [0, 1], where the increment is: Δqf=(qfMax-qfMin)/Δf.")]
    public int FoldingCoordinateRaster 
    {
      get { return this.foldingCoordinateRaster; }
      set 
      {
        // Rasters must be positive. The stored value is passed unchanged to the randomizer when a
        // folding coordinate is drawn.
        if (value <= 0) throw new ArgumentOutOfRangeException("FoldingCoordinateRaster", 
          "The raster Δf used to subdivide the range of ring folding coordinates qf ϵ [0, 1] must satisfy condition: Δf > 0");
        this.foldingCoordinateRaster = value; 
      }
    }

    [Category("Structure Modification")]
    [Description("The raster Δs used to subdivide the range of ring stretching coordinates qs ϵ [0, 1], where the increment is: Δqs=(qsMax-qsMin)/Δs.")]
    public int StretchingCoordinateRaster 
    {
      get { return this.stretchingCoordinateRaster; }
      set 
      {
        if (value <= 0) throw new ArgumentOutOfRangeException("StretchingCoordinateRaster", 
          "The raster Δs used to subdivide the range of ring stretching coordinates qs ϵ [0, 1] must satisfy condition: Δs > 0");
        this.stretchingCoordinateRaster = value; 
      }
    }

    [Category("Structure Modification")]
    [Description("The raster Δt used to subdivide the range of ring torsion coordinates qt ϵ [0, 1], where the increment is: Δqt=(qtMax-qtMin)/Δt.")]
    public int TorsionCoordinateRaster 
    {
      get { return this.torsionCoordinateRaster; }
      set 
      {
        if (value <= 0) throw new ArgumentOutOfRangeException("TorsionCoordinateRaster", 
          "The raster Δt used to subdivide the range of ring torsion coordinates qt ϵ [0, 1] must satisfy condition: Δt > 0");
        this.torsionCoordinateRaster = value; 
      }
    }
    #endregion

    #region Private and protected data members

    /// <summary>
    /// Start structure for every cycle. The constructor sets it, and SelectStructuresToProcess
    /// overwrites it in place.
    /// </summary>
    private StructureInfo                 initialStructure = null;
    /// <summary>
    /// Holds at most one entry: the structure of the last cycle.
    /// </summary>
    private List<StructureInfo>           structuresFromProcess = new List<StructureInfo>();
    
    /// <summary>
    /// The generator is created here without randomSeed. Only a change through RandomSeed replaces
    /// it with a seeded one.
    /// </summary>
    private Randomizer                    randomizer = new Randomizer();
    private int                           randomSeed = 12345678;

    private TorsionSelectMode             torsionSelectMode = TorsionSelectMode.ByProbability;
    /// <summary>
    /// Selection fractions in [0, 1], kept in range by the percentage and probability setters.
    /// </summary>
    private double                        torsionSelectProbability = 0.5;
    private double                        torsionSelectPercentage = 0.5;

    private TorsionModifyMode             torsionModifyMode = TorsionModifyMode.SetRandomValue;
    /// <summary>
    /// Radians, with defaults of 180 degrees for the range and 15 degrees for the increment.
    /// </summary>
    private double                        torsionalRange = MathExt.ToRadians(180.0);
    private double                        torsionalIncrement = MathExt.ToRadians(15.0);
    
    private RingCoordinateSelectMode      ringCoordinateSelectMode = RingCoordinateSelectMode.ByProbability;
    private double                        ringCoordinateSelectProbability = 1.0;
    private double                        ringCoordinateSelectPercentage = 0.5;

    private int                           stretchingCoordinateRaster = 54;
    private int                           foldingCoordinateRaster = 72;
    private int                           torsionCoordinateRaster = 24;

    /// <summary>
    /// Counts DoNextCycle calls since construction or the last Reset.
    /// </summary>
    private int                           countCycles = 0;

    #endregion
  }
}
