/*
 * Adds the operation to apply to a spatial area and an inverse flag to the center and radius; the
 * base constructor checks center and radius before these fields are set.
 */
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Passes information about a spatial area operation.
	/// </summary>
	public class SpatialAreaOperationEventArgs: SpatialAreaEventArgs
	{
		private SpatialAreaOperation operation;
		private bool inverse;


		public SpatialAreaOperationEventArgs(Vector3D center, double radius, SpatialAreaOperation operation, bool inverse)
			: base (center, radius)
		{
			this.operation = operation;
			this.inverse = inverse;
		}

		public bool Inverse
		{
			get { return this.inverse; }
		}

		public SpatialAreaOperation Operation
		{
			get { return this.operation; }
		}
	}
}
