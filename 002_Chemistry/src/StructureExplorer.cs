using System.ComponentModel;

using Base;

namespace Chemistry
{
  /// <summary>
  /// This class is a base calls for exploring molecular structures.
  /// </summary>
  /// <remarks>
  /// The class provides methods to access the original molecular structure to initialize the search,
  /// to restore the molecular structure when the search is finished, and to get the most stable
  /// (native and available) molecular structure.
  /// </remarks>
  public abstract class StructureExplorer : IStructureProcessor, IIterativeProcessor
  {
    #region Members

    /// <summary>
    /// The reference to the interface to the molecular mechanics program used during structure selector and refinement. 
    /// </summary>
    private IMolecularMechanics molecularMechanics = null;


    /// <summary>
    /// The mode of structure exploration.
    /// </summary>
    private StructureExplorationType structureExplorationType = StructureExplorationType.ConformationalSearch;


    /// <summary>
    ///The type of structure exploration method.
    /// </summary>
    private StructureExplorerType structureExplorerType = StructureExplorerType.RandomSearch;

    #endregion


    #region Constructur & destructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="molecularMechanics">Reference to the interface to molecular mechanics.</param>
    /// <param name="structureExplorationType">The used structure exploration method.</param>
    protected StructureExplorer(IMolecularMechanics molecularMechanics, StructureExplorationType structureExplorationType, StructureExplorerType structureExplorerType)
    {
      // The reference is required because every derived explorer reads coordinates through it;
      // failing here keeps a half-built explorer from existing.
      if (molecularMechanics == null)
        throw new System.ArgumentNullException("molecularMechanics");

      // The reference is kept for the lifetime of the explorer and never replaced, so all derived
      // classes share one molecular mechanics instance.
      this.molecularMechanics = molecularMechanics;
      // Both type values are fixed at construction; the properties below expose them read-only, so
      // changing the mode means creating a new explorer.
      this.structureExplorationType = structureExplorationType;
      this.structureExplorerType = structureExplorerType;
    }

    #endregion


    #region Properties

    /// <summary>
    /// The type of structure exploration.
    /// </summary>
    [Category("General"),
    Description("The mode of structure exploration.")]
    public StructureExplorationType StructureExplorationType
    {
      get
      {
        return structureExplorationType;
      }
    }


    /// <summary>
    /// The type of structure exploration method.
    /// </summary>
    [Category("General"),
    Description("The strategy used for structure exploration.")]
    public StructureExplorerType StructureExplorerType
    {
      get
      {
        return structureExplorerType;
      }
    }


    /// <summary>
    /// The interface to the used molecular mechanics program.
    /// </summary>
    [Browsable(false)]
    public IMolecularMechanics MolecularMechanics
    {
      get
      {
        return molecularMechanics;
      }
    }

    #endregion


    #region Methods

    #region From IStructureProcessor

    /// <summary>
    /// Closes the exploration process (by doing all termination actions).
    /// </summary>
    public abstract void Close();


    #endregion

    #region From IIterativeProcessor


    /// <summary>
    /// The number of cycles (or time) to be done in structure exploration.
    /// </summary>
    [Browsable(false)]
    public abstract int CountCycles
    {
      // Derived classes decide the meaning of a cycle; the genetic algorithm explorer reports its
      // generation time here.
      get;
    }


    /// <summary>
    /// Carries out the next structure exploration step (iteration), e.g., creating a next generation.
    /// </summary>
    /// <returns>Indicates whether the next cycle was made or not.</returns>
    public abstract bool DoNextCycle();


    /// <summary>
    /// Determines whether the process is initialized.
    /// </summary>
    [Browsable(false)]
    public abstract bool IsInitialized
    {
      // Derived classes report whether their search engine exists, so callers can check before
      // running cycles.
      get;
    }            

        
    /// <summary>
    /// Resets this process (algorithm).
    /// </summary>
    public abstract void Reset();
    

    #endregion

    #region From IStructureSelector

    /// <summary>
    /// The number of potentially available structures were searched for.
    /// </summary>
    [Browsable(false)]
    public abstract int CountStructures
    {
      // Derived classes may count all candidates, not only potential conformers, so this can
      // exceed what GetStructuresFromProcess returns.
      get;
    }


    /// <summary>
    /// Gets a set of potential conformers as <see cref="StructureInfo"/> structures found in this process.
    /// </summary>
    /// <param name="maxStructures">The maximum number of structures returned by this method.
    /// It is meant as a check about the maximum number of structures that can be processes (e.g., optimized).
    /// If the number if -1 all potential conformers should be returned.</param>
    /// <returns>Array of structures.</returns>
    public abstract StructureInfo[] GetStructuresFromProcess(int maxStructures);
    

    /// <summary>
    /// Selects structure to be processed by invoking a <see cref="StructureFilter"/>.
    /// </summary>
    /// <param name="structures">Set of structures to be filtered from.</param>
    public abstract void SelectStructuresToProcess(StructureInfo[] structures);

    #endregion

    #endregion
  }
}
