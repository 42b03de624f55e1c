/*
 * Rotates an object by a fixed angle step each frame, about a coordinate axis or a vector axis,
 * until another step would exceed the requested number of full turns. The constructor chosen sets
 * the mode, and the mode selects which Rotate overload NextFrame calls.
 */
using Base;
using Mathematics;

namespace Space3D {
	public class RotationAnimator3D : Animator3D {

		private enum Mode { Cartesian, Vector }
		
		private Mode mode = Mode.Cartesian;
		
		private CartesianAxis3D cartesianAxis = CartesianAxis3D.Z;
		private Vector3D vectorAxis = new Vector3D(Vector3D.Ez);
		
		private double rotationIncrement = 0.03490658503988659;
		
		private int maxRotations = 1;
		private int framesPerformed = 0;
		
		private bool completed = false;
		//----------------------------------------------
		#region Constructors...
		public RotationAnimator3D(IObject3D item, CartesianAxis3D cartesianAxis) : base(item) {
			// This constructor keeps the default of one full turn.
			this.cartesianAxis = cartesianAxis;
			this.mode = Mode.Cartesian;
		}

		public RotationAnimator3D(IObject3D item, CartesianAxis3D cartesianAxis, int maxRotations) : base(item) {
			if(maxRotations < 1)
				throw new System.ArgumentOutOfRangeException("maxRotations", "The maximum number of rotations must satisfy condition: r > 0");

			this.cartesianAxis = cartesianAxis;
			this.maxRotations = maxRotations;
			this.mode = Mode.Cartesian;
		}

		public RotationAnimator3D(IObject3D item, Vector3D vectorAxis, int maxRotations) : base(item) {
			if(vectorAxis == null) 
				throw new System.ArgumentNullException("vectorAxis");

			if(maxRotations < 1)
				throw new System.ArgumentOutOfRangeException("maxRotations", "The maximum number of rotations must satisfy condition: r > 0");

			this.vectorAxis.Set(vectorAxis);
			this.maxRotations = maxRotations;
			this.mode = Mode.Vector;
		}
		#endregion	
		#region Interface Animator3D...
		public override bool NextFrame() {
			if(this.completed == false) {
				//Animate...
				switch(this.mode) {
					case Mode.Cartesian :
						this.Item.Rotate(cartesianAxis, rotationIncrement);
						break;
					case Mode.Vector :
						this.Item.Rotate(vectorAxis, rotationIncrement);
						break;
				}
				
				framesPerformed++;
				// The animation finishes once one more step would pass maxRotations · 2π, so the
				// total rotation never exceeds it. Example with a step of 1 and one turn: after
				// frame 6 the test gives 7 > 6.28, so it stops at 6 radians.
				this.completed = ((framesPerformed + 1) * rotationIncrement) > maxRotations * 2.0 * System.Math.PI;
			}
			
			return !this.completed;
		}
		#endregion
	}
}
