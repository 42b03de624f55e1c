/*
 * Carries a validated center and radius describing a spatial area to event handlers; neither can
 * be changed after construction.
 */
using System;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Passes information about a spatial area.
	/// </summary>
	public class SpatialAreaEventArgs: EventArgs
	{
		private Vector3D center;
		private double radius;

		public SpatialAreaEventArgs(Vector3D center, double radius)
		{
			if (center == null)
				throw new ArgumentNullException("center");

			if (radius < 0)
				throw new ArgumentOutOfRangeException("radius", "The radius of the spatial area must satisfy condition: r ≥ 0");

			// Keeps a new Vector3D built from center instead of the caller's instance.
			this.center = new Vector3D(center);
			this.radius = radius;
		}

		public Vector3D Center
		{
			get { return this.center; }
		}

		public double Radius
		{
			get { return this.radius; }
		}

	}
}
