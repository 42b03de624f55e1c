using System;

namespace Space3D {
	
	using Mathematics;

	/// <summary>
	/// Represents a planar surface area defined by a set of surface points.
	/// </summary>
	public class SurfaceArea3D {

		#region Fields

		/// <summary>
		/// Denotes the points of this surface area.
		/// </summary>
		private SurfacePoint3D[] points = null;

		/// <summary>
		/// Denotes the center of this surface area.
		/// </summary>
		private Point3D center = new Point3D();

		/// <summary>
		/// Denotes the normal vector of this surface area.
		/// </summary>
		private Point3D normalVector = new Point3D();
		
		#endregion

		#region Constructor

		/// <summary>
		/// Constructs a surface area from a given collection of surface points.
		/// </summary>
		/// <param name="surfacePoints">
		/// A collection of surface points. The surface points must be coplanar.
		/// </param>
		public SurfaceArea3D(SurfacePoint3D[] surfacePoints) {
			if(surfacePoints == null) throw new ArgumentNullException("surfacePoints");
			if(surfacePoints.Length < 3) throw new ArgumentException("The number of specified surface points is not sufficient to define a surface area: " + surfacePoints.Length.ToString(), "surfacePoints");
			// The array is copied, so later changes to the caller's array do not affect this area.
			// The points themselves are shared, so moving them requires calling UpdateNormal
			// again.
			this.points = new SurfacePoint3D[surfacePoints.Length];
			for(int i=0; i < surfacePoints.Length; i++) {
				if(surfacePoints[i] == null) throw new ArgumentNullException("surfacePoints", "surfacePoint at index: " + i.ToString());
				this.points[i] = surfacePoints[i];
			}
			this.UpdateNormal();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the number of points of this surface area.
		/// </summary>
		public int CountPoints {
			get {
				return this.points.Length;
			}
		}

		/// <summary>
		/// Gets the surface point of this surface area with the specified index.
		/// </summary>
		public SurfacePoint3D this[int index] {
			get {
				return this.points[index];
			}
		}

		/// <summary>
		/// Gets the normal vector of this surface area.
		/// </summary>
		public Point3D NormalVector {
			get {
				return this.normalVector;
			}
		}

		/// <summary>
		/// Gets the center of this surface area.
		/// </summary>
		public Point3D Center {
			get {
				return this.center;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Gets all points of this surface area.
		/// </summary>
		/// <returns>
		/// Returns an array containing all points of this surface area.
		/// </returns>
		internal SurfacePoint3D[] GetPoints() {
			return this.points;
		}

		/// <summary>
		/// Calculates the center of gravity of this surface area.
		/// </summary>
		private void CalcCenter() {
			this.center.Set(PointSetOperations3D.CalcCenter<SurfacePoint3D>(this.points));
		}

		/// <summary>
		/// Calculate the normal vector of this surface area.
		/// </summary>
		private void CalcNormalVector() {
			// A normal is computed at each vertex from its previous and next neighbours, with
			// wrap-around at both ends, and the results are summed and normalised. This evens out
			// small non-planarity, but the sum depends on the points being in a consistent winding
			// order.
			int z = this.points.Length;
			Vector3D[] helpList = new Vector3D[z];
			SurfacePoint3D[] calcPoints = new SurfacePoint3D[3];
			for(int i=0; i < z; i++) {
				if(i == 0) {
					calcPoints[0] = this.points[z-1];
					calcPoints[1] = this.points[i];
					calcPoints[2] = this.points[i+1];
				}
				else if(i == z-1) {
					calcPoints[0] = this.points[i-1];
					calcPoints[1] = this.points[i];
					calcPoints[2] = this.points[0];
				}
				else {
					calcPoints[0] = this.points[i-1];
					calcPoints[1] = this.points[i];
					calcPoints[2] = this.points[i+1];
				}
				helpList[i] = new Vector3D();
				Vector3D.CalcNormalVector(calcPoints[0], calcPoints[1], calcPoints[2], helpList[i]);
			}
			// The accumulator is reset first, since it persists between UpdateNormal calls.
			this.normalVector.Set(Vector3D.Null);
			for(int i=0; i < z; i++) this.normalVector.Add(helpList[i]);
			this.normalVector.Normalize();
		}

		/// <summary>
		/// Updates the internal calculated values of this surface area as its normal and center.
		/// </summary>
		internal void UpdateNormal() {
			// The center is calculated first, although the normal computation does not use it.
			this.CalcCenter();
			this.CalcNormalVector();
		}
		#endregion
	}
}
