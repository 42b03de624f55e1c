namespace Evolution
{
  /// <summary>
  /// Represents a fitness finalizer.
  /// </summary>
  public abstract class FitnessFinalizer : EvolutionElement
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FitnessFinalizer"/> class.
    /// </summary>
    protected FitnessFinalizer ()
    {
    }

    /// <summary>
    /// Copy constructor used by the Clone implementations of derived finalizers.
    /// </summary>
    protected FitnessFinalizer (FitnessFinalizer toCopy)
      : base (toCopy)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Finalizes the mapped fitness (<see cref="Fitness.Mapped" />) of the individuals of a species to
    /// <see cref="Fitness.Final" />.
    /// </summary>
    public abstract void FinalizeFitness (Population population);

    #endregion
  }
}
