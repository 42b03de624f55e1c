/*
 * Exercises the genetic-algorithm library and two applications built on it: a numerical space and
 * molecular evolution. Most tests build a search with CreateGeneticAlgorithm and call Initialize
 * before any cycle or population query. They then run PerformNextEvolutionCycle until
 * HasTerminated and check the raw or final fitness of the population. Other tests assemble
 * genomes, populations and operators by hand to check single pieces: crossovers keeping gene
 * boundaries, genomic distances, protection from replacement, termination rules, and the scoring
 * of the chemical space, reached through its private score method with Priv.Call.
 */
using System.Collections.Generic;
using Evolution;
using Evolution.Lorlavia;
using Chemistry.Chemesis;
using Xunit;

namespace Tests
{
	public class EvolutionTests
	{
		// Set up as StructureExplorerGA sets up its search, over the test function -x² (optimum 0 at x = 0).
		private static GeneticAlgorithm CreateGeneticAlgorithm(int size, int generations)
		{
			// The kernel is initialized before the factory is asked for an algorithm, and again
			// for every algorithm a test creates.
			EvolutionKernel.Instance.Initialize();
			GeneticAlgorithm ga = EvolutionFactory.CreateGeneticAlgorithm(new FunctionOptimizationSpecies(), size);
			// Niche count follows the population size by integer division: 20 individuals allow 10
			// niches, 50 allow 25.
			ga.NicheBuilder = new DistanceNicheBuilder { MaxNiches = size / 2, NicheDistanceFactor = 0.15 };
			ga.FitnessMapper = new LogarithmicFitnessMapper();
			// The tests later assert that Time equals this limit once HasTerminated is true, for
			// example 50 after the operator loop.
			ga.Add(new TerminationByTime { TerminationTime = generations });
			return ga;
		}

		private static double BestFitness(GeneticAlgorithm ga)
		{
			// Read on the raw scale, not the Final scale the logarithmic mapper produces; on -x² a
			// raw value above -0.01 means |x| is below 0.1.
			return ga.Population.GetMaxFitness(FitnessType.Raw);
		}

		[Fact]
		public void GeneticAlgorithmApproachesTheOptimumWithEachOperatorOfTheFactory()
		{
			// 3 selectors × 4 crossovers × 2 niche models give 24 runs, each on a fresh algorithm
			// with 20 individuals and 50 generations.
			foreach (SelectorType selector in new[] { SelectorType.RouletteWheelSelection, SelectorType.TournamentSelection, SelectorType.UniformNicheSelection })
			foreach (RecombinatorType crossOver in new[] { RecombinatorType.SinglePointCrossOver, RecombinatorType.MultiPointCrossOver, RecombinatorType.UniformCrossOver, RecombinatorType.SingleGeneCrossOver })
			foreach (NicheBuilderType niching in new[] { NicheBuilderType.ElitistModel, NicheBuilderType.NicheModel })
			{
				GeneticAlgorithm ga = CreateGeneticAlgorithm(20, 50);
				ga.SelectionOperator = selector;
				ga.RecombinationOperator = crossOver;
				ga.NicheBuilding = niching;
				ga.MutationOperator = MutatorType.RandomMutation;
				// The operators are set before Initialize; the best fitness read right after it is
				// the baseline that the end of the run must not fall below.
				ga.Initialize();
				double first = BestFitness(ga);

				while (!ga.HasTerminated)
					ga.PerformNextEvolutionCycle();

				// Names the combination in each assertion message, so a failure shows which of the
				// 24 setups broke.
				string setup = selector + "/" + crossOver + "/" + niching;
				Assert.Equal(50, ga.Time);
				Assert.True(BestFitness(ga) >= first, setup);
				Assert.True(BestFitness(ga) > -0.01, setup + ": " + BestFitness(ga));
			}
		}

		[Fact]
		public void SelectionFavoursFitterIndividuals()
		{
			// Each selector gets a rate of 1.0 and is initialized on the population before Select
			// is called.
			foreach (Selector selector in new Selector[] { new RouletteWheelSelector(), new TournamentSelector() })
			{
				GeneticAlgorithm ga = CreateGeneticAlgorithm(50, 1);
				ga.Initialize();
				selector.Rate = new ConstantRate { Constant = 1.0 };
				selector.Initialize(ga.Population);

				double sum = 0.0;
				// 2000 draws are averaged; picking at random would give a mean near the
				// population's mean final fitness, so the mean of the draws must exceed it.
				for (int i = 0; i < 2000; i++)
					sum += selector.Select().Fitness[Fitness.Final];

				Assert.True(sum / 2000 > ga.Population.GetMeanFitness(FitnessType.Final), selector.Name);
			}
		}

