namespace Space3D {
	/// <summary>
	/// Represents a point of a surface model.
	/// </summary>
	public class SurfacePoint3D : Point3D {

		#region Constructors

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public SurfacePoint3D() : base() {
		}
		
		/// <summary>
		/// Constructs a surface point with specified Id and coordinates.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public SurfacePoint3D(int id, double x, double y, double z) : base(id, x, y, z) {
		}
		#endregion
	}
}
