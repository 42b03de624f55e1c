using System;
using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// This class declares a recycle mechanism for instances of type T
	/// where T must expose a public parameterless constructor.
	/// </summary>
	public class ObjectRecycler<T> where T : new()
	{
		#region Constructors

		/// <summary>
		/// Constructor to create a new object recycler.
		/// </summary>
		public ObjectRecycler()
		{
			this.recycleContainer = new List<T>();
			this.recycleIndex = 0;
		}

		/// <summary>
		/// Constructor to create a new object recycler with the supplied initial
		/// capacity of the recycle container and initializing the recycle index.
		/// </summary>
		public ObjectRecycler(int capacity)
		{
			#region Preconditions

			if(capacity < 0)
				throw new ArgumentOutOfRangeException(
					"capacity", 
					"The initial capacity of an object recycler must satisfy condition: c ≥ 0");

			#endregion

			this.recycleContainer = new List<T>(capacity);
			this.recycleIndex = 0;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Delivers a new object reusing an already created one from the recycle container or
		/// by creating it and adding it to the recycle container.
		/// </summary>
		public T Provide()
		{
			// The index reaching Count means every pooled object has been handed out since the
			// last Recycle. The pool grows only here and never shrinks.
			if(this.recycleIndex == this.recycleContainer.Count)
			{
				// No more objects in the recycle container:
				// Create and add a new one
				this.recycleContainer.Add(new T());
			}

			// Objects come back in the same order after each Recycle, with their old state kept.
			// The caller must reinitialize them. Example: three Provide calls, Recycle, then four
			// calls reuse three objects and create one.
			return this.recycleContainer[this.recycleIndex++];
		}

		/// <summary>
		/// This method supplies all objects in the recycle container for reuse.
		/// </summary>
		public void Recycle()
		{
			this.recycleIndex = 0;
		}
		#endregion

		#region Properties -------------------------------------------------------------------------

		private List<T> recycleContainer;
		private int		recycleIndex;

		#endregion Properties ----------------------------------------------------------------------
	}
}
