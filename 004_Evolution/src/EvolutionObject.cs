namespace Evolution
{
	public abstract class EvolutionObject
	{
		protected EvolutionObject()
		{
		}

		/// <summary>
		/// Initializes a new instance of this class with its current attributes or properties
		/// </summary>
		/// <param name="toCopy"></param>
		protected EvolutionObject(EvolutionObject toCopy)
		{
		}

		public abstract EvolutionObject Clone();

		public static EvolutionObject Clone(EvolutionObject toClone)
		{
			// A null input gives null instead of throwing.
			return ((toClone != null) ? toClone.Clone() : null);
		}

		public abstract string Name
		{
			get;
		}
	}
}
