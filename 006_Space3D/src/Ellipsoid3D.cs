/*
 * Builds an ellipsoid centred on the origin with semi-axes along x, y and z as a mesh of rings and
 * meridians. Points come from x = a sin θ cos φ, y = b sin θ sin φ, z = c cos θ and are kept in a
 * meridian-by-ring array, then joined along meridians and around rings, and each pair of adjacent
 * rings is spanned by quadrilateral areas. Each setter checks its value and rebuilds the whole
 * mesh only on change; the three semi-axis properties share one array.
 */
#region Using directives

using System;
using System.ComponentModel;

using Base;

#endregion
namespace Space3D
{
	public class Ellipsoid3D : Surface3D
	{
		// Constants
		//==========
		private static int minPointDensity = 1;
		private static int maxPointDensity = 16;
		
		// Fields
		//=======
		private double[] semiAxes = new double[3] { 8.0, 4.0, 2.0 };
		private int pointDensity = 6;

		// Constructors
		//=============
		public Ellipsoid3D() : base()
		{
			CalcSkeletonAndSurface();
		}

		#region SemiAxisA - Property

		[Category("Geometric Parameters")]
		[Description("The length of the first semiaxis.")]
		public double SemiAxisA
		{
			get	{ return semiAxes[0]; }
			set
			{
				if(value <= 0.0)
					throw new ArgumentOutOfRangeException("SemiAxisA", "The length of the first semiaxis must satisfy condition: a > 0");

				if(semiAxes[0] != value)
				{
					semiAxes[0] = value;

					CalcSkeletonAndSurface();
				}
			}
		}

		#endregion

		#region SemiAxisB - Property

		[Category("Geometric Parameters")]
		[Description("The length of the second semiaxis.")]
		public double SemiAxisB
		{
			get	{ return semiAxes[1]; }
			set
			{
				if(value <= 0.0)
					throw new ArgumentOutOfRangeException("SemiAxisB", "The length of the second semiaxis must satisfy condition: b > 0");

				if(semiAxes[1] != value)
				{
					semiAxes[1] = value;

					CalcSkeletonAndSurface();
				}
			}
		}

		#endregion

		#region SemiAxisC - Property

		[Category("Geometric Parameters")]
		[Description("The length of the third semiaxis.")]
		public double SemiAxisC
		{
			get	{ return semiAxes[2]; }
			set
			{
				if(value <= 0.0)
					throw new ArgumentOutOfRangeException("SemiAxisC", "The length of the third semiaxis must satisfy condition: c > 0");

				if(semiAxes[2] != value)
				{
					semiAxes[2] = value;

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

			// Default density 6 gives 24 points per ring and θ steps of π/24; after the decrement
			// 23 rings at θ = π/24 to 23π/24 remain, so θ = 0 and θ = π are not sampled and the
			// mesh has 24 × 23 = 552 points.
			int countPerBand = 4 * pointDensity;
			int bands = 4 * pointDensity;

			double dph = 2.0 * Math.PI / countPerBand;
			double dth = Math.PI / bands;
			bands--;

			// Indexed as [meridian, ring]; ring j of the loop below is stored at j - 1.
			SurfacePoint3D[,] points = new SurfacePoint3D[countPerBand, bands];

			// create points
			for (int i = 0; i < countPerBand; i++)
			{
				double ph = i * dph;

				for (int j = 1; j <= bands; j++)
				{
					double th = j * dth;

					double x = semiAxes[0] * Math.Sin(th) * Math.Cos(ph);
					double y = semiAxes[1] * Math.Sin(th) * Math.Sin(ph);
					double z = semiAxes[2] * Math.Cos(th);

					SurfacePoint3D p = new SurfacePoint3D(CountPoints + 1, x, y, z);

					Add(p, false, false);

					points[i, j - 1] = p;
				}
			}

			// connect ellipsoidal bands
			for(int i = 0; i < countPerBand; i++)
			{
				// Each meridian has bands points and therefore bands - 1 segments.
				for (int j = 0; j < bands - 1; j++)
				{
					Connect(points[i, j].Id, points[i, j + 1].Id);
				}
			}

			// connect latitudes
			for (int j = 0; j < bands; j++)
			{
				for (int i = 0; i < countPerBand - 1; i++)
				{
					Connect(points[i, j].Id, points[i + 1, j].Id);
				}

				// Closes each ring from the last meridian back to the first.
				Connect(points[countPerBand - 1, j].Id, points[0, j].Id);
			}
			
			// create and add surface area
			for (int ii = 0; ii < countPerBand; ii++)
			{
				for (int jj = 0; jj < bands - 1; jj++)
				{
					SurfacePoint3D p1 = points[ii, jj];
					SurfacePoint3D p2 = points[ii, jj + 1];
					// The modulo wraps the last meridian onto the first, so the seam gets its quad
					// without a separate step; with 24 meridians, ii = 23 pairs with column 0.
					SurfacePoint3D p3 = points[(ii + 1) % countPerBand, jj + 1];
					SurfacePoint3D p4 = points[(ii + 1) % countPerBand, jj];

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

		#endregion
	}
}
