/*
 * Builds a right circular cone as a surface: a ring of base points in the z = 0 plane around the z
 * axis, an apex at (0, 0, height), the edges between them, triangular side areas and one base
 * area. Each setter validates first and rebuilds the whole mesh through CalcSkeletonAndSurface
 * only when the value changes, so a rejected value leaves the current mesh as it was. The rebuild
 * starts with Clear, which drops both the points and the surface areas held by Surface3D.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections.Generic;

using Base;

#endregion
namespace Space3D
{
	public class Cone3D : Surface3D
	{
		// Constants
		//==========
		private static int minPointDensity = 1;
		/// <summary>
		/// Bounds for PointDensity; the ring gets four points per density step, so 4 to 64 base
		/// points.
		/// </summary>
		private static int maxPointDensity = 16;
		
		// Fields
		//=======
		private double radius = 5.0;
		private double height = 10.0;
		private int pointDensity = 6;
		
		// Constructors
		//=============
		public Cone3D() : base()
		{
			CalcSkeletonAndSurface();
		}

		public Cone3D(double radius, double height) : base()
		{
			if(radius <= 0.0)
				throw new ArgumentOutOfRangeException("radius", "The radius of a cone must satisfy condition: r > 0");

			if(height <= 0.0)
				throw new ArgumentOutOfRangeException("height", "The height of a cone must satisfy condition: h > 0");

			this.radius = radius;
			this.height = height;

			CalcSkeletonAndSurface();
		}

		#region Radius - Property

		[Category("Geometric Parameters")]
		[Description("The radius of the cone.")]
		public double Radius
		{
			get	{ return radius; }
			set
			{
				if(value <= 0.0)
					throw new ArgumentOutOfRangeException("Radius", "The radius of a cone must satisfy condition: r > 0");

				if(radius != value)
				{
					radius = value;

					CalcSkeletonAndSurface();
				}
			}
		}

		#endregion

		#region Height - Property

		[Category("Geometric Parameters")]
		[Description("The height of the cone.")]
		public double Height
		{
			get	{ return height; }
			set
			{
				if(value <= 0.0)
					throw new ArgumentOutOfRangeException("Height", "The height of a cone must satisfy condition: h > 0");

				if(height != value)
				{
					height = value;

					CalcSkeletonAndSurface();
				}
			}
		}

		#endregion

		#region PointDensity - Property

		[Category("Geometric Parameters")]
		[Description("The density of points.")]
		public int PointDensity
		{
			get	{ return pointDensity; }
			set
			{
				if(value < minPointDensity || value > maxPointDensity)
					throw new ArgumentOutOfRangeException("PointDensity", "The density of points must satisfy condition: p e [" + minPointDensity + ", " + maxPointDensity + "]");

				if(pointDensity != value)
				{
					pointDensity = value;

					CalcSkeletonAndSurface();
				}
			}
		}

		#endregion

		// Utility Methods
		//================
		#region Calculate - Methods

		private void CalcSkeletonAndSurface()
		{
			Clear();

			// With the default density 6 this gives 24 base points spaced dph = 2π/24, i.e. 15
			// degrees apart, with ids 1 to 24.
			int count = 4 * pointDensity;
			List<SurfacePoint3D> bottom = new List<SurfacePoint3D>(count);
			double dph = 2.0 * Math.PI / count;
			int id = 1;

			for (int i = 0; i < count; i++)
			{
				double ph = i * dph;

				double x = radius * Math.Cos(ph);
				double y = radius * Math.Sin(ph);

                SurfacePoint3D p = new SurfacePoint3D(id++, x, y, 0);

				bottom.Add(p);

				Add(p, false, false);
			}

			// cone ellipse connections
			int c = bottom.Count;

			for (int i = 0; i < c - 1; i++)
				Connect(bottom[i].Id, bottom[i + 1].Id);

			// Closes the base ring by joining the last point back to the first.
			Connect(bottom[c - 1].Id, bottom[0].Id);

			// top connections
			SurfacePoint3D top = new SurfacePoint3D(id, 0, 0, height);

			// The apex takes the next id after the ring, 25 for the default density, because id
			// was post-incremented for each base point.
			Add(top, false, false);

			for (int i = 0; i < c; i++)
				Connect(bottom[i].Id, top.Id);
			

			// surfaces
			SurfacePoint3D[] surface3DPoints = new SurfacePoint3D[3];

			for (int i = 0; i < c - 1; i++)
			{
				surface3DPoints[0] = bottom[i];
				surface3DPoints[1] = bottom[i + 1];
				surface3DPoints[2] = top;

				Add(new SurfaceArea3D(surface3DPoints));
			}

			// The last triangle wraps from the final base point back to the first, which the loop
			// above stops short of.
			surface3DPoints[0] = bottom[c - 1];
			surface3DPoints[1] = bottom[0];
			surface3DPoints[2] = top;
				
			Add(new SurfaceArea3D(surface3DPoints));
			
			// faces
			bottom.Reverse();

			// The ring was built by increasing angle, counterclockwise seen from +z; reversing it
			// lists the base in the opposite order to the side triangles' rim edges.
			Add(new SurfaceArea3D(bottom.ToArray()));
		}

		#endregion
	}
}
