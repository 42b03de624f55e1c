/*
 * Holds the center point and the list of shape vectors that subclasses fill and read. It lets them
 * sort that list by one chosen property and then cut it to MaxShapeVectors entries. Since the cut
 * keeps the first entries, sorting beforehand decides which vectors survive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Provides a descriptor to encode the three-dimensional properties of compounds.
	/// </summary>
	/// <remarks>
	/// J. Gasteiger, M. G. Hutchings, J. Am. Chem. Soc. 1984, 106, 671-679.
	/// </remarks>
	public abstract class PxnShapeVectorDescriptor3D : MolecularCalculator<double>
	{
		#region Members and constants

		protected const int MaxShapeVectors = 6;
		
		protected Vector3D center = new Vector3D();
		protected List<ShapeVector3D> shapeVectors = new List<ShapeVector3D>();

		#endregion

		#region Constructors and destructor

		protected PxnShapeVectorDescriptor3D()
		{
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// With 8 vectors, the surplus is 2 and the entries at indices 6 and 7 are removed; lists
		/// of six or fewer are left unchanged.
		/// </summary>
		protected void EnsureMaxShapeVectors()
		{
			int surplusShapeVectors = this.shapeVectors.Count - PxnShapeVectorDescriptor3D.MaxShapeVectors;

			if (surplusShapeVectors > 0)
			{
				this.shapeVectors.RemoveRange(PxnShapeVectorDescriptor3D.MaxShapeVectors, surplusShapeVectors);
				Debug.Assert(this.shapeVectors.Count == PxnShapeVectorDescriptor3D.MaxShapeVectors);
			}
		}

		#endregion

		#region Internal methods

		ShapeVector3DComparer shapeVectorComparer = new ShapeVector3DComparer();

		/// <summary>
		/// One comparer instance is reused, so each call overwrites the sort key and direction set
		/// by the call before.
		/// </summary>
		internal void SortShapeVectors(ShapeVector3DComparer.CompareBy sortBy, bool descending)
		{
			this.shapeVectorComparer.SortBy = sortBy;
			this.shapeVectorComparer.Descending = descending;

			this.shapeVectors.Sort(this.shapeVectorComparer);
		}

		#endregion
	}
}
