using System;
using System.Collections.Generic;
using Base;

namespace Evolution
{
  /// <summary>
  /// Represents a set of evolutionary processes. It is meant for user interface classes and allows for easy evolution tracking and control.
  /// </summary>
  public class EvolutionModel
  {
    /// <summary>
    /// Processes keep the order in which they were added, which is the order the indexer exposes.
    /// </summary>
    private List<EvolutionProcess> evolutionProcesses = new List<EvolutionProcess> ();

    /// <summary>
    /// Initializes a new instance of the EvolutionModel class.
    ///</summary>
    public EvolutionModel ()
    {
    }

    /// <summary>
    ///   Returns the evolutionary process at index.
    /// </summary>
    /// <value>The evolutionary processat index.</value>
    public EvolutionProcess this [int index]
    {
      get
      {
        // An index outside 0..CountEvolutionProcesses-1 throws ArgumentOutOfRangeException from
        // the list.
        return evolutionProcesses [index];
      }
    }

    /// <summary>
    ///   Returns the count of evolution processes.
    /// </summary>
    /// <value>The count of evolution processes.</value>
    public int CountEvolutionProcesses
    {
      get
      {
        return evolutionProcesses.Count;
      }
    }

    /// <summary>
    /// Adds the specified <paramref name="evolutionProcess"/> to the evolution model.
    ///</summary>
    /// <param name="evolutionProcess">The <see cref="EvolutionProcess"/> to add/track in the evolution model.</param>
    /// <exception cref="ArgumentNullException"><paramref name="evolutionProcess"/> is <c>null</c>.</exception>
    /// <exception cref="Base.DuplicateObjectException">The specified evolutionary process is already part of the evolution model.</exception>
    public void Add (EvolutionProcess evolutionProcess)
    {
      if (evolutionProcess == null)
        throw new ArgumentNullException ("evolutionProcess");

      // Duplicates are rejected, so each process is tracked at most once. Contains relies on the
      // process's Equals.
      if (Contains (evolutionProcess))
        throw new DuplicateObjectException (
          "The specified evolutionary process is already part of the evolution model: " +
          evolutionProcess.ToString (), "evolutionProcess");

      // Reached only for a non-null process not yet present.
      evolutionProcesses.Add (evolutionProcess);
    }

    /// <summary>
    /// Determines whether the specified evolution process is contained in the evolution model.
    ///</summary>
    /// <param name="evolutionProcess">The process to search for.</param>
    /// <returns><c>true</c> if the specified <paramref name="evolutionProcess" /> is contained; otherwise, <c>false</c>.</returns>
    public bool Contains (EvolutionProcess evolutionProcess)
    {
      // List.Contains compares with Equals, which is reference identity unless the process type
      // overrides it.
      return evolutionProcesses.Contains (evolutionProcess);
    }
  }
}
