using System;

namespace Base
{
	public static class ArrayExt
	{
		/// <summary>
		/// Determines whether an array contains a specified item.
		/// </summary>
		/// <param name="array">The array to search item in.</param>
		/// <param name="item">The object to locate. The value can be null.</param>
		/// <returns>True if the specified item is found in the array; otherwise, false.</returns>
		/// <exception cref="System.ArgumentNullException">The specified array must not be null.</exception>
		public static bool Contains(Array array, object item)
		{
			if (array == null) throw new ArgumentNullException("array");

			for (int i = 0; i < array.Length; i++)
			{
				// object.Equals accepts null on either side, so a null item matches a null
				// element. Elements are boxed by GetValue and compared by value.
				if (object.Equals(item, array.GetValue(i))) return true;
			}
			return false;
		}
	}
}
