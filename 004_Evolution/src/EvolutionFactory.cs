using System;
using System.Collections.Generic;

namespace Evolution
{
  /// <summary>
  ///   Create new evolutionary algorithm components on demand.
  /// </summary>
  public class EvolutionFactory
  {
    /// <summary>
    /// Lazily created on first access to Instance; nothing else assigns it.
    /// </summary>
    private static EvolutionFactory instance = null;

    /// <summary>
    /// Keyed by the simple type name from GetKey, so each concrete type can hold only one
    /// prototype.
    /// </summary>
    private Dictionary<string, EvolutionObject> prototypes = new Dictionary<string, EvolutionObject> ();

      /// <summary>
      /// Private so that Instance is the only way to obtain a factory.
      /// </summary>
      private EvolutionFactory()
    {
    }

    /// <summary>
    ///   Returns the singleton instance of the evolution factory.
    /// </summary>
    /// <value>The singleton instance of the evolution factory.</value>
    public static EvolutionFactory Instance
    {
      get
      {
        // The first call creates the factory and later calls return that same object.
        if (instance == null)
          instance = new EvolutionFactory();

        return instance;
      }
    }

    /// <summary>
    /// Creates a genetic algorithm for the specified search problem, i.e. "e;species"e;, possessing the base model.
    ///</summary>
    /// <param name="species">The species which specifies the search problem.</param>
    /// <param name="populationSize">The desired population size.</param>
    /// <returns>A genetic algorithm with base model.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="species"/> is <c>null</c>.</exception>
    public static GeneticAlgorithm CreateGeneticAlgorithm (Species species, int populationSize)
    {
      // Only species is checked; populationSize goes to the population unvalidated.
      if (species == null)
        throw new ArgumentNullException ("species");

      // Init evolution model
      var ga = new GeneticAlgorithm ();

      // Init population
      var population = new NonOverlappedPopulation ();
      population.Species = species;
      population.Size = populationSize;
      ga.Population = population;

      // Init evolution operators
      ga.Mutator = new RandomMutator ();
      // The rates are assigned after the operators. The rate setters push each rate into the
      // operator already present, so both orders leave the operator holding the rate.
      ga.Recombinator = new SinglePointCrossOver ();
      ga.Selector = new TournamentSelector ();

      // Init rates for evolution operators
      ga.RateOfMutation = new ConstantRate { Constant = 0.05 };
      // In this model recombination (0.9) is far more likely than mutation (0.05), and selection
      // always applies (1.0).
      ga.RateOfRecombination = new ConstantRate { Constant = 0.9 };
      ga.RateOfSelection = new ConstantRate { Constant = 1.0 };

      // Init evolution model
      ga.FitnessMapper = new LinearFitnessMapper ();

      // No termination condition is added here, so this model never stops by itself until the
      // caller adds one.
      return ga;
    }

    /// <summary>
    /// Creates a genetic algorithm for the specified search problem, i.e. <paramref name="species"/>, possessing the specified model type.
    ///</summary>
    /// <param name="species">The species which specifies the search problem.</param>
    /// <param name="populationSize">The desired population size.</param>
    /// <param name="model">The desired type of genetic algorithm model.</param>
    /// <returns>A genetic algorithm of the specified type.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="species"/> is <c>null</c>.</exception>
    public static GeneticAlgorithm CreateGeneticAlgorithm (Species species, int populationSize, GeneticAlgorithm.Model model)
    {
      // Apart from the termination time and the niche builder, this overload builds the same setup
      // as the one without a model.
      if (species == null)
        throw new ArgumentNullException ("species");

      // Init evolution model
      var ga = new GeneticAlgorithm ();

      // Init population
      var population = new NonOverlappedPopulation ();
      population.Species = species;
      population.Size = populationSize;
      ga.Population = population;

      // Init evolution operators
      ga.Mutator = new RandomMutator ();
      ga.Recombinator = new SinglePointCrossOver ();
      ga.Selector = new TournamentSelector ();

      // Init rates for evolution operators
      ga.RateOfMutation = new ConstantRate { Constant = 0.05 };
      ga.RateOfRecombination = new ConstantRate { Constant = 0.9 };
      ga.RateOfSelection = new ConstantRate { Constant = 1.0 };

      // Init evolution model
      ga.FitnessMapper = new LinearFitnessMapper ();
      // Niching runs get a TerminationTime of 1500 and every other model gets 500.
      ga.Add (new TerminationByTime { TerminationTime = (model == GeneticAlgorithm.Model.Niching) ? 1500 : 500 });

      switch (model)
      {
        case GeneticAlgorithm.Model.Base:
          // Base explicitly has no niche builder, so Niching() becomes a no-op for it.
          ga.NicheBuilder = null;
          break;

        case GeneticAlgorithm.Model.Elitist:
          ga.NicheBuilder = new ElitistBuilder ();
          break;

        case GeneticAlgorithm.Model.Niching:
          // Half the population size, rounded down by integer division, caps the niche count. For
          // example, a size of 100 allows 50 niches and a size of 7 allows 3.
          ga.NicheBuilder = new DistanceNicheBuilder { MaxNiches = population.Size / 2, NicheDistanceFactor = 0.15 };
          break;
      }

      return ga;
    }

    /// <summary>
    /// Creates a mutation operator of the specified type.
    ///</summary>
    /// <param name="type">The desired mutator type.</param>
    /// <returns>A mutation operator specified by <paramref name="type"/>.</returns>
    public static Mutator CreateMutator (MutatorType type)
    {
      // A type with no matching case falls through and null is returned.
      Mutator mutator = null;

      switch (type)
      {
        case MutatorType.RandomMutation:
          mutator = new RandomMutator ();
          break;
      }

      return mutator;
    }

