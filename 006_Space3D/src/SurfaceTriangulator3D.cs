/*
 * Abstract base whose subclasses implement the parameterless Triangulate operation.
 */
namespace Space3D
{
	public abstract class SurfaceTriangulator3D
	{
		protected SurfaceTriangulator3D() {
		}

		public abstract void Triangulate(); 
	}
}
