/*
 * Projects 3D points onto a 2D device area as seen from a viewer that can move and turn, with a
 * simple perspective. The three axis vectors form the viewer's frame: vYeV is the line of sight
 * and becomes depth, vXeV maps to screen x and vZeV to screen y. SetProjectionDeviceSize must run
 * before any projection, because the viewer half-sizes start at zero and are used as divisors.
 * Each projection widens the tracked depth range, and every Move or Rotate resets it. The light
 * vector turns with the viewer's position in Objective mode, and it sets surface brightness.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using Mathematics;

namespace Space3D
{
	/// <summary>
	/// Class <c>Viewer3D</c> implements an object which acts as an observer of three-dimensional space, specifying point of view and taking care of image projection.
	/// </summary>
	/// <remarks>
	/// This class provides simple three-dimensional projection in orthoganal system of coordinates. Projection plane has both horizontal and vertical vectors which are normal to line of sight.
	/// </remarks>
	public class Viewer3D
	{
        #region Fields
		/// <summary>
		/// Objective mode turns the position and the light about the origin along with the axes.
		/// Subjective mode turns only the axes. Both modes move the same way.
		/// </summary>
		private Mode mode = Mode.Objective;

        /// <summary>
        /// The viewer axes start on the global axes. Every rotation turns two of them about the
        /// third, so they stay mutually perpendicular.
        /// </summary>
        private Vector3D vXeV = new Vector3D (Vector3D.Ex);
        private Vector3D vYeV = new Vector3D (Vector3D.Ey);
        private Vector3D vZeV = new Vector3D (Vector3D.Ez);

        private Vector3D vPosition = new Vector3D();
        
        /// <summary>
        /// Only the angle between this vector and a surface normal is used, in GetLightIntensity.
        /// </summary>
        private Vector3D vLight = new Vector3D();

        /// <summary>
        /// The shorter device side maps to 1.0 viewer unit, and the longer side keeps the device
        /// aspect ratio.
        /// </summary>
        private double dxViewer = 0.0;  // real size of viewer space in X axis
        private double dzViewer = 0.0;  // real size of viewer space in Z axis
        private double dxViewerHalf = 0.0;  // dxViewer * 0.5
        private double dzViewerHalf = 0.0;  // dzViewer * 0.5

        private double dxDevice = 0.0;  // width of image area
        private double dyDevice = 0.0;  // height of image area
        private double dxDeviceHalf = 0.0;  // dxDevice * 0.5
        private double dyDeviceHalf = 0.0;  // dyDevice * 0.5
		
		/// <summary>
		/// Scratch vector that IsVisibleToViewer overwrites on each call.
		/// </summary>
		private Vector3D vFocus = new Vector3D();
		/// <summary>
		/// This is cos(pi/2), which is about zero, so a surface counts as visible when its normal
		/// is less than 90 degrees from the direction to the viewer.
		/// </summary>
		private double cosOfMaxVisibleAngle = Math.Cos (0.5 * Math.PI);

		private double perspectiveFactor = 0.5;

		/// <summary>
		/// The start values are inverted so that the first projected point sets both the minimum
		/// and the maximum.
		/// </summary>
		private double maxZDevice = Double.MinValue;
		private double minZDevice = Double.MaxValue;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructs a new viewer with default properties.
        /// </summary>
		public Viewer3D ()
		{
            // This must be set before CalcInitialDistanceToCenter, which divides by it. With 0.4,
            // each bound gives |-10 - 2.5*20| = 60, so the viewer starts at (0, -60, 0).
            perspectiveFactor = 0.4;

            this.vPosition.Set (0.0, -this.CalcInitialDistanceToCenter (-10.0, 10.0, -10.0, 10.0), 0.0);
            // The light starts as the unit direction of the position and is then tilted 30 degrees
            // about X and then Z.
            this.vLight.Set (this.vPosition);
            this.vLight.Normalize();
            this.vLight.Rotate (CartesianAxis3D.X, -MathExt.ToRadians (30));
            this.vLight.Rotate (CartesianAxis3D.Z, -MathExt.ToRadians (30));
		}
        #endregion
        #region Properties
		public double MaxZDevice {
			get {
				return this.maxZDevice;
			}
		}

		public double MinZDevice {
			get {
				return this.minZDevice;
			}
		}

		public double PerspectiveFactor {
			get {
				return this.perspectiveFactor;
			}

			set {
				// A factor of 0 turns off perspective scaling, because the ratio in CalcProjection
				// becomes 1.
				if (value < 0.0 || value > 1.0)
					throw new ArgumentOutOfRangeException ("PerspectiveFactor", "The perspective factor must satisfy condition: p e [0,1]");

				if (this.perspectiveFactor != value)
				{
					this.perspectiveFactor = value;
				}
			}
		}
        #endregion
        #region Methods
		public double GetLightIntensity (SurfaceArea3D surfaceArea)
		{
			if (surfaceArea == null)
				throw new ArgumentNullException ("surfaceArea");

			// The result is exp(-4(1-cos)), which lies in (0, 1]. For example, cos 1 gives 1, cos
			// 0 gives about 0.018 and cos -1 gives about 0.00034.
			double cos = this.vLight.GetCosOfInternalAngle (surfaceArea.NormalVector);

            return (Math.Exp (-4.0 * (1.0 - cos)));
		}
		
		public bool IsVisibleToViewer (SurfaceArea3D surfaceArea)
		{
			if (surfaceArea == null)
				throw new ArgumentNullException ("surfaceArea");
			
			this.vFocus.SetToDifference (this.vPosition, surfaceArea.Center);
			double cosOfInternalAngle = this.vFocus.GetCosOfInternalAngle (surfaceArea.NormalVector);
			
			return (cosOfInternalAngle > this.cosOfMaxVisibleAngle);			
		}
		
		public void DoProjection (Point3D point)
        {
			if (point == null)
				throw new ArgumentNullException ("point");
			
			this.CalcProjection (point);
		}
		
		public void DoProjection<TPoint3D> (IList<TPoint3D> points) where TPoint3D : Point3D
        {
			if (points == null)
				throw new ArgumentNullException ("points");
			
			for (int i = 0; i < points.Count; i++)
				this.CalcProjection (points[i]);
		}
		
		/// <summary>
		/// Expresses the point relative to the viewer in local coordinates, using dot products with
		/// each axis, then scales x and z by depth and maps them to pixels. It also updates the min
		/// and max depth.
		/// </summary>
		private void CalcProjection (Point3D p)
        {
			double dx = p.X - this.vPosition.X;
			double dy = p.Y - this.vPosition.Y;
            double dz = p.Z - this.vPosition.Z;

			double x1 = dx * this.vXeV.X + dy * this.vXeV.Y + dz * this.vXeV.Z;
			double y1 = dx * this.vYeV.X + dy * this.vYeV.Y + dz * this.vYeV.Z;
            double z1 = dx * this.vZeV.X + dy * this.vZeV.Y + dz * this.vZeV.Z;

			// Points with y1 below zero are not scaled. Otherwise, with p = 0.4 and y1 = 10, the
			// ratio is 1/5.
			double ratio = (y1 < 0.0) ? 1.0 : (1.0 / (1.0 + this.perspectiveFactor * y1));
			
			x1 *= ratio;
			z1 *= ratio;
			
            // This maps [-half, half] viewer units to [0, device width]. For an 800x600 device,
            // dxViewerHalf is about 0.667, so x1 = 0.5 gives 400 + 0.75*400 = 700.
            p.XDevice = (int) (this.dxDeviceHalf + (x1 / this.dxViewerHalf) * this.dxDeviceHalf);
            // The sign is flipped because device y grows downward while local z points up.
            p.YDevice = (int) (this.dyDeviceHalf - (z1 / this.dzViewerHalf) * this.dyDeviceHalf);
			// The unscaled depth along the line of sight is stored for ordering.
			p.ZDevice = y1;
			
			if (y1 < this.minZDevice)
				this.minZDevice = y1;
			
			if (y1 > this.maxZDevice)
				this.maxZDevice = y1;			
		}

		/// <summary>
		/// Returns the on-screen pixel height of a segment of the given length that stands along
		/// the viewer's vertical axis at vR. Both end points also widen the tracked depth range.
		/// </summary>
		public int DoProjection (double length, Point3D vR)
		{
			Point3D p1 = new Point3D (vR);

			Point3D p2 = new Point3D (this.vZeV);
			p2.SetLength (length);
			p2.Add (p1);

            CalcProjection (p1);
            CalcProjection (p2);

			return (Math.Abs (p2.YDevice - p1.YDevice));
		}

		private void ResetMinMaxZDevice ()
		{
			this.minZDevice = Double.MaxValue;
			this.maxZDevice = Double.MinValue;
		}

		public void SetProjectionDeviceSize (int dx, int dy)
		{
            // Non-positive sizes are ignored, and the previous sizes stay in effect.
            if(dx > 0 && dy > 0)
            {
                this.dxDevice = dx;
                this.dyDevice = dy;

                this.dxDeviceHalf = this.dxDevice / 2.0;
                this.dyDeviceHalf = this.dyDevice / 2.0;

			    if (this.dxDevice < this.dyDevice)
			    {
				    this.dxViewer = 1.0;
				    this.dzViewer = this.dyDevice / this.dxDevice;
			    }
			    else
			    {
				    this.dxViewer = this.dxDevice / this.dyDevice;
				    this.dzViewer = 1.0;
			    }

			    this.dxViewerHalf = this.dxViewer / 2.0;
			    this.dzViewerHalf = this.dzViewer / 2.0;
            }
		}

		
		/// <summary>
		/// Returns the larger of the two per-axis distances. Each one is the lower bound minus the
		/// range divided by the perspective factor, taken as an absolute value.
		/// </summary>
		private double CalcInitialDistanceToCenter (double xMin, double xMax, double yMin, double yMax)
		{
            double d1 = Math.Abs (xMin - 1.0 / this.perspectiveFactor * (xMax - xMin));
			double d2 = Math.Abs (yMin - 1.0 / this.perspectiveFactor * (yMax - yMin));		

			return (Math.Max (d1, d2));		
		}

		/// <summary>
		/// Moves the viewer in 1.0 steps along its line of sight until the points' projections fit
		/// inside a rectangle inset by 10 percent of the shorter device side. For 800x600, that
		/// rectangle is 60, 60, 680, 480.
		/// </summary>
		public void EnsureVisible (IList<Point3D> points)
        {
			if (points == null)
				throw new ArgumentNullException ("points");

			if (points.Count > 0)
			{
				this.DoProjection (points);

				int xRect = (int) (0.1 * Math.Min (this.dxDevice, this.dyDevice));
				int yRect = xRect;
				int dx = xRect;
				int dy = xRect;

				int w = (int)this.dxDevice - 2 * xRect;
				int h = (int)this.dyDevice - 2 * xRect;

				// If every point is already inside, the viewer moves closer until some point
				// leaves and then takes one step back. Otherwise it backs away until every point
				// fits.
				switch (Helpers3D.CheckDeviceCoordinatesInsideRect (points, xRect, yRect, w, h) ? Direction.Forward : Direction.Backward)
				{
					case Direction.Forward:
						// The distance of the position from the origin bounds both loops, at 1.0
						// and at 200.0, so neither loop runs forever.
						while (Helpers3D.CheckDeviceCoordinatesInsideRect (points, xRect, yRect, w, h) && this.vPosition.Length > 1.0)
						{
							this.Move (Direction.Forward, 1.0);
							// Move has just reset the depth range, so the projection is redone to
							// refill it and to update the device coordinates the loop tests.
							this.DoProjection (points);
						}
						this.Move (Direction.Backward, 1.0);
						break;
					case Direction.Backward:
						while (!Helpers3D.CheckDeviceCoordinatesInsideRect (points, xRect, yRect, w, h) && this.vPosition.Length < 200.0)
						{
							this.Move (Direction.Backward, 1.0);
							this.DoProjection (points);
						}
						break;
				}
			}
        }

		public void Move (Direction direction, double distance)
		{
			switch (this.mode)
			{
				case Mode.Objective:
					DoMove (direction, distance);
					break;
				case Mode.Subjective:
					DoMove (direction, distance);
					break;
				default:
					break;
			}

			// The reset makes the depth range reflect only projections made after this change.
			this.ResetMinMaxZDevice();
		}
		
		public void Rotate (Direction direction, double angle)
		{
			switch (this.mode)
			{
				case Mode.Objective:
					DoRotate (direction, angle);
					// In Objective mode the viewer orbits the origin: the position turns about the
					// current axis, and the axes turn with it. Because DoRotate's rotation axis is
					// one that DoRotateLocalCoordinateSystem leaves unchanged, the order of the
					// two calls does not matter.
					DoRotateLocalCoordinateSystem (direction, angle);

					break;
				case Mode.Subjective:
					DoRotateLocalCoordinateSystem (direction, angle);

					break;
				default:
					break;
			}

			this.ResetMinMaxZDevice();
		}

		private void DoMove (Direction direction, double distance)
		{
			switch (direction)
			{
				case Direction.Right:
					this.vPosition.AddStretched (this.vXeV, distance);
					break;
				case Direction.Left:
					this.vPosition.SubtractStretched (this.vXeV, distance);
					break;
				case Direction.Forward:
					this.vPosition.AddStretched (this.vYeV, distance);
					break;
				case Direction.Backward:
					this.vPosition.SubtractStretched (this.vYeV, distance);
					break;
				case Direction.Up:
					this.vPosition.AddStretched (this.vZeV, distance);
					break;
				case Direction.Down:
					this.vPosition.SubtractStretched (this.vZeV, distance);
					break;
			}
		}

		/// <summary>
		/// Rotates the position and the light about the one viewer axis that matches the direction,
		/// with the angle sign set by the direction.
		/// </summary>
		private void DoRotate (Direction direction, double angle)
		{
			
			switch (direction)
			{
				case Direction.Right:
					this.vPosition.Rotate (this.vZeV, -angle);
					this.vLight.Rotate (this.vZeV, -angle);
					break;
				case Direction.Left:
					this.vPosition.Rotate (this.vZeV, angle);
					this.vLight.Rotate (this.vZeV, angle);
					break;
				case Direction.Forward:
					this.vPosition.Rotate (this.vYeV, -angle);
					this.vLight.Rotate (this.vYeV, -angle);
					break;
				case Direction.Backward:
					this.vPosition.Rotate (this.vYeV, angle);
					this.vLight.Rotate (this.vYeV, angle);
					break;
				case Direction.Up:
					this.vPosition.Rotate (this.vXeV, angle);
					this.vLight.Rotate (this.vXeV, angle);
					break;
				case Direction.Down:
					this.vPosition.Rotate (this.vXeV, -angle);
					this.vLight.Rotate (this.vXeV, -angle);
					break;
			}
		}

		/// <summary>
		/// Each case rotates the two axes perpendicular to the rotation axis by the same angle, so
		/// the frame stays orthonormal and matches DoRotate's turn.
		/// </summary>
		private void DoRotateLocalCoordinateSystem (Direction direction, double angle)
		{
			switch (direction)
			{
				case Direction.Right:
					this.vXeV.Rotate (this.vZeV, -angle);
					this.vYeV.Rotate (this.vZeV, -angle);
					break;
				case Direction.Left:
					this.vXeV.Rotate (this.vZeV, angle);
					this.vYeV.Rotate (this.vZeV, angle);
					break;
				case Direction.Forward:
					this.vXeV.Rotate (this.vYeV, -angle);
					this.vZeV.Rotate (this.vYeV, -angle);
					break;
				case Direction.Backward:
					this.vXeV.Rotate (this.vYeV, angle);
					this.vZeV.Rotate (this.vYeV, angle);
					break;
				case Direction.Up:
					this.vYeV.Rotate (this.vXeV, angle);
					this.vZeV.Rotate (this.vXeV, angle);
					break;
				case Direction.Down:
					this.vYeV.Rotate (this.vXeV, -angle);
					this.vZeV.Rotate (this.vXeV, -angle);
					break;
			}
		}

		/// <summary>
		/// Copies the current viewer axes into the caller's system.
		/// </summary>
		public void GetLocalCoordinateSystem (CartesianSystem3D cartesianSystem)
		{
			if (cartesianSystem == null)
				throw new ArgumentNullException ("cartesianSystem");

			cartesianSystem.SetupFromXYZAxes (this.vXeV, this.vYeV, this.vZeV);
		}
        #endregion

        #region Nested Types
		public enum Mode
		{
			Objective,
			Subjective
		};

        /// <summary>
        /// Enumeration <c>Direction</c> specifies the direction of movement or rotation of the viewer.
        /// </summary>
		public enum Direction
		{
            /// <summary>
            /// The right direction.
            /// </summary>
			Right,
            /// <summary>
            /// The left direction
            /// </summary>
			Left,
            /// <summary>
            /// The forward direction
            /// </summary>
			Forward,
            /// <summary>
            /// The backward direction
            /// </summary>
			Backward,
            /// <summary>
            /// The up direction
            /// </summary>
			Up,
            /// <summary>
            /// The down direction
            /// </summary>
			Down
		};
        #endregion
    }
}
