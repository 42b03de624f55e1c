namespace Evolution
{
	/// <summary>
	/// This class represents the central dispatcher that provides the possibility to control an evolution process by the main parameter.
	/// </summary>
	public class EvolutionKernel
	{
		/// <summary>
		/// Registers prototypes of any user-defined extensions that shall be available for configuration
		/// </summary>
		private static void RegisterUserPrototypes()
		{
		}

		/// <summary>
		/// Gets a singleton instance of the evolution kernel
		/// </summary>
		/// <value></value>
		public static EvolutionKernel Instance
		{
			get
			{
				// Lazy creation without locking; concurrent first calls could each build an
				// instance.
				if (instance == null)
				{
					instance = new EvolutionKernel();
				}

				return instance;
			}
		}

		/// <summary>
		/// Registers all available prototypes once
		/// </summary>
		public void Initialize()
		{
			// Guards against registering prototypes twice when Initialize is called repeatedly.
			if (initialized == false)
			{
				RegisterPrototypes();
				RegisterUserPrototypes();

				initialized = true;
			}
		}

		/// <summary>
		/// Registers the prototypes of the built-in evolution elements
		/// </summary>
		private static void RegisterPrototypes()
		{
			// Every built-in element is registered as a prototype instance with the shared
			// factory.
			EvolutionFactory.Instance.RegisterPrototype(new SinglePointCrossOver());
			EvolutionFactory.Instance.RegisterPrototype(new MultiPointCrossOver());
			EvolutionFactory.Instance.RegisterPrototype(new UniformCrossOver());
			EvolutionFactory.Instance.RegisterPrototype(new SingleGeneCrossOver());
			EvolutionFactory.Instance.RegisterPrototype(new RandomMutator());
			EvolutionFactory.Instance.RegisterPrototype(new RouletteWheelSelector());
			EvolutionFactory.Instance.RegisterPrototype(new TournamentSelector());

			EvolutionFactory.Instance.RegisterPrototype(new UniformNicheSelector());
			EvolutionFactory.Instance.RegisterPrototype(new LinearFitnessMapper());
			EvolutionFactory.Instance.RegisterPrototype(new LogarithmicFitnessMapper());
			EvolutionFactory.Instance.RegisterPrototype(new RandomPairBuilder());
			EvolutionFactory.Instance.RegisterPrototype(new ElitistBuilder());
            EvolutionFactory.Instance.RegisterPrototype(new DistanceNicheBuilder());
			EvolutionFactory.Instance.RegisterPrototype(new GenomicCityBlockDistanceCalculator());
			EvolutionFactory.Instance.RegisterPrototype(new GenomicEuclideanDistanceCalculator());
			EvolutionFactory.Instance.RegisterPrototype(new TerminationByFitness());
			EvolutionFactory.Instance.RegisterPrototype(new TerminationByTime());
		}

		private EvolutionKernel()
		{
		}

		private static EvolutionKernel instance = null;
		private bool initialized = false;
	}
}
