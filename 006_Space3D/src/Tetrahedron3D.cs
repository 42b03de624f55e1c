/*
 * Builds a regular tetrahedron as a surface model. It adds four corner points, connects all six
 * edges, then wraps each triple of corners in a triangular SurfaceArea3D face.
 */
namespace Space3D {
	/// <summary>
	/// Represents a regular triangular pyramid.
	/// </summary>
	public class Tetrahedron3D : Surface3D {

		#region Constructor

		/// <summary>
		/// Constructs a tetrahedron with default edge-length.
		/// </summary>
		public Tetrahedron3D() : base() {
			this.CalcSkeletonAndSurface();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Calculates the skeleton and the surface of a tetrahedron.
		/// </summary>
		private void CalcSkeletonAndSurface() {
			this.Clear();
			// Each coordinate is ±l, so the points are alternate corners of a cube of side 2l, and
			// every edge is 2l·√2 (here 6√2 ≈ 8.49).
			double l = 3;
			base.Add(new SurfacePoint3D(1, l, l, (-l)));
			base.Add(new SurfacePoint3D(2, (-l), (-l), (-l)));
			base.Add(new SurfacePoint3D(3, (-l), l, l));
			base.Add(new SurfacePoint3D(4, l, (-l), l));
			// Connect takes the ids 1 to 4 given above, while GetPoint below takes indices 0 to 3.
			this.Connect(1, 2);
			this.Connect(1, 3);
			this.Connect(1, 4);
			this.Connect(2, 3);
			this.Connect(2, 4);
			this.Connect(3, 4);

			for(int i = 1; i <= 4; i++) {
				SurfacePoint3D[] points = new SurfacePoint3D[3];
				// SurfaceArea3D derives its normal from consecutive point triples, so reversing a
				// face's vertex order flips its normal.
				switch(i) {
					case 1: {					
						points[0] = this.GetPoint(0);
						points[1] = this.GetPoint(1);
						points[2] = this.GetPoint(2);
						break;
					}
					case 2: {
						points[0] = this.GetPoint(1);
						points[1] = this.GetPoint(3);
						points[2] = this.GetPoint(2);
						break;
					}
					case 3: {
						points[0] = this.GetPoint(0);
						points[1] = this.GetPoint(2);
						points[2] = this.GetPoint(3);
						break;
					}
					case 4: {
						points[0] = this.GetPoint(0);
						points[1] = this.GetPoint(3);
						points[2] = this.GetPoint(1);
						break;
					}
				}
				SurfaceArea3D area = new SurfaceArea3D(points);
				this.Add(area);
			}
		}
		#endregion
	}
}
