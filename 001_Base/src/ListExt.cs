using System;
using System.Collections.Generic;
using System.Linq;

namespace Base
{
	public static class ListExt
	{
		/// <summary>
		/// Determines whether in an array of <see cref="System.Collections.Generic.IList{T}"/> is an item contained.
		/// </summary>
		/// <typeparam name="T">The type of the item.</typeparam>
		/// <param name="items">The array to check for items.</param>
		/// <param name="item">The item to check.</param>
		/// <returns>True if the specified item is found in the array of lists; otherwise, false.</returns>
		/// <exception cref="ArgumentNullException">The specified array must not be null.</exception>
		public static bool Contains<T>(IList<T>[] items, T item)
		{
			if (items == null) throw new ArgumentNullException("items");

			// Every list in the array must be non-null.
			for (int i = 0; i < items.Length; i++)
				if (items[i].Contains(item)) return true;

			return false;
		}

		public static List<Pair<T, T>> CreatePairs<T>(IList<T> items)
		{
			if (items == null) throw new ArgumentNullException("items");

			int countElements = items.Count;
			// Capacity is n(n-1)/2, the number of unordered pairs. For example, 4 items give 6
			// pairs; 0 or 1 items give none.
			List<Pair<T, T>> result = new List<Pair<T, T>>(countElements * (countElements - 1) / 2);

			// Each unordered pair appears once, with the lower index first. No position is paired
			// with itself, but equal items at different positions are still paired.
			for (int indexItemA = 0; indexItemA < countElements - 1; indexItemA++)
			{
				T itemA = items[indexItemA];

				for (int indexItemB = indexItemA + 1; indexItemB < countElements; indexItemB++)
				{
					T itemB = items[indexItemB];

					result.Add(new Pair<T, T>(itemA, itemB));
				}
			}

			return result;
		}

		/// <summary>
		/// Removes all items in a list that are also occuring in a second list.
		/// </summary>
		/// <typeparam name="T">The type of the items.</typeparam>
		/// <param name="items"></param>
		/// <param name="itemsToRemove"></param>
		public static void Remove<T>(IList<T> items, IList<T> itemsToRemove)
		{
			if (items == null) throw new ArgumentNullException("items");
			if (itemsToRemove == null) throw new ArgumentNullException("itemsToRemove");

			// IList.Remove removes only the first match, so each entry removes one occurrence. For
			// example, removing [x] from [x, x] leaves [x].
			for (int i = 0; i < itemsToRemove.Count; i++)
				items.Remove(itemsToRemove[i]);
		}
	}
}
