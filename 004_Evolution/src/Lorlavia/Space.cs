using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Evolution.Lorlavia
{
    /// <summary>
    /// represents a lorlavia-space
    /// </summary>
    public class Space : ISpace
    {

        #region "Fields"

        // the random number generator
        private Base.Randomizer randomizer = new Base.Randomizer();

        // the abstracta contained within this space; A dictionary with the key of any abstractum being based on its type
        private Dictionary<int, List<IAbstract>> abstracts = new Dictionary<int, List<IAbstract>>();

        // a collection of interactions formed 
        private List<IInteraction> interactions = new List<IInteraction>();




        // some flags of interest

        // the variant of the evolution algorithm used
        private EvolutionAlgorithm evolutionAlgorithm = EvolutionAlgorithm.EA2;

        // mode for building pairs of abstracta for evolution
        private PairBuildingMode pairBuildingMode = PairBuildingMode.PossiblePairs;

        // modus selecting pairs of abstracta for evolution
        private PairSelectionMode pairSelectionMode = PairSelectionMode.ByValidation;

        // modus selecting pairs of abstracta for evolution
        private PairSelectionStrategy pairSelectionStrategy = PairSelectionStrategy.Tournament;

        // decides whether to instantiate each interaction once at setup an reuse them during simulation, or to allocate new instances of them at each iteration 
        private Boolean useMultiSetupOfInteractions = false;

        // decides whether to trigger each interaction once at each evolution cycle, or to allocate new delegate instances of interaction once at each cycle 
        private Boolean useMultiTriggerOfInteractions = false;

        /// <summary>
        /// the abstracta emerged within this space
        /// </summary>
        private List<IAbstract> abstractsEmerged = new List<IAbstract>();


        // whenever a termination condition has been meet, or an error occurred that would prevent further evolution
        private Boolean hasTerminated = false;

        #endregion



        #region "Construction+Initialization"
        /// <summary>
        /// Initializes a new instance of the <see cref="Space"/> class.
        /// </summary>
        public Space()
        {

        }

        #endregion

        #region "Properties"

        /// <summary>
        ///Gets or sets the variant of the evolution algorithm used.
        /// </summary>
        public EvolutionAlgorithm EvolutionAlgorithm
        {
            get { return evolutionAlgorithm; }
            set { evolutionAlgorithm = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this space has terminated.
        /// </summary>
        /// <value>
        /// <c>true</c> if this space has terminated; otherwise, <c>false</c>.
        /// </value>
        public Boolean HasTerminated
        {
            get { return hasTerminated; }
        }

        /// <summary>
        /// Gets or sets the mode for building pairs of abstracta for evolution.
        /// </summary>
        public PairBuildingMode PairBuildingMode
        {
            get { return pairBuildingMode; }
            set { pairBuildingMode = value; }
        }
        /// <summary>
        /// Gets or sets the modus selecting pairs of abstracta for evolution.
        /// </summary>
        public PairSelectionMode PairSelectionMode
        {
            get { return pairSelectionMode; }
            set { pairSelectionMode = value; }
        }
        /// <summary>
        /// Gets or sets the modus selecting pairs of abstracta for evolution.
        /// </summary>
        public PairSelectionStrategy PairSelectionStrategy
        {
            get { return pairSelectionStrategy; }
            set { pairSelectionStrategy = value; }
        }

        /// <summary>
        /// Gets or sets the generator for pseudo random numbers.
        /// </summary>
        public Base.Randomizer Randomizer
        {
            get { return randomizer; }
            set
            {
                if (value == null) throw new ArgumentNullException("Randomizer");
                randomizer = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to instantiate each interaction once at setup
        /// an reuse them during simulation, or to allocate new instances of them at each iteration.
        /// </summary>
        public Boolean UseMultiSetupOfInteractions
        {
            get { return useMultiSetupOfInteractions; }
            set { useMultiSetupOfInteractions = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to trigger each interaction once at each evolution
        /// cycle, or to allocate new delegate instances of interaction once at each cycle.
        /// </summary>
        public Boolean UseMultiTriggerOfInteractions
        {
            get { return useMultiTriggerOfInteractions; }
            set { useMultiTriggerOfInteractions = value; }
        }

        #endregion

        #region "Methods"


        #region "Abstracta"

        /// <summary>
        /// Adds new instances of abstracta to this space.
        /// </summary>
        /// <param name="_abstract"></param>
        protected void Add(IAbstract _abstract)
        {
            if (_abstract == null) throw new ArgumentNullException("_abstract");

            List<IAbstract> abstracts = FindAbstracts(_abstract.Type);
            if (abstracts == null)
            {
                abstracts = new List<IAbstract>();
                abstracts.Add(_abstract);
                this.abstracts.Add(_abstract.Type, abstracts);
            }
            else
            {
                if (abstracts.Contains(_abstract)) throw new Base.DuplicateObjectException("The specified abstractum already exists within this space", "_abstract");
                abstracts.Add(_abstract);
            }
        }

        /// <summary>
        /// Determines whether an abstractum of the specified type exists within this space.
        /// </summary>
        /// <param name="_abstract"></param>
        /// <returns></returns>
        private Boolean Contains(IAbstract _abstract)
        {
            if (_abstract == null) throw new ArgumentNullException("_abstract");

            Boolean contains = false;
            List<IAbstract> abstracts = null;

            if (this.abstracts.TryGetValue(_abstract.Type, out abstracts)) contains = abstracts.Contains(_abstract);

            return contains;
        }

        /// <summary>
        /// Finds the abstracta of the specified type in this space.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private List<IAbstract> FindAbstracts(Int32 type)
        {
            List<IAbstract> result = null;

            List<IAbstract> found = null;
            if (abstracts.TryGetValue(type, out found)) result = found;

            return result;
        }

        /// <summary>
        /// Returns a collection holding all the instances of abstracta within this space.
        /// </summary>
        /// <returns></returns>
        private IList<IAbstract> GetAbstracts()
        {
            List<IAbstract> list = new List<IAbstract>();
            foreach (var listReadOnly in abstracts)
            {
                list.AddRange(listReadOnly.Value);
            }

            return list;
        }

        /// <summary>
        /// Returns a collection holding all the instances of abstracta within this space whose
        /// sub-space size complies with the specified range.
        /// </summary>
        /// <param name="minSize">The minimum size of the sub-space.</param>
        /// <param name="maxSize">The maximum size of the sub-space.</param>
        /// <param name="nonFinalized">if set to <c>true</c> examine non-finalized abstracta only.</param>
        /// <returns></returns>
        private IList<IAbstract> GetAbstracts(Int32 minSize, Int32 maxSize, Boolean nonFinalized)
        {
            List<IAbstract> list = new List<IAbstract>();

            IList<IAbstract> abstracts = nonFinalized ? GetNonFinalizedAbstracts() : GetAbstracts();
            if (abstracts.Count > 0)
            {
                list.Capacity = abstracts.Count;
                for (Int32 i = 0; i < abstracts.Count; i++)
                {
                    IAbstract abstractum = abstracts[i];
                    Int32 abstractumSubSpaceSize = GetSubSystemSize(abstractum);
                    if (abstractumSubSpaceSize >= minSize && abstractumSubSpaceSize <= maxSize) list.Add(abstractum);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns a collection holding all the instances of non-finalized abstracta within this space.
        /// </summary>
        /// <returns></returns>
        private IList<IAbstract> GetNonFinalizedAbstracts()
        {
            List<IAbstract> list = new List<IAbstract>();

            IList<IAbstract> abstracts = GetAbstracts();
            if (abstracts.Count > 0)
            {
                list.Capacity = abstracts.Count;
                for (Int32 i = 0; i < abstracts.Count; i++)
                {
                    IAbstract abstractum = abstracts[i];
                    if (!abstractum.IsFinalized) list.Add(abstractum);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns a collection holding all the instances of abstracta within this space that aren't the final outcome
        /// of any recent interaction.
        /// </summary>
        /// <returns></returns>
        private IList<IAbstract> GetInteractingAbstracts()
        {
            List<IAbstract> list = new List<IAbstract>();

            IList<IAbstract> abstracts = GetAbstracts();
            if (abstracts.Count > 0)
            {
                list.Capacity = abstracts.Count;
                for (Int32 i = 0; i < abstracts.Count; i++)
                {
                    IAbstract abstractum = abstracts[i];
                    if (abstractum.IsInteracting) list.Add(abstractum);
                }
            }

            return list;
        }

        /// <summary>
        /// Removes the specified instance of an abstractum from this space.
        /// </summary>
        /// <param name="_abstract">The abstract.</param>
        /// <returns></returns>
        private Boolean Remove(IAbstract _abstract)
        {
            List<IAbstract> abstracts = FindAbstracts(_abstract.Type);
            if (abstracts == null) throw new Base.OperationFailedException("Removal of abstractum failed: This space contains no abstracta of type" + _abstract.Type.ToString(), "Space.Remove");

            Boolean removed = abstracts.Remove(_abstract);
            if (!removed) throw new Base.OperationFailedException("Removal of abstractum failed: " + _abstract.ToString(), "Space.Remove");

            return true;
        }

        /// <summary>
        /// Removes the specified pair of abstracta from this space.
        /// </summary>
        /// <param name="abstractPair"></param>
        /// <returns></returns>
        private Boolean Remove(Base.Pair<IAbstract, IAbstract> abstractPair)
        {
            Boolean removed = Remove(abstractPair.ItemA);
            if (!removed) throw new Base.OperationFailedException("Removal of abstractum A failed: " + abstractPair.ItemA.ToString(), "Space.Remove");

            removed = Remove(abstractPair.ItemB);
            if (!removed) throw new Base.OperationFailedException("Removal of abstractum B failed: " + abstractPair.ItemB.ToString(), "Space.Remove");

            return true;
        }

        /// <summary>
        /// Selects one pair of abstracta from this space by random.
        /// </summary>
        /// <param name="nonFinalized">whether to examine non-finalized abstracta only</param>
        private Base.Pair<IAbstract, IAbstract> SelectAbstractPairByRandom(Boolean nonFinalized)
        {
            IList<IAbstract> abstractions = nonFinalized ? GetNonFinalizedAbstracts() : GetAbstracts();
            return SelectAbstractPairByRandomFrom(abstractions);
        }

        /// <summary>
        /// Selects one pair of abstracta from the specified collection by random.
        /// </summary>
        /// <param name="abstractions">The abstractions.</param>
        private Base.Pair<IAbstract, IAbstract> SelectAbstractPairByRandomFrom(IList<IAbstract> abstractions)
        {
            if (abstractions.Count > 1)
            {
                Int32 indexA = randomizer.Next(abstractions.Count);
                Int32 indexB;
                do
                {
                    indexB = randomizer.Next(abstractions.Count);
                } while (indexA == indexB); // there are two different indices needed for selecting a pair

                IAbstract a = abstractions[indexA];
                IAbstract b = abstractions[indexB];

                return new Base.Pair<IAbstract, IAbstract>(a, b);
            }
            else return null;
        }

        /// <summary>
        /// Reorders the specified collection of abstracta.
        /// </summary>
        /// <param name="abstracts">The abstracta.</param>
        private static void Shake(IList<IAbstract> abstracts)
        {
            if (abstracts == null) throw new ArgumentNullException("abstracts");

            for (Int32 i = 0; i < abstracts.Count / 2; i++) // measure is relative to the size of the collection
            {
                Int32 posA = EvolutionRandom.Next(abstracts.Count);
                Int32 posB = EvolutionRandom.Next(abstracts.Count);

                if (posA != posB)
                {
                    IAbstract tmp = abstracts[posA];
                    abstracts[posA] = abstracts[posB]; // swap them
                    abstracts[posB] = tmp;
                }
            }
        }

        private static IList<Base.Pair<IInterface, IInterface>> FindCompatibleInterfacePairs(IAbstract abstractA, IAbstract abstractB, Boolean nonInteracting)
      {
            List<Base.Pair<IInterface, IInterface>> list = new List<Base.Pair<IInterface, IInterface>>(abstractA.CountInterfaces * abstractB.CountInterfaces);

            for (Int32 i = 0; i < abstractA.CountInterfaces; i++)
            {
                IInterface interfaceA = abstractA.GetInterface(i);
                for (Int32 j = 0; j < abstractB.CountInterfaces; j++)
                {
                    IInterface interfaceB = abstractB.GetInterface(j);

                   if (interfaceA.IsCompatibleWith(interfaceB) && interfaceB.IsCompatibleWith(interfaceA))
                    {
                        if (nonInteracting)
                        {
                            if (!Interacts(interfaceA) && !Interacts(interfaceB)) list.Add(new Base.Pair<IInterface, IInterface>(interfaceA, interfaceB));
                        }
                        else
                        {
                            list.Add(new Base.Pair<IInterface, IInterface>(interfaceA, interfaceB));
                        }
                    }
                }
            }

            return list;
        }

        private static Boolean Interacts(IInterface _interface)
        {
            Boolean interacts = false;

            IAbstract abst = _interface.Abstract;
            for (Int32 i = 0; i < abst.CountInteractions; i++)
            {
                IInteraction interaction = abst.GetInteraction(i);
                if (_interface == interaction.InterfaceA || _interface == interaction.InterfaceB)
                {
                    interacts = true;
                    break;
                }
            }

            return interacts;
        }

        private Base.Pair<IInterface, IInterface> SelectCompatibleInterfacePair(IAbstract abstractA, IAbstract abstractB, Boolean nonInteracting)
      {
            IList<Base.Pair<IInterface, IInterface>> list = FindCompatibleInterfacePairs(abstractA, abstractB, nonInteracting);
            if (list.Count > 0)
            {
                Int32 index = randomizer.Next(list.Count);
                return list[index];
            }
            else return null;
        }

        #endregion


        #region "Interactions"

        /// <summary>
        /// Adds an interaction to the collection of interactions within this space.
        /// </summary>
        /// <param name="interaction"></param>
        protected void Add(IInteraction interaction)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            if (FindInteraction(interaction.InterfaceA, interaction.InterfaceB) != null) throw new Base.DuplicateObjectException("The specified interactionn already exists within this space: " + interaction.ToString(), "interaction");
            interactions.Add(interaction);
        }

        /// <summary>
        /// Finds an interaction for the specified interfaces within this space.
        /// </summary>
        /// <param name="interfaceA">The interface A.</param>
        /// <param name="interfaceB">The interface B.</param>
        /// <returns></returns>
        private IInteraction FindInteraction(IInterface interfaceA, IInterface interfaceB)
        {
            IInteraction result = null;

            for (Int32 i = 0; i < interactions.Count; i++)
            {
                IInteraction interaction = interactions[i];
                if ((interaction.InterfaceA == interfaceA && interaction.InterfaceB == interfaceB) || (interaction.InterfaceA == interfaceB && interaction.InterfaceB == interfaceA))
                {
                    result = interaction;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a collection holding all the instances of interactions within this space.
        /// </summary>
        private IList<IInteraction> GetInteractions()
        {
            List<IInteraction> list = new List<IInteraction>(interactions.Count);
            list.AddRange(interactions);
            return list;
        }

        /// <summary>
        /// Determines the score of a possible interaction of the specified abstracta with this space.
        /// </summary>
        /// <param name="abstractA">The abstract A.</param>
        /// <param name="abstractB">The abstract B.</param>
        /// <param name="normalize">Whether to normalize the provided score to the interval [-1, 1].</param>
        protected virtual Double CalculateInteractionScore(IAbstract abstractA, IAbstract abstractB, Boolean normalize)
        {
            return Double.NaN;
        }

        /// <summary>
        /// Determines whether the specified interfaces of xSans are compatible.
        /// </summary>
        /// <param name="interfaceA">The interface A.</param>
        /// <param name="interfaceB">The interface B.</param>
        /// <returns></returns>
        protected virtual Boolean CanFormInteraction(IInterface interfaceA, IInterface interfaceB)
        {
            return false;
        }

        /// <summary>
        /// Returns the interaction between the specified interfaces of xSans.
        /// </summary>
        /// <param name="interfaceA">The interface A.</param>
        /// <param name="interfaceB">The interface B.</param>
        /// <returns></returns>
        protected virtual IInteraction FormInteraction(IInterface interfaceA, IInterface interfaceB)
        {
            return null;
        }

        /// <summary>
        /// Triggers the specified interaction of xSans.
        /// </summary>
        /// <param name="interactionAB">The interaction AB.</param>
        protected virtual IAbstract[] TriggerInteraction(IInteraction interactionAB)
        {
            return null;
        }


        #endregion

        /// <summary>
        /// Returns all the interactions formed within this space while evolution.
        /// </summary>
        /// <param name="evolutionParameters">Holds the parameters for controlling the number of iterations.</param>
        public virtual EvolutionResults Evolute(EvolutionParameters evolutionParameters)
        {
            List<IInteraction> interactionsFormed = new List<IInteraction>(evolutionParameters.CountInteractions);

            if (evolutionParameters.UseSubSpaces)
            {
                // here the evolution cycle will be run with several sub-spaces of defined size

                // create a new sub space and initialize it with randomly picked abstracta and interactions

                // perform recombination, mutation, selection ,replacement steps in accordance with the rules defined by 'EvolutionParameters'
                // until a termination condition is meet or an error occurred

                Space space = CreateNewSpace();
                InitializeSubSpace(space, evolutionParameters.SubSpaceSize, true);
                for (Int32 i = 0; i < evolutionParameters.CountInteractions; i++)
                {
                    IList<IInteraction> result = space.PerformNextEvolutionCycle();
                    if (result.Count > 0)
                    {
                        this.interactions.AddRange(result);
                        interactionsFormed.AddRange(result);
                    }
                }

                return new EvolutionResults(space, interactionsFormed.ToArray());
            }
            else
            {
                // here the evolution cycle will be run with the complete space

                // look up abstracta and interactions within this space

                // perform recombination, mutation, selection, reprodution of finished abstracta within the space
                // follow these steps until a termination condition is meet or an error occurred

                for (Int32 i = 0; i < evolutionParameters.CountInteractions; i++)
                {
                    IList<IInteraction> result = PerformNextEvolutionCycle();
                    if (result.Count > 0)
                    {
                        interactionsFormed.AddRange(result);
                    }
                }

                return new EvolutionResults(interactionsFormed.ToArray());
            }
        }

        /// <summary>
        /// Performs one iteration of the evolution cycle.  
        /// </summary>
        /// <returns></returns>
        private IList<IInteraction> PerformNextEvolutionCycle()
        {
            IList<IInteraction> interactionsFormed = null;

            if (CanPerformNextEvolutionCycle())
            {
                hasTerminated = false;

                #region snippet
                // select a pair of xSans that possibly interact
                Base.Pair<IAbstract, IAbstract> abstractPair = PairSelection(true);
                if (abstractPair != null)
                {
                    // try to recombine the selected pair
                    interactionsFormed = Recombination(abstractPair);
                    if (interactionsFormed != null)
                    {
                        // attempt the next step only if the recombination was successful
                        // 'interactionsFormed' might be empty but not null in this case

                        Mutation();
                        Validation();
                        Selection();
                        Niching();
                        Statistics();
                        EvolutionQuantities();
                        TerminationConditions();
                        #endregion
                    }
                    else
                        hasTerminated = true;
                }
                else
                    hasTerminated = true;
            }
            else
                hasTerminated = true;

            return interactionsFormed == null ? new List<IInteraction>() : interactionsFormed;
        }

        /// <summary>
        /// checks weather the space contains what is needed to perform the evolution cycle
        /// </summary>
        /// <returns></returns>
        private Boolean CanPerformNextEvolutionCycle()
        {
            return true;
        }

        /// <summary>
        /// Returns a collection holding all the pairs of possible interactions within this space.
        /// </summary>
        /// <param name="nonFinalized">decides whether to consider finalized abstracta</param>
        /// <returns></returns>
        private IList<Base.Pair<IAbstract, IAbstract>> BuildPairs(Boolean nonFinalized)
        {
            List<Base.Pair<IAbstract, IAbstract>> list = null;

            IList<IAbstract> abstracts = nonFinalized ? GetNonFinalizedAbstracts() : GetAbstracts();
            switch (this.pairBuildingMode)
            {
                case PairBuildingMode.DiscretePairs:
                    {
                        // discrete mode: builnd an arbitrary number of unique pairs at random
                        //  resulting in floor(N/2)


                        // max. number of pairs that are formed if N can be evenly devided by 2
                        //  equals floor(N/2) if N is an odd number, then 1 abstractum will be neglected
                        Int32 maxPairs = (abstracts.Count % 2 == 1) ? (abstracts.Count - 1) / 2 : abstracts.Count / 2;

                        list = new List<Base.Pair<IAbstract, IAbstract>>(maxPairs);

                        Shake(abstracts);
                        Int32 index = 0;
                        for (Int32 i = 1; i <= maxPairs; i++)
                        {
                            IAbstract a = abstracts[index++];
                            IAbstract b = abstracts[index++];
                            Base.Pair<IAbstract, IAbstract> abstractPair = new Base.Pair<IAbstract, IAbstract>(a, b);
                            list.Add(abstractPair);
                        }

                        Debug.Assert(list.Count == maxPairs, "Space.SelectAbstractPairByValidation: The number of selected pairs {A,B} doesn't match the expected maximum value");
                        break;
                    }
                case PairBuildingMode.PossiblePairs:
                    {
                        // builind all possible pairs {A,B}
                        // resulting in: (N*N-1)/2 where the number of combinations n =2, the number of elements N, the number of permutations K
                        // sequence built: {A,B} = {B,A}
                        list = Base.ListExt.CreatePairs(abstracts);
                        break;
                    }
                default:
                    throw new NotImplementedException("Space.PairBuilding: There is no method available for building pairs of abstracta according mode: " + pairBuildingMode.ToString());
            }

            return list;
        }

        /// <summary>
        /// Returns a collection holding all interactions that can be formed based on the ranked pairs.
        /// </summary>
        /// <param name="pairs"></param>
        /// <returns></returns>
        private Base.Ranking<Base.Pair<IAbstract, IAbstract>> ValidatePairs(IList<Base.Pair<IAbstract, IAbstract>> pairs)
        {
            Base.Ranking<Base.Pair<IAbstract, IAbstract>> ranking = null;

            // builind all possible pairs {A1,B1}, {A1,B2}, ..., {Ai,Bj}
            // resulting in (NA*NB)/2 where NA and NB are the number of abstracta of type A and type B respectively

            if (pairs.Count >= 2)
            {
                ranking = new Base.Ranking<Base.Pair<IAbstract, IAbstract>>(pairs.Count, Base.SortOrder.Descending);

                for (Int32 i = 0; i < pairs.Count; i++)
                {
                    Base.Pair<IAbstract, IAbstract> p = pairs[i];
                    Double score = CalculateInteractionScore(p.ItemA, p.ItemB, false);
                    if (!Double.IsNaN(score))
                    {
                        ranking.TryInsert(p, score);
                    }
                }
            }

            return ranking;
        }

        /// <summary>
        /// Returns the pairs that match the selection criterion defined by the 'PairSelectionStrategy'.
        /// </summary>
        /// <param name="ranking"></param>
        /// <returns></returns>
        private Base.Pair<IAbstract, IAbstract> SelectPair(Base.Ranking<Base.Pair<IAbstract, IAbstract>> ranking)
        {
            Base.Pair<IAbstract, IAbstract> result = null;

            switch (pairSelectionStrategy)
            {
                case PairSelectionStrategy.HighestScore:
                    {
                        result = ranking[0];
                        break;
                    }
                case PairSelectionStrategy.RouletteWheel:
                    {
                        Double total = 0;

                        for (Int32 i = 0; i < ranking.CountItems; i++)
                        {
                            Double score = ranking.GetScore(i);
                            total += (score * score);
                        }

                        Double random = EvolutionRandom.NextDouble() * total;
                        Double acc = 0.0;

                        for (Int32 i = 0; i < ranking.CountItems; i++)
                        {
                            Double score = ranking.GetScore(i);
                           acc += (score * score);
                            if (acc >= random)
                            {
                                result = ranking[i];
                                break;
                            }
                        }

                        break;
                    }
                case PairSelectionStrategy.Tournament:
                    {
                        const Double noise = 1;
                        const Double relativeSize = 1;

                        // randomly pick a candidate pair within a certain range;
                        // picks two different pairs at random and selects the pair
                        // of the two that has the higher score with probability p1 
                        // and selects the one with lower score with probability p2 = 1- p1.
                        // Pair with higher score will be selected with p1 = 1 and will have an exponentially
                        // decreasing probability as it's rank decreases. In general p1 will be a constance
                        // in some range between 0.0 and 1.0.

                        Int32 n = (pairBuildingMode == PairBuildingMode.DiscretePairs) ? ranking.CountItems : (Int32)(relativeSize * ranking.CountItems);
                        Int32 a = EvolutionRandom.Next(n);
                        Int32 b = EvolutionRandom.Next(n);

                        Double A = ranking.GetScore(a);
                        Double B = ranking.GetScore(b);

                        if (EvolutionRandom.NextDouble() < noise)
                        {
                            if (A > B) result = ranking[a];
                            else if (B > A) result = ranking[b];
                            else result = EvolutionRandom.NextCoin() ? ranking[a] : ranking[b];
                        }
                        else
                        {
                            if (A > B) result = ranking[b];
                            else if (B > A) result = ranking[a];
                            else result = EvolutionRandom.NextCoin() ? ranking[a] : ranking[b];
                        }

                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Retuns a pair of abstracta.
        /// </summary>
        private Base.Pair<IAbstract, IAbstract> PairSelection(Boolean nonFinalized)
        {
            switch (pairSelectionMode)
            {
                case PairSelectionMode.ByRandom:
                    {
                        return SelectAbstractPairByRandom(nonFinalized);
                    }
                case PairSelectionMode.ByValidation:
                    {
                        IList<Base.Pair<IAbstract, IAbstract>> abstractPairs = BuildPairs(true); // always consider non-finalized abstracta only
                        if (abstractPairs != null)
                        {
                            Base.Ranking<Base.Pair<IAbstract, IAbstract>> ranking = ValidatePairs(abstractPairs);
                            if (ranking != null)
                            {
                                return SelectPair(ranking);
                            }
                            else return null;
                        }
                        else return null;
                    }
                default:
                    throw new NotImplementedException("Space.PairSelection: The specified selection mode is not supported: " + this.pairSelectionMode.ToString());
            }
        }

        /// <summary>
        /// Recombines the selected pair of abstracta and returns all the interactions formed within this space while evolution.
        /// </summary>
        private IList<IInteraction> Recombination(Base.Pair<IAbstract, IAbstract> abstractPair)
        {
            List<IInteraction> interactionsFormed = new List<IInteraction>();

            if (abstractPair != null)
            {
                IAbstract abstractA = abstractPair.ItemA;
                IAbstract abstractB = abstractPair.ItemB;

                // look up any suffice interactions formed based both abstracta A and B
                Base.Pair<IInterface, IInterface> interfacePair = SelectCompatibleInterfacePair(abstractA, abstractB, true); // decide whether to consider interacting interfaces, too
                if (interfacePair != null)
                {
                    IInterface interfaceA = interfacePair.ItemA;
                    IInterface interfaceB = interfacePair.ItemB;

                    IInteraction interactionAB = FindInteraction(interfaceA, interfaceB);
                    if (interactionAB == null)
                    {
                        // according to the abstracta selection mode this step might be ommitted or selectivated
                        Boolean evolute = true;
                        if (pairSelectionMode == PairSelectionMode.ByRandom)
                        {
                            // lookup whether the abstracta really interact or not
                            Double score = CalculateInteractionScore(abstractA, abstractB, true);
                            if (!Double.IsNaN(score))
                            {
                                evolute = (score > randomizer.NextDouble());
                            }
                            else evolute = false; // do not interact when score couldn't be calculated
                        }

                        if (evolute)
                        {
                            // perform the recombination algoritm by graph transformation system.
                            if (CanFormInteraction(interfaceA, interfaceB))
                            {
                                interactionAB = FormInteraction(interfaceA, interfaceB);
                                Debug.Assert(interactionAB != null, "Space.Evolute: Setting up the new interaction failed :" + interfaceA.ToString() + "-" + interfaceB.ToString());
                                Add(interactionAB);
                                interactionsFormed.Add(interactionAB);

                                IAbstract[] abstractsEmerged = TriggerInteraction(interactionAB);
                                if (abstractsEmerged != null) this.abstractsEmerged.AddRange(abstractsEmerged);
                            }
                        }
                    }
                }
            }

            return interactionsFormed;
        }

        /// <summary>
        /// Performs the mutation process on all abstracta neither belonging to a found interaction nor having interacted weith this space.
        /// </summary>
        private void Mutation()
        {

        }

        /// <summary>
        /// Evaluates all the effects on the space formerly resulting from an interaction directed by any recently formed interaction (similar to fitness in Evolutionary Computation).
        /// </summary>
        private void Validation()
        {

        }

        /// <summary>
        /// Asserts the consistency of the space wrt. selected abstracta.
        /// </summary>
        private void Selection()
        {

        }

        /// <summary>
        /// Asserts the consistency of the space wrt. selected abstracta.
        /// </summary>
        private void Niching()
        {

        }

        /// <summary>
        /// Records some statistics.
        /// </summary>
        private void Statistics()
        {

        }

        /// <summary>
        /// records the quantities needed for termination conditions
        /// </summary>
        private void EvolutionQuantities()
        {

        }

        /// <summary>
        /// checks termination conditions
        /// </summary>
        private void TerminationConditions()
        {

        }


        // INFO: the following methods are relative to context of abstracta belonging to this space

        /// <summary>
        /// Returns the disjointed sub-graphs within this space.
        /// </summary>
        protected IList<Base.Pair<IList<IAbstract>, IList<IInteraction>>> ExtractSubSystems()
        {
            List<Base.Pair<IList<IAbstract>, IList<IInteraction>>> subSystems = new List<Base.Pair<IList<IAbstract>, IList<IInteraction>>>();

            // all abstracta considered here are untouched within the current evolution cycle

            // set all flags controlling the extraction of sub-spaces to false
            IList<IAbstract> workingSet = GetInteractingAbstracts(); // when 'IsInteracting' equals to 'false' the abstractum is part of the environment
            for (Int32 i = 0; i < workingSet.Count; i++)
            {
                workingSet[i].Processed = false;
            }

            // extract the disjointed sub-spaces within this space
            for (Int32 i = 0; i < workingSet.Count; i++)
            {
                IAbstract abstractum = workingSet[i];
                if (!abstractum.Processed)
                {
                    Base.Pair<IList<IAbstract>, IList<IInteraction>> subSystem = GetSubSystem(abstractum);
                    subSystems.Add(subSystem);

                    IList<IAbstract> tmpAbstracts = subSystem.ItemA;
                    for (Int32 j = 0; j < tmpAbstracts.Count; j++)
                    {
                        tmpAbstracts[j].Processed = true;
                    }
                }
            }

            // restore all flags controlling the extraction of sub-spaces
            for (Int32 i = 0; i < workingSet.Count; i++)
            {
                workingSet[i].Processed = false;
            }

            return subSystems;
        }

        /// <summary>
        /// Iteratively extracts the sub-system starting by the specified instance of an abstractum.
        /// </summary>
        /// <param name="abstracts"></param>
        /// <param name="interactions"></param>
        /// <param name="iterations"></param>
        /// <param name="maxIterations"></param>
        private static void FindSubSystem(IList<IAbstract>[] abstracts, IList<IInteraction>[] interactions, ref Int32 iterations, Int32 maxIterations)
        {
            if (abstracts == null) throw new ArgumentNullException("abstracts");
            if (interactions == null) throw new ArgumentNullException("interactions");

            // the number of iterations is finite; the limit is set to a liberal amount

            if (iterations >= maxIterations) return;

            IList<IAbstract> progenitors = abstracts[iterations];
            iterations++;

            for (Int32 i = 0; i < progenitors.Count; i++)
            {
                IAbstract progenitor = progenitors[i];
                for (Int32 j = 0; j < progenitor.CountInteractions; j++)
                {
                    IInteraction interaction = progenitor.GetInteraction(j);
                    IAbstract abstractum = null;
                    if (interaction.InterfaceA.Abstract == progenitor) abstractum = interaction.InterfaceB.Abstract;
                    if (interaction.InterfaceB.Abstract == progenitor) abstractum = interaction.InterfaceA.Abstract;

                    if (!Base.ListExt.Contains(abstracts, abstractum))
                    {
                        abstracts[iterations].Add(abstractum);
                        Debug.Assert(!Base.ListExt.Contains(interactions, interaction), "Space.FindSubSystem: Interaction was already processed");
                        interactions[iterations].Add(interaction);
                    }
                    else
                    {
                        if (!Base.ListExt.Contains(interactions, interaction)) interactions[iterations].Add(interaction);
                    }
                }
            }

            // termination condition: empty collection found; no new progentior abstracta to process
            if (abstracts[iterations].Count > 0 && iterations < maxIterations) FindSubSystem(abstracts, interactions, ref iterations, maxIterations);
        }

        /// <summary>
        /// Iteratively calculates the size of the sub-system starting by the specified instance of an abstractum.
        /// </summary>
        /// <param name="start"></param>
        private static Base.Pair<IList<IAbstract>, IList<IInteraction>> GetSubSystem(IAbstract start)
        {
            //  20 iterations are more likely to satisfy any user request

            const Int32 maxIterations = 20;
            List<IAbstract>[] abstracts = new List<IAbstract>[maxIterations + 1];
            List<IInteraction>[] interactions = new List<IInteraction>[maxIterations + 1];
            for (Int32 i = 0; i <= maxIterations; i++)
            {
                abstracts[i] = new List<IAbstract>() {};
                interactions[i] = new List<IInteraction>() {};
            }

            Int32 count = 0;
            abstracts[0].Add(start);

            FindSubSystem(abstracts, interactions, ref count, maxIterations);

            // integerate all abstracta their interactions into one dataset
            List<IAbstract> tmpAbstracts = new List<IAbstract>();
            List<IInteraction> tmpInteractions = new List<IInteraction>();
            for (Int32 i = 0; i <= maxIterations; i++)
            {
                tmpAbstracts.AddRange(abstracts[i]);
                tmpInteractions.AddRange(interactions[i]);
            }

            return new Base.Pair<IList<IAbstract>, IList<IInteraction>>(tmpAbstracts, tmpInteractions);
        }

        /// <summary>
        /// Iteratively calculates the size of the sub-system starting at the specified instance of an abstractum.
        /// </summary>
        /// <param name="start"></param>
        private  static Int32 GetSubSystemSize(IAbstract start)
        {
            AbstractIterator iterator = new AbstractIterator(start);
            bool proceed;
            do
            {
                proceed = iterator.Next();
            } while (proceed);

            return iterator.CountAbstractaProcessed;
        }

        #endregion

        #region "Context"

        /// <summary>
        /// Resets this space to it's initial state.
        /// </summary>
        protected virtual void Reset()
        {
            this.abstracts.Clear();
            this.interactions.Clear();
            this.abstractsEmerged.Clear();
        }

        /// <summary>
        /// Creates a new instance of a lorlavia space.
        /// </summary>
        protected virtual Space CreateNewSpace()
        {
            return new Space();
        }

        /// <summary>
        /// Extracts the interactions belonging to the specified instances of abstracta.
        /// </summary>
        /// <param name="subSpaceAbstracts">The sub space abstracta.</param>
        /// <returns></returns>
        private IList<IInteraction> ExtractSubSpaceInteractions(IList<IAbstract> subSpaceAbstracts)
        {
            IList<IInteraction> result = new List<IInteraction>();

            for (Int32 i = 0; i < subSpaceAbstracts.Count; i++)
            {
                IAbstract subSpaceAbstractum = subSpaceAbstracts[i];
                for (Int32 j = 0; j < subSpaceAbstractum.CountInteractions; j++)
                {
                    IInteraction interaction = subSpaceAbstractum.GetInteraction(j);
                    IAbstract correlator = interaction.GetAbstractAssociatedTo(subSpaceAbstractum);
                    if (subSpaceAbstracts.Contains(correlator))
                    {
                        if (!result.Contains(interaction)) result.Add(interaction);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Initializes the specified sub-space with randomly picked instances of abstracta and interactions.
        /// </summary>
        /// <param name="subSpace">The sub space.</param>
        /// <param name="subSpaceSize">The sub space size.</param>
        /// <param name="nonFinalized">if set to <c>true</c> examine non-finalized abstracta only.</param>
        protected virtual void InitializeSubSpace(Space subSpace, Int32 subSpaceSize, Boolean nonFinalized)
        {
            IList<IAbstract> selection = nonFinalized ? GetAbstracts(1, subSpaceSize, true) : GetAbstracts();
            List<IAbstract> abstracts = SelectSubSetByRandom(subSpaceSize, selection);
            IList<IInteraction> interactions = GetInteractions();
            IList<IInteraction> subSpaceInteractions = ExtractSubSpaceInteractions(abstracts);

            for (Int32 i = 0; i < abstracts.Count; i++)
            {
                subSpace.Add(abstracts[i]);
            }

            for (Int32 i = 0; i < subSpaceInteractions.Count; i++)
            {
                subSpace.Add(subSpaceInteractions[i]);
            }

            subSpace.EvolutionAlgorithm = this.EvolutionAlgorithm;
            subSpace.PairBuildingMode = this.PairBuildingMode;
            subSpace.PairSelectionMode = this.PairSelectionMode;
            subSpace.PairSelectionStrategy = this.PairSelectionStrategy;
            subSpace.UseMultiSetupOfInteractions = UseMultiSetupOfInteractions;
            subSpace.UseMultiTriggerOfInteractions = UseMultiTriggerOfInteractions;
            subSpace.Randomizer = Randomizer;
        }

        /// <summary>
        /// Randomly picks a subset of the instances of abstracta of the specified size.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <param name="mainSet">The main set.</param>
        /// <returns></returns>
        private static List<IAbstract> SelectSubSetByRandom(Int32 size, IList<IAbstract> mainSet)
        {
            List<IAbstract> subSet = new List<IAbstract>(size);

            if (mainSet.Count == size)
            {
                // no selection needed at all
                subSet.AddRange(mainSet);
            }
            else if (mainSet.Count > size)
            {
                while (subSet.Count < size)
                {
                    Int32 target = EvolutionRandom.Next(mainSet.Count);
                    IAbstract _abstract = mainSet[target];
                    if (!subSet.Contains(_abstract)) subSet.Add(_abstract);
                }
            }
            else
            {
                // main set is smaller intended: select as many as possible
                subSet.AddRange(mainSet);
            }

            return subSet;
        }

        #endregion


        #region "DebugOut"

        /// <summary>
        /// Prints all the abstracta within this space and all managed interactions as text to the debug console.
        /// </summary>
        public virtual void DebugOut()
        {

#if DEBUG
            Debug.WriteLine(String.Empty);
            Debug.WriteLine("SPACE");

            Debug.WriteLine("ABSTRACTA");
            IList<IAbstract> abstracts = GetAbstracts();
            for (Int32 i = 0; i < abstracts.Count; i++)
            {
                IAbstract _abstract = abstracts[i];
                Debug.WriteLine(_abstract.ToString());
            }

            Debug.WriteLine("INTERACTIONS");
            for (Int32 i = 0; i < this.interactions.Count; i++)
            {
                IInteraction interaction = this.interactions[i];
                Debug.WriteLine(interaction.ToString());
            }
#endif
        }

        /// <summary>
        /// Prints the specified list to the debug console.
        /// </summary>
        /// <param name="ranking">The ranking.</param>
        private static void DebugOut(Base.Ranking<Base.Pair<IAbstract, IAbstract>> ranking)
        {
#if DEBUG
            Debug.WriteLine(String.Empty);
            for (Int32 i = 0; i < ranking.CountItems; i++)
            {
                Base.Pair<IAbstract, IAbstract> pair = ranking[i];
                Double score = ranking.GetScore(i);
                Debug.WriteLine("pair(" + pair.ItemA.ToString() + "," + pair.ItemB.ToString() + ") = " + score.ToString("F2"));
            }
#endif
        }
        #endregion
    }
}
