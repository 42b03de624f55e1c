/*
 * Represents a triangle of surface points that caches its normal vector, computed on construction
 * and refreshed only when RecalcNormalVector is called.
 */
namespace Space3D
{
	public class SurfaceTriangle3D : Triangle3D<SurfacePoint3D>
	{
		private Point3D normalVector = new Point3D(); 

		public SurfaceTriangle3D(SurfacePoint3D pointA, SurfacePoint3D pointB, SurfacePoint3D pointC) 
			: base(pointA, pointB, pointC) {
			RecalcNormalVector(); 
		}

		public Point3D NormalVector {
			get { return normalVector; }
		}

		public void RecalcNormalVector() {
			Vector3D.CalcNormalVector(PointA, PointB, PointC, normalVector);
		}
	}
}
