/*
 * Builds a sphere of given radius centred on the origin in one of two layouts chosen by
 * equiDistantPoints. The equidistant layout places a north pole, rings whose point count grows
 * with sin θ so neighbouring points stay roughly evenly spaced, and a south pole, but adds no
 * edges or areas. The other layout is a regular grid of rings and meridians with edges and, unless
 * skeletonOnly is set, quadrilateral areas. Constructors and setters validate and then rebuild the
 * whole mesh through CalcSkeletonAndSurface, which starts from Clear.
 */
#region Using directives

using System;
using System.ComponentModel;

using Mathematics;

using Base;

#endregion
namespace Space3D
{
	public class Sphere3D : Surface3D
	{
		// Constants
		//==========
		private static int minPointDensity = 1;
		private static int maxPointDensity = 50;

		// Fields
		//=======
		private double radius = 1.0;
		private int pointDensity = 15;
		private bool equiDistantPoints = true;
		/// <summary>
		/// Set only by the four-argument constructor and read only by the grid layout.
		/// </summary>
		private bool skeletonOnly = false;

		// Constructors
		//=============
		public Sphere3D() : base()
		{
			CalcSkeletonAndSurface();
		}

		public Sphere3D(double radius) : base()
		{
			if (radius <= 0.0)
				throw new ArgumentOutOfRangeException("radius", "The radius of a sphere must satisfy condition: r > 0");

			this.radius = radius;

			CalcSkeletonAndSurface();
		}

		public Sphere3D(double radius, int pointDensity) : base()
		{
			if (radius <= 0.0)
				throw new ArgumentOutOfRangeException("radius", "The radius of a sphere must satisfy condition: r > 0");

			if (pointDensity < minPointDensity || pointDensity > maxPointDensity)
				throw new ArgumentOutOfRangeException("pointDensity", "The density of points must satisfy condition: p e [" + minPointDensity + ", " + maxPointDensity + "]");

			this.radius = radius;
			this.pointDensity = pointDensity;

			CalcSkeletonAndSurface();
		}

		public Sphere3D(double radius, int pointDensity, bool equiDistantPoints, bool skeletonOnly) : base()
		{
			if (radius <= 0.0)
				throw new ArgumentOutOfRangeException("radius", "The radius of a sphere must satisfy condition: r > 0");

			if (pointDensity < minPointDensity || pointDensity > maxPointDensity)
				throw new ArgumentOutOfRangeException("pointDensity", "The density of points must satisfy condition: p e [" + minPointDensity + ", " + maxPointDensity + "]");

			this.radius = radius;
			this.pointDensity = pointDensity;
			this.equiDistantPoints = equiDistantPoints;
			this.skeletonOnly = skeletonOnly;

			CalcSkeletonAndSurface();
		}

		#region Radius - Property

