namespace Evolution
{
  /// <summary>
  /// Represents a linear fitness mapper.
  /// </summary>
  /// <remarks>
  /// A linear scaling this
  /// <img src="fitness.png" alt="formula" />
  /// where fmin (fmax) denotes the minimum/maximum fitness encountered in the current population, respectively.
  /// </remarks>
  public class LinearFitnessMapper : FitnessMapper
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LinearFitnessMapper" /> class.
    /// </summary>
    public LinearFitnessMapper ()
    {
    }

    protected LinearFitnessMapper (LinearFitnessMapper toCopy)
      : base (toCopy)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Clones the current evolution element.
    /// </summary>
    /// <returns>A shallow copy of the current evolution element.</returns>
    public override EvolutionObject Clone ()
    {
      return new LinearFitnessMapper (this);
    }

    #endregion

    #region Properties

    public override string Name
    {
      get
      {
        return "Linear fitness mapping";
      }
    }

    #endregion

    #region protected members

    /// <summary>
    /// The result is always at least 0 and the best individual gets the largest value. For raw
    /// values 3, 7 and 10, maximisation gives 0, 4 and 7, and minimisation gives 7, 3 and 0.
    /// </summary>
    protected override void MapFitness (Population population, double minFitnessRaw, double maxFitnessRaw)
    {

      if (population == null)
        throw new System.ArgumentNullException ("population");

      Species spec = population.Species;
      int i;

      for (i = 0; i < population.Size; i++)
      {
        Individual individual = population [i];

        // An optimisation type with no case here leaves Mapped unchanged from the previous
        // generation.
        switch (spec.OptimizationType)
        {
          case OptimizationType.Minimization:
            individual.Fitness [Fitness.Mapped] = -individual.Fitness [Fitness.Raw] + maxFitnessRaw;
            break;

          case OptimizationType.Maximization:
            individual.Fitness [Fitness.Mapped] = individual.Fitness [Fitness.Raw] - minFitnessRaw;
            break;
        }
      }
    }
    #endregion
  }
}
