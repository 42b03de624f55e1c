namespace Evolution
{
	public abstract class EvolutionProperty : EvolutionElement
	{
		/// <summary>
		/// Creates a new instance of this class
		/// </summary>
		protected EvolutionProperty()
		{
		}

		/// <summary>
		/// Creates a new instance of this class as a copy of its specified original
		/// </summary>
		/// <param name="toCopy"></param>
		protected EvolutionProperty(EvolutionProperty toCopy) : base(toCopy)
		{
		}

		/// <summary>
		/// Recalculates this property
		/// </summary>
		public abstract void Recalculate();
		
		public abstract TimeDependency TimeDependency
		{
			get;
		}
	}
}
