using System;

namespace Evolution
{
  /// <summary>
  /// Represents a logarithmic fitness mapper.
  /// </summary>
  /// <remarks>
  /// A logarithmic scaling means: roughly 10 * lg10 (|x|) where "x" denotes the raw fitness.
  /// </remarks>
  public class LogarithmicFitnessMapper : FitnessMapper
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LogarithmicFitnessMapper" /> class.
    /// </summary>
    public LogarithmicFitnessMapper ()
    {
    }

    protected LogarithmicFitnessMapper (LogarithmicFitnessMapper toCopy)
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
      return new LogarithmicFitnessMapper (this);
    }

    #endregion

    #region Properties

    public override string Name
    {
      get
      {
        return "Logarithmic fitness mapping";
      }
    }

    #endregion

    #region private members

    // Maps values to +- (10 * decimal exponent + mantissa) of |y|
    private static double MapFitness (double y)
    {
      // The magnitude is mapped and the sign is restored at the end, so negative raw values map
      // symmetrically.
      double x = Math.Abs (y);

      int log10 = 0;

      // Values below 10, including fractions, leave the loop at once and map to themselves. For
      // example, 0.5 maps to 0.5.
      while (x >= 10.0)
      {
        x /= 10.0;

        log10 += 1;
      }

      // The decade count contributes 10 per power and the remaining mantissa, in [1,10), is added.
      // For example, 2500 becomes 2.5 with log10 = 3, giving 32.5, and -2500 gives -32.5.
      double res = (10.0 * log10) + x;

      return (y < 0.0 ? -res : res);

    }

    /// <summary>
    /// Like the linear mapper, but on log-scaled values. The best individual gets the largest
    /// mapped value and the worst gets 0.
    /// </summary>
    protected override void MapFitness (Population population, double minFitnessRaw, double maxFitnessRaw)
    {
      if (population == null)
        throw new System.ArgumentNullException ("population");

      // Apply logarithmic scaling F = +- 10 * lg10 (|fitness|)
      Species spec = population.Species;

      // The bounds are mapped with the same function. It never decreases as its input grows, so
      // the mapped raw max and min remain the extremes of the mapped values.
      double maxFitnessLog10 = MapFitness (maxFitnessRaw);
      double minFitnessLog10 = MapFitness (minFitnessRaw);

      for (int i = 0; i < population.Size; i++)
      {
        var individual = population [i];

        double myfit = MapFitness (individual.Fitness [Fitness.Raw]);

        switch (spec.OptimizationType)
        {
          case OptimizationType.Minimization:
            individual.Fitness [Fitness.Mapped] = -myfit + maxFitnessLog10;
            break;

          case OptimizationType.Maximization:
            individual.Fitness [Fitness.Mapped] = myfit - minFitnessLog10;
            break;
        }
      }
    }
    #endregion
  }
}
