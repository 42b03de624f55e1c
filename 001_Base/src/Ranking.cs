using System;

namespace Base
{
	/// <summary>
	/// Supports ranking of items by a specified score.
	/// </summary>
	/// <typeparam name="T">The type of the items to rank.</typeparam>
	public class Ranking<T>
	{
		private int capacity = 0;

		/// <summary>
		/// Items and scores are parallel arrays of length capacity, ordered best first. Unused
		/// slots hold default(T) and the worst possible score: MaxValue when ascending, MinValue
		/// when descending.
		/// </summary>
		private T[] items = null;

		private double[] scores = null;

		/// <summary>
		/// The number of insertions. May be greater than the ranking's capacity (e.g. if the ranking wasn't reseted by calling Reset).
		/// </summary>
		private int countInsertions = 0;

		private SortOrder sortOrder = SortOrder.Descending;

		/// <summary>
		/// Creates an instance of Ranking class.
		/// </summary>
		/// <param name="capacity">The ranking's capacity.</param>
		/// <param name="sortOrder">The sort order used for ranking.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">if capacity: c &lt; 1.</exception>
		public Ranking(int capacity, SortOrder sortOrder)
		{
			if (capacity < 1) 
				throw new ArgumentOutOfRangeException("capacity", "The capacity must satisfy condition: c > 0");

			this.sortOrder = sortOrder;

			this.Capacity = capacity;
		}

		/// <summary>
		/// Gets or sets the capacity of the ranking.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">if set to values smaller than 1.</exception>
		public int Capacity
		{
			get 
			{
				return this.capacity; 
			}

			set
			{
				if (value < 1) 
					throw new ArgumentOutOfRangeException("Capacity", "The capacity must satisfy condition: c > 0");

				this.SetCapacity(value);
			}
		}

		/// <summary>
		/// Gets the number of items that are actually stored in the items array.
		/// </summary>
		public int CountItems
		{
			get 
			{ 
				// The insertion count keeps growing past capacity, so it is clamped. For example,
				// capacity 3 after 5 insertions gives 3.
				return this.countInsertions < this.capacity 
					? this.countInsertions 
					: this.capacity; 
			}
		}

		/// <summary>
		/// Gets the item stored in the ranking at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to get.</param>
		public T this[int index]
		{
			get { return this.items[index]; }
		}

		/// <summary>
		/// Gets the score of the item stored in the ranking at the specified index.
		/// </summary>
		/// <param name="index">The index of the score to get.</param>
		public double GetScore(int index)
		{
			return this.scores[index];
		}

		/// <summary>
		/// Resets the ranking's ranking behaviour.
		/// </summary>
		public void Reset()
		{
			if(this.items != null && this.scores != null)
			{
				for(int i = 0; i < this.capacity; i++)
				{
					this.items[i] = default(T);

					switch(this.sortOrder)
					{
						case SortOrder.Ascending: this.scores[i] = double.MaxValue; break;
						case SortOrder.Descending: this.scores[i] = double.MinValue; break;
					}
				}
			}

			this.countInsertions = 0;
		}

		/// <summary>
		/// Sets the capacity of the ranking to the specified value.
		/// </summary>
		/// <param name="newCapacity"></param>
		private void SetCapacity(int newCapacity)
		{
			// Shrinking keeps the best newCapacity entries, and growing fills the new slots with
			// worst-score sentinels. When growing while full, the count is cut to the old
			// capacity, so dropped items are not counted. For example, capacity 3 after 5
			// insertions, grown to 5, gives CountItems 3.
			if(newCapacity != this.capacity)
			{
                // BEGIN create new arrays
                T[] newItems = new T[newCapacity];

				double[] newScores = new double[newCapacity];

				for(int i = 0; i < newCapacity; i++)
				{
					if(i < this.capacity)
					{
						newItems[i] = this.items[i];

						newScores[i] = this.scores[i];
					}
					else
					{
						newItems[i] = default(T);

						switch(this.sortOrder)
						{
							case SortOrder.Ascending: newScores[i] = double.MaxValue; break;
							case SortOrder.Descending: newScores[i] = double.MinValue; break;
						}
					
					}
				}
				// END create new arrays

				if(newCapacity > this.capacity && 
					this.countInsertions >= this.capacity)
						this.countInsertions = this.capacity;

				// set the new values
				this.capacity = newCapacity;
		
				this.items = newItems;

				this.scores = newScores;
			}
		}

		/// <summary>
		/// Tries to insert the specified item at the appropriate position in the ranking.
		/// </summary>
		/// <param name="item">The item to insert.</param>
		/// <param name="score">The score to rank the item.</param>
		/// <returns>A boolean value indicating whether the insertion was successfull.</returns>
		/// <exception cref="System.ArgumentNullException">The specified item must not be null.</exception>
		public bool TryInsert(T item, double score)
		{
			// For value types this check never throws.
			if(item == null) 
				throw new ArgumentNullException("item");

			bool inserted = false;

			switch(this.sortOrder)
			{
				case SortOrder.Ascending:

					for(int i = 0; i < this.capacity; i++)
					{
						// The comparison is strict, so a tie goes after the existing entry and
						// earlier inserts win. A score equal to the sentinel, or NaN, is never
						// inserted.
						if(score < this.scores[i])
						{
							// Shifting from the end downward drops the last entry when the ranking
							// is full.
							for(int j = this.capacity - 1; j > i; j--)
							{
								this.scores[j] = this.scores[j - 1];

								this.items[j] = this.items[j - 1];
							}
									
							this.scores[i] = score;

							this.items[i] = item;

							// Every accepted insert is counted, including those that push another
							// item out.
							this.countInsertions++;

							inserted = true;

							break;
						}
					}
					break;

				case SortOrder.Descending:

					for(int i = 0; i < this.capacity; i++)
					{
						if(score > this.scores[i])
						{
							for(int j = this.capacity - 1; j > i; j--)
							{
								this.scores[j] = this.scores[j - 1];

								this.items[j] = this.items[j - 1];
							}

							this.scores[i] = score;

							this.items[i] = item;

							this.countInsertions++;

							inserted = true;

							break;
						}
					}
					break;
			}

			return inserted;
		}

		/// <summary>
		/// Determines whether an item with the specified score would be added to the ranking.
		/// </summary>
		/// <param name="score">The score to rank the item.</param>
		public bool WouldBeMember(double score)
		{
			bool result = false;

			int countItems = this.CountItems;

			// While slots remain, any score is reported as a member. Once full, a score must
			// strictly beat the last, worst entry.
			if(countItems < this.capacity)
				result = true;
			else
			{
				switch(this.sortOrder)
				{
					case SortOrder.Ascending: result = score < this.scores[countItems - 1]; break;
					case SortOrder.Descending: result = score > this.scores[countItems - 1]; break;
				}
			}

			return result;
		}
	}
}