		[Fact]
		public void CrossOversSwapWholeGenesAndKeepTheirLengths()
		{
			// Builds three genes of lengths 2, 3 and 1, six elements in all, each with four
			// states; every gene is declared after its elements are added.
			Genome genome = new Genome();
			int[] lengths = { 2, 3, 1 };
			foreach (int length in lengths)
			{
				for (int i = 0; i < length; i++)
					genome.AddGenomeElement(4);
				genome.AddGene(length);
			}
			FunctionOptimizationSpecies species = new FunctionOptimizationSpecies();
			Population population = new NonOverlappedPopulation();
			population.Species = species;
			population.Size = 2;
			species.GenomePrototype = genome;

			foreach (RecombinatorType type in new[] { RecombinatorType.SinglePointCrossOver, RecombinatorType.MultiPointCrossOver, RecombinatorType.UniformCrossOver, RecombinatorType.SingleGeneCrossOver })
			{
				// Before each operator the two individuals are reset, every element of the first
				// to state 1 and of the second to state 4, so that each position holds 1 + 4 = 5
				// between them.
				for (int i = 0; i < genome.CountGenomeElements; i++)
				{
					population[0].Genome.SetGenomeElementState(i, 1);
					population[1].Genome.SetGenomeElementState(i, 4);
				}
				Recombinator crossOver = EvolutionFactory.CreateRecombinator(type);
				crossOver.Rate = new ConstantRate { Constant = 1.0 };
				// At gene level every gene must come whole from one parent. The checks require
				// each element of a gene to share the state of its first element. They also
				// require the two children to sum to 5 at each position, so no state is lost or
				// duplicated.
				crossOver.OperationLevel = GeneticLevel.Gene;
				crossOver.Recombine(population);

				IGenome a = population[0].Genome, b = population[1].Genome;
				Assert.Equal(lengths.Length, a.CountGenes);
				for (int g = 0; g < lengths.Length; g++)
				{
					Assert.Equal(lengths[g], a.GetGeneLength(g));
					int start = a.GetGeneStartPos(g);
					for (int i = start; i <= a.GetGeneEndPos(g); i++)
					{
						Assert.Equal(a.GetGenomeElementState(start), a.GetGenomeElementState(i));
						Assert.Equal(5, a.GetGenomeElementState(i) + b.GetGenomeElementState(i));
					}
				}
			}
		}

		[Fact]
		public void GenomicDistancesCompareTheValuesOfTheGenomeElements()
		{
			// Four elements with five states each; the clone differs from the original only in
			// element 0.
			Genome genome = new Genome();
			for (int i = 0; i < 4; i++)
				genome.AddGenomeElement(5);
			Individual a = new Individual { Genome = genome }, b = new Individual { Genome = genome.CreateClone() };
			// States 1 and 5 of five are the values 0 and 1.
			b.Genome.SetGenomeElementState(0, 5);
			// One element differs by the full range 1 and three by 0; over four elements both
			// calculators give 0.25.
			Assert.Equal(0.25, new GenomicCityBlockDistanceCalculator().CalculateDistance(a, b), 9);
			Assert.Equal(0.25, new GenomicEuclideanDistanceCalculator().CalculateDistance(a, b), 9);
		}

		[Fact]
		public void ProtectedIndividualSurvivesTheNextGeneration()
		{
			// Without a niche builder and with a mutation rate of 1, protection is what has to
			// keep the last individual and its genome unchanged through the cycle.
			GeneticAlgorithm ga = CreateGeneticAlgorithm(20, 10);
			ga.NicheBuilder = null;
			ga.RateOfMutation = new ConstantRate { Constant = 1.0 };
			ga.Initialize();
			Individual worst = ga.Population[ga.Population.Size - 1];
			worst.IsProtected = true;
			IGenome genome = worst.Genome.CreateClone();

			ga.PerformNextEvolutionCycle();

			List<Individual> survivors = new List<Individual>();
			for (int i = 0; i < ga.Population.Size; i++)
				survivors.Add(ga.Population[i]);
			// The same object must still be in the population, and its genome must match the clone
			// taken before the cycle, element by element.
			Assert.Contains(worst, survivors);
			for (int i = 0; i < genome.CountGenomeElements; i++)
				Assert.Equal(genome.GetGenomeElementState(i), worst.Genome.GetGenomeElementState(i));
		}

