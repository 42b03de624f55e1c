using System;
using System.Collections.Generic;

namespace Chemistry 
{
	/// <summary>
	/// Represents a collection of deterministic and redundant internal coordinates.
	/// </summary>
	public class InternalCoordinates<T> where T : InternalCoordinate
	{
		private List<T> coordinates = null;
		/// <summary>
		/// The first countDeterministics entries of the list are always the deterministic
		/// coordinates and the rest are redundant.
		/// </summary>
		private int countDeterministics = 0;

		/// <summary>
		/// Instantiates a new instance of the <see cref="InternalCoordinates{T}"/> class.
		/// </summary>
		public InternalCoordinates()
		{
			this.coordinates = new List<T>();
		}

		/// <summary>
		/// Instantiates a new instance of the <see cref="InternalCoordinates{T}"/> class.
		/// </summary>
		/// <param name="capacity">The initially available capacity of the list.</param>
		public InternalCoordinates(int capacity)
		{
			this.coordinates = new List<T>(capacity);
		}

		/// <summary>
		/// Allows read-only access of the internal coordinates by using operator [].
		/// </summary>
		/// <param name="index">The index of the coordinate.</param>
		/// <returns></returns>
		public T this[int index]
		{
			get { return this.coordinates[index]; }
		}

		/// <summary>
		/// Gets the number of the internal coordinates (deterministic and redundant ones).
		/// </summary>
		public int Count
		{
			get { return this.coordinates.Count; }
		}

		/// <summary>
		/// Gets the number of deterministic coordinates.
		/// </summary>
		public int CountDeterministics
		{
			get { return this.countDeterministics; }
		}

		/// <summary>
		/// Adds a new internal coordinate to the collection.
		/// </summary>
		/// <param name="coordinate">The coordinate to add.</param>
		/// <param name="isDeterministic"><c>true</c> if the <i>coordinate</i> is deterministic, else <c>false</c>.</param>
		public void Add(T coordinate, bool isDeterministic)
		{
			if (coordinate == null) throw new ArgumentNullException("coordinate");

			// The flag on the coordinate is overwritten with the value passed in, so the list
			// position and the flag agree at insertion.
			coordinate.IsDeterministic = isDeterministic;

			if (coordinate.IsDeterministic)
			{
				// insert deterministics at the beginning of the list
				this.coordinates.Insert(this.countDeterministics, coordinate);
				this.countDeterministics++;
			}
			else 
				this.coordinates.Add(coordinate);
		}

		/// <summary>
		/// Deletes all coordinates from the collection.
		/// </summary>
		public void Clear()
		{
			this.coordinates.Clear();
			this.countDeterministics = 0;
		}

		/// <summary>
		/// Determines wether or not a specified internal coordinate is a member of the collection.
		/// </summary>
		/// <param name="coordinate">The coordinate to search for.</param>
		/// <returns><c>true</c> if the coordinate is a member, else <c>false</c>.</returns>
		public bool Contains(T coordinate)
		{
			return this.coordinates.Contains(coordinate);
		}

		/// <summary>
		/// Determines wether or not a given internal coordinate is deterministic.
		/// </summary>
		/// <param name="coordinate">The specified internal coordiante.</param>
		/// <returns><c>true</c> if the internal coordinate is deterministic, else <c>false</c>.</returns>
		/// <exception cref="ArgumentException">The specified internal coordinate is not a member of this object.</exception>
		public bool IsDeterministic(T coordinate)
		{
			if (!Contains(coordinate)) throw new ArgumentException("The specified coordinate is not a member of this coordinate set: " + coordinate.ToString() , "coordinate");

			int index = this.coordinates.IndexOf(coordinate);

			// Decided by position in the list, not by the coordinate's own IsDeterministic flag.
			return (index >= 0 && index < this.countDeterministics);
		}

		/// <summary>
		/// Removes an internal coordinate from the collection.
		/// </summary>
		/// <param name="coordinate">The coordinate to remove.</param>
		/// <exception cref="ArgumentException">The specified coordinate is not a member of this collection.</exception>
		public void Remove(T coordinate)
		{
			if (!Contains(coordinate)) throw new ArgumentException("The specified coordinate is not a member of this coordinate set: " + coordinate.ToString() , "coordinate");
			// The count must be decremented before removal, since afterwards the position used to
			// decide it is gone.
			if (IsDeterministic(coordinate)) this.countDeterministics--;

			this.coordinates.Remove(coordinate);
		}
	}
}
