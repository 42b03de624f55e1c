namespace Base
{
	/// <summary>
	/// Represents a tuple of two items.
	/// </summary>
	/// <typeparam name="TItemA">The type of the first item.</typeparam>
	/// <typeparam name="TItemB">And the second item.</typeparam>
	/// <remarks>Use this type only for convenient passing of directly related items. It does
	/// not have a type-specific name, which should rather be defined for special purpose.</remarks>
	public class Pair<TItemA, TItemB>
	{
		/// <summary>
		/// Both items are set only in the constructor and exposed read-only. Equals is not
		/// overridden, so two pairs with equal items compare unequal.
		/// </summary>
		private TItemA itemA = default(TItemA);

		private TItemB itemB = default(TItemB);

		/// <summary>
		/// Creates an instance of Pair class.
		/// </summary>
		/// <param name="itemA">The first item for the pair.</param>
		/// <param name="itemB">The second item for the pair.</param>
		public Pair(TItemA itemA, TItemB itemB)
		{
			this.itemA = itemA;
			this.itemB = itemB;
		}

		/// <summary>
		/// Gets the first item of the pair.
		/// </summary>
		public TItemA ItemA { get { return this.itemA; } }

		/// <summary>
		/// Gets the secnod item of the pair.
		/// </summary>
		public TItemB ItemB { get { return this.itemB; } }
	}
}
