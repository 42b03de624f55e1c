using System;
using System.Collections.Generic;
using System.ComponentModel;
using Base;

namespace Evolution
{
  /// <summary>
  /// Implements a genetic algorithm.
  /// </summary>
  public class GeneticAlgorithm : EvolutionProcess
  {
    #region Nested types

    /// <summary>
    /// The values match the overload of EvolutionFactory.CreateGeneticAlgorithm that takes a model.
    /// </summary>
    public enum Model
    {
      Base = 0, Elitist, Niching
    }

    #endregion

    #region Events

    public event EventHandler MutationOperatorChanged = null;
    public event EventHandler RecombinationOperatorChanged = null;
    public event EventHandler SelectionOperatorChanged = null;
    public event EventHandler NicheBuildingChanged = null;

    #endregion

    #region Instance fields

    private Population population = null;

    private Recombinator recombinator = null;

    private Mutator mutator = null;

    private Selector selector = null;

    private Rate rateOfRecombination = null;

    private Rate rateOfMutation = null;

    private Rate rateOfSelection = null;

    private FitnessMapper fitnessMapper = null;

    private FitnessFinalizer fitnessFinalizer = null;

    private NicheBuilder nicheBuilder = null;

    /// <summary>
    /// Conditions are checked in insertion order. The first one that reports true blocks the next
    /// cycle.
    /// </summary>
    private List<TerminationCondition> terminationConditions = new List<TerminationCondition> (5);

    private List<EvolutionProperty> evolutionProperties = new List<EvolutionProperty> (5);

    /// <summary>
    /// Counts completed selection steps; Initialize resets it to 0.
    /// </summary>
    private int time = 0;
    private bool hasTerminated = false;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="GeneticAlgorithm"/> class.
    /// </summary>
    public GeneticAlgorithm ()
    {
    }

