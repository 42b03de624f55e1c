using System;

namespace Evolution
{
  /// <summary>
  /// Applies fitness sharing.
  /// </summary>
  /// <remarks>
  /// The fitness of individuals in
  /// high populated regions of the search space is decreased with respect to
  /// their distance from other individuals.
  /// </remarks>
  public class FitnessSharing : FitnessFinalizer
  {
    #region Instance fields

    /// <summary>
    /// Preallocated for up to 200 individuals; it grows further below when needed.
    /// </summary>
    private double[] share = new double[Population.DefaultSize];

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FitnessSharing"/> class.
    /// </summary>
    public FitnessSharing ()
    {
    }

    private FitnessSharing (FitnessSharing toCopy)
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
      return new FitnessSharing (this);
    }

    public override void FinalizeFitness (Population population)
    {
      if (population == null)
        throw new ArgumentNullException ("population");

      Species spec = population.Species;
      int chCount = population.Size;

      // The buffer only grows and is never shrunk, so it is reused across generations.
      if (share.Length < chCount)
        share = new double[chCount];

      double max = 0.0;

      // Quadratic in the population size: each pair is measured twice, and each individual is also
      // measured against itself.
      for (int i = 0; i < chCount; i++)
      {
        // Performance: Create local reference of current individual (avoid collection access by []-operator during subsequent loop)
        Individual me = population [i];

        share[i] = 0.0;

        // Add up all distances from all other individuals
        for (int c = 0; c < chCount; c++)
        {
          Individual other = population [c];
          
          // Calculate distance between two individuals
          double dist = spec.CalcDistance (me, other);
          
          // Aggregate distances of current individuals
          share [i] += dist;

          // Memorize the max. distance
          if (dist > max)
            max = dist;
        }
      }

      // div.1
      if (max > 0)
      {
        for (int i = 0; i < chCount; i++)
        {
          // Dividing by size times the largest distance normalises share into [0,1]. For example,
          // a sum of 30 with size 10 and max 5 gives 0.6.
          share [i] /= population.Size * max;

          //normalizing fitness
          // Sinnvoll ist hier die Transformation in [Max,Max+1]
          double factor = share [i] / 10.0;
          // The multiplier lies in [1.0, 1.1], so individuals far from the others gain up to 10%
          // in Final. For example, a share of 0.6 gives 1.06.
          double normFitness = 1 + factor;

          // This multiplies the existing Final value, so it depends on Final having been set by
          // the mapper before this runs.
          population [i].Fitness [Fitness.Final] *= normFitness;
        }
      }
    }

    #endregion

    #region Properties

    public override string Name
    {
      get
      {
        return "Fitness sharing";
      }
    }

    #endregion
  }
}
