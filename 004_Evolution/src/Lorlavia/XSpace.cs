/*
 * Runs a generational evolution over pools of abstracta. Evolute creates one empty pool per
 * generation. Each cycle pairs the non-finalized abstracta of the current pool, lets each pair
 * form and trigger an interaction through compatible interfaces, then scores the emerged products
 * and copies them into the next pool. The virtual hooks for interaction scores, interaction
 * forming and triggering, and abstract scores return neutral values here, so no interaction forms
 * unless a subclass overrides them. Pool 0 is the basic pool; currentPoolIndex selects the pool
 * that lookups and removals act on. Other helpers collect connected groups of interacting
 * abstracta and seed a new sub-space with a random subset.
 */
namespace Evolution.Lorlavia
{
    using System;
    using System.Collections.Generic;
    using Base;
    using System.Diagnostics;


    /// <summary>
    /// Holds the pool list, the evolution settings, the products of recombination and a randomizer.
    /// The constructor is protected, so instances come from subclasses or from CreateNewSpace.
    /// </summary>
    public class XSpace : ISpace
	{
	    // POOLS
        private List<Pool> pools = new List<Pool>();


	    // COG-SPACE (OLD)
        private bool useMultiSetupOfInteractions = false;
        /// <summary>
        /// Neither this flag nor the one above is read by the evolution cycle in this class;
        /// InitializeSubSpace copies both onto a sub-space.
        /// </summary>
        private bool useMultiTriggerOfInteractions = false;


        //--------------------------------------------

        // EVOLUTION PROPERTIES
		private EvolutionAlgorithm evolutionAlgorithm = EvolutionAlgorithm.EA2;
		/// <summary>
		/// Evolute overwrites this with DiscretePairs before running. BuildPairs handles only that
		/// mode and throws NotImplementedException for any other.
		/// </summary>
		private PairBuildingMode pairBuildingMode = PairBuildingMode.PossiblePairs;
		/// <summary>
		/// ByRandom is the only mode PairSelection accepts. It also makes Recombination test each
		/// new interaction's score against a random draw.
		/// </summary>
		private PairSelectionMode pairSelectionMode = PairSelectionMode.ByRandom;
		/// <summary>
		/// Read by SelectPair and copied into sub-spaces by InitializeSubSpace.
		/// </summary>
		private PairSelectionStrategy pairSelectionStrategy = PairSelectionStrategy.Tournament;

        // TEMPORAL DATA OF CURRENT EVOLUTION CYCLE
		private List<IAbstract> abstractaEmerged = new List<IAbstract>();
		/// <summary>
		/// Recombination fills both lists and only Reset clears them. Across cycles they therefore
		/// hold everything emerged or formed since the last reset, and Validation ranks that whole
		/// accumulation.
		/// </summary>
		private List<IInteraction> interactionsFormed = new List<IInteraction>();
		/// <summary>
		/// While this is true, a successful trigger removes the pair from the current pool.
		/// Restocking happens only when this flag and the one below are both true.
		/// </summary>
		private bool interactionConsumesAbstracta = true;
		private bool restockConsumedAbstracta = true;

		// SETUP
		private int currentPoolIndex = 0;

        // RANDOMIZER
        private Randomizer randomizer = new Randomizer();


		//#########################################################################################

		protected XSpace()
		{
			// at first add the basic pool to pool list
			this.pools.Add(new Pool());
		}



		//#########################################################################################

        // PROPERTIES (of Lorlavia Space System)

        private Pool BasicPool
        {
            // The constructor and Reset both create pool 0, so this index is valid once either has
            // run.
            get { return pools[0]; }
        }

        // number of pools
        public int CountPools
        {
            // After Evolute with MaxGenerations g on a fresh space this is g + 1: the basic pool
            // plus one pool per generation.
            get { return pools.Count; }
        }

		/// <summary>Gets the current pool of abstracta and interactions.</summary>
		/// <value>The current pool.</value>
		private Pool CurrentPool
		{
			// The list indexer throws if currentPoolIndex passes the last pool. Evolute
			// preallocates pools, so its loop stays within range.
			get { return pools[currentPoolIndex]; }
		}



		/// <summary>Gets or sets the evolution algorithm.</summary>
		/// <value>The evolution algorithm.</value>
		public EvolutionAlgorithm EvolutionAlgorithm
		{
			get { return evolutionAlgorithm; }
			set { evolutionAlgorithm = value; }
		}

		/// <summary>Gets or sets the mode of building pairs of abstracta.</summary>
        /// <value>The pair building mode.</value>
        public PairBuildingMode PairBuildingMode
		{
			get { return pairBuildingMode; }
			set { pairBuildingMode = value; }
		}

		/// <summary>Gets or sets the mode of pair selection of abstracta.</summary>
		/// <value>The pair selection mode.</value>
		public PairSelectionMode PairSelectionMode
		{
			get { return pairSelectionMode; }
			set { pairSelectionMode = value; }
		}

		/// <summary>Gets or sets the strategy of pair selection.</summary>
		/// <value>The pair selection strategy.</value>
		public PairSelectionStrategy PairSelectionStrategy
		{
			get { return pairSelectionStrategy; }
			set { pairSelectionStrategy = value; }
		}



        /// <summary>Gets the total size of all pools.</summary>
        /// <value>The total size of all pools.</value>
        public int Size
        {
            // Adds up Pool.Size over every pool, the basic one included; for example, pools of
            // sizes 10, 4 and 0 give 14.
            get
            {
                int size = 0;
                for (int i = 0; i < pools.Count; i++)
                    size += pools[i].Size;
                return size;
            }
        }

