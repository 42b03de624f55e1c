/*
 * Binary tournament selection: Select draws two indices into the population stored by Initialize,
 * and nothing stops both draws from being the same index. It returns whichever individual has the
 * higher final fitness, with a coin flip on ties. The winner is returned by reference, and a copy
 * shares the same population object.
 */
using System.ComponentModel;

namespace Evolution
{
    public class TournamentSelector : Selector
    {
        public TournamentSelector() 
			: base(SelectorType.TournamentSelection)
        {
        }

		private TournamentSelector(TournamentSelector toCopy)
			: base(toCopy)
		{
			this.population = toCopy.population;
		}
		
		public override EvolutionObject Clone() 
		{
			return new TournamentSelector(this);
		}
		

		/// <summary>
		/// The name of the selection operator.
		/// </summary>
		[
		Description("The name of the selection operator."),
        Category("General")
		]
		public override string Name {get {return "Tournament selection";}}

		
		public override void Initialize(Population newPopulation)
		{
			this.population = newPopulation;
		}


		public override Individual Select() 
        {
            if (this.CanOperate) 
			{
                int a = EvolutionRandom.Next(this.population.Size);
                int b = EvolutionRandom.Next(this.population.Size);

                double fitnessA = this.population[a].Fitness[Fitness.Final];
                double fitnessB = this.population[b].Fitness[Fitness.Final];

                // Example: final fitnesses of 0.7 for a and 0.4 for b return a; equal fitnesses
                // are decided by NextCoin.
                if (fitnessA > fitnessB)
                    return this.population[a];
                else if (fitnessA < fitnessB)
                    return this.population[b];
                else if (EvolutionRandom.NextCoin())
                    return this.population[a];
                else
                    return this.population[b];
			}
            // Null means no selection; NonOverlappedPopulation then copies the parent instead.
            return null;
		}

        private Population population = null;
    }
}
