using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// Summary description for RouletteWheel.
	/// </summary>
	public class RouletteWheelSelector : Selector
	{
		public RouletteWheelSelector() 
			: base(SelectorType.RouletteWheelSelection)
		{
		}

		private RouletteWheelSelector(RouletteWheelSelector toCopy)
			: base(toCopy)
		{
			// The copy refers to the same population, which is not cloned.
			this.population = toCopy.population;
		}
		
		public override EvolutionObject Clone() 
		{
			return new RouletteWheelSelector(this);
		}
		

		/// <summary>
		/// The name of the selection operator.
		/// </summary>
		[
		Description("The name of the selection operator."),
		Category("General")
		]
		public override string Name {get {return "Roulette wheel selection";}}
		
 
		public override void Initialize(Population newPopulation)
		{
			this.population = newPopulation;
		}


		public override Individual Select() 
		{
			Individual offspring = null;
			if (this.CanOperate) 
			{
                // This relies on CalcStatistics having run on the current generation. Stale totals
                // skew the wheel.
                double totalFitness = population.GetTotalFitness(FitnessType.Final);
				// The ball lands in [0, total). With fitnesses 1, 3 and 6 and a ball of 3.5, the
				// running sums 1, 4 and 10 pick the second individual.
				double ball = EvolutionRandom.NextDouble() * totalFitness;

				double walk = 0.0;
				for (int i = 0; i < this.population.Size; i++) 
				{
					// The final fitness is the same slot the total is read from. Negative
					// fitnesses break the proportional walk.
					walk += this.population[i].Fitness[Fitness.Final];
					if (walk >= ball) 
					{
						offspring = this.population[i];
						break;
					}
				}
			}

			// This is null when the operator does not act, or when no running sum reaches the
			// ball.
			return offspring;
		}

		private Population population = null;
	}
}
