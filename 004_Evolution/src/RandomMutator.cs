using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// Gives genome elements a new random state.
	/// </summary>
	public class RandomMutator : Mutator
	{
		public RandomMutator()
			: base(MutatorType.RandomMutation)
		{
		}

		private RandomMutator(RandomMutator toCopy)
			: base(toCopy)
		{
		}

		public override EvolutionObject Clone()
		{
			return new RandomMutator(this);
		}

		[
		Category("General"),
		Description("The name of the mutation operator.")
		]
		public override string Name {get {return "Random mutation";}}

		/// <summary>
		/// Each element of an unprotected individual mutates at the rate, unless its conservation
		/// c holds it (with probability c). Protected individuals keep their genome, because
		/// their fitness is not evaluated again.
		/// </summary>
		public override void Mutate(Population population)
		{
			if (null == population) throw new System.ArgumentNullException("population");

			for (int i = 0; i < population.Size; i++)
			{
				Individual individual = population[i];
				if (individual.IsProtected) continue;

				IGenome genome = individual.Genome;
				for (int j = 0; j < genome.CountGenomeElements; j++)
				{
					if (this.CanOperate && EvolutionRandom.NextDouble() >= genome.GetGenomeElementConservation(j))
						genome.SetGenomeElementValue(j, EvolutionRandom.NextDouble());
				}
			}
		}
	}
}