    /// <summary>
    /// Creates a recombination operator of the specified type.
    ///</summary>
    /// <param name="type">The desired recombinator type.</param>
    /// <returns>A recombination operator specified by <paramref name="type"/>.</returns>
    public static Recombinator CreateRecombinator (RecombinatorType type)
    {
      // Any recombinator type not listed below yields null.
      Recombinator recombinator = null;

      switch (type)
      {
        case RecombinatorType.SinglePointCrossOver:
          recombinator = new SinglePointCrossOver ();
          break;

        case RecombinatorType.MultiPointCrossOver:
          recombinator = new MultiPointCrossOver ();
          break;

        case RecombinatorType.UniformCrossOver:
          recombinator = new UniformCrossOver ();
          break;

        case RecombinatorType.SingleGeneCrossOver:
          recombinator = new SingleGeneCrossOver ();
          break;
      }

      return recombinator;
    }

    /// <summary>
    /// Creates a selection operator of the specified type.
    ///</summary>
    /// <param name="type">The desired selector type.</param>
    /// <returns>A selector operator specified by <paramref name="type"/>.</returns>
    public static Selector CreateSelector (SelectorType type)
    {
      // Any selector type not listed below yields null.
      Selector selector = null;

      switch (type)
      {
        case SelectorType.RouletteWheelSelection:
          selector = new RouletteWheelSelector ();
          break;

        case SelectorType.TournamentSelection:
          selector = new TournamentSelector ();
          break;

        case SelectorType.UniformNicheSelection:
          selector = new UniformNicheSelector ();
          break;
      }

      return selector;
    }

    /// <summary>
    /// Creates a new niche builder of the specified type.
    ///</summary>
    /// <param name="type">The desired niche builder type.</param>
    /// <returns>A new niche builder specified by <paramref name="type" />.</returns>
    public static NicheBuilder CreateNicheBuilder (NicheBuilderType type)
    {
      // Any niche builder type not listed below yields null, which disables niching wherever the
      // result is assigned.
      NicheBuilder nicheBuilder = null;

      switch (type)
      {
        case NicheBuilderType.ElitistModel:
          nicheBuilder = new ElitistBuilder ();
          break;

        case NicheBuilderType.NicheModel:
          nicheBuilder = new DistanceNicheBuilder ();
          break;
      }

      return nicheBuilder;
    }

    /// <summary>
    /// Registers a prototypical evolutionary object.
    ///</summary>
    /// <param name="evolutionObject">An <see cref="EvolutionObject"/> instance which will serve as a prototype for the objects created.</param>
    /// <exception cref="ArgumentNullException"><paramref name="evolutionObject"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">A prototype of the specified type is already registered.</exception>
    public void RegisterPrototype (EvolutionObject evolutionObject)
    {
      if (evolutionObject == null)
        throw new ArgumentNullException ("evolutionObject");

      // The check uses the simple type name, so two types with the same name in different
      // namespaces count as duplicates.
      if (prototypes.ContainsKey (GetKey (evolutionObject)))
        throw new ArgumentException (
          "A prototype of the specified type is already registered: " +
          evolutionObject.GetType ().Name, "evolutionObject");

      // The registered instance itself is stored. Callers only ever receive clones of it from
      // CreateEvolutionObjects.
      prototypes.Add (GetKey (evolutionObject), evolutionObject);
    }

    /// <summary>
    /// Creates an new evolutionary object of the specified type (with the properties/parameters of a registered prototypical object).
    ///</summary>
    /// <param name="type">A <see cref="Type"/> instance which indicates the of <see cref="EvolutionObject"/> to be created.</param>
    /// <returns>An <see cref="EvolutionObject[Array]"/> of objects created.</returns>
    /// <remarks><b>Note</b>: Only registered prototypes whose type derives from the specified <paramref name="type"/> will yield evolutionary objects.</remarks>
    /// <exception cref="ArgumentNullException"><paramref name="type"/> is <c>null</c>.</exception>
    public EvolutionObject[] CreateEvolutionObjects (Type type)
    {
      if (type == null)
        throw new ArgumentNullException ("type");

      List<EvolutionObject> evolutionObjects = new List<EvolutionObject> ();

      foreach (var item in prototypes)
      {
        var prototype = item.Value;

        // IsSubclassOf is false for the type itself, so a prototype whose type is exactly the
        // requested type is never returned, only derived types.
        if (prototype.GetType ().IsSubclassOf (type))
          evolutionObjects.Add (prototype.Clone ());
      }

      // The order follows dictionary enumeration and is not guaranteed to match registration
      // order. The array is empty when nothing matches.
      return (evolutionObjects.ToArray ());
    }

    /// <summary>
    /// Creates an array containing all currently registered mutation operators.
    ///</summary>
    /// <returns>An <see cref="EvolutionObject[Array]"/> of mutation operators.</returns>
    public EvolutionObject[] CreateMutators ()
    {
      // Concrete mutator types qualify because they derive from the abstract Mutator.
      return (CreateEvolutionObjects (typeof (Mutator)));
    }

    /// <summary>
    /// The type name without namespace is what makes the registry one-per-name.
    /// </summary>
    private static String GetKey (EvolutionObject evolutionObject)
    {
      return evolutionObject.GetType ().Name;
    }
  }
}
