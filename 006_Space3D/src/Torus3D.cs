using System;

namespace Space3D {
	using System.ComponentModel;

	/// <summary>
	/// Represents the surface model of a 3D torus which is a doughnut shaped geometric body.
	/// </summary>
	public class Torus3D : Surface3D {

		#region Fields

		/// <summary>
		/// Denotes the radius of the torus in x-direction.
		/// </summary>
		private double radiusX = 5.0;
		
		/// <summary>
		/// Denotes the radius of the torus in y-direction.
		/// </summary>
		private double radiusY = 2.0;

		/// <summary>
		/// Denotes the density of points
		/// </summary>
		private int pointDensity = 6;

		/// <summary>
		/// Denotes the minimum value of the density of points.
		/// </summary>
		private static int minPointDensity = 1;

		/// <summary>
		/// Denotes the maximum value of the density of points.
		/// </summary>
		private static int maxPointDensity = 16;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructs the torus surface with default radiusX, radiusY, and point density.
		/// </summary>
		public Torus3D() {
			this.CalcSkeletonAndSurface();
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// Gets or sets the density of points.
		/// </summary>
		[Category("Geometric Parameters"), Description("The density of points.")]
		public int PointDensity {
			get {
				return this.pointDensity;
			}
			set {
				// The range 1 to 16 gives between 4 and 64 points on each ring. The model is
				// rebuilt only when the value actually changes.
				if(value < minPointDensity || value > maxPointDensity) {
					throw new ArgumentOutOfRangeException("PointDensity", "The density of points must satisfy condition: p e [" + minPointDensity.ToString() + ", " + maxPointDensity.ToString() + "]");
				}
				if(!(this.pointDensity == value)) {
					this.pointDensity = value;
					this.CalcSkeletonAndSurface();
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Calculates the skeleton and the surface of the torus.
		/// </summary>
		private void CalcSkeletonAndSurface() {
			this.Clear();
			// With the default density of 6 there are 24 by 24 points, 576 in total, and 576
			// quadrilateral faces.
			int pointsX = 4 * this.pointDensity;
			int pointsY = 4 * this.pointDensity;
			double deltaU = (2.0 * Math.PI) / pointsX;
			double deltaV	= (2.0 * Math.PI) / pointsY;
			SurfacePoint3D[,] points = new SurfacePoint3D[pointsX, pointsY];
			for(int i = 0; i < pointsX; i++) {
				double u = i * deltaU;
				for(int j = 0; j < pointsY; j++) {
					double v = j * deltaV;
					// u runs around the main ring of radius radiusX, and v around the tube of
					// radius radiusY.
					double x = (radiusX + radiusY * Math.Cos(v)) * Math.Cos(u);
					double y = (radiusX + radiusY * Math.Cos(v)) * Math.Sin(u);
					double z = radiusY * Math.Sin(v);
					SurfacePoint3D point = new SurfacePoint3D(this.CountPoints + 1, x, y, z);
					// Points are added in row-major order, so the id of points[i,j] is i * pointsY
					// + j + 1.
					this.Add(point, false, false);
					points[i,j] = point;
				}
			}
			for(int i = 0; i < pointsX; i++) {
				for(int j = 0; j < (pointsY - 1); j++) {
					this.Connect(points[i, j].Id, points[i, j + 1].Id);
				}
				// The last point of each ring is joined back to the first to close the tube. The
				// same is done around the main ring below.
				this.Connect(points[i, pointsY - 1].Id, points[i, 0].Id);
			}
			for(int j = 0; j < pointsY; j++) {
				for(int i = 0; i < (pointsX - 1); i++) {
					this.Connect(points[i, j].Id, points[i + 1, j].Id);
				}
				this.Connect(points[pointsX - 1, j].Id, points[0, j].Id);
			}
			// The same array is reused for every face. This depends on the SurfaceArea3D
			// constructor copying the element references, which it does.
			SurfacePoint3D[] ps = new SurfacePoint3D[4];
			for(int i = 0; i < (pointsX - 1); i++) {
				for(int j = 0; j < (pointsY - 1); j++) {
					ps[0] = points[i, j];
					ps[1] = points[i + 1, j];
					ps[2] = points[i + 1, j + 1];
					ps[3] = points[i, j + 1];
					SurfaceArea3D area = new SurfaceArea3D(ps);
					this.Add(area);
				}
			}
			// These three blocks add the faces that wrap around the seams where the index goes
			// back to 0. Without them the mesh would have gaps along v = 0 and u = 0.
			for(int i = 0; i < (pointsX - 1); i++) {
				ps[0] = points[i, pointsY - 1];
				ps[1] = points[i + 1, pointsY - 1];
				ps[2]	= points[i + 1, 0];
				ps[3] = points[i, 0];
				SurfaceArea3D area = new SurfaceArea3D(ps);
				this.Add(area);
			}
			for(int j = 0; j < (pointsY - 1); j++) {
				ps[0] = points[pointsX - 1, j];
				ps[1] = points[0, j];
				ps[2] = points[0, j + 1];
				ps[3] = points[pointsX - 1, j + 1];
				SurfaceArea3D area = new SurfaceArea3D(ps);
				this.Add(area);
			}
			ps[0] = points[pointsX - 1, pointsY - 1];
			ps[1] = points[0, pointsY - 1];
			ps[2] = points[0, 0];
			ps[3] = points[pointsX - 1, 0];
			SurfaceArea3D cornerArea = new SurfaceArea3D(ps);
			this.Add(cornerArea);
		}
		#endregion
	}
}
