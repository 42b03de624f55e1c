namespace Space3D {
	using Mathematics;

	/// <summary>
	/// Represents a plane in the three-dimensional space.
	/// </summary>
	public class Plane3D : Skeleton3D<Point3D> {

		/// <summary>
		/// The parameters a, b, c and d are ignored, and the result is an empty skeleton.
		/// </summary>
		public Plane3D(double a, double b, double c, double d) : base() {
		}
	}
}
