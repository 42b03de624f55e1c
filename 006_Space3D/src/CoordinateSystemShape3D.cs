using System;
using System.Drawing;

namespace Space3D {
	using Mathematics;

	/// <summary>
	/// Represents a model of a three-dimensional coordinate system.
	/// </summary>
	public class CoordinateSystemShape3D : Shape3D {

		#region Fields

		/// <summary>
		/// Denotes the origin of this coordinate system.
		/// </summary>
		private Point3D origin = new Point3D();

		/// <summary>
		/// Denotes the positive and negative half axes of this coordinate system.
		/// </summary>
		private Point3D[] axes = new Point3D[6];

		/// <summary>
		/// Denotes the length of the positive and negative half axes of this coordinate system.
		/// </summary>
		private double axisLength = 10.0;

		/// <summary>
		/// Contains the names of the three coordinate axes.
		/// </summary>
		private string[] axisNames = new string[] { "x", "y", "z" };
		
		/// <summary>
		/// Denotes the visibility status of this shape.
		/// </summary>
		private bool visible = true;
		#endregion

		#region Constructor

		/// <summary>
		/// Constructs the three-dimensional coordinate system shape.
		/// </summary>
		public CoordinateSystemShape3D() : base() {
			// The ids run from 1 to 6. The other coordinates stay at their defaults, so each axis
			// point lies on its own axis only if Point3D starts at the origin.
			for(int i=0; i < 6; i++) this.axes[i] = new Point3D(i + 1);  
			this.SetLengthOfHalfAxes(this.axisLength);
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Gets or sets the name of the x coordinate axis.
		/// </summary>
		public string AxisNameX {
			get {
				return this.axisNames[0];
			}
			set {
				// A null value fails the validity check first and is then reported as an
				// ArgumentNullException rather than an ArgumentException. The same applies to the
				// Y and Z names.
				if(!MathExt.IsValidVariableName(value)) {
					if(value == null) throw new ArgumentNullException("AxisNameX");
					throw new ArgumentException("'" + value + "' is not a valid name for a coordinate axis", "AxisNameX");
				}
				this.axisNames[0] = value; 
			}
		}

		/// <summary>
		/// Gets or sets the name of the y coordinate axis.
		/// </summary>
		public string AxisNameY {
			get {
				return this.axisNames[1];
			}
			set {
				if(!MathExt.IsValidVariableName(value)) {
					if(value == null) throw new ArgumentNullException("AxisNameY");
					throw new ArgumentException("'" + value + "' is not a valid name for a coordinate axis", "AxisNameY");
				}
				this.axisNames[1] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the z coordinate axis.
		/// </summary>
		public string AxisNameZ {
			get {
				return this.axisNames[2];
			}
			set {
				if(!MathExt.IsValidVariableName(value)) {
					if(value == null) throw new ArgumentNullException("AxisNameZ");
					throw new ArgumentException("'" + value + "' is not a valid name for a coordinate axis", "AxisNameZ");
				}
				this.axisNames[2] = value;
			}
		}

		/// <summary>
		/// Gets or sets the common length of the positive and negative halfs of the coordinate axes.
		/// </summary>
		public double AxisLength {
			get {
				return this.axisLength;
			}
			set {
				// Written as !(value > 0) so that NaN is rejected too, along with zero and
				// negative values.
				if(!(value > 0.0)) throw new ArgumentOutOfRangeException("AxisLength", "The length of a coordinate axis must satisfy condition: l > 0");
				this.axisLength = value;
				this.SetLengthOfHalfAxes(value);
			}
		}

		/// <summary>
		/// Sets the common length of the positive and negative halfs of this coordinate axes.
		/// </summary>
		/// <param name="value"></param>
		private void SetLengthOfHalfAxes(double value) {
			// set positive half axes:
			this.axes[0].X = value;
			// Even indices hold the positive half-axes and odd indices the negative ones.
			// DoRendering relies on this by placing the labels at indices 0, 2 and 4.
			this.axes[2].Y = value;
			this.axes[4].Z = value;

			// set negative half axes:
			this.axes[1].X = -value;
			this.axes[3].Y = -value;
			this.axes[5].Z = -value;
		}
		
		/// <summary>
		/// Gets or sets the visibility status of this shape.
		/// </summary>
		public override bool Visible {
			get {
				return this.visible;
			}
			set {
				if(!(this.visible == value)) {
					this.visible = value;
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Prepares the rendering process for this shape by projecting its points using the specified three-dimensional graphics object.
		/// </summary>
		/// <param name="graphics">
		/// The three-dimensional graphics object that will be used for rendering processes of this shape
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// The <code>graphics</code> is a <code>null</code> reference (<code>Nothing</code> in VisualBasic.NET).
		/// </exception>
		protected override void DoPrepareRendering(Graphics3D graphics) {
			if(graphics == null) throw new ArgumentNullException("graphics");
			// Projection must happen before DoRendering, because the drawing calls use the
			// projected points.
			graphics.Viewer.DoProjection(this.origin);
			graphics.Viewer.DoProjection(this.axes);
		}

		/// <summary>
		/// Performs the rendering process for this shape using the specified three-dimensional graphics object.
		/// </summary>
		/// <param name="graphics">
		/// The three-dimensional graphics object that will be used for rendering processes of this shape.
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// The <code>graphics</code> is a <code>null</code> reference (<code>Nothing</code> in VisualBasic.NET).
		/// </exception>
		protected override void DoRendering(Graphics3D graphics) {
			if(graphics == null) throw new ArgumentNullException("graphics");
			graphics.BeginDraw();
			// The dash pattern is set once and applies to all six axis lines.
			graphics.LineDashPattern = new float[] { 5, 2 };
			graphics.DrawLine(this.origin, this.axes[0], Color.LightSlateGray, 1);
			graphics.DrawLine(this.origin, this.axes[1], Color.LightSlateGray, 1);
			graphics.DrawLine(this.origin, this.axes[2], Color.LightSlateGray, 1);
			graphics.DrawLine(this.origin, this.axes[3], Color.LightSlateGray, 1);
			graphics.DrawLine(this.origin, this.axes[4], Color.LightSlateGray, 1);
			graphics.DrawLine(this.origin, this.axes[5], Color.LightSlateGray, 1);
			// Only the positive half-axes are labelled.
			graphics.DrawText(this.axes[0], Color.Red, this.axisNames[0]);
			graphics.DrawText(this.axes[2], Color.Red, this.axisNames[1]);
			graphics.DrawText(this.axes[4], Color.Red, this.axisNames[2]);
			graphics.EndDraw();
		}
		#endregion
	}
}
