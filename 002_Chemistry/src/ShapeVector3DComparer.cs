/*
 * Orders shape vectors by one of five numeric properties, ascending or descending; without
 * settings it sorts by base-vector length, ascending. Equal values return 0, and List.Sort is not
 * stable, so the order among ties is not kept.
 */
using System;
using System.Collections.Generic;
using Space3D;

namespace Chemistry
{
	internal class ShapeVector3DComparer : Comparer<ShapeVector3D>
	{
		#region Enumeration types

		internal enum CompareBy
		{
			BaseVectorLength,
			Length,
			Radius,
			Volume,
			Priority
		}
		
		#endregion

		#region Private members and constants

		private CompareBy compareBy = CompareBy.BaseVectorLength;
		private bool descending = false;
		
		#endregion

		#region Constructors and destructor

		internal ShapeVector3DComparer()
		{
		}

		internal ShapeVector3DComparer(CompareBy compareBy, bool descending)
		{
			this.compareBy = compareBy;
			this.descending = descending;
		}

		#endregion

		#region Properties

		internal CompareBy SortBy
		{
			set
			{
				this.compareBy = value;
			}
		}

		internal bool Descending
		{
			set
			{
				this.descending = value;
			}
		}

		#endregion

		#region IComparer<ShapeVector3D> Members

		/// <summary>
		/// Null arguments throw. Each branch returns −1, 0 or 1, with the signs flipped for
		/// descending order. An enum value outside the listed cases makes every pair compare as
		/// equal.
		/// </summary>
		public override int Compare(ShapeVector3D x, ShapeVector3D y)
		{
			if (x == null)
				throw new ArgumentNullException("x");

			if (y == null)
				throw new ArgumentNullException("y");

			if (descending)
			{
				switch (this.compareBy)
				{
					case CompareBy.BaseVectorLength:
					{
						if (x.BaseVector.Length < y.BaseVector.Length)
							return 1;
						else if (x.BaseVector.Length > y.BaseVector.Length)
							return -1;
						else
							return 0;
					}
					case CompareBy.Length:
					{
						if (x.Length < y.Length)
							return 1;
						else if (x.Length > y.Length)
							return -1;
						else
							return 0;
					}
					case CompareBy.Radius:
					{
						if (x.Radius < y.Radius)
							return 1;
						else if (x.Radius > y.Radius)
							return -1;
						else
							return 0;
					}
					case CompareBy.Volume:
					{
						if (x.Volume < y.Volume)
							return 1;
						else if (x.Volume > y.Volume)
							return -1;
						else
							return 0;
					}
					case CompareBy.Priority:
					{
						if (x.Priority < y.Priority)
							return 1;
						else if (x.Priority > y.Priority)
							return -1;
						else
							return 0;
					}
					default:
						return 0;
				}
			}
			else
			{
				switch (this.compareBy)
				{
					case CompareBy.BaseVectorLength:
					{
						if (x.BaseVector.Length < y.BaseVector.Length)
							return -1;
						else if (x.BaseVector.Length > y.BaseVector.Length)
							return 1;
						else
							return 0;
					}
					case CompareBy.Length:
					{
						if (x.Length < y.Length)
							return -1;
						else if (x.Length > y.Length)
							return 1;
						else
							return 0;
					}
					case CompareBy.Radius:
					{
						if (x.Radius < y.Radius)
							return -1;
						else if (x.Radius > y.Radius)
							return 1;
						else
							return 0;
					}
					case CompareBy.Volume:
					{
						if (x.Volume < y.Volume)
							return -1;
						else if (x.Volume > y.Volume)
							return 1;
						else
							return 0;
					}
					case CompareBy.Priority:
					{
						if (x.Priority < y.Priority)
							return -1;
						else if (x.Priority > y.Priority)
							return 1;
						else
							return 0;
					}
					default:
						return 0;
				}
			}
		}

		#endregion
	}
}
