namespace Evolution
{
	/// <summary>
	/// A pair of individuals that mate, e.g. in a cross-over.
	/// </summary>
	public class Pair : Base.Pair<Individual, Individual>
	{
		public Pair(Individual individualA, Individual individualB)
			: base(individualA, individualB)
		{
		}

		public Individual IndividualA {get {return this.ItemA;}}

		public Individual IndividualB {get {return this.ItemB;}}
	}
}
