/*
 * Protects the single individual of highest final fitness after clearing the IsProtected flag of
 * every individual; an empty population leaves nothing protected.
 */
using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// The elitist model: the individual of the highest final fitness is the one niche.
	/// </summary>
	public class ElitistBuilder : NicheBuilder
	{
		public ElitistBuilder()
			: base(NicheBuilderType.ElitistModel)
		{
		}

		private ElitistBuilder(ElitistBuilder toCopy)
			: base(toCopy)
		{
		}

		public override EvolutionObject Clone()
		{
			return new ElitistBuilder(this);
		}

		[
		Category("General"),
		Description("The name of the niche builder.")
		]
		public override string Name {get {return "Elitist model";}}

		public override void BuildNiches(Population population)
		{
			if (null == population) throw new System.ArgumentNullException("population");

			Individual best = null;
			for (int i = 0; i < population.Size; i++)
			{
				Individual individual = population[i];
				individual.IsProtected = false;
				// The strict comparison keeps the first of several equally fit individuals.
				if (null == best || individual.Fitness[Fitness.Final] > best.Fitness[Fitness.Final]) best = individual;
			}

			if (null != best) best.IsProtected = true;
		}
	}
}