        /// <summary>Gets or sets the randomizer.</summary>
        /// <value>The randomizer.</value>
        /// <exception cref="System.ArgumentNullException">Randomizer</exception>
        public Randomizer Randomizer
        {
            get { return randomizer; }
            set
            {
                // Null is rejected because SelectCompatibleInterfacePair and Recombination call
                // the randomizer without checking it.
                if (value == null)
                    throw new ArgumentNullException("Randomizer");

                randomizer = value;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the interaction by abstracta consumes them.
        /// Default value is <b>true</b>. If this property is set <b>false</b> and the abstracta
        /// are recombined forming an interaction then the number of abstracta rises by several
        /// times according to the number of interactions.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the interaction consumes abstracta; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// Developer may disable this property (set it <b>false</b>) to indicate that a
        /// recombination of an abstracta pair doesn't consume these abstracta resulting
        /// in an interaction between them.
        /// This means the number of abstracta rises by several times according to
        /// the number of interactions forming from previous recombinations.
        /// </remarks>
        protected bool InteractionConsumesAbstracta
        {
            get { return interactionConsumesAbstracta; }
            set { interactionConsumesAbstracta = value; }
        }

        /// <summary>
        /// Takes effect only while InteractionConsumesAbstracta is true. Recombination replicates
        /// and re-adds the pair only when both flags are set.
        /// </summary>
        protected bool RestockConsumedAbstracta
        {
            get { return restockConsumedAbstracta; }
            set { restockConsumedAbstracta = value; }
        }


        // COG-SPACE (OLD)
        public bool UseMultiSetupOfInteractions
        {
            get { return useMultiSetupOfInteractions; }
            set { useMultiSetupOfInteractions = value; }
        }

        // COG-SPACE (OLD)
        public bool UseMultiTriggerOfInteractions
        {
            get { return useMultiTriggerOfInteractions; }
            set { useMultiTriggerOfInteractions = value; }
        }



		//#########################################################################################
		// METHODS


        protected void Add(IAbstract abstractX, bool toBasicPool)
        {
            // Null is rejected before a pool is chosen, so no null reaches either pool through
            // this method.
            if (abstractX == null)
                throw new ArgumentNullException("abstractX");

            // toBasicPool picks pool 0; otherwise the pool at currentPoolIndex is used, which is
            // pool 0 until an evolution cycle moves the index.
            if (toBasicPool)
                BasicPool.Add(abstractX);
            else
                CurrentPool.Add(abstractX);
        }



        /// <summary>
        /// This lookup and those below delegate to the pool at currentPoolIndex, so their results
        /// follow the index as Evolute advances it.
        /// </summary>
        private List<IAbstract> FindAbstracta(int type)
        {
            return CurrentPool.FindAbstracta(type);
        }



		private IList<IAbstract> GetAbstracta()
		{
			return CurrentPool.GetAbstracta();
		}

		private IList<IAbstract> GetAbstracta(int minSize, int maxSize, bool nonFinalized)
		{
			return CurrentPool.GetAbstracta(minSize, maxSize, nonFinalized);
		}

		private IList<IAbstract> GetNonFinalizedAbstracta()
		{
			return CurrentPool.GetNonFinalizedAbstracta();
		}

        private IList<IAbstract> GetInteractingAbstracta()
        {
            return CurrentPool.GetInteractingAbstracta();
        }



        /// <summary>
        /// Returns the pool's own result; the pair overload below turns false into an exception.
        /// </summary>
        private bool Remove(IAbstract abstractX, bool fromBasicPool)
        {
            if (fromBasicPool)
                return BasicPool.Remove(abstractX);
            else
                return CurrentPool.Remove(abstractX);
        }

        private bool Remove(Pair<IAbstract, IAbstract> abstractPair, bool fromBasicPool)
        {
            // A is removed first. If removing B then fails, A stays removed and the pair is not
            // restored before the exception.
            bool result = Remove(abstractPair.ItemA, fromBasicPool);
            if (result == false)
                throw new OperationFailedException("Removal of abstractum A failed: " + abstractPair.ItemA.ToString(),
                    "XSpace.Remove");

            result = Remove(abstractPair.ItemB, fromBasicPool);
            if (result == false)
                throw new OperationFailedException("Removal of abstractum B failed: " + abstractPair.ItemB.ToString(),
                    "XSpace.Remove");

            return true;
        }



		/// <summary>Shakes a whole set of abstracta (see remarks).</summary>
		/// <param name="abstracta">The set of abstracta.</param>
		/// <exception cref="System.ArgumentNullException">
		/// Thrown when the abstracta parameter is null (Nothing in VB).
		/// </exception>
		/// <remarks>
		/// Parameter abstracta can also be an array because type T[] implements type IList&lt;T&gt;.
		/// </remarks>
		private static void Shake(IList<IAbstract> abstracta)
		{
			if (abstracta == null)
				throw new ArgumentNullException("abstracta");

			// Makes Count/2 random swap attempts, so 7 items give 3 attempts. A draw that hits the
			// same index twice skips its swap. The given list is changed in place, and BuildPairs
			// pairs it right after.
			for (int i = 0; i < abstracta.Count / 2; i++)
			{
				int index1 = EvolutionRandom.Next(abstracta.Count);
				int index2 = EvolutionRandom.Next(abstracta.Count);

				if (index1 != index2)
				{
					var temp = abstracta[index1];
					abstracta[index1] = abstracta[index2];
					abstracta[index2] = temp;
				}
			}
		}



        /// <summary>
        /// Collects every pair of interfaces, one from each abstract, that is compatible from both
        /// sides. The capacity covers all combinations; for example, 3 and 4 interfaces give 12.
        /// </summary>
        private static IList<Pair<IInterface, IInterface>> FindCompatibleInterfacePairs(
		    IAbstract abstractA, IAbstract abstractB, bool nonInteracting)
		{
		    List<Pair<IInterface, IInterface>> compatibles =
                new List<Pair<IInterface, IInterface>>(abstractA.CountInterfaces * abstractB.CountInterfaces);

            for (int m = 0; m < abstractA.CountInterfaces; m++)
		    {
		        IInterface interfaceA = abstractA.GetInterface(m);

		        for (int n = 0; n < abstractB.CountInterfaces; n++)
		        {
		            IInterface interfaceB = abstractB.GetInterface(n);
		            // Compatibility is tested from each side, and a pair is kept only when both
		            // sides accept it.
		            if (!interfaceA.IsCompatibleWith(interfaceB) || !interfaceB.IsCompatibleWith(interfaceA))
		                continue;

		            if (nonInteracting)
		            {
                        // With nonInteracting set, a pair is kept only if neither interface is
                        // already used by an interaction of its own abstract, as reported by
                        // Interacts.
                        if (!Interacts(interfaceA) && !Interacts(interfaceB))
                            compatibles.Add(new Pair<IInterface, IInterface>(interfaceA, interfaceB));
		            }
		            else
		            {
		                compatibles.Add(new Pair<IInterface, IInterface>(interfaceA, interfaceB));
		            }
		        }
		    }

            return compatibles;
        }

        /// <summary>
        /// Walks the interactions of the abstract that owns the interface. It returns true at the
        /// first one using this interface on either side, compared by reference.
        /// </summary>
        private static bool Interacts(IInterface interfaceX)
        {
            bool result = false;
            IAbstract abstract1 = interfaceX.Abstract;
            for (int i = 0; i < abstract1.CountInteractions; i++)
            {
                IInteraction interaction = abstract1.GetInteraction(i);
                if ((interfaceX == interaction.InterfaceA) || (interfaceX == interaction.InterfaceB))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns one compatible pair picked with the shared randomizer, or null when none exists;
        /// on null, Recombination skips the pair.
        /// </summary>
        private Pair<IInterface, IInterface> SelectCompatibleInterfacePair(
            IAbstract abstractA, IAbstract abstractB, bool nonInteracting)
		{
		    IList<Pair<IInterface, IInterface>> compatibles =
                FindCompatibleInterfacePairs(abstractA, abstractB, nonInteracting);
            if (compatibles.Count > 0)
            {
                // select one of the compatible interfaces by luck
                int idx = randomizer.Next(compatibles.Count);
                return compatibles[idx];
            }

            return null;
		}


		/// <summary>
		/// Mirrors the abstract overload: null is rejected, and toBasicPool chooses pool 0 over the
		/// current pool. Recombination calls it with false to keep an interaction whose trigger
		/// produced nothing.
		/// </summary>
		protected void Add(IInteraction interactionAB, bool toBasicPool)
		{
			if (interactionAB == null)
				throw new ArgumentNullException("interactionAB");

			if (toBasicPool) 
				BasicPool.Add(interactionAB);
			else 
				CurrentPool.Add(interactionAB);
		}

		/// <summary>
		/// Looks up an existing interaction between the two interfaces in the current pool.
		/// Recombination forms a new one only when this returns null.
		/// </summary>
		private IInteraction FindInteraction(IInterface interfaceA, IInterface interfaceB)
		{
			return CurrentPool.FindInteraction(interfaceA, interfaceB);
		}

        private IList<IInteraction> GetInteractions()
        {
            return CurrentPool.GetInteractions();
        }



		#region Polymorphic methods

        /// <summary>
        /// The base returns NaN, which Recombination treats as rejection in ByRandom mode. A real
        /// score is accepted when it exceeds randomizer.NextDouble().
        /// </summary>
        protected virtual double CalculateInteractionScore(IInterface interfaceA, IInterface interfaceB, bool normalize)
        {
            return double.NaN;
        }

        /// <summary>
        /// The base returns false, so no interaction forms unless a subclass overrides this check.
        /// </summary>
        protected virtual bool CanFormInteraction(IInterface interfaceA, IInterface interfaceB)
		{
			return false;
		}

		/// <summary>
		/// Called only after CanFormInteraction returned true. A null result trips the Debug.Assert
		/// in Recombination, but only in debug builds.
		/// </summary>
		protected virtual IInteraction FormInteraction(IInterface interfaceA, IInterface interfaceB)
		{
			return default(IInteraction);
		}

		/// <summary>
		/// A non-null array counts as success: its items join abstractaEmerged and may consume the
		/// parent pair. Null keeps the interaction in the current pool instead.
		/// </summary>
		protected virtual IAbstract[] TriggerInteraction(IInteraction interactionAB)
		{
			return null;
		}

		#endregion



		#region EVOLUTION ALGORITHM



		#region EVOLUTION-MAINLOOP

		/// <summary>Starts an evolution with the specified parameters.</summary>
		/// <param name="evolutionParameters">The parameters.</param>
		/// <exception cref="System.ArgumentNullException">
		/// Thrown when the parameter evolutionParameters is null (Nothing in VB).
		/// </exception>
		public virtual EvolutionResults Evolute(EvolutionParameters evolutionParameters)
		{
			if (evolutionParameters == null)
				throw new ArgumentNullException("evolutionParameters");

            // create at first enough empty pools to add individuals of a new generation to them
            pairBuildingMode = PairBuildingMode.DiscretePairs;
		    // One empty pool per generation lets NextGeneration always write to pools[cycle + 1];
		    // on a fresh space with MaxGenerations 3 this yields pools 0 to 3. Forcing
		    // DiscretePairs above matches the only mode BuildPairs implements.
		    for (int i = 1; i <= evolutionParameters.MaxGenerations; i++)
		        pools.Add(new Pool());


		    bool terminate = false;

			int cycle = 0;
			// Cycle k reads pool k and fills pool k + 1. The loop stops early when a cycle reports
			// it could not run.
			while (cycle < evolutionParameters.MaxGenerations)
			{
				// Set from the loop counter on every pass, which overrides the increment
				// PerformNextEvolutionCycle makes at its end.
				currentPoolIndex = cycle;

				// perform next evolution
				if (!PerformNextEvolutionCycle())
				{
					terminate = true;
					break;
				}

				cycle++;
			}

			// terminate is true only when a cycle ended the loop before MaxGenerations was
			// reached.
			return new EvolutionResults(terminate);
		}

		#endregion





		#region CORE-METHODS


	    /// <summary>
	    /// Performs the next evolution cycle.
	    /// </summary>
	    private bool PerformNextEvolutionCycle()
		{
		    if (!CanPerformNextEvolutionCycle())
		        return false;

		    // 1.2 Pair Selection
            var pairs = PairSelection(true);
		    // No pairs means fewer than two non-finalized abstracta were available, such as a pool
		    // holding one. The cycle then reports failure and Evolute stops.
		    if (pairs == null || pairs.Count <= 0)
                return false;

            // 1.3 Recombination
            for (int i = 0; i < pairs.Count; i++)
            {
                // Pairs are recombined one by one. A pair that finds no usable interface, or whose
                // score fails the draw, adds nothing.
                Recombination(pairs[i]);
            }

            // 1.4 Mutation
            Mutation(abstractaEmerged);

            // 1.5 Validation
            Ranking<IAbstract> evaluatedAbstracta = Validation(abstractaEmerged);

            // 1.6 Selection
            evaluatedAbstracta = Selection(evaluatedAbstracta);

            // 1.6.1 Niching
			Niching(evaluatedAbstracta);

            // 1.7 NextGeneration
            NextGeneration(evaluatedAbstracta);

		    // Moves past the pool just read; Evolute sets the index from its own counter again
		    // before the next cycle.
		    currentPoolIndex++;

			Statistics();
			EvolutionQuantities();
			TerminationConditions();

		    return true;
		}



        /// <summary>
        /// Determines whether the next evolution cycle can be performed.
        /// </summary>
        private bool CanPerformNextEvolutionCycle()
        {
            return true;
        }


        /// <summary>
        /// Takes non-finalized or all abstracta of the current pool, shuffles them and pairs
        /// neighbours. Any mode other than DiscretePairs throws.
        /// </summary>
        private IList<Pair<IAbstract, IAbstract>> BuildPairs(bool nonFinalized)
        {
            List<Pair<IAbstract, IAbstract>> abstractPairs = null;

            // PerformNextEvolutionCycle passes true through PairSelection, so evolution pairs only
            // non-finalized abstracta.
            IList<IAbstract> subAbstracta = nonFinalized ? GetNonFinalizedAbstracta() : GetAbstracta();

            switch (pairBuildingMode)
            {
                case PairBuildingMode.DiscretePairs:

                    // Each pair needs two items, so an odd count leaves one out: 7 abstracta give
                    // 3 pairs, and the item at index 6 after shaking stays unpaired.
                    int pairsMax = (subAbstracta.Count % 2 == 1) ?
                        (subAbstracta.Count - 1) / 2 : subAbstracta.Count / 2;

                    abstractPairs = new List<Pair<IAbstract, IAbstract>>(pairsMax);

                    // shake abstractaNonFinalized (special shake algorithm)
                    Shake(subAbstracta);

                    // i walks the shaken list two at a time, so pair m takes items 2m-2 and 2m-1
                    // and no abstract appears in two pairs.
                    int i = 0;
                    for (int m = 1; m <= pairsMax; m++)
                    {
                        IAbstract abstractA = subAbstracta[i++];
                        IAbstract abstractB = subAbstracta[i++];

                        Pair<IAbstract, IAbstract> abstractPair =
                            new Pair<IAbstract, IAbstract>(abstractA, abstractB);

                        abstractPairs.Add(abstractPair);
                    }

                    Debug.Assert(abstractPairs.Count == pairsMax,
                        "XSpace.BuildPairs: The number of selected pairs {A,B} doesn't match " +
                        "the expected maximum value");

                    break;

                default:
                    throw new NotImplementedException("XSpace.BuildPairs: There is no method available " +
                        "for building pairs of abstracta according mode: " + pairBuildingMode.ToString());
            }

            return abstractPairs;
        }

        private Ranking<Pair<IAbstract, IAbstract>> ValidatePairs(IList<Pair<IAbstract, IAbstract>> pairs)
        {
            throw new NotImplementedException("XSpace.ValidatePairs: The method is currently not supported" +
                 " because of reimplementation");
        }


		/// <summary>
		/// Picks one pair from a ranking according to pairSelectionStrategy. A strategy without a
		/// case here leaves the result null.
		/// </summary>
		private Pair<IAbstract, IAbstract> SelectPair(Ranking<Pair<IAbstract, IAbstract>> ranking)
		{
			Pair<IAbstract, IAbstract> result = null;

			switch (pairSelectionStrategy)
			{
				case PairSelectionStrategy.HighestScore:

					// Takes the first entry, which is the best pair when the ranking is sorted in
					// descending order.
					result = ranking[0];

					break;

				case PairSelectionStrategy.RouletteWheel:

					// method: use score values

					double sum = 0;
					// Weights each entry by its squared score, which widens gaps: scores 3 and 1
					// weigh 9 and 1.
					for (int i = 0; i < ranking.CountItems; i++)
					{
						double score = ranking.GetScore(i);
						sum += score * score;
					}

					double select = EvolutionRandom.NextDouble() * sum;
					double reckoning = 0;
					for (int i = 0; i < ranking.CountItems; i++)
					{
						double score = ranking.GetScore(i);
						reckoning += score * score;

						// Walks the cumulative weights until they reach the draw. With weights 9
						// and 1 and a draw of 9.5, entry 0 reaches only 9, so entry 1 is chosen at
						// 10. When every score is 0, the sum and the draw are 0 and the first
						// entry is chosen.
						if (reckoning >= select)
						{
							result = ranking[i];
							break;
						}
					}

					break;

				case PairSelectionStrategy.Tournament:

					// method: reduced roulette wheel

					double noise = 1.0;
					// noise sets how often the better of two random entries wins. relativeSize
					// limits the draw to a leading share of the ranking outside DiscretePairs
					// mode. With both at 1.0, the draw spans the whole ranking.
					double relativeSize = 1.0;

					// In DiscretePairs mode relativeSize has no effect, and both contestants are drawn
					// from the whole ranking.
					int max = (pairBuildingMode == PairBuildingMode.DiscretePairs) ?
						ranking.CountItems : (int)(relativeSize * ranking.CountItems);

					// The two contestants are drawn independently and may be the same entry, which
					// then wins by itself.
					int index1 = EvolutionRandom.Next(max);
					int index2 = EvolutionRandom.Next(max);

					double score1 = ranking.GetScore(index1);
					double score2 = ranking.GetScore(index2);


					// When the draw is below noise, the higher score wins; otherwise the lower one
					// wins. Ties are settled by a coin flip in both branches.
					if (EvolutionRandom.NextDouble() < noise)
					{
						if (score1 > score2)
							result = ranking[index1];
						else if (score1 < score2)
							result = ranking[index2];
						else
							result = (EvolutionRandom.NextCoin() ? ranking[index1] : ranking[index2]);
					}
					else
					{
						if (score1 > score2)
							result = ranking[index2];
						else if (score1 < score2)
							result = ranking[index1];
						else
							result = (EvolutionRandom.NextCoin() ? ranking[index1] : ranking[index2]);
					}


					break;
			}


			return result;
		}



        /// <summary>
        /// Only ByRandom is accepted, and it delegates straight to BuildPairs, so no pairs are
        /// ranked or scored on this path.
        /// </summary>
        private IList<Pair<IAbstract, IAbstract>> PairSelection(bool nonFinalized)
		{
			IList<Pair<IAbstract, IAbstract>> result;


			switch (pairSelectionMode)
			{
				case PairSelectionMode.ByRandom:

                    result = BuildPairs(nonFinalized);
				    break;

				default:

					// pair selection mode is not supported
					throw new NotImplementedException(
						"XSpace.PairSelection: The specified selection mode is not supported: " +
						pairSelectionMode.ToString());
			}

            return result;
		}




		/// <summary>Process a Recombination Cycle.</summary>
		/// <param name="abstractPair">The pair of two abstract units (A,B).</param>
		/// <remarks>
		/// Interaction IJ is formed of compatible abstracta interfaces I of A and J of B:
		/// interaction IJ controls the way how abstracta A and B will locate to each other in the space,
		/// can be repeatedly triggered to emerge offsprings or products, and is consumed after triggered one
		/// or more times emerging a result of interaction (trigger mechanism must be implemented).
		/// </remarks>
		private void Recombination(Pair<IAbstract, IAbstract> abstractPair)
		{
			// A null pair is ignored rather than rejected.
			if (abstractPair != null)
			{
                IAbstract abstractA = abstractPair.ItemA;
                IAbstract abstractB = abstractPair.ItemB;

                // use recombination mechanism level L2 to form an interaction
				var interfacePair = SelectCompatibleInterfacePair(abstractA, abstractB, true);
                // The selection passes nonInteracting true, so only interfaces not yet bound in an
                // interaction of their abstract qualify. Without such a pair, this pair yields
                // nothing.
                if (interfacePair != null)
				{
                    IInterface interfaceA = interfacePair.ItemA;
                    IInterface interfaceB = interfacePair.ItemB;

                    // use recombination mechanism level L3 to set up an interaction
					IInteraction interaction = FindInteraction(interfaceA, interfaceB);
					// An interaction already recorded between these interfaces in the current pool
					// ends recombination for this pair.
					if (interaction == null)
					{
						bool can = true;

						// In ByRandom mode the normalized score is compared with a fresh random
						// draw, and a NaN score, as the base class returns, always rejects. Other
						// modes skip the draw and go straight to CanFormInteraction.
						if (pairSelectionMode == PairSelectionMode.ByRandom)
						{
						    double score = CalculateInteractionScore(interfaceA, interfaceB, true);
							if (double.IsNaN(score) == false)
							{
								// For example, a score of 0.7 is accepted whenever the draw comes
								// out below 0.7.
								can = score > randomizer.NextDouble();
							}
							else
							{
								can = false;
							}
						}


						if (can)
						{
						    if (CanFormInteraction(interfaceA, interfaceB))
						    {
                                // if true then the interaction retains both its abstracta for restocking,
                                // otherwise the abstracta are consumed by the the interaction generating
                                // a form of abstractum
                                IAbstract restockedA =
                                    (interactionConsumesAbstracta && restockConsumedAbstracta) ?
                                    abstractA.Replicate() : null;
                                // Both replicas are taken before FormInteraction runs, so they
                                // copy the abstracta as they were before the interaction formed.
                                // They stay null unless consuming and restocking are both enabled.
                                IAbstract restockedB =
                                    (interactionConsumesAbstracta && restockConsumedAbstracta) ?
                                    abstractB.Replicate() : null;


                                // CONSUME ABSTRACTA AND FORM NEW INTERACTION
                                interaction = FormInteraction(interfaceA, interfaceB);
                                Debug.Assert(interaction != null, "XSpace.Evolute: Setting up the new interaction failed :" +
                                    interfaceA.ToString() + "-" + interfaceB.ToString());


						        // Triggering follows forming at once, a single time for each new
						        // interaction.
						        IAbstract[] products = TriggerInteraction(interaction);

						        // Products mark success: they are kept for Validation, and the
						        // interaction is recorded in interactionsFormed rather than added
						        // to a pool.
						        if (products != null)
						        {
						            abstractaEmerged.AddRange(products);
						            interactionsFormed.Add(interaction);

						            if (interactionConsumesAbstracta)
						            {
						                // These removal results are ignored, unlike the pair
						                // overload of Remove, which throws on failure.
						                CurrentPool.Remove(abstractA);
						                CurrentPool.Remove(abstractB);

                                        // restock the abstracta because they are not entirely consumed;
                                        // function replicate maintained the finalized/solution state of the abstracta
                                        if (restockConsumedAbstracta)
                                        {
                                            // The replicas take the removed parents' places in the
                                            // current pool, not in the next one.
                                            CurrentPool.Add(restockedA);
                                            CurrentPool.Add(restockedB);
                                        }
						            }
						        }
                                else
						        {
						            // If the interaction emerged no abstracta it will be restocked as well.
									Add(interaction, false);
								}
							}
						}
					}
				}
			}
		}


		// MUTATION
		private void Mutation(IList<IAbstract> abstracta)
		{
		}


		/// <summary>Validation by led through fitness functions calculating
		/// each abstract's overall score.</summary>
		/// <param name="abstracta">The abstracta.</param>
		/// <returns>A ranking of abstracna by overall score.</returns>
		private Ranking<IAbstract> Validation(IList<IAbstract> abstracta)
		{
            // An empty list yields null instead of an empty ranking; NextGeneration checks for
            // that and then adds nothing.
            if (abstracta.Count > 0)
            {
                // create ranking with number of output array's length
                Ranking<IAbstract> ranking = new Ranking<IAbstract>(abstracta.Count, SortOrder.Descending);

                for (int i = 0; i < abstracta.Count; i++)
                {
                    IAbstract abstractX = abstracta[i];

                    // CalculateScore returns 0.0 in the base class, so every entry ties unless a
                    // subclass overrides it.
                    double score = CalculateScore(abstractX);

                    ranking.TryInsert(abstractX, score);
                }

                return ranking;
            }
            else
                return null;
		}


	    protected virtual double CalculateScore(IAbstract abstractX)
	    {
	        return 0.0;
	    }

        protected virtual double CalculateDistance(IAbstract abstractA, IAbstract abstractB, bool asSimilarity)
        {
            return 0.0;
        }


		/// <summary>Selection.</summary>
		/// <param name="ranking">The ranking.</param>
		/// <returns>A ranking of abstracta.</returns>
		private Ranking<IAbstract> Selection(Ranking<IAbstract> ranking)
		{
			// Returns the ranking unchanged, so every validated abstract goes on to
			// NextGeneration.
			return ranking;
		}

		private void Niching(Ranking<IAbstract> ranking)
		{
		}


		/// <summary>Adds the ranked abstracta to the pool of the next generation.</summary>
		private void NextGeneration(Ranking<IAbstract> ranking)
		{
			// Null comes from Validation when the emerged list is empty; the next pool then gets
			// nothing from this cycle.
			if (ranking == null)
				return;
			// Writes into the pool after the current one; Evolute's preallocated pools keep
			// currentPoolIndex + 1 in range during its loop. Entries are added in the ranking's
			// order.
			Pool nextPool = pools[currentPoolIndex + 1];
			for (int i = 0; i < ranking.CountItems; i++)
			{
				nextPool.Add(ranking[i]);
			}
		}



        private void Statistics()
		{
		}



		private void EvolutionQuantities()
		{
		}


		// TerminationConditions
		private void TerminationConditions()
		{
		}



        /// <summary>
        /// The list indexer throws for an index outside 0 to CountPools - 1.
        /// </summary>
        public Pool GetPool(int index)
        {
            return pools[index];
        }
        #endregion

		#endregion



        #region SUB-SYSTEMS

        /// <summary>
        /// Splits the interacting abstracta of the current pool into connected groups, each paired
        /// with the interactions that link it.
        /// </summary>
        protected IList<Pair<IList<IAbstract>, IList<IInteraction>>> ExtractSubSystems()
        {
            List<Pair<IList<IAbstract>, IList<IInteraction>>> subSystems =
                new List<Pair<IList<IAbstract>, IList<IInteraction>>>();

            IList<IAbstract> interactingAbstracta = GetInteractingAbstracta();

            // Processed is cleared first so flags left by earlier code cannot make a starting
            // abstract look already grouped.
            for (int i = 0; i < interactingAbstracta.Count; i++)
                interactingAbstracta[i].Processed = false;

            for (int i = 0; i < interactingAbstracta.Count; i++)
            {
                IAbstract abstractX = interactingAbstracta[i];
                // An abstract swept into an earlier group is skipped here, so no group is produced
                // twice.
                if (abstractX.Processed)
                    continue;

                // GetSubSystem follows interactions outward from abstractX. Marking every member
                // afterwards stops each of them from starting another group.
                Pair<IList<IAbstract>, IList<IInteraction>> subSystem = GetSubSystem(abstractX);
                subSystems.Add(subSystem);

                IList<IAbstract> subAbstracta = subSystem.ItemA;
                for (int n = 0; n < subAbstracta.Count; n++)
                    subAbstracta[n].Processed = true;
            }

            // The flags are cleared again at the end, so the next call starts from a clean state.
            for (int i = 0; i < interactingAbstracta.Count; i++)
                interactingAbstracta[i].Processed = false;

            return subSystems;
        }

        /// <summary>
        /// Breadth-first expansion: abstracta[k] holds the abstracta first reached at depth k, and
        /// interactions[k] the interactions found while expanding depth k - 1. Each call expands
        /// one level and recurses.
        /// </summary>
        private static void FindSubSystem(IList<IAbstract>[] abstracta, IList<IInteraction>[] interactions,
            ref int iterations, int maxIterations)
        {
            if (abstracta == null)
                throw new ArgumentNullException("abstracta");
            if (interactions == null)
                throw new ArgumentNullException("interactions");

            if (iterations >= maxIterations)
                return;

            IList<IAbstract> currentAbstracta = abstracta[iterations];
            // Incremented before new entries are stored, so the level being expanded sits at the
            // old index and its finds go to the next one. The arrays therefore need maxIterations
            // + 1 slots.
            iterations++;

            for (int m = 0; m < currentAbstracta.Count; m++)
            {
                IAbstract abstractX = currentAbstracta[m];

                for (int n = 0; n < abstractX.CountInteractions; n++)
                {
                    IInteraction interaction = abstractX.GetInteraction(n);

                    IAbstract partner = null;
                    // The partner is the abstract at the other end. When both interface ends
                    // belong to abstractX, the second test wins and the partner is abstractX
                    // itself.
                    if (interaction.InterfaceA.Abstract == abstractX)
                        partner = interaction.InterfaceB.Abstract;
                    if (interaction.InterfaceB.Abstract == abstractX)
                        partner = interaction.InterfaceA.Abstract;

                    // A partner not yet listed, as checked by ListExt.Contains, opens the next
                    // level together with its linking interaction. A known partner only adds the
                    // interaction if it is not recorded yet.
                    if (!ListExt.Contains<IAbstract>(abstracta, partner))
                    {
                        abstracta[iterations].Add(partner);

                        Debug.Assert(!ListExt.Contains<IInteraction>(interactions, interaction),
                            "Space.FindSubSystem: Interaction was already processed");
                        interactions[iterations].Add(interaction);
                    }
                    else if (!ListExt.Contains<IInteraction>(interactions, interaction))
                    {
                        interactions[iterations].Add(interaction);
                    }
                }
            }

            // Recursion ends when a level adds no abstracta or the depth limit is reached, so a
            // chain longer than the limit is cut there.
            if (abstracta[iterations].Count > 0 && iterations < maxIterations)
                FindSubSystem(abstracta, interactions, ref iterations, maxIterations);
        }

        private static Pair<IList<IAbstract>, IList<IInteraction>> GetSubSystem(IAbstract abstractStart)
        {
            // Caps the search at 20 levels; abstracta farther than that from the start are not
            // included.
            int maxIterations = 20;

            List<IAbstract>[] abstracta = new List<IAbstract>[maxIterations + 1];
            List<IInteraction>[] interactions = new List<IInteraction>[maxIterations + 1];
            for (int i = 0; i <= maxIterations; i++)
            {
                abstracta[i] = new List<IAbstract>();
                interactions[i] = new List<IInteraction>();
            }

            int iterations = 0;
            abstracta[0].Add(abstractStart);
            // iterations is passed by reference, so each recursive call advances one shared depth
            // counter.
            FindSubSystem(abstracta, interactions, ref iterations, maxIterations);

            List<IAbstract> subAbstracta = new List<IAbstract>();
            List<IInteraction> subInteractions = new List<IInteraction>();
            // Flattens the levels in order, so the start abstract comes first and the rest follow
            // by distance.
            for (int i = 0; i <= maxIterations; i++)
            {
                subAbstracta.AddRange(abstracta[i]);
                subInteractions.AddRange(interactions[i]);
            }

            return new Pair<IList<IAbstract>, IList<IInteraction>>(subAbstracta, subInteractions);
        }

        #endregion



        #region SUB-SPACES

        /// <summary>
        /// Being virtual, a subclass can return its own type here. The base builds a plain XSpace,
        /// which the protected constructor allows from inside the class.
        /// </summary>
        protected virtual XSpace CreateNewSpace()
        {
            return new XSpace();
        }

        /// <summary>
        /// Keeps each interaction whose other end also lies inside the subset, once only.
        /// Interactions leading out of the subset are dropped.
        /// </summary>
        private IList<IInteraction> ExtractSubSpaceInteractions(IList<IAbstract> subSpaceAbstracts)
        {
            IList<IInteraction> subSpaceInteractions = new List<IInteraction>();

            for (int m = 0; m < subSpaceAbstracts.Count; m++)
            {
                IAbstract abstractX = subSpaceAbstracts[m];

                for (int n = 0; n < abstractX.CountInteractions; n++)
                {
                    IInteraction interaction = abstractX.GetInteraction(n);
                    IAbstract associated = interaction.GetAbstractAssociatedTo(abstractX);

                    if (subSpaceAbstracts.Contains(associated) && !subSpaceInteractions.Contains(interaction))
                        subSpaceInteractions.Add(interaction);
                }
            }

            return subSpaceInteractions;
        }

        /// <summary>
        /// Copies a random subset of this space's current-pool abstracta, with the interactions
        /// among them, into the sub-space's basic pool. It then passes on this space's settings.
        /// </summary>
        protected virtual void InitializeSubSpace(XSpace subSpace, int subSpaceSize, bool nonFinalized)
        {
            // With nonFinalized set, the candidates come from GetAbstracta(1, subSpaceSize, true)
            // on the current pool; otherwise every abstract of the current pool is a candidate.
            IList<IAbstract> candidates = nonFinalized ? GetAbstracta(1, subSpaceSize, true) : GetAbstracta();

            List<IAbstract> subSpaceAbstracta = SelectSubSetByRandom(subSpaceSize, candidates);
            IList<IInteraction> subSpaceInteractions = ExtractSubSpaceInteractions(subSpaceAbstracta);

            for (int i = 0; i < subSpaceAbstracta.Count; i++)
                subSpace.Add(subSpaceAbstracta[i], true);

            for (int i = 0; i < subSpaceInteractions.Count; i++)
                subSpace.Add(subSpaceInteractions[i], true);

            subSpace.EvolutionAlgorithm = this.EvolutionAlgorithm;
            subSpace.PairBuildingMode = this.PairBuildingMode;
            subSpace.PairSelectionMode = this.PairSelectionMode;
            subSpace.PairSelectionStrategy = this.PairSelectionStrategy;
            subSpace.UseMultiSetupOfInteractions = UseMultiSetupOfInteractions;
            subSpace.UseMultiTriggerOfInteractions = UseMultiTriggerOfInteractions;
            // The same Randomizer object is assigned, so parent and sub-space draw from one
            // instance.
            subSpace.Randomizer = Randomizer;
        }

        /// <summary>
        /// Returns the whole set when it has size items or fewer. Otherwise it draws random indices
        /// and keeps distinct items until size are chosen, so 3 of 10 may take more than 3 draws
        /// when an index repeats.
        /// </summary>
        private static List<IAbstract> SelectSubSetByRandom(int size, IList<IAbstract> mainSet)
        {
            List<IAbstract> subSet = new List<IAbstract>(size);

            if (mainSet.Count == size)
            {
                subSet.AddRange(mainSet);
            }
            else if (mainSet.Count > size)
            {
                while (subSet.Count < size)
                {
                    int index = EvolutionRandom.Next(mainSet.Count);
                    IAbstract abstractX = mainSet[index];
                    if (!subSet.Contains(abstractX))
                        subSet.Add(abstractX);
                }
            }
            else
            {
                subSet.AddRange(mainSet);
            }

            return subSet;
        }

        #endregion



        /// <summary>
        /// Clears all pools and both per-cycle lists, then recreates the basic pool so BasicPool
        /// and CurrentPool at index 0 are valid again.
        /// </summary>
        protected virtual void Reset()
        {
            pools.Clear();
            abstractaEmerged.Clear();
            interactionsFormed.Clear();
            pools.Add(new Pool());
            currentPoolIndex = 0;
        }



        #region DEBUG

        /// <summary>
        /// Prints each pool through Pool.DebugOut, numbered from 1, so pool 0 appears as "1)".
        /// </summary>
        public virtual void DebugOut()
        {
            Debug.WriteLine(string.Empty);
            Debug.WriteLine("SPACE");
            for (int i = 0; i < pools.Count; i++)
            {
                Debug.WriteLine((i + 1).ToString() + ")");
                pools[i].DebugOut();
            }
        }

        /// <summary>
        /// Prints every pair of a pair ranking with its score to two decimals, in ranking order.
        /// </summary>
        private static void DebugOut(Ranking<Pair<IAbstract, IAbstract>> ranking)
        {
            Debug.WriteLine(string.Empty);
            for (int i = 0; i < ranking.CountItems; i++)
            {
                Pair<IAbstract, IAbstract> abstractPair = ranking[i];
                double score = ranking.GetScore(i);
                Debug.WriteLine("pair(" + abstractPair.ItemA.ToString() + "," + abstractPair.ItemB.ToString() +
                    ") = " + score.ToString("F2"));
            }
        }

        #endregion
    }
}
