/*
 * Axis-aligned cube described by a center and an edge length, used to test and search points.
 * Setting Center or Extent recomputes the six cached bounds that every query reads. The bounds
 * start at ±1, which matches the default extent of 2.
 */
using System;
using System.Collections.Generic;

namespace Space3D {
	public class Domain3D<TPoint3D> where TPoint3D : Point3D {

		Vector3D center = new Vector3D();
		Vector3D centerSource = null;
		double extent = 2.0;
		
		double xMin = -1.0;
		double xMax = 1.0;
		
		double yMin = -1.0;
		double yMax = 1.0;
		
		double zMin = -1.0;
		double zMax = 1.0;		
		//------------------------------------------
		#region Constructors...
		public Domain3D() {
		}
		#endregion
		#region Public properties...
		public Vector3D Center {
			get {
				return this.center;
			}
			set {
				if(value == null)
					throw new ArgumentNullException("Center");
				
				center.Set(value);
				centerSource = value;
				
				Recalculate();
			}
		}

		public double Extent {
			get {
				return this.extent;
			}
			set {
				if(value < 0)
					throw new ArgumentOutOfRangeException("Extent", "The extent of a 3D-domain must satisfy condition: e ≥ 0");
				
				this.extent = value;
				
				Recalculate();
			}
		}
		#endregion
		#region Public methods...
		public bool IsInside(Vector3D point) {
			if(point == null)
				throw new ArgumentNullException("point");

			return IsInside(point.X, point.Y, point.Z);
		}
		
		/// <summary>
		/// Bounds are exclusive, so a coordinate equal to a bound counts as outside. Example:
		/// center zero and extent 2 give x in (-1, 1), so x = 1 is rejected.
		/// </summary>
		public bool IsInside(double xValue, double yValue, double zValue) {
			if(xValue > xMin && xValue < xMax) {
				if(yValue > yMin && yValue < yMax) {
					if(zValue > zMin && zValue < zMax) {
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Matches are appended without clearing pointsInside. The result is therefore true
		/// whenever the list is non-empty afterwards, including items it held before the call.
		/// </summary>
		public bool FindPointsInside(IList<TPoint3D> points, IList<TPoint3D> pointsInside) {
			if(points == null)
				throw new ArgumentNullException("points");

			if(pointsInside == null)
				throw new ArgumentNullException("pointsInside");
				
			for(int i = 0; i < points.Count; i++) {
				TPoint3D point = points[i];
				if(IsInside(point.X, point.Y, point.Z)) 
					pointsInside.Add(point);
			}

			return pointsInside.Count > 0;
		}
		
		/// <summary>
		/// Returns null when no point lies strictly inside. On equal distances the earlier point is
		/// kept, because only a strictly smaller distance replaces it.
		/// </summary>
		public TPoint3D FindPointClosestToCenter(IList<TPoint3D> points) {
			if(points == null)
				throw new ArgumentNullException("points");
				
			TPoint3D result = null;			
			double distMin = double.MaxValue;
			
			for(int i = 0; i < points.Count; i++) {
				TPoint3D point = points[i];
				// Skips the exact object last assigned to Center, so a point used as the center is
				// not returned as its own nearest neighbour.
				if((object)point == (object)centerSource) continue;
				
				if(point.X > xMin && point.X < xMax) {
					if(point.Y > yMin && point.Y < yMax) {
						if(point.Z > zMin && point.Z < zMax) {
							
							double dist = Vector3D.CalcDistance(center, point);
							if(dist < distMin) {
								distMin = dist;
								result = point;
							}
						}
					}
				}
			}
			return result;
		}
		#endregion
		#region Private methods...
		private void Recalculate() {
			// Example: center (1, 0, 0) and extent 4 give x in (-1, 3) and y, z in (-2, 2).
			double halfLength = extent / 2.0;
			
			xMin = center.X - halfLength;
			xMax = center.X + halfLength;
			yMin = center.Y - halfLength;
			yMax = center.Y + halfLength;
			zMin = center.Z - halfLength;
			zMax = center.Z + halfLength;
		}
		#endregion
	}
}
