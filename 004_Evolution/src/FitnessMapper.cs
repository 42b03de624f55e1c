using System;

namespace Evolution
{
  /// <summary>
  /// Represents a fitness mapper. Fitness mapping involves transforming an individuals raw fitness
  /// (represented by the objective or target function of a species) via a means of scaling the values
  /// of <see cref="Fitness.Raw" /> into the values of <see cref="Fitness.Mapped" />.
  /// </summary>
  public abstract class FitnessMapper : EvolutionElement
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FitnessMapper"/> class.
    /// </summary>
    protected FitnessMapper ()
    {
    }

    /// <summary>
    /// Copy constructor used by the Clone implementations of derived mappers.
    /// </summary>
    protected FitnessMapper (FitnessMapper toCopy)
      : base (toCopy)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Maps the fitness of a species to <see cref="Fitness.Mapped" />.
    /// </summary>
    /// <param name="population">The <see cref="Population"/> which specifies the species  of which to map the fitness.</param>
    /// <exception cref="ArgumentNullException"><paramref name="population"/> is <c>null</c>.</exception>
    public virtual void MapFitness (Population population)
    {
      if (population == null)
        throw new ArgumentNullException ("population");

      Species species = population.Species;
      // The extremes start at the opposite ends so the first individual sets both. With an empty
      // population they stay at MaxValue and MinValue.
      double minFitnessRaw = double.MaxValue;
      double maxFitnessRaw = double.MinValue;

      for (int i = 0; i < population.Size; i++)
      {
        Individual individual = population [i];

        // Protected individuals keep their previous raw fitness without recalculation, yet it
        // still counts toward the min and max below.
        if (!individual.IsProtected)
          individual.Fitness [Fitness.Raw] = species.CalcFitness (individual);

        if (individual.Fitness [Fitness.Raw] > maxFitnessRaw)
          maxFitnessRaw = individual.Fitness [Fitness.Raw];

        if (individual.Fitness [Fitness.Raw] < minFitnessRaw)
          minFitnessRaw = individual.Fitness [Fitness.Raw];
      }

      // The min and max must cover the whole population before mapping, because derived mappers
      // shift every individual relative to them.
      MapFitness (population, minFitnessRaw, maxFitnessRaw);

      // Copy mapped fitness values to the final fitness values
      for (int i = 0; i < population.Size; i++)
      {
        Individual individual = population [i];

        // Final is overwritten with Mapped on every call, so a finalizer that runs afterwards
        // always starts from the plain mapped value.
        individual.Fitness [Fitness.Final] = individual.Fitness [Fitness.Mapped];
      }
    }

    /// <summary>
    /// Implementations receive raw min and max already computed over the whole population and must
    /// fill Fitness.Mapped for every individual.
    /// </summary>
    protected abstract void MapFitness (Population population, double minFitnessRaw, double maxFitnessRaw);

    #endregion
  }
}
