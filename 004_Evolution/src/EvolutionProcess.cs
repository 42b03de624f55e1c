namespace Evolution
{
	/// <summary>
	/// This class represents an evolution process, that is, describes an evolution that is linked to a species, populations and associated evolution elements
	/// </summary>
	public abstract class EvolutionProcess : EvolutionObject
	{
		/// <summary>
		/// Creates a new instance of this class
		/// </summary>
		protected EvolutionProcess()
		{
		}

		/// <summary>
		/// Creates a copy of the specified evolution process
		/// </summary>
		/// <param name="toCopy"></param>
		protected EvolutionProcess(EvolutionProcess toCopy) : base(toCopy)
		{		
		}

		/// <summary>
		/// Gets the current evolution time
		/// </summary>
		public abstract int Time
		{
			get;
		}

		/// <summary>
		/// Gets whether this evolution process has terminated
		/// </summary>
		public abstract bool HasTerminated
		{
			get;
		}

		/// <summary>
		/// Performs the next evolution cycle, i. e. performs an evolution step based on the current state of evolution
		/// </summary>
		/// <returns>the number of individuals that were affected by the execution of the cycle</returns>
		public abstract int PerformNextEvolutionCycle();
	}
}
