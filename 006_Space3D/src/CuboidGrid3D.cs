/*
 * Fills an axis-aligned box with a regular lattice of points spaced by per-axis increments,
 * without any edges. Each constructor checks its bounds and increments, stores them in the six
 * bound fields and three delta fields, and then calls CalcSkeleton, which clears the skeleton and
 * regenerates every point. ElementaryCell3D is an empty skeleton of plain points to which its
 * constructor adds nothing.
 */
#region Using directives

using System;

using Base;

#endregion
namespace Space3D
{
	public class ElementaryCell3D : Skeleton3D<Point3D>
	{
		public ElementaryCell3D() : base()
		{
		}
	}

	public class CuboidGrid3D : Skeleton3D<Point3D>
	{
		private double xMax = 5.0;
		private double xMin = -5.0;
		private double yMax = 5.0;
		private double yMin = -5.0;
		private double zMax = 5.0;
		private double zMin = -5.0;
		private double deltaX = 1.0;
		private double deltaY = 1.0;
		private double deltaZ = 1.0;

		/// <summary>
		/// The default box is -5 to 5 on each axis with step 1, giving 11 values per axis and 1331
		/// points.
		/// </summary>
		public CuboidGrid3D() : base()
		{
			CalcSkeleton();
		}

		public CuboidGrid3D(double qMin, double qMax, double dq) : base()
		{
			if (!(qMin < qMax))
				throw new ArgumentException("The boundaries of the cuboid grid must satisfy condition: qMin < qMax");

			if (!(dq > 0.0))
				throw new ArgumentOutOfRangeException("dq", "The increment for the cuboid grid must satisfy condition: dq > 0");

			// Because qMin < qMax has already been checked, this requires a step shorter than the
			// span, so every axis gets at least two values.
			if (!(dq < Math.Abs(qMax - qMin)))
				throw new ArgumentException("The increment for the cuboid grid must satisfy condition: dq < |qMax - qMin|");

			xMin = yMin = zMin = qMin;
			xMax = yMax = zMax = qMax;

			deltaX = deltaY = deltaZ = dq;

			CalcSkeleton();
		}

		public CuboidGrid3D(Vector3D vMin, Vector3D vMax, Vector3D dv) : base()
		{
			if (vMin == null)
				throw new ArgumentNullException("vMin");

			if (vMax == null)
				throw new ArgumentNullException("vMax");
			
			if (dv == null)
				throw new ArgumentNullException("dv");

			if (!(vMin.X < vMax.X))
				throw new ArgumentException("The x-boundaries of the cuboid grid must satisfy condition: vMin.X < vMax.X");

			if (!(vMin.Y < vMax.Y))
				throw new ArgumentException("The y-boundaries of the cuboid grid must satisfy condition: vMin.Y < vMax.Y");

			if (!(vMin.Z < vMax.Z))
				throw new ArgumentException("The z-boundaries of the cuboid grid must satisfy condition: vMin.Z < vMax.Z");

			if (!(dv.X > 0.0))
				throw new ArgumentOutOfRangeException("dv", "The x-increment for the cuboid grid must satisfy condition: dv.X > 0");

			if (!(dv.Y > 0.0))
				throw new ArgumentOutOfRangeException("dv", "The y-increment for the cuboid grid must satisfy condition: dv.Y > 0");

			if (!(dv.Z > 0.0))
				throw new ArgumentOutOfRangeException("dv", "The z-increment for the cuboid grid must satisfy condition: dv.Z > 0");

			if (!(dv.X < Math.Abs(vMax.X - vMin.X)))
				throw new ArgumentException("The x-increment for the cuboid grid must satisfy condition: dv.X < |vMax.X - vMin.X|");

			if (!(dv.Y < Math.Abs(vMax.Y - vMin.Y)))
				throw new ArgumentException("The y-increment for the cuboid grid must satisfy condition: dv.Y < |vMax.Y - vMin.Y|");

			if (!(dv.Z < Math.Abs(vMax.Z - vMin.Z)))
				throw new ArgumentException("The z-increment for the cuboid grid must satisfy condition: dv.Z < |vMax.Z - vMin.Z|");

			xMin = vMin.X;
			yMin = vMin.Y;
			zMin = vMin.Z;

			xMax = vMax.X;
			yMax = vMax.Y;
			zMax = vMax.Z;

			deltaX = dv.X;
			deltaY = dv.Y;
			deltaZ = dv.Z;

			CalcSkeleton();
		}

		// Utility Methods
		//================
		#region Calculate - Methods

		private void CalcSkeleton()
		{
			Clear();

			// Coordinates are built by repeated addition, so the upper bound is reached only when
			// the summed value does not round past it; z varies fastest, then y, then x.
			for (double x = xMin; x <= xMax; x += deltaX)
			{
				for (double y = yMin; y <= yMax; y += deltaY)
				{
					for (double z = zMin; z <= zMax; z += deltaZ)
					{
						// Ids count up from 1 because Clear empties the skeleton before the loops
						// and each point takes CountPoints + 1.
						Point3D p = new Point3D(CountPoints + 1, x, y, z);

						Add(p, false, false);
					}
				}
			}
		}

		#endregion
	}
}