		[Category("Geometric Parameters")]
		[Description("The radius of the sphere.")]
		public double Radius
		{
			get	{ return radius; }
			set
			{
				if (value <= 0.0)
					throw new ArgumentOutOfRangeException("Radius", "The radius of a sphere must satisfy condition: r > 0");

				if(radius != value)
				{
					radius = value;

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

		#region EquiDistantPoints - Property

		[Category("Geometric Parameters")]
		[Description("Indicates whether to calculate equidistant points on the sphere.")]
		public bool EquiDistantPoints
		{
			get	{ return equiDistantPoints; }
			// Switching the layout rebuilds the mesh from scratch, replacing all points, edges and
			// areas.
			set
			{
				if (equiDistantPoints != value)
				{
					equiDistantPoints = value;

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

			if (equiDistantPoints)
			{
				// calculate skeleton:
				// -------------------
				
				Spherics3D spherics = new Spherics3D();
				SurfacePoint3D p = new SurfacePoint3D();

				p.Id = CountPoints + 1;
				p.Set(0, 0, radius);
				Add(p, false, false);

				// Ring count scales with the square root of the radius: the defaults radius 1 and
				// density 15 give 15, which the next step raises to 16. A result of 0 is even and
				// runs no ring loop, leaving only the two poles.
				int bands = (int)(Math.Sqrt(radius) * pointDensity);

				// the number of bands must be even
				if (MathExt.IsOdd(bands))
					bands++;

				double dth = Math.PI / bands;

				for (int i = 1; i < bands; i++)
				{
					double th = i * dth;
					// Points per ring follow the ring's circumference: with 16 bands the ring at θ
					// = π/16 gets (int)(32 × 0.195) = 6 points and the equator gets 32.
					int count = (int)(2.0 * bands * Math.Sin(th));

					// in order to join the ending points of the bands,
					// the number of points per band must be even
					if (MathExt.IsOdd(count))
						count++;
                                                  
					double dph = 2.0 * Math.PI / count;

					for (int j = 0; j < count; j++)
					{
						double ph = j * dph;

						spherics.R = radius;
						spherics.Theta = th;
						spherics.Phi = ph;

						p = new SurfacePoint3D();

						p.Id = CountPoints + 1;
						p.Set(spherics);
						Add(p, false, false);
					}
				}

				p = new SurfacePoint3D();

				p.Id = CountPoints + 1;
				p.Set(0, 0, -radius);
				Add(p, false, false);
			}
			else
			{
				Spherics3D spherics = new Spherics3D();

				// At least two bands are enforced here, so at least one ring remains after the
				// decrement below.
				int bands = Math.Max(2, (int)(Math.Sqrt(radius) * pointDensity));

				// the number of bands must be even
				if (MathExt.IsOdd(bands))
					bands++;

				double dth = Math.PI / bands;

				// Every ring gets the same number of points, twice the band count: 32 for the
				// defaults, with 15 rings and no pole points, 480 points in all.
				int count = 2 * bands;                                  
				double dph = 2.0 * Math.PI / count;

				bands--;

				// Indexed as [meridian j, ring i], the reverse of the loop nesting below.
				SurfacePoint3D[,] points = new SurfacePoint3D[count, bands];

				for (int i = 0; i < bands; i++)
				{
					double th = (i + 1) * dth;

					for (int j = 0; j < count; j++)
					{
						double ph = j * dph;

						spherics.R = radius;
						spherics.Theta = th;
						spherics.Phi = ph;

						SurfacePoint3D p = new SurfacePoint3D();

						p.Id = CountPoints + 1;
						p.Set(spherics);
						Add(p, false, false);

						points[j, i] = p;
					}
				}

				// Meridian segments join consecutive rings; the ring segments that follow close
				// each ring from the last meridian back to the first.
				for(int j = 0; j < count; j++)
				{
					for (int i = 0; i < bands - 1; i++)
						Connect(points[j, i].Id, points[j, i + 1].Id);
				}

				for (int i = 0; i < bands; i++)
				{
					for (int j = 0; j < count - 1; j++)
						Connect(points[j, i].Id, points[j + 1, i].Id);

					Connect(points[count - 1, i].Id, points[0, i].Id);
				}

				if(!skeletonOnly)
				{
					// Quads span meridians jj and jj + 1 and rings ii and ii + 1; this loop stops
					// one meridian short, and the seam between the last meridian and the first is
					// covered by the loop that follows.
					for (int jj = 0; jj < count - 1; jj++)
					{
						for (int ii = 0; ii < bands - 1; ii++)
						{
							SurfacePoint3D p1 = points[jj, ii];
							SurfacePoint3D p2 = points[jj, ii + 1];
							SurfacePoint3D p3 = points[jj + 1, ii + 1];
							SurfacePoint3D p4 = points[jj + 1, ii];

							SurfaceArea3D sa;
							SurfacePoint3D[] sa_points = new SurfacePoint3D[4];

							sa_points[0] = p1;
							sa_points[1] = p2;
							sa_points[2] = p3;
							sa_points[3] = p4;

							sa = new SurfaceArea3D(sa_points);

							Add(sa);
						}
					}

					for (int ii = 0; ii < bands - 1; ii++)
					{
						SurfacePoint3D p1 = points[count - 1, ii];
						SurfacePoint3D p2 = points[count - 1, ii + 1];
						SurfacePoint3D p3 = points[0, ii + 1];
						SurfacePoint3D p4 = points[0, ii];

						SurfaceArea3D sa;
						SurfacePoint3D[] sa_points = new SurfacePoint3D[4];

						sa_points[0] = p1;
						sa_points[1] = p2;
						sa_points[2] = p3;
						sa_points[3] = p4;

						sa = new SurfaceArea3D(sa_points);

						Add(sa);
					}
				}
			}
		}

		#endregion
	}
}
