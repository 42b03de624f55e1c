using System;
using Base;

namespace Evolution
{
  /// <summary>
  /// Represents linear scaling of fitness values.
  /// </summary>
  /// <remarks>
  /// <img src="formel.png" alt="formula" />
  /// with a scaling factor f in [1,2]
  /// </remarks>
  public class LinearFitnessScaling : FitnessFinalizer
  {
    #region Constants

    /// <summary>
    /// Upper bound enforced by the ScalingFactor setter.
    /// </summary>
    public const double MaxScalingFactor = 2.0;

    public const double MinScalingFactor = 1.0;

    #endregion

    #region Instance fields

    private double scalingFactor = 1.0;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LinearFitnessScaling" /> class.
    /// </summary>
    public LinearFitnessScaling ()
    {
    }

    /// <summary>
    /// Private copy constructor, so only Clone duplicates an instance; it carries over the scaling
    /// factor.
    /// </summary>
    private LinearFitnessScaling (LinearFitnessScaling toCopy)
      : base (toCopy)
    {
      scalingFactor = toCopy.scalingFactor;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Clones the current evolution element.
    /// </summary>
    /// <returns>A shallow copy of the current evolution element.</returns>
    public override EvolutionObject Clone ()
    {
      return new LinearFitnessScaling (this);
    }

    /// <summary>
    /// Finalizes the mapped fitness (<see cref="Fitness.Mapped" />) of the individuals of a species to
    /// <see cref="Fitness.Final" />.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="population"/> is <c>null</c>.</exception>
    public override void FinalizeFitness (Population population)
    {
      if (population == null)
        throw new ArgumentNullException ("population");

      double average = population.GetMeanFitness (FitnessType.Mapped);
      double max = population.GetMaxFitness (FitnessType.Mapped);
      double min = population.GetMinFitness (FitnessType.Mapped);

      double alpha = 1.0;
      double beta = 0.0;

      // Scaling is chosen when the scaled minimum would stay non-negative. For example, with f =
      // 2, mean 5 and max 8 the threshold is (10 - 8) / 1 = 2, so a min of 3 scales. With mean 5,
      // max 10 and min 0 the threshold is 0, and mapping is used instead.
      if (min > (scalingFactor * average - max) / (scalingFactor - 1.0))
      {
        // no maluspoint -> scaling
        double delta = max - average;

        // When every individual shares the mean and max, delta is 0 and the identity transform
        // avoids dividing by zero.
        if (delta == 0.0)
        {
          alpha = 1.0;
          beta = 0.0;
        }
        else
        {
          // The mean maps to itself and the max maps to f times the mean. With f = 2, mean 5 and
          // max 8: alpha = 5/3 ≈ 1.667 and beta = -10/3 ≈ -3.333, so 8 becomes 10 and 5 stays 5.
          alpha = (scalingFactor - 1.0) * average / delta;

          beta = average * (max - scalingFactor * average) / delta;
        }
      }
      else
      {
        // maluspoint -> mapping
        double delta = average - min;

        if (delta == 0.0)
        {
          alpha = 1.0;
          beta = 0.0;
        }
        else
        {
          // The minimum maps to 0 and the mean maps to itself. With mean 5 and min 0: alpha = 1
          // and beta = 0.
          alpha = average / delta;

          beta = -(min * average) / delta;
        }
      }

      for (int i = 0; i < population.Size; i++)
      {
        var individual = population [i];

        // Only Final is written; Mapped stays untouched for later sorts and statistics.
        individual.Fitness [Fitness.Final] = alpha * individual.Fitness [Fitness.Mapped] + beta;
      }
    }

    #endregion

    #region Properties

    public double ScalingFactor
    {
      get
      {
        return scalingFactor;
      }
      set
      {
        // Values outside [1.0, 2.0] are rejected and the previous factor is kept.
        if (!IsValidScalingFactor (value))
          throw new ArgumentOutOfRangeException ("ScalingFactor", value,
                                                 "The scaling factor for linear fitness scaling must satisfy condition: f e [1.0, 2.0]");
        else
          scalingFactor = value;
      }
    }

    public override string Name
    {
      get
      {
        return "Linear fitness scaling";
      }
    }

    #endregion

    #region private members

    private static bool IsValidScalingFactor (double value)
    {
      return (MinScalingFactor <= value) && (value <= MaxScalingFactor);
    }

    #endregion
  }
}
