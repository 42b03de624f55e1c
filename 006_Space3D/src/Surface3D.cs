/*
 * Extends a skeleton of surface points with an ordered list of surface areas. Each rotation,
 * translation, recentring and coordinate-system transform override first lets the base class move
 * the points and then recomputes the normal of every area, so the normals follow the moved
 * geometry; recomputing before the base move would leave them one step behind. Clear empties the
 * area list before the base points.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections.Generic;

using Base;

#endregion
namespace Space3D
{
	#region Surface3D

	public class Surface3D : Skeleton3D<SurfacePoint3D>
	{
		// Fields
		//=======
		private List<SurfaceArea3D> surfaceAreas = new List<SurfaceArea3D>(); // surface areas 
		
		// Constructors
		//=============
		public Surface3D() : base()
		{
		}

		#region Transform - Methods

		public override void Rotate(CartesianAxis3D axis, double angle)
		{
			base.Rotate(axis, angle);

			UpdateSurfaceAreaNormals();
		}

		public override void Rotate(Vector3D center, CartesianAxis3D axis, double angle)
		{
			base.Rotate(center, axis, angle);

			UpdateSurfaceAreaNormals();
		}

		public override void Rotate(Vector3D axis, double angle)
		{
			base.Rotate(axis, angle);

			UpdateSurfaceAreaNormals();
		}

		public override void Rotate(Vector3D center, Vector3D axis, double angle)
		{
			base.Rotate(center, axis, angle);

			UpdateSurfaceAreaNormals();
		}

		public override void RotateEuler(double phi, double theta, double psi)
		{
			base.RotateEuler(phi, theta, psi);

			UpdateSurfaceAreaNormals();
		}

		public override void RotateEuler(Vector3D center, double phi, double theta, double psi)
		{
			base.RotateEuler(center, phi, theta, psi);

			UpdateSurfaceAreaNormals();
		}

		public override void SetCenter(Vector3D position)
		{
			base.SetCenter(position);

			UpdateSurfaceAreaNormals();
		}

		public override void Translate(Vector3D direction)
		{
			base.Translate(direction);

			UpdateSurfaceAreaNormals();
		}

		public override void TransformTo(CartesianSystem3D cartesianSystem)
		{
			base.TransformTo(cartesianSystem);

			UpdateSurfaceAreaNormals();
		}

		public override void TransformFrom(CartesianSystem3D cartesianSystem)
		{
			base.TransformFrom(cartesianSystem);

			UpdateSurfaceAreaNormals();
		}

		#endregion

		#region CreateShape - Method

		public override IShape3D CreateShape()
		{
			// Returns a new SurfaceShape3D for this surface on every call.
			return new SurfaceShape3D(this);
		}

		#endregion

		#region SurfaceAreas - Properties

		[Category("Surface")]
		[Description("The number of surface areas building up the surface.")]
		public int CountSurfaceAreas
		{
			get	{ return surfaceAreas.Count; }
		}

		#endregion

		#region SurfaceArea - Methods

		public SurfaceArea3D GetSurfaceArea(int index)
		{
			// The index is zero-based in insertion order; an out-of-range index throws
			// ArgumentOutOfRangeException from List.
			return surfaceAreas[index];
		}

		public void Add(SurfaceArea3D surfaceArea)
		{
			// Rejects null and any area already in the list according to Contains, so an area
			// cannot be registered twice.
			if (surfaceArea == null)
				throw new ArgumentNullException("surfaceArea");
			else if (surfaceAreas.Contains(surfaceArea))
				throw new DuplicateObjectException("the specified surface area is alreay part of the surface", "surfaceArea");
			else 
				surfaceAreas.Add(surfaceArea);
		}

		#endregion

		#region Clear - Methods

		public override void Clear()
		{
			// Areas are cleared before the points; the shape classes depend on this override when
			// each rebuild starts with Clear.
			surfaceAreas.Clear();

			base.Clear();
		}

		#endregion

		// Utility Methods
		//================
		#region Update - Methods

		private void UpdateSurfaceAreaNormals()
		{
			// Runs over every registered area; on an empty surface it does nothing.
			for (int i = 0; i < surfaceAreas.Count; i++)
				surfaceAreas[i].UpdateNormal();
		}

		#endregion
	}

	#endregion
}
