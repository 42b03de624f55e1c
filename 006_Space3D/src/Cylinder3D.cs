/*
 * Builds a closed circular cylinder as a surface: two matching rings of points at z = 0 and z =
 * height around the z axis, the edges of both rings and the verticals between them, quadrilateral
 * side areas, and one area per cap. Setters validate, then rebuild everything through
 * CalcSkeletonAndSurface only when the value changes. AlignTo turns the finished mesh through the
 * Surface3D rotation overrides, so the area normals are refreshed after each rotation.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections.Generic;

using Base;

#endregion
namespace Space3D
{
	public class Cylinder3D : Surface3D
	{
		// Constants
		//==========
		private static int minPointDensity = 1;
		private static int maxPointDensity = 16;

		// Fields
		//=======
		private double radius = 5.0;
		private double height = 10.0;
		private int pointDensity = 6;

		// Constructors
		//=============
		public Cylinder3D() : base()
		{
			CalcSkeletonAndSurface();
		}

		public Cylinder3D(double radius, double height) : base()
		{
			if(radius <= 0.0)
				throw new ArgumentOutOfRangeException("radius", "The radius of a cylinder must satisfy condition: r > 0");

			if(height <= 0.0)
				throw new ArgumentOutOfRangeException("height", "The height of a cylinder must satisfy condition: h > 0");

			this.radius = radius;
			this.height = height;

			CalcSkeletonAndSurface();
		}

		#region Radius - Property

		[Category("Geometric Parameters")]
		[Description("The radius of the cylinder.")]
		public double Radius
		{
			get	{ return radius; }
			set
			{
				if(value <= 0.0)
					throw new ArgumentOutOfRangeException("Radius", "The radius of a cylinder must satisfy condition: r > 0");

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
		[Description("The height of the cylinder.")]
		public double Height
		{
			get	{ return height; }
			set
			{
				if(value <= 0.0)
					throw new ArgumentOutOfRangeException("Height", "The height of a cylinder must satisfy condition: h > 0");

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

			// Default density 6 gives 24 points per ring and 48 in all.
			int count = 4 * pointDensity;
			List<SurfacePoint3D> bottom = new List<SurfacePoint3D>(count);
			List<SurfacePoint3D> top = new List<SurfacePoint3D>(count);
			int id = 1;
			double dph = 2.0 * Math.PI / count;

			for (int i = 0; i < count; i++)
			{
				double ph = i * dph;

				double x = radius * Math.Cos(ph);
				double y = radius * Math.Sin(ph);

                // Ids alternate between rings: bottom point i gets 2i + 1 and the top point above
                // it 2i + 2, so the default bottom ids are 1, 3, ..., 47 and the top ids 2, 4,
                // ..., 48.
                SurfacePoint3D p1 = new SurfacePoint3D(id++, x, y, 0);
				SurfacePoint3D p2 = new SurfacePoint3D(id++, x, y, height);

				bottom.Add(p1);
				top.Add(p2);

				Add(p1, false, false);
				Add(p2, false, false);
			}

			// connections
			int c = bottom.Count;
						
			for (int i = 0; i < c - 1; i++)
			{
				Connect(bottom[i].Id, bottom[i + 1].Id);
				Connect(top[i].Id, top[i + 1].Id);
			}

			// Closes both rings from the last point back to the first.
			Connect(bottom[c - 1].Id, bottom[0].Id);
			Connect(top[c - 1].Id, top[0].Id);

			for (int i = 0; i < c; i++)
				Connect(bottom[i].Id, top[i].Id);

			// surface areas
			SurfacePoint3D[] surface3DPoints = new SurfacePoint3D[4];

			// Each side quad runs bottom i, bottom i + 1, top i + 1, top i, so consecutive corners
			// share an edge; the wrap-around quad after the loop follows the same pattern from
			// index c - 1 to 0.
			for (int i = 0; i < c - 1; i++)
			{
				surface3DPoints[0] = bottom[i];
				surface3DPoints[1] = bottom[i + 1];
				surface3DPoints[2] = top[i + 1];
				surface3DPoints[3] = top[i];
				
				Add(new SurfaceArea3D(surface3DPoints));
			}

			surface3DPoints[0] = bottom[c - 1];
			surface3DPoints[1] = bottom[0];
			surface3DPoints[2] = top[0];
			surface3DPoints[3] = top[c - 1];
				
			Add(new SurfaceArea3D(surface3DPoints));

			// faces
			Add(new SurfaceArea3D(top.ToArray()));

			// The top cap keeps the ring's counterclockwise order seen from +z while the bottom
			// cap is reversed, so the two caps are wound opposite ways.
			bottom.Reverse();

			Add(new SurfaceArea3D(bottom.ToArray()));
		}

		/// <summary>
		/// Rotates about Vector3D.Null, first around the Y axis by vD's Theta and then around the Z
		/// axis by its Phi; the order matters because the two rotations do not commute.
		/// </summary>
		public void AlignTo(Vector3D vD)
		{

			Spherics3D spherics = vD.GetSpherics();

			this.Rotate(Vector3D.Null, CartesianAxis3D.Y, spherics.Theta);

			this.Rotate(Vector3D.Null, CartesianAxis3D.Z, spherics.Phi);
		}

		#endregion
	}
}
