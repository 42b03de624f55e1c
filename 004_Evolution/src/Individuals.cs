using System.Collections.Generic;

namespace Evolution
{
	/// <summary>
	/// A list of individuals, such as a generation of a population.
	/// </summary>
	public class Individuals : List<Individual>
	{
		public void Delete(int index)
		{
			this.RemoveAt(index);
		}

		/// <summary>
		/// Puts the individual at the index and returns the one it replaces.
		/// </summary>
		public Individual Replace(Individual individual, int index)
		{
			Individual replaced = this[index];
			this[index] = individual;
			return replaced;
		}

		/// <summary>
		/// Sorts the best first: the fitness mappers give the best individual the largest value.
		/// </summary>
		public void Sort(FitnessType fitnessType)
		{
			int i = (int)fitnessType;
			this.Sort((a, b) => b.Fitness[i].CompareTo(a.Fitness[i]));
		}
	}
}