		[Fact]
		public void TerminationConditionsStopTheRun()
		{
			GeneticAlgorithm byTime = CreateGeneticAlgorithm(10, 5);
			byTime.Initialize();
			// Twenty cycles are requested, but Time stops at the limit of 5, so cycles after
			// termination do not advance it.
			for (int i = 0; i < 20; i++)
				byTime.PerformNextEvolutionCycle();
			Assert.True(byTime.HasTerminated);
			Assert.Equal(5, byTime.Time);

			// a best fitness that changes by less than 1e9 within 3 generations ends the run at time 3
			GeneticAlgorithm byFitness = CreateGeneticAlgorithm(10, 100);
			// Added on top of the time limit of 100; this condition ends the run first, at time 3.
			byFitness.Add(new TerminationByFitness { DeltaTime = 3, DeltaFitness = 1e9 });
			byFitness.Initialize();
			while (!byFitness.HasTerminated)
				byFitness.PerformNextEvolutionCycle();
			Assert.Equal(3, byFitness.Time);
		}

		[Fact]
		public void NumericalSpaceFormsOperationsAndReportsThem()
		{
			NumericalSpace space = new NumericalSpace();
			// Resources are created before Evolute is called.
			space.CreateResources();

			// With one argument no sub-space is used, and the run reports between 1 and 5
			// interactions. Each is a neutral multiplication joining two different abstracts.
			EvolutionResults results = space.Evolute(new EvolutionParameters(5));

			Assert.False(results.Terminated);
			Assert.False(results.UsedSubSpaces);
			IInteraction[] interactions = results.GetInteractions();
			Assert.InRange(interactions.Length, 1, 5);
			foreach (IInteraction interaction in interactions)
			{
				Assert.IsType<NumericOperation>(interaction);
				Assert.Equal(NumericOperatorType.Multiply, ((NumericOperator)interaction.InterfaceA).NumericOperatorType);
				Assert.NotSame(interaction.InterfaceA.Abstract, interaction.InterfaceB.Abstract);
				Assert.Equal(InteractionDirection.Neutral, interaction.InteractionDirection);
			}

			// With a second argument of 3, the results carry a NumericalSpace sub-space and at
			// most 3 interactions.
			EvolutionResults subSpaceResults = space.Evolute(new EvolutionParameters(10, 3));
			Assert.IsType<NumericalSpace>(subSpaceResults.SubSpace);
			Assert.InRange(subSpaceResults.GetInteractions().Length, 1, 3);
		}

		[Fact]
		public void MolecularEvolutionBondsFragmentsWithItsDefaultSettings()
		{
			Chemistry.ChemistryKernel.Initialize();
			MolecularEvolution evolution = new MolecularEvolution(new[] { new FragmentInfo(Fragment.CH3, 2), new FragmentInfo(Fragment.CH2, 2), new FragmentInfo(Fragment.OH, 1) }, 1);
			evolution.Run(3, false, null);
			// After three runs at least one molecule must hold a bond.
			Assert.Contains(evolution.GetMolecules(), molecule => molecule.CountBonds > 0);

			// A chemical space scores no bond that its bond table lacks, such as a single O-S bond.
			CChemicalSpace space = new CChemicalSpace();
			BondInformation bonds = MolecularEvolution.CreateBondInformation();
			// The bond table is precalculated before the space is initialized with it.
			bonds.PerformPrecalculations();
			space.Initialize(new FragmentDistribution(new[] { new FragmentInfo(Fragment.CH3, 2) }, 1), bonds);
			// The private score gives NaN for O-S and a value in [0, 1] for O-C, with the same
			// third argument true in both calls.
			Assert.Equal(double.NaN, Priv.Call(space, "CalculateInteractionScore", new CAtom(Chemistry.PeriodicTable.Element.O, false), new CAtom(Chemistry.PeriodicTable.Element.S, false), true));
			Assert.InRange((double)Priv.Call(space, "CalculateInteractionScore", new CAtom(Chemistry.PeriodicTable.Element.O, false), new CAtom(Chemistry.PeriodicTable.Element.C, false), true), 0.0, 1.0);
		}
	}
}