    /// <summary>
    /// The components are cloned and assigned through the property setters, so each cloned operator
    /// is wired to the cloned rate. The rate setters run after the operator setters and push the
    /// rates into the operators.
    /// </summary>
    private GeneticAlgorithm (GeneticAlgorithm toCopy)
      : base (toCopy)
    {
      Population = EvolutionObject.Clone (toCopy.Population) as Population;
      Recombinator = EvolutionObject.Clone (toCopy.Recombinator) as Recombinator;
      Mutator = EvolutionObject.Clone (toCopy.Mutator) as Mutator;
      Selector = EvolutionObject.Clone (toCopy.Selector) as Selector;

      RateOfRecombination = EvolutionObject.Clone (toCopy.RateOfRecombination) as Rate;
      RateOfMutation = EvolutionObject.Clone (toCopy.RateOfMutation) as Rate;
      RateOfSelection = EvolutionObject.Clone (toCopy.RateOfSelection) as Rate;

      FitnessMapper = EvolutionObject.Clone (toCopy.FitnessMapper) as FitnessMapper;
      FitnessFinalizer = EvolutionObject.Clone (toCopy.FitnessFinalizer) as FitnessFinalizer;

      NicheBuilder = EvolutionObject.Clone (toCopy.NicheBuilder) as NicheBuilder;

      // Termination conditions
      for (int i = 0; i < toCopy.CountTerminationConditions; i++)
      {
        // Add sets EvolutionProcess to this copy, so cloned conditions refer to the clone rather
        // than to the source.
        TerminationCondition tc = EvolutionObject.Clone (toCopy.GetTerminationCondition (i)) as TerminationCondition;
        Add (tc);
      }

      // Evolutionary properties
      for (int i = 0; i < toCopy.CountEvolutionProperties; i++)
      {
        EvolutionProperty ep = EvolutionObject.Clone (toCopy.GetEvolutionProperty (i)) as EvolutionProperty;
        Add (ep);
      }

      // Progress and termination state carry over, so a clone continues where the source stands.
      time = toCopy.time;
      hasTerminated = toCopy.hasTerminated;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Clones the current evolution element.
    /// </summary>
    /// <returns>A shallow copy of the current evolution element.</returns>
    public override EvolutionObject Clone ()
    {
      return new GeneticAlgorithm (this);
    }

    #endregion

    #region Properties

    /// <summary>
    /// The <see cref="MutatorType" /> of the mutation operator used in this genetic algorithm.
    /// </summary>
    /// <value>The <see cref="MutatorType" /> of the mutation operator used in this genetic algorithm.</value>
    /// <remarks>
    /// Use this property to create a new instance of the mutation operator used in this genetic algorithm.
    /// The new instance will replace the old instance.<br /><br />
    /// Setting this property will raise the <see cref="MutationOperatorChanged" /> event.
    /// </remarks>
    [Category ("Genetic Operators")]
    [Description ("The operator performing mutation on the genome of individuals (genotypes).")]
    public MutatorType MutationOperator
    {
      get
      {
        // Reads the type of the current instance. The setter below creates a fresh instance only
        // when the type actually changes.
        return Mutator.GetMutatorType (Mutator);
      }
      set
      {
        if (value != Mutator.GetMutatorType (Mutator))
        {
          // The replacement goes through the Mutator setter, so the new operator picks up
          // rateOfMutation. Its other settings start at their defaults.
          Mutator = EvolutionFactory.CreateMutator (value);

          if (MutationOperatorChanged != null)
            MutationOperatorChanged (this, new EventArgs ());
        }
      }
    }

    /// <summary>
    /// The <see cref="RecombinatorType" /> of the recombination operator used in this genetic algorithm.
    /// </summary>
    /// <value>The <see cref="RecombinatorType" /> of the mutation operator used in this genetic algorithm.</value>
    /// <remarks>
    /// Use this property to create a new instance of the recombination operator used in this genetic algorithm.
    /// The new instance will replace the old instance.<br /><br />
    /// Setting this property will raise the <see cref="RecombinationOperatorChanged" /> event.
    /// </remarks>
    [Category ("Genetic Operators")]
    [Description ("The operator performing recombination on the genome of individuals (genotypes).")]
    public RecombinatorType RecombinationOperator
    {
      get
      {
        return Recombinator.GetRecombinatorType (Recombinator);
      }
      set
      {
        if (value != Recombinator.GetRecombinatorType (Recombinator))
        {
          // The replacement receives rateOfRecombination through the Recombinator setter.
          Recombinator = EvolutionFactory.CreateRecombinator (value);

          if (RecombinationOperatorChanged != null)
            RecombinationOperatorChanged (this, new EventArgs ());
        }
      }
    }

    /// <summary>
    /// The <see cref="SelectorType" /> of the selector used in this genetic algorithm.
    /// </summary>
    /// <value>The <see cref="SelectorType" /> of the mutation operator used in this genetic algorithm.</value>
    /// <remarks>
    /// Use this property to create a new instance of the selection operator used in this genetic algorithm.
    /// The new instance will replace the old instance.<br /><br />
    /// Setting this property will raise the <see cref="SelectionOperatorChanged" /> event.
    /// </remarks>
    [Category ("Genetic Operators")]
    [Description ("The operator performing selection of individuals (genotypes).")]
    public SelectorType SelectionOperator
    {
      get
      {
        return Selector.GetSelectorType (Selector);
      }
      set
      {
        if (value != Selector.GetSelectorType (Selector))
        {
          // The replacement receives rateOfSelection through the Selector setter.
          Selector = EvolutionFactory.CreateSelector (value);

          if (SelectionOperatorChanged != null)
            SelectionOperatorChanged (this, new EventArgs ());
        }
      }
    }

    /// <summary>
    /// Gets or sets the strategy of building evolutionary niches.
    /// </summary>
    /// <value>The <see cref="NicheBuilderType"/> which specifies the niche building strategy.</value>
    /// <remarks>Use this property to create a new instance of a <see cref="NicheBuilder"/> in this genetic algorithm. It will replace the current builder instance, if present.<br/><br/> Setting this property will raise the <see cref="NicheBuildingChanged"/> event.</remarks>
    [Category ("Niching")]
    [Description ("The strategy for building evolutionary niches.")]
    public NicheBuilderType NicheBuilding
    {
      get
      {
        return NicheBuilder.GetNicheBuilderType (NicheBuilder);
      }
      set
      {
        if (value != NicheBuilder.GetNicheBuilderType (NicheBuilder))
        {
          // A type with no factory case yields null here, which switches niching off.
          NicheBuilder = EvolutionFactory.CreateNicheBuilder (value);

          if (NicheBuildingChanged != null)
            NicheBuildingChanged (this, new EventArgs ());
        }
      }
    }

    #endregion

    #region Termination conditions

    /// <summary>
    /// Adds the specified <see cref="TerminationCondition"/>.
    ///</summary>
    /// <param name="terminationCondition">The termination condition to add.</param>
    /// <exception cref="ArgumentNullException"><paramref name="terminationCondition"/> is <c>null</c>.</exception>
    /// <remarks>Add will set the <see cref="EvolutionElement.EvolutionProcess"/> property of the added termination condition.</remarks>
    public void Add (TerminationCondition terminationCondition)
    {
      if (terminationCondition == null)
        throw new ArgumentNullException ("terminationCondition");

      // Links the condition to this process before storing it, so the condition can observe it.
      terminationCondition.EvolutionProcess = this;
      terminationConditions.Add (terminationCondition);
    }

    /// <summary>
    /// Clears the current termination conditions from this genetic algorithm.
    /// </summary>
    public void ClearTerminationConditions ()
    {
      terminationConditions.Clear ();
    }

    /// <summary>
    /// Gets the termination condition at the specified index.
    ///</summary>
    /// <param name="index">The index of the termination condition.</param>
    /// <returns>The <see cref="TerminationCondition"/> at the specified index.</returns>
    public TerminationCondition GetTerminationCondition (int index)
    {
      return terminationConditions [index];
    }

    /// <summary>
    /// Runs at the start of Initialize, before the first generation exists.
    /// </summary>
    private void InitTerminationConditions ()
    {
      for (int i = 0; i < terminationConditions.Count; i++)
        terminationConditions [i].Initialize ();
    }

    /// <summary>
    /// Removes the specified <paramref name="terminationCondition" />.
    ///</summary>
    /// <param name="terminationCondition">The termination condition to remove.</param>
    /// <exception cref="ArgumentNullException"><paramref name="terminationCondition"/> is <c>null</c>.</exception>
    public void Remove (TerminationCondition terminationCondition)
    {
      if (terminationCondition == null)
        throw new ArgumentNullException ("terminationCondition");

      terminationConditions.Remove (terminationCondition);
    }

    /// <summary>
    /// Gets the number of termination conditions this genetic algorithm possesses.
    /// </summary>
    /// <value>The number of termination conditions this genetic algorithm possesses.</value>
    [Browsable (false)]
    public int CountTerminationConditions
    {
      get
      {
        return terminationConditions.Count;
      }
    }

    #endregion

    #region Evolution properties

    /// <summary>
    /// Adds the specified <see cref="EvolutionProperty"/> to this genetic algorithm.
    ///</summary>
    /// <param name="evolutionProperty">The evolution property to add.</param>
    /// <exception cref="ArgumentNullException"><paramref name="evolutionProperty"/> is <c>null</c>.</exception>
    /// <remarks>Add will set the <see cref="EvolutionElement.EvolutionProcess"/> property of the added evolution property.</remarks>
    public void Add (EvolutionProperty evolutionProperty)
    {
      if (evolutionProperty == null)
        throw new ArgumentNullException ("evolutionProperty");

      evolutionProperty.EvolutionProcess = this;
      evolutionProperties.Add (evolutionProperty);
    }

    /// <summary>
    /// Clears the current evolution properties currently possessed by this genetic algorithm.
    /// </summary>
    public void ClearEvolutionProperties ()
    {
      evolutionProperties.Clear ();
    }

    /// <summary>
    /// Gets the number of evolution properties this genetic algorithm possesses.
    /// </summary>
    /// <value>The number of evolution properties this genetic algorithm possesses.</value>
    [Browsable (false)]
    public int CountEvolutionProperties
    {
      get
      {
        return evolutionProperties.Count;
      }
    }

    /// <summary>
    /// Gets the evolution property at the specified index.
    ///</summary>
    /// <param name="index">The index of the evolution property.</param>
    /// <returns>The <see cref="EvolutionProperty"/> at the specified index.</returns>
    public EvolutionProperty GetEvolutionProperty (int index)
    {
      return evolutionProperties [index];
    }

    /// <summary>
    /// Removes the specified <paramref name="evolutionProperty" />.
    ///</summary>
    /// <param name="evolutionProperty">The evolution property to remove.</param>
    /// <exception cref="ArgumentNullException"><paramref name="evolutionProperty"/> is <c>null</c>.</exception>
    public void Remove (EvolutionProperty evolutionProperty)
    {
      if (evolutionProperty == null)
        throw new ArgumentNullException ("evolutionProperty");

      evolutionProperties.Remove (evolutionProperty);
    }

    #endregion

    #region Generic operators

    [Browsable (false)]
    public Mutator Mutator
    {
      get
      {
        return mutator;
      }
      set
      {
        // A new operator always takes over the currently configured rate, which may be null.
        mutator = value;

        if (mutator != null)
          mutator.Rate = rateOfMutation;
      }
    }

    [Browsable (false)]
    public Recombinator Recombinator
    {
      get
      {
        return recombinator;
      }
      set
      {
        recombinator = value;

        if (recombinator != null)
          recombinator.Rate = rateOfRecombination;
      }
    }

    [Browsable (false)]
    public Selector Selector
    {
      get
      {
        return selector;
      }
      set
      {
        selector = value;

        if (selector != null)
          selector.Rate = rateOfSelection;
      }
    }

    [Browsable (false)]
    public Rate RateOfMutation
    {
      get
      {
        return rateOfMutation;
      }
      set
      {
        // Re-points the existing mutator to the new rate, so the rate and the operator can be set
        // in either order.
        rateOfMutation = value;

        if (mutator != null)
          mutator.Rate = rateOfMutation;
      }
    }

    [Browsable (false)]
    public Rate RateOfRecombination
    {
      get
      {
        return rateOfRecombination;
      }
      set
      {
        rateOfRecombination = value;

        if (recombinator != null)
          recombinator.Rate = rateOfRecombination;
      }
    }

    [Browsable (false)]
    public Rate RateOfSelection
    {
      get
      {
        return rateOfSelection;
      }
      set
      {
        rateOfSelection = value;

        if (selector != null)
          selector.Rate = rateOfSelection;
      }
    }

    #endregion

    #region Obsolete Methods

    /// <summary>
    /// Assigns the same field as Recombinator, but bypasses that setter, so no rate is pushed into
    /// the operator.
    /// </summary>
    [TypeConverter (typeof (EvolutionObjectConverter<Recombinator>))]
    [Browsable (false)]
    public Recombinator CrossOver
    {
      get
      {
        return recombinator;
      }
      set
      {
        recombinator = value;
      }
    }

    #endregion

    #region Fitness mapping and finalization

    [Browsable (false)]
    public FitnessMapper FitnessMapper
    {
      get
      {
        return fitnessMapper;
      }
      set
      {
        fitnessMapper = value;
      }
    }

    [Browsable (false)]
    public FitnessFinalizer FitnessFinalizer
    {
      get
      {
        return fitnessFinalizer;
      }
      set
      {
        fitnessFinalizer = value;
      }
    }

    [Browsable (false)]
    public NicheBuilder NicheBuilder
    {
      get
      {
        return nicheBuilder;
      }
      set
      {
        nicheBuilder = value;
      }
    }

    #endregion

    /// <summary>
    /// Gets or sets the population this genetic algorithm works on.
    /// </summary>
    /// <value>
    /// A <see cref="Population"/> which this genetic algorithm will evolve.
    /// </value>
    [Browsable (false)]
    public Population Population
    {
      get
      {
        return population;
      }
      set
      {
        population = value;
      }
    }

    #region EvolutionProces implementation

    [Category ("General")]
    [Description ("The name.")]
    public override string Name
    {
      get
      {
        return "Genetic Algorithm";
      }
    }

    [Category ("Evolution")]
    [Description ("The current time of the evolutionary process.")]
    public override int Time
    {
      get
      {
        return time;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the evolutionary process has terminated.
    /// </summary>
    /// <value><c>true</c> if the process has terminated; otherwise, <c>false</c>.</value>
    [Browsable (false)]
    public override bool HasTerminated
    {
      get
      {
        return hasTerminated;
      }
    }

    /// <summary>
    /// Resets the process and initialize with evolutionary niches. The process will be set into
    /// the state as before evolving took place.
    ///</summary>
    public void Initialize ()
    {
      // The clock and the terminated flag are cleared first so the termination conditions
      // reinitialise from a fresh state.
      time = 0;
      hasTerminated = false;

      InitTerminationConditions ();

      // Initializes the 1st generation of individuals
      population.Initialize ();

      if (nicheBuilder != null)
        nicheBuilder.Initialize ();

      // Fitness calculation: Mapping and finalization of fitness
      FitnessCalculation ();

      // Apply niching
      Niching ();

      // Calculate statistical values
      Statistics ();

      // Calculate evolution properties
      EvolutionProperties ();
    }

    /// <summary>
    /// Resets the current evolutionary process, thus returning to the initial state before the evolvement
    /// took place.
    ///</summary>
    public void Reset ()
    {
      Initialize ();
    }

    /// <summary>
    /// Determines whether the evolution process can be started or routed.
    ///</summary>
    /// <returns><c>true</c> if the evolutionary process can be progressed; otherwise, <c>false</c>.</returns>
    protected bool CanPerformNextEvolutionCycle ()
    {
      // Only the IsTrue state left by the last Check is consulted, so a condition takes effect on
      // the call after it became true.
      for (int i = 0; i < terminationConditions.Count; i++)
      {
        if (terminationConditions [i].IsTrue)
          return (false);
      }

      return (true);
    }

    /// <summary>
    /// Carry out the next evolution cycle.<br/><br/>
    /// This method performs the actual evolutionary operations, such as <see
    /// cref="Selector"/> and <see cref="Recombinator"/>.
    ///</summary>
    /// <returns>The current time of the evolution process.</returns>
    /// <remarks>
    /// If <see cref="CanPerformNextEvolutionCycle"/> is <c>false</c> PerformNextEvolutionCycle() returns without executing any evolution operation.
    /// </remarks>
    public override int PerformNextEvolutionCycle ()
    {
      // When a condition holds, the whole cycle is skipped and only hasTerminated is set. Time
      // then stays unchanged.
      if (CanPerformNextEvolutionCycle())
      {
        // Natural selection and regeneration of individuals
        Selection ();
        // Time advances right after selection has produced the new generation, so the variation
        // and evaluation steps below already see the new time.
        time++;

        // Genetic operations on population
        Recombination ();
        // Mutation runs after recombination, so offspring can still be mutated in the same cycle.
        Mutation ();

        // Fitness calculation: Mapping and finalization of fitness
        FitnessCalculation ();

        // Apply niching
        Niching ();

        // Calculate statistical values
        Statistics ();

        // Calculate evolution properties
        EvolutionProperties ();

        // Checked last, so the conditions see the statistics and properties of this generation.
        TerminationConditions ();
      }
      else
        hasTerminated = true;

      return time;
    }

    /// <summary>
    /// Checks all <see cref="TerminationCondition"/> of this genetic algorithm.
    /// </summary>
    protected void TerminationConditions ()
    {
      for (int i = 0; i < terminationConditions.Count; i++)
        terminationConditions [i].Check ();
    }

    /// <summary>
    /// Recalculates all <see cref="EvolutionProperty"/> of this genetic algorithm.
    ///</summary>
    protected void EvolutionProperties ()
    {
      for (int i = 0; i < evolutionProperties.Count; i++)
        evolutionProperties [i].Recalculate ();
    }

    /// <summary>
    /// Applies mutation on the current population.
    ///</summary>
    protected void Mutation ()
    {
      if ((population != null) && (mutator != null))
        mutator.Mutate (population);
    }

    /// <summary>
    /// Applys recombination on the current population.
    ///</summary>
    protected void Recombination ()
    {
      if ((population != null) && (recombinator != null))
        recombinator.Recombine (population);
    }

    /// <summary>
    /// Creates the following generation.
    ///</summary>
    protected void Selection ()
    {
      if ((population != null) && (selector != null))
      {
        // The selector is prepared from the current, already sorted fitness values before the next
        // generation is built.
        selector.Initialize (population);
        population.BuildNextGeneration (selector);
      }
    }

    /// <summary>
    /// Builds evolutionary niches.
    /// </summary>
    protected void Niching ()
    {
      if ((population != null) && (nicheBuilder != null))
        nicheBuilder.BuildNiches (population);
    }

    /// <summary>
    /// Calculates statistical values of current population.
    /// </summary>
    protected void Statistics ()
    {
      if (population != null)
        population.CalcStatistics ();
    }

    /// <summary>
    /// Performs map- and finalization of fitnesses of the individuals of the current population.
    ///</summary>
    protected void FitnessCalculation ()
    {
      if ((population != null) && (fitnessMapper != null))
      {
        // Mapping also sets Final from Mapped, so without a finalizer the sort by Mapped below is
        // the final order.
        fitnessMapper.MapFitness (population);

        // The population is sorted by mapped fitness before the finalizer runs, so the finalizer
        // receives it in that order.
        population.Sort (FitnessType.Mapped);

        if (fitnessFinalizer != null)
        {
          fitnessFinalizer.FinalizeFitness (population);

          // Re-sorted because the finalizer can change the ranking.
          population.Sort (FitnessType.Final);
        }
      }
    }

    #endregion
  }
}
